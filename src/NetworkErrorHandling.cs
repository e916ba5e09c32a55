using UnityEngine;

/// <summary>
/// Shows the player a problem with the server connection and reports it to analytics.
/// </summary>
public class NetworkErrorHandling : Singleton<NetworkErrorHandling>
{
    public enum ConnectionIssue
    {
        PlayerDataFailedToLoad,
        PlayerDataFailedToSave
    }

    public void DisplayConnectionIssue(ConnectionIssue issue, string message)
    {
        Debug.LogWarning("Connection issue " + issue + ": " + message);
        DeltaDNASystem.PlayerErrorEvent.Send(issue, message);
    }
}
