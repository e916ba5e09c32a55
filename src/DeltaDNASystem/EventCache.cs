using System.Collections.Generic;
using UnityEngine;

namespace DeltaDNASystem
{
	/// <summary>
	/// Class holds static reference to all Events being triggered - even before the analytics is initialised.
	/// </summary>
	public class EventCache
	{
		/// <summary>
		/// Null until the first event is cached, and reset to null once the cache is flushed, so
		/// null means nothing is pending.
		/// </summary>
		private static List<CachedEvent> _cachedEvents = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public EventCache() {}

		/// <summary>
		/// Static constructor.
		/// </summary>
		static EventCache() {}

		/// <summary>
		/// Wraps DeltaDNA trigger, caching until the user has been initialized
		/// </summary>
		/// <param name="eventData">Data with specialized parameters for an event that DeltaDNA understands.</param>
		public static void TriggerOrCacheEvent(DeltaDNA.GameEvent eventData)
		{
			// Once initialised, events go straight to the SDK and the cache is bypassed.
			if (DeltaDNALogin.HasBeenInitialized())
			{
				DeltaDNA.DDNA.Instance.RecordEvent(eventData);
			}
			else
			{
				if (_cachedEvents == null)
				{
					_cachedEvents = new List<CachedEvent>();
				}
				// Cached events keep their arrival order, and TriggerCachedEvents replays them in
				// that order.
				_cachedEvents.Add(new CachedEvent(eventData));

				// Each cached event nudges the login to try initialising again, so early events
				// also push the SDK towards readiness.
				if (DeltaDNALogin.Instance != null)
				{
					DeltaDNALogin.Instance.DelayedInit();
				}
			}
		}

		/// <summary>
		/// Finally triggers all cached events.
		/// </summary>
		public static void TriggerCachedEvents()
		{
			if (_cachedEvents != null)
			{
				// Events are replayed in the order they were cached.
				for (int i = 0; i < _cachedEvents.Count; i++)
				{
					_cachedEvents[i].Trigger(true);
				}
				// Dropping the list means a second call sends nothing twice, and later events
				// start a fresh cache.
				_cachedEvents = null;
			}
		}
	}
}
