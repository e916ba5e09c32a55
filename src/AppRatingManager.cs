using UnityEngine;

/// <summary>
/// Asks the player to rate the app in the store, once, after the game has made the rating
/// available to them (PlayerInfo.AppRatingAvailable). The instance made last is AppRatingInstance.
/// </summary>
public class AppRatingManager
{
    private static AppRatingManager _appRatingInstance;

    private bool _reviewRequested;

    public AppRatingManager()
    {
        _appRatingInstance = this;
    }

    public static AppRatingManager AppRatingInstance
    {
        get { return _appRatingInstance; }
    }

    public bool CanRateApp
    {
        get
        {
            Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
            return !_reviewRequested && player != null && player.PlayerInfo != null && player.PlayerInfo.AppRatingAvailable;
        }
    }

    public void AskForReview()
    {
        _reviewRequested = true;
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (player != null && player.PlayerInfo != null)
        {
            player.PlayerInfo.AppRatingAvailable = false;
        }
        Debug.Log("AppRatingManager: asking the player for a store review");
    }
}
