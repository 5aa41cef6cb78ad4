/*
 * Tests the mailbox, friends list, invite links and gift links of a player who connects Facebook
 * on a fresh install, with a JSON file as the database. Database writes that file and points
 * FIREBASE_DB_JSON at it, and Friends builds the friend list for the social node. Scripts start
 * from ConnectToTheHouse or ConnectAndOpenMail, and FIREBASE_DYNAMIC_LINK supplies an invite or
 * gift link. Screens trims each line, so assertions can match consecutive lines without their
 * indentation.
 */
using System.IO;
using System.Linq;
using Xunit;

// A player who played on another device (opening tutorial done, level 2) installs the game, names themselves and
// takes the offer to connect Facebook; the house then greets them with the newly-linked notice, whose button opens the inbox.
public class SocialTests
{
    static readonly string[] ConnectToTheHouse =
    {
        "wait 5", "call TitleSceneController.OnButtonClicked play", "wait 1", "call TMP_InputField.set_text Bob",
        "call WChangeName.OnButtonClick ok", "wait 2", "call WConnectInfo.OnButtonClicked connect", "wait 12",
    };
    /// <summary>
    /// Confirming the newly-linked notice opens the inbox.
    /// </summary>
    static readonly string[] ConnectAndOpenMail = ConnectToTheHouse.Concat(new[] { "call WInfo.OnButtonClick pos", "wait 2" }).ToArray();

    // The database: the cloud save of the Facebook account's user (localuser1) with the given social data, and more nodes.
    static void Database(HostRun game, string social, string more = "")
    {
        string file = Path.Combine(game.DataDir, "db.json");
        // The fixed part closes social and localuser1 but leaves users and the root open, so
        // `more` must close them: "}}" does, and "}, 'content': {...}}" ends users and adds a root
        // node.
        string json = "{'users': {'localuser1': {'private': {'dialogueShowed': [true]}, 'public': {'a': 'Bob', 'b': 2}, 'social': {" + social + "}}" + more;
        File.WriteAllText(file, json.Replace('\'', '"'));
        game.Env["FIREBASE_DB_JSON"] = file;
    }

    /// <summary>
    /// Each friend becomes an entry keyed by its id, with level 3 and its friendSince value.
    /// </summary>
    static string Friends(params (string id, string name, long since)[] friends) =>
        "'lastUpdateFriendList': 1700000000000, 'friends': {" + string.Join(",", friends.Select(f =>
            $"'{f.id}': {{'name': '{f.name}', 'level': '3', 'friendSince': {f.since}, 'lastUpdateProfile': 1700000000000}}")) + "}";

    // Each screen's lines without their indentation.
    static string[] Screens(string output) =>
        output.Split("> screen").Select(s => string.Join("\n", s.Split('\n').Select(l => l.Trim()))).ToArray();

