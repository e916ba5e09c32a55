/// <summary>
/// The clan the player is looking at. Viewing a clan shows it on the "Clan" screen: a GUIClan
/// of its own, registered under GUIClan.MappingCategory.
/// </summary>
public class ClanView : Singleton<ClanView>
{
    private Clan _viewedClan;
    private GUIClan _screen;

    public Clan ViewedClan
    {
        get { return _viewedClan; }
    }

    public void ViewClan(Clan clan)
    {
        _viewedClan = clan;
        if (_screen == null)
        {
            _screen = new GUIClan();
        }
        _screen.ClanObject = clan;
        _screen.RegisterMappings(GUIClan.MappingCategory);
        GUIHelper.SetUIVisible("ClanView", clan != null);
    }
}
