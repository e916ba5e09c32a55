using System.Collections.Generic;
using PlayerIOClient;

/// <summary>
/// The logged-in connection to the game's server. Storage and rooms go through its Client, so
/// Connect must run (with the user's id) before them.
/// </summary>
public static class ServerAPI_Connection
{
    private const string GameId = "cardbattle";
    private const string ConnectionId = "public";

    private static Client _client;

    /// <summary>
    /// Null until Connect succeeds.
    /// </summary>
    public static Client Client
    {
        get { return _client; }
    }

    public static bool Connected
    {
        get { return _client != null; }
    }

    /// <summary>
    /// Logs the user in; a failure leaves no client and is reported to analytics.
    /// </summary>
    public static void Connect(string userId)
    {
        Dictionary<string, string> authenticationArguments = new Dictionary<string, string>();
        authenticationArguments["userId"] = userId;

        PlayerIO.Authenticate(GameId, ConnectionId, authenticationArguments, null,
            delegate (Client client)
            {
                _client = client;
            },
            delegate (PlayerIOError error)
            {
                _client = null;
                DeltaDNASystem.PlayerIOErrorEvent.Send("ServerAPI_Connection.Connect", error);
            });
    }
}
