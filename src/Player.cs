using System;
using System.Collections.Generic;
using PlayerIOClient;

/// <summary>
/// A player's profile. It lives on the server as one object in PlayerObjects (key: the player's
/// id) with a sub-object per part, and a rating kept by season (PlayerRating and
/// SeasonalPlayerRating, read through PlayerRatingLoader).
/// Loading runs in steps that UpdateState advances as the server answers (PlayerCache and
/// PlayerManager call it while the player is not Loaded). RequestSave marks the player Saving; the
/// save itself runs on the next UpdateState, raising OnSaveBegin before the profile is written and
/// OnSaveFinished once the server has it.
/// </summary>
public class Player
{
    public enum DataState
    {
        Uninitialised,
        Loading,
        Loaded,
        Saving,
        Error
    }

    private enum LoadStep
    {
        Profile,
        RatingRecord,
        Rating
    }

    public const string PlayerTable = "PlayerObjects";
    public const string RatingTable = "PlayerRating";

    private const int DeckSize = 8;

    private DataState _state = DataState.Uninitialised;
    private LoadStep _loadStep;
    private bool _createIfMissing;
    private StorageCache _profile;
    private StorageCache _ratingRecord;
    private PlayerRatingLoader _ratingLoader;
    private bool _saveRequested;
    private bool _saveInFlight;

    private string _id;
    private PlayerInfo _playerInfo;
    private PlayerStats _playerStats;
    private PlayerCurrency _currency;
    private PlayerRating _playerRating;
    private PlayerPurchases _purchases;
    private PlayerOptionsData _optionsData;
    private MobileNotificationsData _mobileNotificationsData;
    private PlayerData _crateData;
    private PlayerClanData _playerClanData;
    private SpecialOffersPlayerData _specialOffersData;
    private PlayerTabAttractorsData _tabAttractorsData;
    private List<Card> _ownedCards;
    private Deck _currentDeck;

    private Clan _clan;
    private ClanMember _clanMemberInfo;

    public Player()
    {
        ResetParts();
    }

    public event Action OnSaveBegin;
    public event Action OnSaveFinished;

    public string Id
    {
        get { return _id; }
        set { _id = value; }
    }

    public DataState State
    {
        get { return _state; }
    }

    /// <summary>
    /// True while the profile is loaded (also while it saves).
    /// </summary>
    public bool Ready
    {
        get { return _state == DataState.Loaded || _state == DataState.Saving; }
    }

    public PlayerInfo PlayerInfo
    {
        get { return _playerInfo; }
    }

    public PlayerStats PlayerStats
    {
        get { return _playerStats; }
    }

    public PlayerCurrency Currency
    {
        get { return _currency; }
    }

    public PlayerRating PlayerRating
    {
        get { return _playerRating; }
    }

    public PlayerPurchases Purchases
    {
        get { return _purchases; }
    }

    public PlayerOptionsData OptionsData
    {
        get { return _optionsData; }
    }

    public MobileNotificationsData MobileNotificationsData
    {
        get { return _mobileNotificationsData; }
    }

    public PlayerData CrateData
    {
        get { return _crateData; }
    }

    public PlayerClanData PlayerClanData
    {
        get { return _playerClanData; }
    }

    public SpecialOffersPlayerData SpecialOffersData
    {
        get { return _specialOffersData; }
    }

    public PlayerTabAttractorsData TabAttractorsData
    {
        get { return _tabAttractorsData; }
    }

    #region Cards

    public List<Card> OwnedCards
    {
        get { return _ownedCards; }
    }

    public Deck CurrentDeck
    {
        get { return _currentDeck; }
    }

    public int NumOwnedCards
    {
        get { return OwnedCards.Count; }
    }

    public Card GetOwnedCard(int index)
    {
        return OwnedCards[index];
    }

