/// <summary>
/// The timed events of one simulation.
/// </summary>
public class TimedEventManager
{
    public TimedEventManager(GameSimulation simulation)
    {
    }
}
