/// <summary>
/// How a card is placed on the screens: lower DeckScreenSortOrder comes first in an arena's
/// card list.
/// </summary>
public class GUIDisplayDefinition
{
    private int _deckScreenSortOrder;

    public int DeckScreenSortOrder
    {
        get { return _deckScreenSortOrder; }
        set { _deckScreenSortOrder = value; }
    }
}
