using UnityEngine;

/// <summary>
/// A UI element that controller navigation can select inside a scrolling list. While its
/// visibility movement is on, the list's content (Content, or this node's parent when unset) can
/// be scrolled to bring the node to the middle of the view (the content's parent).
/// </summary>
public class GUIControllerNode : MonoBehaviour
{
    public Transform Content;

    private bool _visabilityMovement;

    public void SetupVisabilityMovement(bool value)
    {
        _visabilityMovement = value;
    }

    /// <summary>
    /// Scrolls the content by the given percentage of the way that brings the node to the middle
    /// of the view: 100 centres it at once, 50 goes half way. Does nothing while the movement is
    /// off.
    /// </summary>
    public void UpdateVisabilityMovement(float value)
    {
        Transform content = (Content != null) ? Content : transform.parent;
        if (!_visabilityMovement || content == null)
        {
            return;
        }

        float fraction = value / 100.0f;
        if (fraction > 1.0f)
        {
            fraction = 1.0f;
        }
        if (fraction < 0.0f)
        {
            fraction = 0.0f;
        }

        Vector3 viewCentre = (content.parent != null) ? content.parent.position : new Vector3(0.0f, 0.0f, 0.0f);
        Vector3 offset = transform.position - viewCentre;
        content.position = content.position - offset * fraction;
    }
}
