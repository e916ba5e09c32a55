/// <summary>
/// Watching a replay: each update runs the current battle room's simulation, which executes the
/// replay's commands as their times come. Leaving the state ends the replay.
/// </summary>
public class GameState_WatchReplay : GameState
{
    public override void Update(float elapsedTime)
    {
        base.Update(elapsedTime);
        BattleRoom battleRoom = Singleton<BattleManager>.Instance.CurrentGame;
        if (battleRoom != null)
        {
            battleRoom.Simulation.OnUpdate(elapsedTime);
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
        BattleRoom battleRoom = Singleton<BattleManager>.Instance.CurrentGame;
        if (battleRoom != null && battleRoom.Replay)
        {
            battleRoom.Shutdown();
        }
    }
}
