/*
 * Runs the game from prepared saves to check the lives counter, its timer, gem refills, infinite
 * life and asking friends for lives. Player sets the lives and their clocks from one captured
 * time. Screens replays ToDecor before each command list and trims every line, so assertions can
 * match nested lines joined by "\n". Saved reads the save back after the run.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

public class LivesTests
{
    static readonly string[] ToDecor =
    {
        "wait 5", "call TitleSceneController.OnButtonClicked play", "wait 2", "call TMP_InputField.set_text Bob",
        "call WChangeName.OnButtonClick ok", "wait 2", "call WConnectInfo.OnButtonClicked close", "wait 10",
    };

    // A player past every dialogue with `lives` lives, the last one lost `minutesAgo`, and infinite life for `infiniteMinutes` more.
    static HostRun Player(int lives, double minutesAgo, int gems, double infiniteMinutes = 0)
    {
        var game = new HostRun();
        // Both times are measured from this one instant. With infiniteMinutes = 0, the end has
        // already passed by the time the game reads it.
        var now = DateTime.UtcNow;
        var data = new PlayerData
        {
            publicData = new PublicData { currentLevelPlayed = 2 },
            privateData = new PrivateData
            {
                dialogueShowed = Enumerable.Repeat(true, 100).ToList(), lives = lives, totalGems = gems,
                lastTimeLivesChanged = now.AddMinutes(-minutesAgo), infiniteLifeEndDate = now.AddMinutes(infiniteMinutes),
            },
        };
        game.Save = data;
        return game;
    }

    static PlayerData Saved(HostRun game) =>
        game.Save;

    // Each screen's lines without their indentation; [0] is what came before the first screen.
    static string[] Screens(HostRun game, params string[] commands) =>
        game.Play(ToDecor.Concat(commands).ToArray()).Split("> screen").Select(s => string.Join("\n", s.Split('\n').Select(l => l.Trim()))).ToArray();

    [Fact]
    public void ALifeComesBackOnTheClockAndGemsRefillTheRest()
    {
        // Two lives, the last lost 29 minutes ago: the first screen shows only seconds to the next
        // life. After the wait there are 3 lives with 29 minutes to the next, so one life returns
        // each 30 minutes.
        using var game = Player(2, 29, 100);
        var screens = Screens(game, "call DecorSceneController.OnButtonClicked lives", "wait 1", "screen", "wait 60", "screen",
            "call WMoreLives.OnButtonClick refill", "wait 2", "screen");
        Assert.Matches("livesText \"2\"\ndescText \"Next life in [0-9]+s\"", screens[1]);
        Assert.Matches("livesText \"3\"\ndescText \"Next life in 29m [0-9]+s\"", screens[2]);
        Assert.DoesNotContain("WMoreLives", screens[3]);
        // The house's counter follows: the lives and the next one's time, then full.
        Assert.Matches("livesText \"3\"\nlivesTimeText \"29m [0-9]+s\"", screens[2]);
        Assert.Contains("livesText \"5\"\nlivesTimeText \"Full\"", screens[3]);
        var saved = Saved(game).privateData;
        // Refilling from 3 lives to 5 costs 60 of the 100 gems.
        Assert.Equal((5, 40), (saved.lives, saved.totalGems));
    }

    static readonly string[] PlayLevel = { "call DecorSceneController.OnButtonClicked play", "wait 2", "call WHeadStartBooster.OnButtonClick play", "wait 10" };

    [Fact]
    public void APlayedLevelCostsALifeAndWithoutLivesARefillShortOfGemsOpensTheShop()
    {
        // One life, lost 10 minutes ago, and 59 gems, one short of the 60 the refill above took.
        using var game = Player(1, 10, 59);
        var screens = Screens(game, PlayLevel.Concat(new[] { "tap Pause", "wait 2", "tap Map", "wait 2", "call WGiveUp.OnButtonClicked confirm", "wait 10",
            "call DecorSceneController.OnButtonClicked play", "wait 1", "screen", "call WMoreLives.OnButtonClick refill", "wait 2", "screen" }).ToArray());
        // The life lost leaves the clock of the one coming back running.
        Assert.Matches("livesText \"0\"\ndescText \"Next life in 1[89]m", screens[1]);
        Assert.Contains("WShop", screens[2]);
        var saved = Saved(game).privateData;
        // Gems stay at 59: the refill without enough gems spends none and opens the shop instead.
        Assert.Equal((0, 59), (saved.lives, saved.totalGems));
    }

    [Fact]
    public void InfiniteLifeCountsDownAndPlayingCostsNoLife()
    {
        // Two lives and 60 minutes of infinite life, which the window counts down from 59m to 58m
        // across the wait.
        using var game = Player(2, 0, 100, 60);
        var screens = Screens(game, new[] { "call DecorSceneController.OnButtonClicked lives", "wait 1", "screen", "wait 60", "screen", "key escape", "wait 1" }
            .Concat(PlayLevel).Append("screen").ToArray());
        Assert.Matches("unlimitedText \"Unlimited lives end in 59m [0-9]+s\"", screens[1]);
        Assert.DoesNotContain("refillButton", screens[1]);
        Assert.Matches("unlimitedText \"Unlimited lives end in 58m [0-9]+s\"", screens[2]);
        Assert.Contains("scene: Match3Scene", screens[3]);
        // Entering a level under infinite life leaves the lives at 2.
        Assert.Equal(2, Saved(game).privateData.lives);
    }

    [Fact]
    public void LivesAreAskedOfFriendsNotAskedTodayThroughTheirMailAndNotAgain()
    {
        // No gems and no friends database yet, so the first request says there is no one to ask.
        using var game = Player(2, 10, 0);
        string[] ask = { "call DecorSceneController.OnButtonClicked lives", "wait 1", "call WMoreLives.OnButtonClick request", "wait 1", "screen" };
        Assert.Contains("decscriptionText \"You have no friends to ask yet. Invite some!\"", Screens(game, ask)[1]);

        // Bob is his own friend, so what he sends lands in the mailbox this game reads; Dave was asked an hour ago.
        string db = Path.Combine(game.DataDir, "db.json"), friend = "'name': '{0}', 'level': '{1}', 'friendSince': 160000000{1}000, 'lastUpdateProfile': 1700000000000";
        // One user, localuser1, with friends Carol, Bob under localuser1 itself, and Dave. Only
        // Dave has lastAskLives, set an hour ago.
        File.WriteAllText(db, ("{'users': {'localuser1': {'social': {'lastUpdateFriendList': 1700000000000, 'friends': {"
            + "'f1': {" + string.Format(friend, "Carol", 3) + "}, 'localuser1': {" + string.Format(friend, "Bob", 2) + "}, "
            + "'f2': {" + string.Format(friend, "Dave", 7) + ", 'lastAskLives': " + DateTime.UtcNow.AddHours(-1).ToUnixTimeStamp() + "}}}}}}").Replace('\'', '"'));
        game.Env["FIREBASE_DB_JSON"] = db;
        // Ask the listed friends, request again, close both windows with escape, then open the
        // mail.
        var screens = Screens(game, ask.Concat(new[] { "call WAskLives.OnButtonClick ask", "wait 2", "call WMoreLives.OnButtonClick request", "wait 1", "screen",
            "key escape", "wait 1", "key escape", "wait 1", "call DecorSceneController.OnButtonClicked mail", "wait 2", "screen" }).ToArray());
        // Dave, asked an hour ago, is left off; Bob and Carol are listed in that order.
        Assert.Equal(new[] { "nameText \"Bob\"", "nameText \"Carol\"" }, screens[1].Split('\n').Where(l => l.StartsWith("nameText")));
        Assert.Contains("decscriptionText \"You have already asked all your friends for lives. Try again later.\"", screens[2]);
        Assert.Contains("senderText \"Bob\"\ndescription \"Asked for a life\"", screens[3]);
        // Asking records the time on the friend in the save, within the last five minutes.
        Assert.True(Saved(game).socialData.friends["f1"].LastAskLives > DateTime.UtcNow.AddMinutes(-5));
    }
}
