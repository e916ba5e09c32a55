using PlayerIOClient;

/// <summary>
/// The player's rating and arena. The rating value lives in the current season's rating entry
/// (loaded by PlayerRatingLoader); arena, promotion and location are kept with the profile.
/// Arena levels count from 1.
/// </summary>
public class PlayerRating
{
    private StorageCache _seasonObject;
    private long _season;
    private int _ratingValue;
    private int _arena;
    private bool _pendingArenaPromotion;
    private bool _forceTrainingArena;
    private string _locationId;

    public PlayerRating()
    {
        _arena = 1;
        _locationId = string.Empty;
    }

    public int RatingValue
    {
        get { return _ratingValue; }
    }

    public int Arena
    {
        get { return _arena; }
        set { _arena = value; }
    }

    /// <summary>
    /// Set when the player has reached a new arena that they have not been shown yet.
    /// </summary>
    public bool PendingArenaPromotion
    {
        get { return _pendingArenaPromotion; }
        set { _pendingArenaPromotion = value; }
    }

    /// <summary>
    /// Set by the tools to keep the player in a chosen training arena.
    /// </summary>
    public bool ForceTrainingArena
    {
        get { return _forceTrainingArena; }
        set { _forceTrainingArena = value; }
    }

    public string LocationId
    {
        get { return _locationId; }
    }

    /// <summary>
    /// The current season's rating entry, null before the rating has loaded.
    /// </summary>
    public StorageCache CurrentSeasonObject
    {
        get { return _seasonObject; }
    }

    public void Load(DatabaseObject data)
    {
        Arena = data.GetInt("Arena", 1);
        PendingArenaPromotion = data.GetBool("PendingArenaPromotion", false);
        ForceTrainingArena = data.GetBool("ForceTrainingArena", false);
        _locationId = data.GetString("LocationId", string.Empty);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("Arena", Arena);
        data.Set("PendingArenaPromotion", PendingArenaPromotion);
        data.Set("ForceTrainingArena", ForceTrainingArena);
        data.Set("LocationId", LocationId == null ? string.Empty : LocationId);
    }

    /// <summary>
    /// Takes the rating from the season's entry.
    /// </summary>
    public void SetSeasonObject(StorageCache seasonObject, long season)
    {
        _seasonObject = seasonObject;
        _season = season;
        _ratingValue = (seasonObject != null && seasonObject.DatabaseObject != null) ? seasonObject.DatabaseObject.GetInt("Rating", 0) : 0;
    }

    /// <summary>
    /// Writes the rating into the season's entry (with the player and season it belongs to) and
    /// commits it.
    /// </summary>
    public void SaveSeason(string playerId)
    {
        if (_seasonObject == null || _seasonObject.DatabaseObject == null)
        {
            return;
        }
        _seasonObject.DatabaseObject.Set("PlayerId", playerId);
        _seasonObject.DatabaseObject.Set("Season", _season);
        _seasonObject.DatabaseObject.Set("Rating", RatingValue);
        ServerAPI_Storage.CommitChanges(_seasonObject);
    }
}
