/// <summary>
/// Base of the definitions of entity plugins (optional parts of a unit, such as LimitedAmmo),
/// typed by the definition class itself. A plugin definition is parsed from the unit's entry in
/// the cards table by its own parser and is null when the unit has no such part.
/// </summary>
public class EntityPluginDefinition<TDefinition> where TDefinition : EntityPluginDefinition<TDefinition>
{
}
