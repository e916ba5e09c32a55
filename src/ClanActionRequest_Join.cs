using PlayerIOClient;

/// <summary>
/// Adds a player to the clan as a Member, if they are not in it yet and it has room.
/// </summary>
public class ClanActionRequest_Join : ClanActionRequest_Base
{
    private readonly string _playerId;

    public ClanActionRequest_Join(Clan clan, string playerId) : base(clan)
    {
        _playerId = playerId;
    }

    protected override bool Apply(DatabaseObject clanData)
    {
        if (string.IsNullOrEmpty(_playerId) ||
            ClanMember_Parser.FindEntry(clanData, _playerId) != null ||
            ClanMember_Parser.GetEntries(clanData).Count >= ClanMembers.MaxClanMembers)
        {
            return false;
        }

        Player player = Clan.FindPlayer(_playerId);
        int rating = (player != null && player.State == Player.DataState.Loaded) ? player.PlayerRating.RatingValue : 0;
        ClanMember_Parser.AddEntry(clanData, ClanMember_Parser.CreateEntry(_playerId, ClanMember.Rank.Member, rating));

        Clan.SetMembership(_playerId, _clan.Information.Id);
        Clan.SetPlayerClan(_playerId, _clan);
        return true;
    }
}
