/// <summary>
/// Sets the clan's description.
/// </summary>
public class ClanActionRequest_SetDescription : ClanActionRequest_SetProperty
{
    public ClanActionRequest_SetDescription(Clan clan, string description) : base(clan, "Description", description == null ? string.Empty : description)
    {
    }
}
