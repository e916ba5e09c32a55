/*
 * Holds the card information tree for the currently selected card and exposes the tree and its
 * card as two object entries to the UI mapping system. SelectCard builds a fresh tree on each
 * call.
 */
using UnityEngine;

// map the Card Information View
public class GUICardInformationViewer : UIMappings
{
    #region Private enum definitions
    private enum Lists
    {
        SelectedCard,
        SelectedCardInformation,
    }
    #endregion

    public const string MappingCategory = "CardInformationViewer";
    public static GUICardInformationViewer Instance;
    private GUICardInformation _selectedCardInformation;

    #region Public interface methods
    public GUICardInformationViewer()
    {
        AddObjects(typeof(Lists), GetListEntry);
    }

    public static void RegisterUIMappings()
    {
        GUICardInformationViewer cardinfoviewer = new GUICardInformationViewer();
        cardinfoviewer.RegisterMappings(MappingCategory);
        cardinfoviewer = null;
    }

    // called to build and get around to displaying the parameter card
    public void SelectCard(GUICard card, int level)
    {
        // Each call discards the previous tree and builds a new top-level node, so salient choices
        // made on the old tree are lost.
        _selectedCardInformation = GUICardInformation.BuildCardInformation(card, level);
    }
    #endregion

    #region IO mapping callbacks
    /// <summary>
    /// Both entries ignore the index and return one object each.
    /// </summary>
    private UIObjectInterface GetListEntry(int list, int index)
    {
        UIObjectInterface obj = null;

        switch ((Lists)list)
        {
            case Lists.SelectedCard:
                // Before SelectCard has run there is no selected card.
                obj = _selectedCardInformation == null ? null : _selectedCardInformation.GUICard;
                break;
            case Lists.SelectedCardInformation:
                obj = _selectedCardInformation;
                break;		
        }

        return obj;
    }
    #endregion
}