    /// <summary>
    /// The owned card with the id, or null.
    /// </summary>
    public Card GetOwnedCard(string id)
    {
        foreach (Card card in OwnedCards)
        {
            if (card.Id == id)
            {
                return card;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds copies of a card; a card not owned yet joins the collection at level 1.
    /// </summary>
    public void AddCards(string id, int count)
    {
        Card card = GetOwnedCard(id);
        if (card == null)
        {
            OwnedCards.Add(new Card(id, count));
        }
        else
        {
            card.NumberOfCards += count;
        }
    }

    /// <summary>
    /// Back to the starting collection and deck, then saves.
    /// </summary>
    public void ResetCardsAndDecks()
    {
        SetStartingCards();
        if (GUIPlayerDeck.Instance != null && Singleton<PlayerManager>.Instance.DefaultPlayer == this)
        {
            GUIPlayerDeck.Instance.SyncCards();
        }
        RequestSave();
    }

    /// <summary>
    /// One copy at level 1 of every card of arena 0, and a deck of the first eight of them.
    /// </summary>
    private void SetStartingCards()
    {
        _ownedCards = new List<Card>();
        GameData_Cards cards = GameData<GameData_Cards>.Instance;
        for (int i = 0; i < cards.NumCards; i++)
        {
            EntityDefinition definition = cards.GetCard(i);
            if (definition.ArenaUnlockDefinition != null && definition.ArenaUnlockDefinition.Arena == 0)
            {
                OwnedCards.Add(new Card(definition.Id, 1));
            }
        }

        _currentDeck = new Deck();
        CurrentDeck.SetupDeck(OwnedCards.GetRange(0, Math.Min(DeckSize, OwnedCards.Count)).ToArray());
    }

    #endregion

    #region Clan

    public Clan Clan
    {
        get { return _clan; }
    }

    /// <summary>
    /// The player's entry in their clan's members; null when not in a clan. Set by whoever loads
    /// the clan.
    /// </summary>
    public ClanMember ClanMemberInfo
    {
        get { return _clanMemberInfo; }
        set { _clanMemberInfo = value; }
    }

    public void SetClan(Clan clan)
    {
        _clan = clan;
        if (clan == null)
        {
            _clanMemberInfo = null;
        }
    }

    /// <summary>
    /// Presence is hidden only where the console's privacy settings rule it, which this build
    /// cannot read; everywhere else every player's presence is visible.
    /// </summary>
    public bool CanSeeOnlinePresence
    {
        get
        {
            return !DrPlatform.IsCurrentPlatform(DrPlatform.DrPlatformType.PS4) &&
                !DrPlatform.IsCurrentPlatform(DrPlatform.DrPlatformType.XBOXONE);
        }
    }

    #endregion

    #region Loading

    /// <summary>
    /// Loads the stored player; a player the server does not have ends in Error.
    /// </summary>
    public void Load()
    {
        StartLoad(false);
    }

    /// <summary>
    /// Loads the stored player, or creates it with the starting values when the server has none
    /// (the local user's own player).
    /// </summary>
    public void LoadOrCreate()
    {
        StartLoad(true);
    }

    private void StartLoad(bool createIfMissing)
    {
        _createIfMissing = createIfMissing;
        _state = DataState.Loading;
        _loadStep = LoadStep.Profile;
        _ratingLoader = null;
        _ratingRecord = null;
        _profile = createIfMissing ? ServerAPI_Storage.CreateOrLoadData(PlayerTable, Id) : ServerAPI_Storage.LoadData(PlayerTable, Id);
        UpdateState();
    }

    /// <summary>
    /// Advances loading or saving as far as the server's answers allow.
    /// </summary>
    public void UpdateState()
    {
        if (_state == DataState.Loading)
        {
            UpdateLoading();
        }
        if (_state == DataState.Saving)
        {
            UpdateSaving();
        }
    }

    private void UpdateLoading()
    {
        if (_loadStep == LoadStep.Profile)
        {
            if (_profile.State == ServerAPI_Storage.State.Loading || _profile.State == ServerAPI_Storage.State.Saving)
            {
                return;
            }
            if (_profile.State == ServerAPI_Storage.State.Error || _profile.DatabaseObject == null)
            {
                LoadFailed("no profile");
                return;
            }

            DatabaseObject data = _profile.DatabaseObject;
            if (data.Count == 0 && _createIfMissing)
            {
                SetUpNewPlayer();
                WriteProfile(data);
                ServerAPI_Storage.CommitChanges(_profile);
            }
            else
            {
                ReadProfile(data);
            }

            _ratingRecord = _createIfMissing ? ServerAPI_Storage.CreateOrLoadData(RatingTable, Id) : ServerAPI_Storage.LoadData(RatingTable, Id);
            _loadStep = LoadStep.RatingRecord;
        }

        if (_loadStep == LoadStep.RatingRecord)
        {
            if (_ratingRecord.State == ServerAPI_Storage.State.Loading || _ratingRecord.State == ServerAPI_Storage.State.Saving)
            {
                return;
            }
            if (_ratingRecord.State == ServerAPI_Storage.State.Error || _ratingRecord.DatabaseObject == null)
            {
                LoadFailed("no rating");
                return;
            }

            // The first season's record of a new player starts at the new player rating.
            DatabaseObject record = _ratingRecord.DatabaseObject;
            if (!record.Contains("Rating") && _createIfMissing)
            {
                record.Set("PlayerId", Id);
                record.Set("Rating", GameData<GameData_NewPlayer>.Instance.Rating);
                ServerAPI_Storage.CommitChanges(_ratingRecord);
                if (_ratingRecord.State != ServerAPI_Storage.State.Loaded)
                {
                    return;
                }
            }

            _ratingLoader = new PlayerRatingLoader(Id, GameData<SeasonData>.Instance);
            _loadStep = LoadStep.Rating;
        }

        if (_loadStep == LoadStep.Rating)
        {
            _ratingLoader.Update();
            if (_ratingLoader.State == PlayerRatingLoader.DataState.Loading)
            {
                return;
            }
            if (_ratingLoader.State == PlayerRatingLoader.DataState.Error)
            {
                LoadFailed("rating did not load");
                return;
            }

            PlayerRating.SetSeasonObject(_ratingLoader.CurrentSeasonObject, GameData<SeasonData>.Instance.CurrentSeason);
            _ratingLoader = null;
            LoadFinished();
        }
    }

    private void LoadFinished()
    {
        _state = DataState.Loaded;
        ServerAPI_Clan.LoadPlayerClan(Id);

        if (IsDefaultPlayer)
        {
            PlayerStats.StartSession(TimeManager.Now);

            // A season entry made from an earlier season's is stored at once, so the new season
            // has its entry even before the first save.
            StorageCache seasonObject = PlayerRating.CurrentSeasonObject;
            if (seasonObject != null && seasonObject.DatabaseObject != null && seasonObject.DatabaseObject.Key == null)
            {
                PlayerRating.SaveSeason(Id);
            }
        }

        if (_saveRequested)
        {
            _state = DataState.Saving;
        }
    }

    private void LoadFailed(string reason)
    {
        _state = DataState.Error;
        _ratingLoader = null;
        if (IsDefaultPlayer)
        {
            Singleton<NetworkErrorHandling>.Instance.DisplayConnectionIssue(NetworkErrorHandling.ConnectionIssue.PlayerDataFailedToLoad, "Player " + Id + ": " + reason);
        }
        else
        {
            UnityEngine.Debug.LogWarning("Player " + Id + " failed to load: " + reason);
        }
    }

    private bool IsDefaultPlayer
    {
        get { return Singleton<PlayerManager>.Instance.DefaultPlayer == this; }
    }

    /// <summary>
    /// Starting values: the default alias (shown as the localised default name), level 1, the
    /// new player currencies and arena, and the starting cards.
    /// </summary>
    private void SetUpNewPlayer()
    {
        ResetParts();

        string shortId = (Id == null ? string.Empty : Id).Length > 6 ? Id.Substring(0, 6) : Id;
        PlayerInfo.Alias = "Player" + shortId;
        PlayerInfo.UseDefaultAlias = true;

        GameData_NewPlayer newPlayer = GameData<GameData_NewPlayer>.Instance;
        Currency.Premium = newPlayer.Premium;
        Currency.Supplies = newPlayer.Supplies;
        PlayerRating.Arena = newPlayer.Arena;

        DateTime now = TimeManager.Now;
        PlayerStats.CreationTime = now;
        PlayerStats.SaveTime = now;

        SetStartingCards();
    }

    private void ResetParts()
    {
        _playerInfo = new PlayerInfo();
        _playerStats = new PlayerStats();
        _currency = new PlayerCurrency();
        _playerRating = new PlayerRating();
        _purchases = new PlayerPurchases();
        _optionsData = new PlayerOptionsData();
        _mobileNotificationsData = new MobileNotificationsData();
        _crateData = new PlayerData();
        _playerClanData = new PlayerClanData();
        _specialOffersData = new SpecialOffersPlayerData();
        _tabAttractorsData = new PlayerTabAttractorsData();
        _ownedCards = new List<Card>();
        _currentDeck = new Deck();
    }

    /// <summary>
    /// Parts missing from the profile keep their starting values; cards no longer in the cards
    /// table are dropped.
    /// </summary>
    private void ReadProfile(DatabaseObject data)
    {
        ResetParts();

        DatabaseObject part;
        if ((part = data.GetObject("Info")) != null) PlayerInfo.Load(part);
        if ((part = data.GetObject("Stats")) != null) PlayerStats.Load(part);
        if ((part = data.GetObject("Currency")) != null) Currency.Load(part);
        if ((part = data.GetObject("Rating")) != null) PlayerRating.Load(part);
        if ((part = data.GetObject("Purchases")) != null) Purchases.Load(part);
        if ((part = data.GetObject("Options")) != null) OptionsData.Load(part);
        if ((part = data.GetObject("Notifications")) != null) MobileNotificationsData.Load(part);
        if ((part = data.GetObject("Crates")) != null) CrateData.Load(part);
        if ((part = data.GetObject("ClanData")) != null) PlayerClanData.Load(part);
        if ((part = data.GetObject("SpecialOffers")) != null) SpecialOffersData.Load(part);

        DatabaseArray cards = data.GetArray("Cards");
        if (cards != null)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                DatabaseObject cardData = cards.GetObject(i);
                string id = cardData.GetString("Id", string.Empty);
                if (GameData<GameData_Cards>.Instance.GetCard(id) != null && GetOwnedCard(id) == null)
                {
                    Card card = new Card(id, cardData.GetInt("Count", 0));
                    card.Level = cardData.GetInt("Level", card.Level);
                    OwnedCards.Add(card);
                }
            }
        }
        if ((part = data.GetObject("Deck")) != null) _currentDeck = new Deck(OwnedCards, part);

        // Last, as loading the attractor flags refreshes the tab attractors from the player.
        if ((part = data.GetObject("TabAttractors")) != null) TabAttractorsData.Load(part);
    }

    /// <summary>
    /// Every part goes into a fresh sub-object, so nothing of an earlier save is left behind.
    /// </summary>
    private void WriteProfile(DatabaseObject data)
    {
        data.Set("Id", Id);

        DatabaseObject part;
        part = new DatabaseObject(); PlayerInfo.Save(part); data.Set("Info", part);
        part = new DatabaseObject(); PlayerStats.Save(part); data.Set("Stats", part);
        part = new DatabaseObject(); Currency.Save(part); data.Set("Currency", part);
        part = new DatabaseObject(); PlayerRating.Save(part); data.Set("Rating", part);
        part = new DatabaseObject(); Purchases.Save(part); data.Set("Purchases", part);
        part = new DatabaseObject(); OptionsData.Save(part); data.Set("Options", part);
        part = new DatabaseObject(); MobileNotificationsData.Save(part); data.Set("Notifications", part);
        part = new DatabaseObject(); CrateData.Save(part); data.Set("Crates", part);
        part = new DatabaseObject(); PlayerClanData.Save(part); data.Set("ClanData", part);
        part = new DatabaseObject(); SpecialOffersData.Save(part); data.Set("SpecialOffers", part);
        part = new DatabaseObject(); TabAttractorsData.Save(part); data.Set("TabAttractors", part);

        DatabaseArray cards = new DatabaseArray();
        foreach (Card card in OwnedCards)
        {
            DatabaseObject cardData = new DatabaseObject();
            cardData.Set("Id", card.Id);
            cardData.Set("Level", card.Level);
            cardData.Set("Count", card.NumberOfCards);
            cards.Add(cardData);
        }
        data.Set("Cards", cards);

        part = new DatabaseObject(); CurrentDeck.Save(part); data.Set("Deck", part);
    }

    #endregion

    #region Saving

    /// <summary>
    /// Saves on the next UpdateState. A player that is not loaded is never saved; a request made
    /// while loading waits for the load.
    /// </summary>
    public void RequestSave()
    {
        if (_state == DataState.Loaded || _state == DataState.Saving)
        {
            _saveRequested = true;
            _state = DataState.Saving;
        }
        else if (_state == DataState.Loading)
        {
            _saveRequested = true;
        }
    }

    /// <summary>
    /// Requests a save only when this is the default (local) player.
    /// </summary>
    public void RequestSaveIfDefaultPlayer()
    {
        if (IsDefaultPlayer)
        {
            RequestSave();
        }
    }

    private void UpdateSaving()
    {
        if (!_saveInFlight && _saveRequested)
        {
            BeginSave();
        }

        if (_saveInFlight)
        {
            StorageCache seasonObject = PlayerRating.CurrentSeasonObject;
            if (IsSaving(_profile) || IsSaving(seasonObject))
            {
                return;
            }
            _saveInFlight = false;

            if (_profile.State == ServerAPI_Storage.State.Error || (seasonObject != null && seasonObject.State == ServerAPI_Storage.State.Error))
            {
                // The data stays in memory and goes out with the next save.
                _state = DataState.Loaded;
                PlayerIOError error = _profile.Error == null ? seasonObject.Error : _profile.Error;
                Singleton<NetworkErrorHandling>.Instance.DisplayConnectionIssue(NetworkErrorHandling.ConnectionIssue.PlayerDataFailedToSave, error == null ? "Save failed" : error.Message);
                return;
            }

            // A save requested meanwhile (or by a handler below) keeps the player Saving.
            _state = _saveRequested ? DataState.Saving : DataState.Loaded;
            if (OnSaveFinished != null)
            {
                OnSaveFinished();
            }
        }
        else if (!_saveRequested)
        {
            _state = DataState.Loaded;
        }
    }

    private void BeginSave()
    {
        _saveRequested = false;
        _saveInFlight = true;

        if (OnSaveBegin != null)
        {
            OnSaveBegin();
        }

        DateTime now = TimeManager.Now;
        if (IsDefaultPlayer)
        {
            PlayerStats.UpdateSession(now);
        }
        PlayerStats.SaveTime = now;

        WriteProfile(_profile.DatabaseObject);
        ServerAPI_Storage.CommitChanges(_profile);
        PlayerRating.SaveSeason(Id);
    }

    private static bool IsSaving(StorageCache cache)
    {
        return cache != null && cache.State == ServerAPI_Storage.State.Saving;
    }

    #endregion
}
