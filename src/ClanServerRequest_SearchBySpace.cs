/// <summary>
/// Finds clans a player could join: not invite only, and with room for another member.
/// </summary>
public class ClanServerRequest_SearchBySpace : ClanServerRequest_Search
{
    public ClanServerRequest_SearchBySpace(int maxNumResults) : base(maxNumResults)
    {
    }

    protected override bool Matches(Clan clan)
    {
        return !clan.Information.InviteOnly && clan.Information.NumMembers < clan.Members.MaxMembers;
    }
}