    [Fact]
    public void AdminAndUserMailReachTheInboxAndAClaimedGiftStaysClaimed()
    {
        using var game = new HostRun();
        const string userMail = "'g': {'u1': {'c': 'Hazel', 'e': 0, 'f': 'Hello', 'g': 'A note', 'h': 1700000001000}}";
        const string welcome = "'welcome': {'c': 'Admin', 'd': ['50 gem'], 'e': 1, 'f': 'Welcome [player]', 'g': 'A gift', 'h': 1700000000000}";
        // Two mails: the user mail in the social node and the admin welcome, whose [player]
        // placeholder becomes the player's name.
        Database(game, userMail, "}, 'content': {'admin': {'last_update': 1700000000000, 'mails': {" + welcome + "}}}}");
        var screens = Screens(game.Play(ConnectToTheHouse.Concat(new[] { "screen", "call WInfo.OnButtonClick pos", "wait 2", "screen",
            "tap actionButton", "wait 2", "screen", "tap acceptGiftButton", "wait 2", "screen", "tap acceptGiftButton" }).ToArray()));
        // Two mails before the inbox opens; after the welcome gift is claimed one remains and 50
        // gems are reported.
        Assert.Contains("mailNotif\ncountText \"2\"", screens[1]);
        Assert.Contains("senderText \"Admin\"\ndescription \"Welcome Bob\"", screens[2]);
        Assert.Contains("senderText \"Hazel\"\ndescription \"Hello\"", screens[2]);
        Assert.Contains("countText \"1\"", screens[3]);
        Assert.Contains("Analytics: event Own Gems {Value=50}", screens[3]);
        Assert.DoesNotContain("Welcome Bob", screens[4]);
        // The second tap finds no claim button, so the gift is granted once.
        Assert.Contains("tap: no active object acceptGiftButton", screens[4]);

        // Later the admin posts news: on the next start, still signed in, the mailbox is fetched again, and the claimed gift stays out.
        const string news = "'news': {'c': 'Admin', 'e': 0, 'f': 'News', 'h': 1700000005000}";
        // The same HostRun is run again, so the save from the first run carries over; last_update
        // moves forward as the news mail is added.
        Database(game, userMail, "}, 'content': {'admin': {'last_update': 1700000005000, 'mails': {" + welcome + "," + news + "}}}}");
        var after = game.Play("wait 5", "call TitleSceneController.OnButtonClicked play", "wait 15",
            "call DecorSceneController.OnButtonClicked mail", "wait 2", "screen");
        Assert.Contains("description \"News\"", Screens(after)[1]);
        Assert.DoesNotContain("Welcome Bob", after);
    }

    [Fact]
    public void TheRestoreDropsAMailFromAPlayerWhoIsNotAFriendAndEntersTheHouse()
    {
        using var game = new HostRun();
        // The mail's sender 'stranger' isn't among the friends, so the restore drops it.
        Database(game, "'g': {'m1': {'a': 'stranger', 'c': 'Stan', 'e': 0, 'f': 'Hi', 'g': 'From a stranger', 'h': 1700000001000}}", "}}");
        var screens = Screens(game.Play(ConnectAndOpenMail.Concat(new[] { "screen" }).ToArray()));
        Assert.Contains("scene: DecorScene (3)", screens[1]);
        Assert.Contains("description \"Your inbox is empty :(\"", screens[1]);
    }

