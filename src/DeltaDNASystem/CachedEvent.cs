using System;
using System.Globalization;
using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// An event raised before analytics was initialised, kept with the time it was raised.
	/// </summary>
	public class CachedEvent
	{
		private GameEvent _gameEvent;
		private DateTime _time;

		public CachedEvent(GameEvent gameEvent)
		{
			_gameEvent = gameEvent;
			_time = TimeManager.Now;
		}

		/// <summary>
		/// Records the event; with useCachedTime it carries the time it was raised as its
		/// eventTimestamp, rather than the time it is sent.
		/// </summary>
		public void Trigger(bool useCachedTime)
		{
			if (useCachedTime)
			{
				_gameEvent.AddParam("eventTimestamp", _time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
			}
			DDNA.Instance.RecordEvent(_gameEvent);
		}
	}
}
