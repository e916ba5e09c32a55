using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Events raised by a UI action: the generic parameters without the collection, and the game
	/// state (screen) the action was taken in.
	/// </summary>
	public static class UITriggeredEvent
	{
		public static GameEvent Generate(string eventName)
		{
			GameEvent gameEvent = GenericEvent.Generate(eventName, null, false);
			gameEvent.AddParam("UILocation", GameState.Current == null ? "none" : GameState.Current.GetType().Name);
			return gameEvent;
		}
	}
}
