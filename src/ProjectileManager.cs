using System;

/// <summary>
/// Knows the kinds of projectile the weapons fire. A projectile is named "&lt;Type&gt;_&lt;Variant&gt;"
/// (for example "Shell_Mortar" or "Projectile_Bullet"); the part before the first underscore is its
/// type.
/// </summary>
public class ProjectileManager : Singleton<ProjectileManager>
{
    /// <summary>
    /// Projectile: a visible round that flies to its target. Shell: a lobbed round that bursts
    /// where it lands. Beam: a stream with no flying round (flame, gas).
    /// </summary>
    public enum ProjectileType
    {
        None,
        Projectile,
        Shell,
        Beam,
    }

    /// <summary>
    /// The type of the named projectile, or None for an empty or unknown name.
    /// </summary>
    public ProjectileType GetProjectileType(string projectile)
    {
        ProjectileType result = ProjectileType.None;
        if (!string.IsNullOrEmpty(projectile))
        {
            string typeName = projectile.Split('_')[0];
            ProjectileType parsed;
            if (Enum.TryParse(typeName, false, out parsed) && Enum.IsDefined(typeof(ProjectileType), parsed))
            {
                result = parsed;
            }
        }
        return result;
    }
}
