/*
 * Runs the game end to end with remote event data written into its data folder, and checks the
 * event windows and the save it leaves. Player writes a save before any Play. Events writes the
 * settings and database files and points the game at them through Env. Then prefixes every command
 * list with the walk to the house. Screens keeps the text before the first screen at index 0, so
 * screens[1] is the first "screen" command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

public class EventTests
{
    static readonly string[] ToDecor = { "wait 5", "call TitleSceneController.OnButtonClicked play", "wait 2", "call TMP_InputField.set_text Bob",
        "call WChangeName.OnButtonClick ok", "wait 2", "call WConnectInfo.OnButtonClicked close", "wait 10", "wait 5" };

    static readonly string[] StartLevel = { "wait 2", "call WHeadStartBooster.OnButtonClick play", "wait 10" };

    // Taps each cell of the 9x9 board three times over, enough groups for a collect-20 goal; then back to the house.
    static readonly string[] WinTheLevel = Enumerable.Range(0, 243).SelectMany(i => new[] { $"tap Slot_{i % 9}x{i / 9 % 9}", "wait 1" })
        .Concat(new[] { "tap quitBlackBG", "wait 10" }).ToArray();

    static readonly string[] GiveUp = { "tap Pause", "wait 2", "call WPauseGame.OnButtonClick map", "wait 2", "call WGiveUp.OnButtonClicked confirm", "wait 10" };

    /// <summary>
    /// Every Play starts again at the title, so each run replays ToDecor before its own steps.
    /// </summary>
    static string[] Then(params IEnumerable<string>[] parts) => ToDecor.Concat(parts.SelectMany(x => x)).ToArray();

    /// <summary>
    /// Cuts each piece at the next echoed "\n&gt; " prompt, so a screen holds only what that
    /// command printed.
    /// </summary>
    static string[] Screens(string output) => output.Split("> screen").Select(x => x.Split("\n> ")[0]).ToArray();

    /// <summary>
    /// Gives microseconds since the Unix epoch, offset by days from now. For example, days = -1
    /// gives (now in ms - 86,400,000) * 1000. Any fraction of a millisecond is truncated.
    /// </summary>
    static long Micros(double days) => (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + (long)(days * 86400000)) * 1000;

    // A player at level 30 who has seen the tutorials and today's bonuses, with five lives, and the given save fields.
    static HostRun Player(string fields = "{}")
    {
        var game = new HostRun();
        var data = new PlayerData
        {
            publicData = new PublicData { currentLevelPlayed = 30 },
            privateData = new PrivateData { dialogueShowed = Enumerable.Repeat(true, 86).ToList(), lastDailyBonusShowed = DateTime.UtcNow,
                lastLoginBonusIncrease = DateTime.UtcNow, lives = 5, dontShowMaxLevelNotif = true },
        };
        // Single quotes let tests write the JSON inline. PopulateObject then sets only the members
        // named there and keeps the defaults above for the rest.
        JsonConvert.PopulateObject(fields.Replace('\'', '"'), data);
        game.Save = data;
        return game;
    }

    static PrivateData Saved(HostRun game) =>
        game.Save.privateData;

    // The remote settings' event lists; the database names a bundle manifest on this machine and the weekly event's
    // leveling bundle, the shipped StreamingAssets folder with EventLevel.xml; serverDays moves the server clock.
    static void Events(HostRun game, string key, object events, double serverDays = 0)
    {
        // Each call overwrites all three files. A later call therefore replaces the event list and
        // server offset of an earlier one, and settings.json holds just the one key.
        string manifest = Path.Combine(game.DataDir, "manifest"), settings = Path.Combine(game.DataDir, "settings.json"), db = Path.Combine(game.DataDir, "db.json");
        File.WriteAllText(manifest, "");
        // The key's value is the event list serialized a second time, a JSON string inside the
        // JSON object.
        File.WriteAllText(settings, JsonConvert.SerializeObject(new Dictionary<string, string> { [key] = JsonConvert.SerializeObject(events) }));
        // The platform's bundle manifest points at the empty file, and event_level_1 points at the
        // StreamingAssets folder beside the test binaries. As an example, serverDays = 3 gives a
        // serverTimeOffset of 259,200,000 ms.
        File.WriteAllText(db, JsonConvert.SerializeObject(new Dictionary<string, object>
        {
            ["content"] = new { assetbundles = new Dictionary<string, string> { [ABM.AssetBundleManager.GetPlatformName()] = manifest,
                ["event_level_1"] = Path.Combine(AppContext.BaseDirectory, "StreamingAssets") } },
            [".info"] = new { serverTimeOffset = (long)(serverDays * 86400000) },
        }));
        // HostRun copies Env into the environment of every later Play of this game.
        game.Env["REMOTE_SETTINGS_JSON"] = settings;
        game.Env["FIREBASE_DB_JSON"] = db;
    }

    /// <summary>
    /// This is a property, so each use recomputes the dates from the current clock. The event began
    /// a day ago and ends two days ahead, with reward targets 3, 7 and 8.
    /// </summary>
    static object[] Weekly => new object[] { new { id = 1, eventName = "Weekend Overhaul", startDate = Micros(-1), endDate = Micros(2),
        leveling = new { fileName = "EventLevel", bundleName = "event_level_1" }, lifeSystem = new { maxLives = 3, lifeCooldown = 7200 },
        countdown = new { startDate = Micros(-2) }, rewards = new[] { new { target = 3, rewardString = "100 money" },
            new { target = 7, rewardString = "5 gem" }, new { target = 8, rewardString = "300 money|10 gem" } } } };

    [Fact]
    public void WeeklyEventWinReachesTheCheckpointOpensItsBoxAndTheEventClosesOnceExpired()
    {
        using var game = Player("{'privateData': {'ax': {'a': 2, 'd': 3, 'eventID': 1, 'rewardClaimed': [false, false, false]}}, 'weeklyEventFailCount': [8, 8, 0, 0, 0, 0, 0, 0]}");
        Events(game, "weekly_data", Weekly);
        // screens[1] is the house, [2] the help window and [3] the box after the win. Escape
        // closes the help before the event's play button is clicked.
        var screens = Screens(game.Play(Then(new[] { "screen", "call WeeklyEventWindow.OnButtonClicked help", "wait 1", "screen", "key escape", "wait 1",
            "call WeeklyEventWindow.OnButtonClicked play" }, StartLevel, WinTheLevel, new[] { "screen", "call WOpenEventBox.OnButtonClick ok", "wait 3" })));
        Assert.Contains("Weekly Event Button", screens[1]);
        Assert.Contains("titleText \"Weekend Overhaul\"", screens[1]);
        Assert.Contains("Text \"Stage 7\"", screens[1]);
        Assert.Contains("WWeeklyEventHelp", screens[2]);
        Assert.Contains("WOpenEventBox", screens[3]);
        Assert.DoesNotContain("Amount \"\"", screens[3]);
        var saved = Saved(game);
        // The win leaves both counters at 3, the first target, and claims only that target's box,
        // whose 100 money the coin check looks for.
        Assert.Equal((3, 3), (saved.weeklyEventProgress.currentLevel, saved.weeklyEventProgress.currentBypass));
        Assert.Equal(new[] { true, false, false }, saved.weeklyEventProgress.rewardClaimed);
        Assert.True(saved.totalCoins >= 100);

        // Three days forward puts the server clock past the end date, so the next run shows
        // neither the button nor any window.
        Events(game, "weekly_data", Weekly, serverDays: 3);
        var output = game.Play(Then(new[] { "screen" }));
        Assert.DoesNotContain("Weekly Event Button", output);
        Assert.DoesNotContain("WWeeklyEvent", output);
    }

    [Fact]
    public void GivingUpOnTheLastTokenFallsBackToTheCheckpointAndGemsRefillTheTokens()
    {
        using var game = Player("{'privateData': {'f': 50, 'ax': {'a': 5, 'd': 1, 'eventID': 1, 'rewardClaimed': [true, false, false]}}, 'weeklyEventFailCount': [8, 8, 8, 8, 8, 0, 0, 0]}");
        Events(game, "weekly_data", Weekly);
        game.Play(Then(new[] { "call WeeklyEventWindow.OnButtonClicked play" }, StartLevel, GiveUp));
        var saved = Saved(game);
        Assert.Equal((3, 0), (saved.weeklyEventProgress.currentLevel, saved.weeklyEventProgress.currentBypass));

        // Opening play again refills the bypass to 3 for gems, which end at 0; this tuple lists
        // the bypass first.
        game.Play(Then(new[] { "call WeeklyEventWindow.OnButtonClicked play", "wait 2" }));
        saved = Saved(game);
        Assert.Equal((3, 0), (saved.weeklyEventProgress.currentBypass, saved.totalGems));
    }

    // The day's level: two chips of one colour, one move, and a goal of the given count of chips.
    static object[] LevelOfTheDay(int goal) => new object[] { new { id = 1, startDate = Micros(-1), endDate = Micros(5), rewards = new[] { "200 money", "3 gem" },
        levels = "<leveling><session width='2' height='1' moves='1' colors='4'><slot x='0' y='0'><content name='SimpleChip' color='1'/></slot>"
            + $"<slot x='1' y='0'><content name='SimpleChip' color='1'/></slot><goal name='CollectionGoal' target='SimpleChip' count='{goal}'/></session></leveling>" } };

    [Fact]
    public void LevelOfTheDayLocksAfterThreeLossesUntilPaidAndGrantsItsRewardsOnceOnAWin()
    {
        using var game = Player("{'privateData': {'f': 50}}");
        Events(game, "leveloftheday_data", LevelOfTheDay(50));
        // One tap spends the single move, but two chips never reach 50, so each try ends at Give
        // Up.
        var lose = new[] { "tap Slot_0x0", "wait 5", "tap Give Up", "wait 5" };
        var retry = new[] { "call WRetryLevel.OnButtonClick play", "wait 10" };
        // Three losses with two retries between them, then the screen taken before the paid play.
        var output = game.Play(Then(new[] { "call WLevelOfTheDay.OnButtonClick play" }, StartLevel, lose, retry, lose, retry, lose,
            new[] { "wait 5", "screen", "call WLevelOfTheDay.OnButtonClick play", "wait 2" }));
        Assert.Contains("rechargeCostText \"- 50<sprite name=\"gem\">\"", Screens(output)[1]);
        var saved = Saved(game);
        // After the paid play the lose counter is back to 0, the gems are spent and the level is
        // still incomplete.
        Assert.Equal((0, 0, false), (saved.levelofthedayLoseCounter, saved.totalGems, saved.levelofthedayComplete));

        // Same id with a goal of 2, so the tap that collects both chips wins.
        Events(game, "leveloftheday_data", LevelOfTheDay(2));
        game.Play(Then(new[] { "call WLevelOfTheDay.OnButtonClick play" }, StartLevel, new[] { "tap Slot_0x0", "wait 5", "tap quitBlackBG", "wait 10" }));
        saved = Saved(game);
        Assert.Equal((3, true), (saved.totalGems, saved.levelofthedayComplete));
        Assert.True(saved.totalCoins >= 200);

        // A further run shows no window and the gems stay at 3, so the rewards are granted once.
        Assert.DoesNotContain("WLevelOfTheDay", game.Play(Then(new[] { "screen" })));
        Assert.Equal(3, Saved(game).totalGems);
    }

    [Fact]
    public void MovesLeftAtAWinFillTheCollectorWhoseRewardIsGrantedOnce()
    {
        // The given save fields put the collector at 18 of 20 before the level, as screens[1]
        // shows.
        using var game = Player("{'privateData': {'bt': 18, 'bu': 1}}");
        Events(game, "movescollector_data", new[] { new { id = 1, startDate = Micros(-1), endDate = Micros(2), totalTargetMoves = 20, reward = "10 gem" } });
        var screens = Screens(game.Play(Then(new[] { "screen", "key escape", "wait 2", "call DecorSceneController.OnButtonClicked play" }, StartLevel, WinTheLevel,
            new[] { "wait 5", "screen" })));
        Assert.Contains("progressText \"18/20\"", screens[1]);
        Assert.Contains("progressText \"20/20\"", screens[2]);
        Assert.Contains("WClaimReward", screens[2]);
        var saved = Saved(game);
        // The saved count is the target, 20, and the 10 gem reward is claimed.
        Assert.Equal((20, true, 10), (saved.movesCollectorCurrentMovesCount, saved.movesCollectorClaim, saved.totalGems));

        // The next run shows no claim window and the gems stay at 10.
        Assert.DoesNotContain("WClaimReward", game.Play(Then(new[] { "wait 5", "screen" })));
        Assert.Equal(10, Saved(game).totalGems);
    }

    /// <summary>
    /// One quest event from a day ago to a day ahead; the name chooses which quest window opens.
    /// </summary>
    static object[] Quest(string name) => new object[] { new { id = 1, startDate = Micros(-1), endDate = Micros(1), eventName = name } };

    [Fact]
    public void QuestWindowShowsOnItsDayAWinClimbsAStepAndALossEmptiesTheJar()
    {
        using var game = Player();
        Events(game, "quest_data", Quest("Monday Funday"));
        // Dropping WinTheLevel's last two commands takes screens[3] on the win screen; those two
        // commands then return to the house.
        var output = game.Play(Then(new[] { "screen", "key escape", "wait 2", "call DecorSceneController.OnButtonClicked play", "wait 1", "screen" },
            StartLevel, WinTheLevel.SkipLast(2), new[] { "screen" }, WinTheLevel.TakeLast(2)));
        var screens = Screens(output);
        Assert.Contains("WMondayFunday", screens[1]);
        Assert.Contains("Parent(Clone)", screens[2]);
        Assert.Contains("Booster Double Drill", screens[2]);
        // The win shows the step climbed on the quest's bar.
        Assert.Contains("MondayFunday Container(Clone)", screens[3]);
        // HostRun appends standard error to the output, so this also catches errors printed there.
        Assert.DoesNotContain("Exception", output);
        Assert.Equal((1, 0), (Saved(game).mondayFundayStep, Saved(game).questStatus));

        using var other = Player("{'privateData': {'whoopeeWednesdayStep': 2}}");
        Events(other, "quest_data", Quest("Whoopee Wednesday"));
        // Leaving the level unwon as the retry window's "quit" does (its pause menu's give-up stops at the progress-lose page).
        output = other.Play(Then(new[] { "screen", "key escape", "wait 2", "call DecorSceneController.OnButtonClicked play" },
            StartLevel, new[] { "call SessionAssistant.Quit", "wait 10" }));
        Assert.Contains("WWhoopeewednesday", output);
        Assert.DoesNotContain("Exception", output);
        // Leaving unwon empties the jar: the step goes from 2 back to 0.
        Assert.Equal(0, Saved(other).whoopeeWednesdayStep);
    }
}
