/// <summary>
/// Holds shared string constants: two currency keys, a store link per mobile platform, the game
/// title and hashtag, and three push-notification topic names.
/// </summary>
public class Constants
{
    public const string MONEY = "money";
    public const string GEM = "gem";

    public const string HM_DESIGN_STORE_LINK_ANDROID = "market://details?id=com.meldazo.homedesigner.makeover.blast";
    public const string HM_DESIGN_STORE_LINK_IOS = "";

    public const string TITLE_NAME = "Home Designer";

    public const string HD_HASHTAG = "#Home_Designer";

    public const string FCM_ALL = "All";
    public const string FCM_TOURNAMENT_START = "TournamentStart";
    public const string FCM_TOURNAMENT_RANK = "TournamentRank";
}
