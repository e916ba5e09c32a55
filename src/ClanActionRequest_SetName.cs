/// <summary>
/// Renames the clan.
/// </summary>
public class ClanActionRequest_SetName : ClanActionRequest_SetProperty
{
    public ClanActionRequest_SetName(Clan clan, string name) : base(clan, data => data.Set("Name", name ?? string.Empty))
    {
    }
}
