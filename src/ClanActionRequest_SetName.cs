/// <summary>
/// Renames the clan.
/// </summary>
public class ClanActionRequest_SetName : ClanActionRequest_SetProperty
{
    public ClanActionRequest_SetName(Clan clan, string name) : base(clan, "Name", name == null ? string.Empty : name)
    {
    }
}
