using System;
using PlayerIOClient;

/// <summary>
/// The clan's room on the server ("Clan_&lt;clan id&gt;"): the local player is connected to it
/// while in the clan, sends it the clan's messages, and is seen online there. When a member was
/// last online is kept in the member list (LastOnline), so it can be read while they are away.
/// </summary>
public class ClanRoom
{
    public const string RoomType = "Clan";
    public const string CreateFriendlyBattleMessage = "CreateFriendlyBattle";

    private readonly Clan _clan;
    private Connection _connection;

    public ClanRoom(Clan clan)
    {
        _clan = clan;
    }

    public string RoomId
    {
        get { return "Clan_" + _clan.Information.Id; }
    }

    public bool Connected
    {
        get { return _connection != null && _connection.Connected; }
    }

    /// <summary>
    /// Sends the message to the clan room. A friendly battle request (CreateFriendlyBattle, with
    /// its text as argument 0) is also posted to the clan's history under the local player.
    /// </summary>
    public void SendMessage(Message message)
    {
        Connect();
        if (_connection != null)
        {
            _connection.Send(message);
        }

        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (message.Type == CreateFriendlyBattleMessage && player != null)
        {
            string text = message.Count > 0 ? message.GetString(0) : string.Empty;
            _clan.Management.PostHistory(ClanHistory_Base.HistoryEntryType.History_FriendlyBattleMessage, player.Id, text);
        }
    }

    /// <summary>
    /// The player is in the room now (the local player), or was online while in the clan before.
    /// </summary>
    public bool HasPlayerBeenSeen(string playerId)
    {
        if (IsInRoom(playerId))
        {
            return true;
        }
        DatabaseObject entry = _clan.Data == null ? null : ClanMember_Parser.FindEntry(_clan.Data, playerId);
        return entry != null && entry.Contains(ClanMember_Parser.LastOnlineKey);
    }

    /// <summary>
    /// Now for a player in the room, otherwise when they were last online in the clan
    /// (DateTime.MinValue when never).
    /// </summary>
    public DateTime LastOnline(string playerId)
    {
        if (IsInRoom(playerId))
        {
            return TimeManager.Now;
        }
        DatabaseObject entry = _clan.Data == null ? null : ClanMember_Parser.FindEntry(_clan.Data, playerId);
        return entry == null ? DateTime.MinValue : entry.GetDateTime(ClanMember_Parser.LastOnlineKey, DateTime.MinValue);
    }

    /// <summary>
    /// Joins the room (creating it when it is not there) through the logged-in connection.
    /// </summary>
    internal void Connect()
    {
        if (Connected || !ServerAPI_Connection.Connected)
        {
            return;
        }
        ServerAPI_Connection.Client.Multiplayer.CreateJoinRoom(RoomId, RoomType, false, null, null,
            delegate (Connection connection) { _connection = connection; },
            delegate (PlayerIOError error) { _connection = null; });
    }

    internal void Disconnect()
    {
        if (_connection != null)
        {
            _connection.Disconnect();
            _connection = null;
        }
    }

    /// <summary>
    /// Only the local player's own connection is known to the client.
    /// </summary>
    private bool IsInRoom(string playerId)
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        return Connected && player != null && player.Id == playerId;
    }
}
