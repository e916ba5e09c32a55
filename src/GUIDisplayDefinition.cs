/// <summary>
/// How a card is placed on the screens: lower DeckScreenSortOrder comes first in an arena's
/// card list.
/// </summary>
public class GUIDisplayDefinition
{
    public int DeckScreenSortOrder { get; set; }
}
