/// <summary>
/// The timed events of one simulation.
/// </summary>
public class TimedEventManager
{
    private GameSimulation _simulation;

    public TimedEventManager(GameSimulation simulation)
    {
        _simulation = simulation;
    }
}
