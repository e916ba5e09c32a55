/*
 * Holds the per-definition ammo cap that InitialiseAmmos copies in.
 */
using UnityEngine;

public class LimitedAmmoDefinition : EntityPluginDefinition<LimitedAmmoDefinition>
{
    public int MaxAmmo;
}
