/// <summary>
/// The platform the game runs on. This build is a desktop build installed directly, not through
/// a store or console.
/// </summary>
public static class DrPlatform
{
    public enum DrPlatformType
    {
        Standalone,
        Steam,
        PS4,
        XBOXONE
    }

    public static DrPlatformType CurrentPlatform
    {
        get { return DrPlatformType.Standalone; }
    }

    public static bool IsCurrentPlatform(DrPlatformType platform)
    {
        return CurrentPlatform == platform;
    }

    /// <summary>
    /// Where the game was installed from: its platform's store, or Standalone.
    /// </summary>
    public static string InstallSource
    {
        get { return CurrentPlatform.ToString(); }
    }

    public static class XBO
    {
        public static class User
        {
            /// <summary>
            /// Only an Xbox Live sign-in has a Gold subscription; this build has none.
            /// </summary>
            public static bool XBOGoldAccount
            {
                get { return false; }
            }
        }
    }
}
