/// <summary>
/// Holds app-wide static configuration: publisher and platform name strings, feature and debug
/// toggles read as global flags, and external service identifiers kept as compile-time constants.
/// </summary>
public struct Publisher{
    public static string NONE = "None";
    public static string BFG = "BigFishGame";
    public static string GH = "GameHouse";
    public static string LORVOZA = "Lorvoza";
}

/// <summary>
/// These are static fields, not consts, so they cannot serve as switch case labels and can be
/// reassigned at runtime.
/// </summary>
public struct TargetPlatform {
    public static string GooglePlay = "GooglePlay";
    public static string Amazon = "Amazon";
}

public class  Settings {
    /// <summary>
    /// targetPlatform has no initializer, so it stays null until it is assigned.
    /// </summary>
    public static string publisher = Publisher.NONE;
	public static string targetPlatform;

	public static bool showDebugPanel = true;
    public static bool showTutorials = true;

    //for testing purposes
    public static bool unlockAllFeatures = false;
    public static bool testRealIAP = false;
    public static bool enablePurchaseCoins = true;
    public static bool enableCrossPromo = true;
    public static bool cheatActivate = false;
    public static bool canActiveCheat = false;
    public static bool skipNormalLeveling = false;
    public static bool testIapAndAds = false;
    public static bool betaVersion = false;
    public static bool enableLeaderboardBtn = false;
    public static bool enableMoregamesBtn = true;
    public static bool enableQuitBtn = true;
    public static bool enableAchievements = true;

    /// <summary>
    /// Const strings are built into the calling code when it compiles, unlike the static toggles
    /// above, which can be changed at runtime.
    /// </summary>
    public const string FB_APP_ID = "YOUR_FACEBOOK_APP_ID";
    public const string GOOGLE_APP_ID = "YOUR_GOOGLE_APP_ID";
    public const string FACEBOOK_PAGE_URL = "https://page.example/game";
    public const string APPSFLYER_DEV_KEY_AND = "YOUR_APPSFLYER_DEV_KEY";
    public const string APPSFLYER_DEV_KEY_IOS = "YOUR_APPSFLYER_DEV_KEY";
}
