using UnityEngine;

/// <summary>
/// The popup that shows what a card costs to deploy; GUICommandPointsPopup reads its cost.
/// </summary>
public class CommandPointsPopup : MonoBehaviour
{
    public int Cost;
}
