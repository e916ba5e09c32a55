/*
 * Drives replay playback from the UI. It reports the current simulation speed as one of five fixed
 * strings and runs the speed and restart commands. Speed commands set the multiplier on
 * GameSimulation and keep the audio source in step, playing it only at normal speed. Restart
 * rebuilds the battle room from the current game's replay data and starts the replay again.
 */
using UnityEngine;

public partial class GUIReplayControls : UIMappings
{
	public const string MappingCategory = "ReplayControls";	
	
	public GUIReplayControls()
	{
		// Three providers are registered: an empty boolean state set, the replay speed state with
		// its allowed values, and the function table.
		AddStates(typeof(States), GetBooleanStateTable<States>(), GetState);
        AddStates(typeof(ReplaySpeedStates), AllowedReplaySpeedStates, GetReplaySpeedState);
		AddFunctions(typeof(Function), ExecuteFunction);
	}

    /// <summary>
    /// One row serves the single ReplaySpeedStates member, and every string GetReplaySpeedState
    /// returns, apart from the empty fallback, comes from this row.
    /// </summary>
    static string[][] AllowedReplaySpeedStates = new string[][] { new string[] { "0", "0.5", "1", "2", "4" } };
	public static void RegisterUIMappings()
	{
		GUIReplayControls mappings = new GUIReplayControls();
		mappings.RegisterMappings(MappingCategory);
	}
    string GetState(int state)
    {
        return string.Empty;
    }

    string GetReplaySpeedState(int state)
    {
        var str = string.Empty;
        switch ((ReplaySpeedStates)state)
        {
            case ReplaySpeedStates.ReplaySpeed:
                // Rounds the multiplier up to the nearest allowed bucket, so 0.75 reads as "1" and
                // 3 reads as "4". Zero or a negative value reads as "0", and anything above 4
                // falls through to an empty string.
                if (GameSimulation.Instance.TimeMultiplier <= 0)
                {
                    str = "0";
                }
                else if (GameSimulation.Instance.TimeMultiplier <= 0.5)
                {
                    str = "0.5";
                }
                else if (GameSimulation.Instance.TimeMultiplier <= 1)
                {
                    str = "1";
                }
                else if (GameSimulation.Instance.TimeMultiplier <= 2)
                {
                    str = "2";
                }
                else if (GameSimulation.Instance.TimeMultiplier <= 4)
                {
                    str = "4";
                }
                break;
        }

        return str;
    }

    void ExecuteFunction(int function)
    {
        switch ((Function)function)
        {
            // Audio plays only at 1x; every other speed, including pause, pauses the current
            // source.
            case Function.ReplaySpeed_Pause:
                GameSimulation.Instance.SetTimeMultiplier(0);
                AudioManager.Instance.CurrentSource.Pause();
                break;
            case Function.ReplaySpeed_0_5x:
                GameSimulation.Instance.SetTimeMultiplier(0.5);
                AudioManager.Instance.CurrentSource.Pause();
                break;
            case Function.ReplaySpeed_1x:
                GameSimulation.Instance.SetTimeMultiplier(1);
                AudioManager.Instance.CurrentSource.Play();
                // Resuming at 1x moves the clip to the simulation's chronometer, so the music
                // lines up with where the replay has reached after running paused or at another
                // speed.
                AudioManager.Instance.ClipTime = GameSimulation.Instance.GameChronometer;
                break;
            case Function.ReplaySpeed_2x:
                GameSimulation.Instance.SetTimeMultiplier(2);
                AudioManager.Instance.CurrentSource.Pause();
                break;
            case Function.ReplaySpeed_4x:
                GameSimulation.Instance.SetTimeMultiplier(4);
                AudioManager.Instance.CurrentSource.Pause();
                break;
            case Function.Restart:
                {
                    // Get the replay data.
                    var currentGame = Singleton<BattleManager>.Instance.CurrentGame;
                    // The replay data is taken from the old room before that room is shut down and
                    // replaced. It is then passed to a new replay room created for the home
                    // player.
                    var replayData = currentGame.ReplayData;

                    // Destroy the current game.
                    currentGame.Shutdown();

                    // Create the new game.
                    Singleton<BattleManager>.Instance.CurrentGame = new BattleRoom(replayData.HomePlayer.PlayerId, string.Empty, BattleRoom.GameType.Replay);
                    Singleton<BattleManager>.Instance.CurrentGame.BeginReplay(replayData);
                }
                break;

        }
    }

    /// <summary>
    /// ExecuteFunction casts raw ints to this enum, so the declaration order sets each function's
    /// number: ReplaySpeed_0_5x is 0, ReplaySpeed_Pause is 4 and Restart is 5.
    /// </summary>
    enum Function
    {
        ReplaySpeed_0_5x,
        ReplaySpeed_1x,
        ReplaySpeed_2x,
        ReplaySpeed_4x,
        ReplaySpeed_Pause,
		Restart
    }

    enum ReplaySpeedStates
    {
        ReplaySpeed
    }

    // GetState answers no state, so the controls have none of their own.
    enum States
    {
    }
}
