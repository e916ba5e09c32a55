/// <summary>
/// The kind of card: a unit that moves, a building that stays where it is placed, or sea
/// support that strikes from off the map.
/// </summary>
public enum CardType
{
    Unit,
    Building,
    SeaSupport,
}
