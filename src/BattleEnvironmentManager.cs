/// <summary>
/// Which 3D environment is on screen behind the menus: the home base (ViewingHome) or a
/// battlefield. The deck management state shows the home base while it is active.
/// </summary>
public class BattleEnvironmentManager : Singleton<BattleEnvironmentManager>
{
    private bool _viewingHome;

    public bool ViewingHome
    {
        get { return _viewingHome; }
        set { _viewingHome = value; }
    }
}
