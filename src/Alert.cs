using UnityEngine;

/// <summary>
/// The alert popup: one message with a title and up to two buttons. Show logs the message and
/// makes the "Alert" UI visible.
/// </summary>
public class Alert : Singleton<Alert>
{
    public enum AlertShownReason
    {
        ToolsMistake,
    }

    /// <summary>
    /// An empty button text means no such button.
    /// </summary>
    public void Show(AlertShownReason reason, string title, string message, string button1, string button2)
    {
        Debug.Log("Alert (" + reason + "): " + title + " - " + message);
        GUIHelper.SetUIVisible("Alert", true);
    }
}
