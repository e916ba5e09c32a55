using UnityEngine;

/// <summary>
/// The popup that shows what a card costs to deploy; it hands itself to its UI mappings, which
/// read its cost.
/// </summary>
public class CommandPointsPopup : MonoBehaviour
{
    public int Cost;

    void Start()
    {
        new GUICommandPointsPopup(this);
    }
}
