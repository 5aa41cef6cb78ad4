/*
 * These tests build a fake cloud database of tournament settings, rooms and a signed-in player,
 * write it to a file that the run reads, and drive the game from the title into the house and its
 * tournament window. Settings, Room and Player build JSON fragments with single quotes, Database
 * joins them and turns the quotes into double quotes, and Micros puts the start and end times
 * relative to the moment the text is built. Each test reads the output per "screen" command, and
 * Leaderboard reduces a screen to its rows of name, progress and rank. The scripted command lists
 * have to follow the pop-up order on entering the house, or a key press lands on the wrong window.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

public class TournamentTests
{
    // A Facebook sign-in from the title restores the cloud copy and enters the house, where the tournaments are heard of
    // after the house has read its list; the tournament's window pops up first.
    internal static string[] FacebookPlayerToTheHouse() => new[] { "wait 5", "call TitleSceneController.OnButtonClicked login", "wait 20" };
    // The entry pop-ups after the tournament's: the Facebook connection's note (a player without Facebook skips it), the daily
    // bonus, and today's login bonus (claimed).
    static readonly string[] ThroughThePopUps = { "key escape", "wait 2", "key escape", "wait 2", "tap claimBtn", "wait 2", "key escape", "wait 3" };
    /// <summary>
    /// Eighty-six true values joined with commas, spliced into the dialogueShowed arrays of the
    /// cloud copy and of the local save.
    /// </summary>
    static readonly string Dialogues = string.Join(",", Enumerable.Repeat("true", 86));

    /// <summary>
    /// Unix time in microseconds, shifted by the given seconds: Micros(-600) is (now in ms −
    /// 600,000) × 1000. The clock is read when the database text is built, before the game starts.
    /// </summary>
    static long Micros(int secondsFromNow) => (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + secondsFromNow * 1000L) * 1000;

    // A tournament under tournament/settings/ that started ten minutes ago, costs 100 coins and gives
    // progress to a game that meets its target; the prizes go by rank.
    internal static string Settings(int endsIn, string target = "destroy_tile_red >= 3", string gain = "value", bool facebook = false) =>
        $@"'settings': {{'cup1': {{'internalTesting': false, 'name': 'spring cup', 'type': 'regular', 'maxParticipant': -1,
            'countdownStartDate': {Micros(-3600)}, 'startDate': {Micros(-600)}, 'endDate': {Micros(endsIn)}, 'progressRequiredToJoin': 0,
            'targets': [{{'conditions': [{{'target': '{target}', 'consecutive': 0}}], 'progressGain': '{gain}'}}],
            'tournamentRequirements': {{'tournamentTargetRequirements': [{{'conditions': [{{'target': '{target}', 'consecutive': 0}}], 'progressGain': '{gain}'}}],
                'tournamentCostRequirements': ['100 money']}},
            'tournamentProgressPrizes': [{{'target': '0', 'prizes': ['0']}}],
            'tournamentPrizes': [{{'rank': '1', 'prizes': ['50 gem']}}, {{'rank': '2', 'prizes': ['30 gem']}}, {{'rank': '3', 'prizes': ['20 gem']}}, {{'rank': '4-10', 'prizes': ['500 money']}}],
            'badgeUrl': '', 'saveToPlayerData': true, 'requiredFBLogin': {facebook.ToString().ToLower()}}}}}";

    // Zoe, already in the room of levels 0-49 with the given record.
    static string Room(string zoe, string me = "") =>
        $@"'cup1': {{'participantsCount': 1, 'players': {{'p2': {{'room': 'room1|0-49', 'hasJoined': true, 'playerName': 'Zoe', {zoe}}}{me}}},
            'rooms': {{'0-49': {{'roomIds': {{'room1|0-49': {{'players': {{'p2': {{'playerName': 'Zoe', {zoe}}}{me}}}}}}}}}}}}}";

    // The cloud copy of a player at the given level who has seen the tutorials, which a Facebook sign-in merges.
    internal static string Player(int level, int coins = 1000) =>
        $"'users': {{'localuser1': {{'public': {{'a': 'Cloud Bob', 'b': {level}}}, 'private': {{'e': {coins}, 'f': 20, 'dialogueShowed': [{Dialogues}]}}}}}}";

    /// <summary>
    /// Wraps both fragments in one object, with the tournament fragment under 'tournament' and the
    /// users fragment as its sibling. Every single quote becomes a double quote, so a fragment
    /// cannot carry an apostrophe inside a value. Each test calls it before Play.
    /// </summary>
    internal static void Database(HostRun game, string tournament, string users)
    {
        string file = Path.Combine(game.DataDir, "db.json");
        File.WriteAllText(file, ("{'tournament': {" + tournament + "}, " + users + "}").Replace('\'', '"'));
        game.Env["FIREBASE_DB_JSON"] = file;
    }

    /// <summary>
    /// Keeps the lines with a player name, progress or rank in screen order and takes the text
    /// between each line's first two quotes, so two rows give "Zoe 1 1 Cloud Bob 0 2".
    /// </summary>
    static string Leaderboard(string screen) =>
        string.Join(" ", screen.Split('\n').Where(l => l.Contains("playerNameText") || l.Contains("progressText") || l.Contains("rankText")).Select(l => l.Split('"')[1]));

    [Fact]
    public void EnteringPaysJoinsWithHalfAnHourOfInfiniteLifeAndAWonGameLiftsTheRank()
    {
        using var game = new HostRun();
        // A target of "destroy_tile_red >= 0" is met by any game, and a progress gain of "2" is
        // added once per met game; the other player starts at progress 1.
        Database(game, Settings(600, "destroy_tile_red >= 0", "2") + ", " + Room("'progress': 1"), Player(30));
        // Taken before Play so the half hour of infinite life, counted from joining, can be
        // bounded from below.
        var start = DateTime.UtcNow;
        var output = game.Play(FacebookPlayerToTheHouse().Concat(new[] { "screen",
            "call WTournament.OnButtonClick enter", "wait 3", "screen", "call WTournament.OnButtonClick close", "wait 2" }).Concat(ThroughThePopUps).Concat(new[] {
            "call DecorSceneController.OnButtonClicked play", "wait 2", "call WMaxLevelNotif.OnButtonClick ok", "wait 2",
            "call WHeadStartBooster.OnButtonClick play", "wait 10", "screen",
            // What a won level runs (LevelRule.Complete calls it); the level is not played here.
            "call TournamentManager.AddProgressIfConditionMet", "call SessionAssistant.Quit", "wait 10", "key escape", "wait 2",
            "call TournamentButton.OnClick", "wait 3", "screen" }).ToArray());
        // Element 0 is the output before the first screen, so screens[1] is the house with the
        // tournament window, [2] after entering, [3] inside the level and [4] the reopened window.
        var screens = output.Split("> screen");
        Assert.Contains("Tournament Button(Clone)", screens[1]);
        Assert.Contains("titleText \"Spring cup\"", screens[1]);
        // The end was ten minutes away when the database was written, so by the time the window is
        // shown the countdown reads 9 minutes.
        Assert.Contains("tournamentTimeText \"Tournament ends in : 9m", screens[1]);
        Assert.Contains("Text \"ENTER - 100 <sprite name=\"money\">\"", screens[1]);
        Assert.Contains("descText \"Destroy 0 red tiles to participate in the Tournament\"", screens[1]);
        Assert.Contains("Prize Rank \"1st Prize\"", screens[1]);
        Assert.Contains("Amount \"50\"", screens[1]);
        Assert.Contains("Analytics: event Spend Coins {Amount=100}", output);
        Assert.Contains("Join Tournament Success", output);
        // Right after joining, the player has 0 progress and ranks second behind the other
        // player's 1.
        Assert.Equal("Zoe 1 1 Cloud Bob 0 2", Leaderboard(screens[2]));
        Assert.Contains("tournamentTargetAmountText \"0\"", screens[3]);
        // One met game lifts the player from 0 to 2, which passes the other player's 1 and swaps
        // the ranks.
        Assert.Equal("Cloud Bob 2 1 Zoe 1 2", Leaderboard(screens[4]));
        Assert.DoesNotContain("Exception", output);
        var save = game.Save;
        // Thirty minutes from the join, with two minutes of slack for the time the run takes.
        Assert.InRange((save.privateData.infiniteLifeEndDate - start).TotalMinutes, 30, 32);
    }

    [Fact]
    public void AWonGameLiftsOnlyTheTournamentWhoseTargetItMet()
    {
        using var game = new HostRun();
        // The player and Zoe are in two running cups; the game meets the spring cup's target and not the winter cup's.
        string spring = Settings(600, "destroy_tile_red >= 0", "2"), winter = Settings(600, "destroy_tile_red >= 1000", "2");
        string me = ", 'localuser1': {'room': 'room1|0-49', 'hasJoined': true, 'playerName': 'Cloud Bob', 'progress': 0}";
        // Dropping the last brace of the spring text leaves 'settings' open; the winter text,
        // renamed to 'cup2' and to "winter", then closes both its cup and 'settings'. The second
        // room is the first with its key changed to 'cup2'.
        Database(game, spring.Substring(0, spring.Length - 1) + ", " + winter.Replace("'settings': {'cup1'", "'cup2'").Replace("spring", "winter")
            + ", " + Room("'progress': 1", me) + ", " + Room("'progress': 1", me).Replace("'cup1'", "'cup2'"), Player(30));
        // After the game, the house's first tournament button is bound to the winter cup and opens its window.
        var output = game.Play(FacebookPlayerToTheHouse().Concat(new[] { "key escape", "wait 2", "key escape", "wait 2" }).Concat(ThroughThePopUps).Concat(new[] {
            "call DecorSceneController.OnButtonClicked play", "wait 2", "call WMaxLevelNotif.OnButtonClick ok", "wait 2",
            "call WHeadStartBooster.OnButtonClick play", "wait 10", "call TournamentManager.AddProgressIfConditionMet", "call SessionAssistant.Quit", "wait 10",
            "key escape", "wait 2", "call TournamentButton.Init cup2", "call TournamentButton.OnClick", "wait 3", "screen" }).ToArray());
        var winterCup = output.Split("> screen")[1];
        Assert.Contains("titleText \"Winter cup\"", winterCup);
        // The winter target of at least 1000 red tiles was not met, so the player's progress there
        // stays 0 and the ranks are unchanged.
        Assert.Equal("Zoe 1 1 Cloud Bob 0 2", Leaderboard(winterCup));
    }

    [Fact]
    public void AfterTheEndThePrizeOfTheRankIsClaimedOnce()
    {
        using var game = new HostRun();
        // The tournament ended a minute ago, and the player holds rank 1 with 12 progress against
        // the other player's 5.
        Database(game, Settings(-60) + ", " + Room("'progress': 5, 'rank': 2", ", 'localuser1': {'room': 'room1|0-49', 'hasJoined': true, 'playerName': 'Cloud Bob', 'progress': 12, 'rank': 1}"), Player(30));
        // Claim is pressed twice, then the tournament button is clicked, to show that the prize
        // can only be claimed once.
        var output = game.Play(FacebookPlayerToTheHouse().Concat(new[] {
            "screen", "call WTournament.OnButtonClick claim", "wait 3", "call WTournament.OnButtonClick claim", "wait 1", "call TournamentButton.OnClick" }).ToArray());
        var ranked = output.Split("> screen")[1];
        Assert.Contains("tournamentTimeText \"This tournament is over!\"", ranked);
        Assert.Equal("Cloud Bob 12 1 Zoe 5 2", Leaderboard(ranked));
        // Only the first rank wears the crown; Zoe's row (rank 2) does not.
        Assert.Single(ranked.Split('\n'), l => l.Trim() == "crown");
        // Rank 1 maps to the '50 gem' entry of the prize list.
        Assert.Contains("Prize Amount Text \"50\"", ranked);
        // Exact line match: the claim event is logged once even though claim was pressed twice.
        Assert.Single(output.Split('\n'), l => l == "Analytics: event Claim Tournament Reward {}");
        Assert.Contains("Analytics: event Own Gems {Value=70}", output);
        // After the first claim, the window and the tournament button are gone, so the second
        // claim and the button click find nothing to call.
        Assert.Contains("call: no active WTournament", output);
        Assert.Contains("call: no active TournamentButton", output);
    }

    [Fact]
    public void EnterIsRefusedToAnOlderAppAndToAPlayerShortOfTheCost()
    {
        // No close comes before enter, so the press goes to the tournament window shown on
        // entering the house.
        string[] enter = { "call WTournament.OnButtonClick enter", "wait 2", "screen" };
        using var old = new HostRun();
        Database(old, Settings(600), Player(30));
        File.WriteAllText(Path.Combine(old.DataDir, "remote.json"), "{\"min_tournament_version\": \"9.0\"}");
        // A minimum tournament version of 9.0 in the remote settings file is enough to refuse
        // entry here.
        old.Env["REMOTE_SETTINGS_JSON"] = Path.Combine(old.DataDir, "remote.json");
        var output = old.Play(FacebookPlayerToTheHouse().Concat(enter).ToArray());
        // The refused player gets the update window instead of paying, and no join is logged.
        Assert.Contains("WUpdateApp(Clone)\n      closeButton [button closeButton]\n      descText \"Please update the game to the newest version to join the tournament\"", output);
        Assert.DoesNotContain("Spend Coins", output);
        Assert.DoesNotContain("Join Tournament", output);

        using var poor = new HostRun();
        // 50 coins is below the 100-coin cost in Settings.
        Database(poor, Settings(600), Player(30, 50));
        output = poor.Play(FacebookPlayerToTheHouse().Concat(enter).ToArray());
        Assert.Contains("Tooltip Text \"You don't have enough requirements item to join\"", output);
        Assert.DoesNotContain("Spend Coins", output);
        Assert.DoesNotContain("Join Tournament", output);
    }

    [Fact]
    public void NoTournamentBeforeLevel29AndAFacebookOneIsNotOfferedWithoutFacebook()
    {
        using var low = new HostRun();
        // A level-28 player still reaches the house but gets no tournament button.
        Database(low, Settings(600), Player(28));
        var output = low.Play(FacebookPlayerToTheHouse().Concat(new[] { "screen" }).ToArray());
        Assert.Contains("scene: DecorScene (3)", output);
        Assert.DoesNotContain("Tournament Button", output);

        // A player at level 30 on this device who never signed in with Facebook.
        using var local = new HostRun();
        // The tournament needs Facebook and the cloud holds no users, so this player exists only
        // in the local save.
        Database(local, Settings(600, facebook: true), "'users': {}");
        // The save is written directly in the encoded form the game loads, at level 30 with the
        // tutorials seen.
        File.WriteAllText(Path.Combine(local.DataDir, "playerData.sav"), SaveManager.CompressAndEncodeString(
            "{'publicData': {'a': 'Bob', 'b': 30}, 'privateData': {'e': 1000, 'dialogueShowed': [" + Dialogues + "]}, 'socialData': {}}"));
        // Play goes through the connect offer, which is closed; Skip(2) drops the first escape and
        // its wait from the pop-up sequence.
        var screens = local.Play(new[] { "wait 5", "call TitleSceneController.OnButtonClicked play", "wait 3", "call WConnectInfo.OnButtonClicked close", "wait 15" }
            .Concat(ThroughThePopUps.Skip(2)).Concat(new[] { "screen" }).ToArray()).Split("> screen");
        // The button is shown, but the tournament's window does not pop up for a player without
        // Facebook.
        Assert.Contains("Tournament Button(Clone)", screens[1]);
        Assert.DoesNotContain("WTournament", screens[1]);
    }

    [Fact]
    public void PrizeRangeMatchesRanksInclusivelyAndSingleRankExactly()
    {
        // A range such as "4-10" includes both ends, so 4 and 10 match while 3 and 11 do not; a
        // single rank matches only itself.
        var range = new TournamentPrize { rank = "4-10" };
        Assert.False(range.IsPrizeInRange(3));
        Assert.True(range.IsPrizeInRange(4));
        Assert.True(range.IsPrizeInRange(10));
        Assert.False(range.IsPrizeInRange(11));
        Assert.True(new TournamentPrize { rank = "1" }.IsPrizeInRange(1));
        Assert.False(new TournamentPrize { rank = "1" }.IsPrizeInRange(2));
    }
}
