using UnityEngine;

/// <summary>
/// The overlay of a unit (health, deploy, camouflage, ammo, team, taunt), a component on the unit's
/// game object. Mappings gives the overlay's UI mappings for the unit in `entity`.
/// </summary>
public class GUIDisplay : MonoBehaviour
{
    public Entity entity;

    /// <summary>
    /// The unit was just spawned onto an enemy's attention (shows the aggro marker).
    /// </summary>
    public bool SpawningAgro;

    /// <summary>
    /// A camouflaged unit was spawned on this unit's side.
    /// </summary>
    public bool SideCamoSpawn;

    /// <summary>
    /// A camouflaged unit of this side was revealed.
    /// </summary>
    public bool SideCamoReveal;

    private GUIDisplayMappings _mappings;

    public GUIDisplayMappings Mappings
    {
        get
        {
            if (_mappings == null)
            {
                _mappings = new GUIDisplayMappings(this);
            }
            return _mappings;
        }
    }
}
