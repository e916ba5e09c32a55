using UnityEngine;

/// <summary>
/// The taunt bubble of a unit (its owner's latest taunt), a component on the unit's game object.
/// Mappings gives the bubble's UI mappings for the unit in `entity`.
/// </summary>
public class GUITaunt : MonoBehaviour
{
    public Entity entity;

    private GUITauntMappings _mappings;

    public GUITauntMappings Mappings
    {
        get
        {
            if (_mappings == null)
            {
                _mappings = new GUITauntMappings(this);
            }
            return _mappings;
        }
    }
}