    [Fact]
    public void FriendsAreListedOldestFirstAndSentLivesLandInTheFriendsMail()
    {
        using var game = new HostRun();
        // The player is also their own friend, so the lives they send land in the mailbox this game listens to.
        Database(game, Friends(("f1", "Carol", 1600000003000), ("f2", "Dave", 1600000001000), ("localuser1", "Bob", 1600000002000)) + @", 'g': {
            'l1': {'a': 'f1', 'c': 'Carol', 'd': ['1 lives'], 'e': 3, 'h': 1700000001000},
            'l2': {'a': 'f2', 'c': 'Dave', 'd': ['1 lives'], 'e': 3, 'h': 1700000002000},
            'k1': {'a': 'localuser1', 'c': 'Bob', 'd': ['1 lives'], 'e': 2, 'h': 1700000003000}}", "}}");
        // The inbox is shown, its action button tapped and shown again, then the friends tab opens
        // and its gem reward button is tapped.
        var output = game.Play(ConnectAndOpenMail.Concat(new[] { "screen", "tap actionButton", "wait 2", "screen",
            "call WInbox.OnButtonClick friends", "wait 2", "tap gemRewardButton", "screen" }).ToArray());
        var screens = Screens(output);
        Assert.Contains("senderText \"Bob\"\ndescription \"Asked for a life\"", screens[1]);
        // f1 and f2 each sent a life ('e' 3) and are grouped under the first name; the player's
        // own request ('e' 2) shows on its own.
        Assert.Contains("descriptionText \"Carol and 1 other friends\\n<color=#FF8211FF>Sent you lives\"", screens[1]);
        Assert.DoesNotContain("Asked for a life", screens[2]);
        // After the action button the request is gone and the group counts one more sender.
        Assert.Contains("descriptionText \"Carol and 2 other friends\\n<color=#FF8211FF>Sent you lives\"", screens[2]);
        var names = screens[3].Split('\n').Where(l => l.StartsWith("playerName")).ToArray();
        // Sorted by friendSince ascending: f2 (…1000), localuser1 (…2000), f1 (…3000).
        Assert.Equal(new[] { "playerName \"Dave\"", "playerName \"Bob\"", "playerName \"Carol\"" }, names);
        // Ten friends are needed and three are held, so 7 more.
        Assert.Contains("Tooltip Text \"Invite 7 more friends to earn 30 gems\"", screens[3]);
        Assert.DoesNotContain("Own Gems", output);
    }

    [Fact]
    public void AnInviteLinkAddsTheInviterAndTenFriendsEarnTheGemRewardOnce()
    {
        using var game = new HostRun();
        // Nine friends plus the inviter named by the link make ten.
        Database(game, Friends(Enumerable.Range(0, 9).Select(i => ("f" + i, "Friend" + i, 1600000000000L + i)).ToArray()),
            ", 'inviter': {'public': {'a': 'Frank', 'b': 14}}}}");
        game.Env["FIREBASE_DYNAMIC_LINK"] = "https://game.example/?invitedby=inviter";
        var screens = Screens(game.Play(ConnectAndOpenMail.Concat(new[] { "call WInbox.OnButtonClick friends", "wait 2", "screen",
            "call FriendsController.OnButtonClick invite", "tap gemRewardButton", "wait 2", "tap gemRewardButton",
            "call WindowController.CloseWindow", "call WindowController.CloseWindow", "wait 2", "call DecorSceneController.OnButtonClicked mail",
            "wait 1", "call WInbox.OnButtonClick friends", "wait 2", "screen" }).ToArray()));
        Assert.Contains("playerName \"Frank\"\nplayerLevel \"Level 14\"", screens[1]);
        // Ten of 25 friends makes the 30 gem reward claimable, once: the second tap finds no
        // button, and after reopening it is gone.
        Assert.Contains("friendsCounter \"Friends : 10/25\"", screens[1]);
        Assert.Contains("Share: Invitation\n", screens[1]);
        // The shared invitation carries the player's own id as invitedby.
        Assert.Contains("?invitedby=localuser1\n", screens[1]);
        Assert.Contains("Analytics: event Own Gems {Value=30}", screens[1]);
        Assert.Contains("tap: no active object gemRewardButton", screens[1]);
        Assert.Contains("friendsCounter", screens[2]);
        Assert.DoesNotContain("gemRewardButton", screens[2]);
    }

    [Fact]
    public void AGiftLinkOpensTheClaimWindowInTheHouseAndGrantsTheGiftOnce()
    {
        using var game = new HostRun();
        // A gifts node with the linked gift and the connect gift.
        Database(game, "", "}, 'content': {'gifts': {'spring': {'items': ['20 gem'], 'description': 'Spring gift'}, " +
            "'facebook_connect': {'items': ['30 gem'], 'description': 'Thanks for connecting'}}}}");
        game.Env["FIREBASE_DYNAMIC_LINK"] = "https://game.example/?gift=spring";
        var screens = Screens(game.Play(ConnectToTheHouse.Concat(new[] { "call WindowController.CloseWindow", "wait 3", "screen",
            "call WClaimGift.OnButtonClick claim", "wait 2", "screen", "call WClaimGift.OnButtonClick claim",
            "call DecorSceneController.OnButtonClicked mail", "wait 2", "screen" }).ToArray()));
        // The claim window appears in the house with the linked gift's 20 gems.
        Assert.Contains("\nWClaimGift\n", screens[1]);
        Assert.Contains("Item Text \"20\"", screens[1]);
        Assert.Contains("description \"Spring gift\"", screens[1]);
        Assert.Contains("Analytics: event Own Gems {Value=20}", screens[1]);
        Assert.DoesNotContain("\nWClaimGift\n", screens[2]);
        Assert.Contains("Gems Panel(Clone)\nText \"20\"", screens[2]);
        // Claiming again finds no window, so 20 stays the gem total.
        Assert.Contains("call: no active WClaimGift", screens[2]);
        // Connecting Facebook mailed its own gift to the inbox.
        Assert.Contains("senderText \"Facebook\"\ndescription \"Thanks for connecting\"", screens[3]);
    }
}
