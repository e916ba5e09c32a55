using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GameSimulation 
{
	/// <summary>
	/// Set by each constructor, so it refers to the most recently created simulation; Shutdown
	/// clears it only if it still points here.
	/// </summary>
	public static GameSimulation Instance;

    /// <summary>
    /// Receives the fixed step length, never the frame's elapsed time, so every listener advances
    /// by the same amount each step.
    /// </summary>
    public delegate void SimulationLogicUpdater(FixedFloat elapsedTime);
	public event SimulationLogicUpdater UpdateSimulation {
		add {
			// Duplicates are allowed; remove takes out only the first matching entry.
			_simulationDelegates.Add(value);
		}
		remove {
			int index = _simulationDelegates.IndexOf(value);
			if(index != -1) {
				_simulationDelegates.RemoveAt(index);	
				// update the list iterator if we remove a delegate that hasn't
				// been called yet
				if(_updatingDelegate >= index)
					_updatingDelegate--;
			}
		}
	}

	public event Action FrameUpdate {
		add {
			_frameDelegates.Add(value);
		}
		remove {
			// No index adjustment here, unlike the step lists, because SendSimulationFrame walks a
			// copy of the frame listeners.
			int index = _frameDelegates.IndexOf(value);
			if(index != -1) {
				_frameDelegates.RemoveAt(index);
			}
		}
	}

	public event SimulationLogicUpdater PostUpdateSimulation {
		add {
			_postSimulationDelegates.Add(value);
		}
		remove {
			int index = _postSimulationDelegates.IndexOf(value);
			if(index != -1) {
				_postSimulationDelegates.RemoveAt(index);	
				// update the list iterator if we remove a delegate that hasn't
				// been called yet
				if(_postUpdatingDelegate >= index)
					_postUpdatingDelegate--;
			}
		}
	}

	/// <summary>
	/// When overloadTime is false, real time follows the local clock every update; when true, real
	/// time advances from its own origin scaled by the time multiplier.
	/// </summary>
	public void SyncSimulationTime(
        DateTime baseTime, 
        bool overloadTime, 
        bool singlePlayer) 
    {
		_baseTime = baseTime;
		_overloadTime = overloadTime;
		_simulationTime = baseTime;
        if (_overloadTime)
        {
            // on the server side, we use the local time as our cue to simulate
            // the server will be listening for packets at our designated time interval.
            _lastLocalUpdateTime = TimeManager.Now;
            if (singlePlayer)
            {
                _realTime = _lastLocalUpdateTime;
            }
            else
            {
                // In multiplayer, real time starts at the base time, so stepping begins at the
                // agreed start rather than at local time.
                _realTime = _simulationTime;
            }
        }
        else
        {
            _lastLocalUpdateTime = TimeManager.Now;
            _realTime = _lastLocalUpdateTime;
        }
	}

    /// <summary>
    /// Steps until simulation time catches real time, sending a frame at most once per 0.25s of
    /// simulated catch-up, with the window starting 4s before real time.
    /// </summary>
    public void FastForward()
    {
        // fix the time to approximately the start time and catch up
        // occasionally send an update! this creates a loading effect.
        DateTime startTime = _realTime - _fourSecondTimeSpan;
        
        // let the start time hit the game start time (when the first player starts).
        while(startTime < _baseTime)
        {
            startTime += _frameTimeSpan;
        }

		// Runs even when Finished is set, unlike OnUpdate.
		while(_realTime >= SimulationTime + _simulationStepTimeSpan)
		{
			StepSimulation();
            if(startTime < SimulationTime)
            {
                SendSimulationFrame();
                startTime += _frameTimeSpan;
            }
        }
        SendSimulationFrame();
    }

	public void SetRealTime(DateTime realTime, DateTime localUpdateTime) 
    {
		_lastLocalUpdateTime = localUpdateTime;
		_realTime = realTime;
	}

	public GameSimulation() 
    {
		_instanceId = _nextInstanceId++;
		Instance = this;
		_realTime = TimeManager.Now;
		_lastLocalUpdateTime = _realTime;
		_simulationTime = _realTime;
		_timedEvents = new TimedEventManager(this);
	}

    public TimedEventManager TimedEventManager
    {
        get
        {
            return _timedEvents;
        }
    }

	/// <summary>
	/// Gets the simulation time: this is the time that the simulation is
	/// up to, which includes physics and collision detection as well as
	/// temporal logic updates in game logic
	/// </summary>
	public DateTime SimulationTime {
		get {
			return _simulationTime;
		}
	}

	/// <summary>
	/// Gets the real time: this is the time the simlation has advanced up to,
	/// i.e. it may be that this time is much greater than the simulation time.
	/// </summary>
	public DateTime RealTime {
		get {
			return _realTime;
		}
	}

	/// <summary>
	/// Rounds a command time up to the next step boundary. With steps of 40ms and simulation time
	/// at 1.00s, a command at 1.05s lands at 1.08s.
	/// </summary>
	public DateTime ToCommandSimulationTime(DateTime currentTime) {
		DateTime futureTime = _simulationTime;
		DateTime compareTime = currentTime;
		if(_overloadTime) {
			// Projects server-driven real time forward by the local time passed since the last
			// update.
			TimeSpan delay = currentTime - _lastLocalUpdateTime;
			compareTime = _realTime + delay;
		}
		while(futureTime < compareTime) {
			futureTime += _simulationStepTimeSpan;
		}
		return futureTime;
	}

	public void OnUpdate(float elapsedTime) {
		DateTime localTime = TimeManager.Now;
		if(!_overloadTime) {
			_lastLocalUpdateTime = localTime;
			_realTime = localTime;
		} else {	
			// Scaled by the multiplier. With a multiplier of 2, 20ms of local time adds 40ms to
			// real time.
			long elapsedTicks = localTime.Ticks - _lastLocalUpdateTime.Ticks;
			TimeSpan elapsedDelta = TimeSpan.FromTicks((long)(elapsedTicks * _timeMultiplier));
			_lastLocalUpdateTime = localTime;
			_realTime += elapsedDelta;
		}

		if(!_finished) {
			int simulationSteps = 0;
			// A long stall yields many steps in one call; there is no cap on the count.
			while(_realTime >= SimulationTime + _simulationStepTimeSpan) {
				simulationSteps++;
				StepSimulation();
			}
		}

		// Frame listeners are notified every update, even when Finished or no step ran.
		SendSimulationFrame();
	}

	public bool HasStarted
    {
		get {
			return _realTime >= SimulationTime;
		}
	}

	public bool Finished {
		get {
			return _finished;
		}
		set {
			_finished = value;
		}
	}

	private void SendSimulationFrame()
    {
		foreach(Action frameDelegate in _frameDelegates.ToArray()) {
			frameDelegate.Invoke();
		}
	}

	public void Shutdown() 
    {
		_simulationDelegates.Clear();
		_frameDelegates.Clear();
		_postSimulationDelegates.Clear();
		if(ReferenceEquals(Instance, this))
        {
			Instance = null;
		}
	}

	private void StepSimulation()
    {
		// Time advances before listeners run, so they see the time of the step they are computing.
		_simulationTime += _simulationStepTimeSpan;
		// Indices are fields so the remove accessors can move them back when a listener removes
		// itself or an earlier one mid-step, keeping the next listener from being skipped.
		_updatingDelegate = 0;
		while(_updatingDelegate < _simulationDelegates.Count) {
			_simulationDelegates[_updatingDelegate](_simulationStep);
			_updatingDelegate++;
		}

		_postUpdatingDelegate = 0;
		while(_postUpdatingDelegate < _postSimulationDelegates.Count) {
			_postSimulationDelegates[_postUpdatingDelegate](_simulationStep);
			_postUpdatingDelegate++;
		}
	}

	public void SetTimeMultiplier(double timeMultiplier) {
		_timeMultiplier = timeMultiplier;
	}
	
	public double TimeMultiplier {
		get {
			return _timeMultiplier;
		}
	}

	public DateTime BaseTime {
		get {
			return _baseTime;
		}
	}

	public DateTime LocalUpdateTime {
		get {
			return _lastLocalUpdateTime;
		}
	}

	public float GameChronometer {
		get {
			return (float)(RealTime - BaseTime).TotalSeconds;
		}
	}

	public int Layer {
		get {
			return _layer;
		}
		set {
			_layer = value;
		}
	}

	public int TowerLayer {
		get {
			return _towerLayer;
		}
		set {
			_towerLayer = value;
		}
	}

	// This is a simulation step of 40ms: FixedFloat works at the 10000 scale:
    // it represents 400 * (10000 ^ -1) =  .04 (40ms in simulation time)
    readonly FixedFloat _simulationStep = FixedFloat.FromFixedValue(400);
	readonly TimeSpan _simulationStepTimeSpan = TimeSpan.FromTicks((int)(0.04 * TimeSpan.TicksPerSecond));
	readonly TimeSpan _frameTimeSpan = TimeSpan.FromTicks((int)(0.25 * TimeSpan.TicksPerSecond));
	readonly TimeSpan _fourSecondTimeSpan = TimeSpan.FromTicks(4 * TimeSpan.TicksPerSecond);
    
	List<SimulationLogicUpdater> _simulationDelegates = new List<SimulationLogicUpdater>();
	List<SimulationLogicUpdater> _postSimulationDelegates = new List<SimulationLogicUpdater>();
	List<Action> _frameDelegates = new List<Action>();
	int _instanceId = -1;
	

	int _updatingDelegate = -1;
	int _postUpdatingDelegate = -1;

	static int _nextInstanceId;
	
	int _layer;
	int _towerLayer = 11;
	double _timeMultiplier = 1.0f;
	DateTime _simulationTime;
	DateTime _realTime;
	DateTime _baseTime;
	DateTime _lastLocalUpdateTime;
	bool _finished;
	TimedEventManager _timedEvents;
	bool _overloadTime;
}
