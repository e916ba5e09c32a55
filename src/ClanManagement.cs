/// <summary>
/// The changes players make to a clan. Each sends its request at once; the clan's stored object
/// changes as soon as the clan is loaded, and the client's view of the members follows at the
/// next Clan.UpdateClans.
/// </summary>
public class ClanManagement
{
    private readonly Clan _clan;

    public ClanManagement(Clan clan)
    {
        _clan = clan;
    }

    public ClanActionRequest_SetName SetName(string name)
    {
        return Send(new ClanActionRequest_SetName(_clan, name));
    }

    public ClanActionRequest_SetDescription SetDescription(string description)
    {
        return Send(new ClanActionRequest_SetDescription(_clan, description));
    }

    public void SetRequiredRating(int rating)
    {
        int required = rating < 0 ? 0 : rating;
        Send(new ClanActionRequest_SetProperty(_clan, "RatingRequired", required));
    }

    public void SetOpen(bool open)
    {
        Send(new ClanActionRequest_SetProperty(_clan, "Open", open));
    }

    public void SetInviteOnly(bool inviteOnly)
    {
        Send(new ClanActionRequest_SetProperty(_clan, "InviteOnly", inviteOnly));
    }

    /// <summary>
    /// Moves the clan to a location of GameData_Location; unknown ids are ignored.
    /// </summary>
    public void ChangeLocation(string locationId)
    {
        if (GameData<GameData_Location>.Instance.GetPlayerLocation(locationId) != null)
        {
            Send(new ClanActionRequest_SetProperty(_clan, "LocationId", locationId));
        }
    }

    /// <summary>
    /// Gives the member the rank named (a ClanMember.Rank name), higher or lower.
    /// </summary>
    public ClanActionRequest_PromotePlayer SetRank(string playerId, string rankName)
    {
        return Send(new ClanActionRequest_PromotePlayer(_clan, playerId, rankName));
    }

    /// <summary>
    /// The same as SetRank, for callers that do not follow the request.
    /// </summary>
    public void Promote(string playerId, string rankName)
    {
        SetRank(playerId, rankName);
    }

    public ClanActionRequest_Kick Kick(string playerId)
    {
        return Send(new ClanActionRequest_Kick(_clan, playerId));
    }

    /// <summary>
    /// The local player leaves the clan.
    /// </summary>
    public void Leave()
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (player != null)
        {
            DeltaDNASystem.LeaveClanEvent.Send(_clan, "Left");
            Send(new ClanActionRequest_Leave(_clan, player.Id));
        }
    }

    /// <summary>
    /// Ends the clan; in tools mode for anyone, otherwise only the local player as its leader.
    /// </summary>
    public ClanActionRequest_Disband Disband()
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        bool inClan = player != null && player.Clan == _clan;
        // The tools ask as no player; a player who is not a member (empty id) is refused.
        string requesterId = Game.Instance.ToolsMode ? null : (inClan ? player.Id : string.Empty);
        if (inClan && (requesterId == null || ClanPermissions.IsLeader()))
        {
            DeltaDNASystem.LeaveClanEvent.Send(_clan, "Disbanded");
        }
        return Send(new ClanActionRequest_Disband(_clan, requesterId));
    }

    /// <summary>
    /// Adds the player to the clan as a Member (the server's side of an accepted application).
    /// </summary>
    public ClanActionRequest_Join Join(string playerId)
    {
        return Send(new ClanActionRequest_Join(_clan, playerId));
    }

    /// <summary>
    /// Asks a closed clan to take the player in: a join request in the clan's history.
    /// </summary>
    public void RequestToJoin(string playerId)
    {
        PostHistory(ClanHistory_Base.HistoryEntryType.History_JoinRequest, playerId, string.Empty);
    }

    /// <summary>
    /// The local player shares a replay with the clan.
    /// </summary>
    public void ShareReplay(string replayId)
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (player != null)
        {
            PostHistory(ClanHistory_Base.HistoryEntryType.History_ReplayShared, player.Id, replayId);
        }
    }

    internal ClanActionRequest_AddHistory PostHistory(ClanHistory_Base.HistoryEntryType type, string playerId, string text)
    {
        return Send(new ClanActionRequest_AddHistory(_clan, new ClanHistory_Base(type, playerId, text, TimeManager.Now)));
    }

    private T Send<T>(T request) where T : ClanActionRequest_Base
    {
        request.Execute();
        return request;
    }
}
