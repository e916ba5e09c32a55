using System;

/// <summary>
/// A battle command as the simulation runs it: it executes once the simulation reaches its
/// execution time.
/// </summary>
public interface SimulationCommand
{
    DateTime ExecutionTime
    {
        get;
    }

    void Execute();
}
