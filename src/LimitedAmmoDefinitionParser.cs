/*
 * Builds an ammo definition from loaded game data when the key exists.
 */
using UnityEngine;

public static class LimitedAmmoDefinitionParser
{
	private const string MaxAmmo = "ResourceQuantity";

	public static LimitedAmmoDefinition Parse(GameDataLoader loader)
	{
		LimitedAmmoDefinition definition = null;
		// Without the key, Parse returns null.
		if (loader.HasValue(MaxAmmo))
		{
			definition = new LimitedAmmoDefinition();
			definition.MaxAmmo = loader.GetInt(MaxAmmo, 0);
		}

		return definition;
	}
}
