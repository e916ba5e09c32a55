/// <summary>
/// One taunt of the taunts table: its position in the table (sent in taunt commands) and its text.
/// </summary>
public class BattleTaunt
{
    private int _tauntIndex;
    private int _textId;

    public BattleTaunt(int tauntIndex, string textKey)
    {
        _tauntIndex = tauntIndex;
        _textId = StringUID.GenerateUID(textKey);
    }

    public int TauntIndex
    {
        get { return _tauntIndex; }
    }

    /// <summary>
    /// The taunt's text in the current language (UI strings table).
    /// </summary>
    public string Contents
    {
        get { return GUIString.GetString(_textId); }
    }
}
