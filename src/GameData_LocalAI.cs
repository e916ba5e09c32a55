using System.Collections.Generic;

/// <summary>
/// The computer opponents table (data/LocalAI.json): Id, Name (UI string key), Rating and Level.
/// </summary>
public class GameData_LocalAI : GameData<GameData_LocalAI>
{
    private List<LocalAIDefinition> _opponents = new List<LocalAIDefinition>();

    public override string TableId()
    {
        return "LocalAI";
    }

    public override void Clear()
    {
        _opponents.Clear();
    }

    public override void LoadEntry()
    {
        _opponents.Add(new LocalAIDefinition(GetString("Id", string.Empty), GetString("Name", string.Empty), GetInt("Rating", 0), GetInt("Level", 1)));
    }

    /// <summary>
    /// The opponent with the id, or null.
    /// </summary>
    public LocalAIDefinition GetOpponent(string id)
    {
        for (int i = 0; i < _opponents.Count; i++)
        {
            if (_opponents[i].Id == id)
            {
                return _opponents[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The table's first opponent, or null when it is empty.
    /// </summary>
    public LocalAIDefinition GetFirstOpponent()
    {
        return _opponents.Count > 0 ? _opponents[0] : null;
    }
}
