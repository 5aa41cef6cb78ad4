using System.IO;
using System.Linq;
using Xunit;

public class SocialTests
{
    static readonly string[] NewPlayerToTheHouse =
    {
        "wait 5", "call TitleSceneController.OnButtonClicked play", "wait 1", "call TMP_InputField.set_text Bob",
        "call WChangeName.OnButtonClick ok", "wait 2", "call WConnectInfo.OnButtonClicked close", "wait 10",
    };
    static readonly string[] ReturningPlayerToTheHouse =
        { "wait 5", "call TitleSceneController.OnButtonClicked play", "wait 3", "call WConnectInfo.OnButtonClicked close", "wait 10" };

    static void Database(HostRun game, string json)
    {
        string file = Path.Combine(game.DataDir, "db.json");
        File.WriteAllText(file, json.Replace('\'', '"'));
        game.Env["FIREBASE_DB_JSON"] = file;
    }

    static string Friend(string id, string name, long since) =>
        $"'{id}': {{'name': '{name}', 'level': '3', 'friendSince': {since}, 'lastUpdateProfile': 1700000000000}}";

    [Fact]
    public void AdminAndUserMailReachTheInboxAndAGiftIsClaimedOnce()
    {
        using var game = new HostRun();
        Database(game, @"{'content': {'admin': {'last_update': 1700000000000, 'mails': {
            'welcome': {'c': 'Admin', 'd': ['50 gem'], 'e': 1, 'f': 'Welcome [player]', 'g': 'A gift', 'h': 1700000000000}}}},
          'users': {'localuser1': {'social': {'g': {'u1': {'c': 'Hazel', 'e': 0, 'f': 'Hello', 'g': 'A note', 'h': 1700000001000}}}}}}");
        var output = game.Play(NewPlayerToTheHouse.Concat(new[] {
            "screen", "call DecorSceneController.OnButtonClicked mail", "wait 2", "screen",
            "tap actionButton", "wait 2", "screen", "tap acceptGiftButton", "wait 2", "screen", "tap acceptGiftButton" }).ToArray());
        var screens = output.Split("> screen");
        Assert.Contains("mailNotif\n      countText \"2\"", screens[1]);
        Assert.Contains("senderText \"Admin\"\n                    description \"Welcome Bob\"", screens[2]);
        Assert.Contains("senderText \"Hazel\"\n                    description \"Hello\"", screens[2]);
        Assert.Contains("countText \"1\"", screens[3]);
        Assert.Contains("Own Gems {Value=50}", screens[3]);
        Assert.DoesNotContain("\"Admin\"", screens[4]);
        Assert.Contains("senderText \"Hazel\"", screens[4]);
        Assert.Contains("tap: no active object acceptGiftButton", screens[4]);
    }

    [Fact]
    public void FriendsAreListedOldestFirstAndSentLivesLandInTheFriendsMail()
    {
        using var game = new HostRun();
        // The player is listed as their own friend, so the lives they send land in the mailbox this game listens to.
        string friends = "'lastUpdateFriendList': 1700000000000, 'friends': {" + Friend("f1", "Carol", 1600000003000) + ","
            + Friend("f2", "Dave", 1600000001000) + "," + Friend("localuser1", "Bob", 1600000002000) + "}";
        Database(game, "{'users': {'localuser1': {'social': {" + friends + "}}}}");
        game.Play(NewPlayerToTheHouse);
        Database(game, "{'users': {'localuser1': {'social': {" + friends + @", 'g': {
            'l1': {'a': 'f1', 'c': 'Carol', 'd': ['1 lives'], 'e': 3, 'h': 1700000001000},
            'l2': {'a': 'f2', 'c': 'Dave', 'd': ['1 lives'], 'e': 3, 'h': 1700000002000},
            'k1': {'a': 'localuser1', 'c': 'Bob', 'd': ['1 lives'], 'e': 2, 'h': 1700000003000}}}}}}");
        var output = game.Play(ReturningPlayerToTheHouse.Concat(new[] {
            "call DecorSceneController.OnButtonClicked mail", "wait 2", "screen", "tap actionButton", "wait 2", "screen",
            "call WInbox.OnButtonClick friends", "wait 2", "tap gemRewardButton", "screen" }).ToArray());
        var screens = output.Split("> screen");
        Assert.Contains("senderText \"Bob\"\n                    description \"Asked for a life\"", screens[1]);
        Assert.Contains("descriptionText \"Carol and 1 other friends\\n<color=#FF8211FF>Sent you lives\"", screens[1]);
        Assert.DoesNotContain("Asked for a life", screens[2]);
        Assert.Contains("descriptionText \"Carol and 2 other friends\\n<color=#FF8211FF>Sent you lives\"", screens[2]);
        var names = screens[3].Split('\n').Where(l => l.Contains("playerName \"")).Select(l => l.Trim()).ToArray();
        Assert.Equal(new[] { "playerName \"Dave\"", "playerName \"Bob\"", "playerName \"Carol\"" }, names);
        Assert.Contains("Tooltip Text \"Invite 7 more friends to earn 30 gems\"", screens[3]);
        Assert.DoesNotContain("Own Gems", output);
    }

    [Fact]
    public void AnInviteLinkAddsTheInviterAndTenFriendsEarnTheGemRewardOnce()
    {
        using var game = new HostRun();
        string friends = string.Join(",", Enumerable.Range(0, 9).Select(i => Friend("f" + i, "Friend" + i, 1600000000000 + i)));
        Database(game, "{'users': {'inviter': {'public': {'a': 'Frank', 'b': 14}}, 'localuser1': {'social': {'lastUpdateFriendList': 1700000000000, 'friends': {" + friends + "}}}}}");
        game.Env["FIREBASE_DYNAMIC_LINK"] = "https://game.example/?invitedby=inviter";
        var output = game.Play(NewPlayerToTheHouse.Concat(new[] {
            "call DecorSceneController.OnButtonClicked mail", "wait 1", "call WInbox.OnButtonClick friends", "wait 2", "screen",
            "call FriendsController.OnButtonClick invite", "tap gemRewardButton", "wait 2", "tap gemRewardButton",
            "call WindowController.CloseWindow", "wait 2", "call DecorSceneController.OnButtonClicked mail", "wait 1",
            "call WInbox.OnButtonClick friends", "wait 2", "screen" }).ToArray());
        var screens = output.Split("> screen");
        Assert.Contains("playerName \"Frank\"\n                playerLevel \"Level 14\"", screens[1]);
        Assert.Contains("friendsCounter \"Friends : 10/25\"", screens[1]);
        Assert.Contains("Share: Invitation\n", screens[1]);
        Assert.Contains("?invitedby=localuser1\n", screens[1]);
        Assert.Contains("Analytics: event Own Gems {Value=30}", screens[1]);
        Assert.Contains("tap: no active object gemRewardButton", screens[1]);
        Assert.Contains("friendsCounter", screens[2]);
        Assert.DoesNotContain("gemRewardButton", screens[2]);
    }
}
