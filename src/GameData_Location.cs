using System.Collections.Generic;

/// <summary>
/// The locations table (data/Locations.json): one entry per location, in the order the clan
/// screen steps through them; Id, and Name, the UI string key of its name.
/// </summary>
public class GameData_Location : GameData<GameData_Location>
{
    private List<PlayerLocation> _locations = new List<PlayerLocation>();

    public override string TableId()
    {
        return "Locations";
    }

    public override void Clear()
    {
        _locations.Clear();
    }

    public override void LoadEntry()
    {
        _locations.Add(new PlayerLocation(GetString("Id", string.Empty), GetString("Name", string.Empty)));
    }

    /// <summary>
    /// The location with the id, or null.
    /// </summary>
    public PlayerLocation GetPlayerLocation(string id)
    {
        for (int i = 0; i < _locations.Count; i++)
        {
            if (_locations[i].Id == id)
            {
                return _locations[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The location after the one with the id, wrapping round to the first; the first one for an
    /// unknown id, null when there are none.
    /// </summary>
    public PlayerLocation GetNextLocation(string id)
    {
        if (_locations.Count == 0)
        {
            return null;
        }
        int index = -1;
        for (int i = 0; i < _locations.Count; i++)
        {
            if (_locations[i].Id == id)
            {
                index = i;
                break;
            }
        }
        return _locations[(index + 1) % _locations.Count];
    }
}
