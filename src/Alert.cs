using UnityEngine;

/// <summary>
/// The alert popup: one message with a title and up to two buttons. Show replaces what it showed
/// and makes the "Alert" UI visible.
/// </summary>
public class Alert : Singleton<Alert>
{
    public enum AlertShownReason
    {
        ToolsMistake,
    }

    public AlertShownReason Reason { get; private set; }

    public string Title { get; private set; }

    public string Message { get; private set; }

    public string Button1 { get; private set; }

    public string Button2 { get; private set; }

    /// <summary>
    /// An empty button text means no such button.
    /// </summary>
    public void Show(AlertShownReason reason, string title, string message, string button1, string button2)
    {
        Reason = reason;
        Title = title;
        Message = message;
        Button1 = button1;
        Button2 = button2;
        Debug.Log("Alert (" + reason + "): " + title + " - " + message);
        GUIHelper.SetUIVisible("Alert", true);
    }
}
