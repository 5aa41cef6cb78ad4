/*
 * Drives whole play sessions through HostRun scripts, then checks the screen dumps and the save
 * that come back. Each test builds a saved player with Player and chains text commands (waits,
 * calls on named controllers, taps on named objects) onto ToHouse or ToLevel. It runs them with
 * one Play call and cuts the output into per-screen dumps with Screens. Assertions pick text
 * fragments out of those dumps by index and then compare fields of game.Save after the run. Sweep
 * and AwayFromTheLampAndBag produce the tap sequences that spend moves on the 9 by 9 board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class PlayTests
{
    // Bob, who has seen every tutorial, at the given level with 1000 coins and the given gems, lives and boosters.
    static HostRun Player(int level, int gems = 0, int lives = 5, List<int> boosters = null)
    {
        // The save is built in full and assigned before Play, so the run starts from exactly this
        // state; dialogueShowed holds 86 true flags, and lives are stamped as changed now.
        var game = new HostRun();
        game.Save = new PlayerData
        {
            publicData = new PublicData { currentLevelPlayed = level, playerName = "Bob" },
            privateData = new PrivateData { totalCoins = 1000, totalGems = gems, lives = lives, lastTimeLivesChanged = DateTime.UtcNow,
                lastDayLoginBonusClaimed = 1, currentAmulet = boosters, dialogueShowed = Enumerable.Repeat(true, 86).ToList() },
        };
        return game;
    }

    /// <summary>
    /// ToHouse goes from the title past the connect window into the house; ToLevel adds starting a
    /// level and confirming the head-start window, and its final 10 second wait lets the board
    /// settle before the next command.
    /// </summary>
    static readonly string[] ToHouse = { "wait 5", "call TitleSceneController.OnButtonClicked play", "wait 3", "call WConnectInfo.OnButtonClicked close", "wait 10" };
    static readonly string[] ToLevel = ToHouse.Concat(new[] { "call DecorSceneController.OnButtonClicked play", "wait 2", "call WHeadStartBooster.OnButtonClick play", "wait 10" }).ToArray();

    // Taps every slot that passes the filter, row by row, the given number of times.
    static IEnumerable<string> Sweep(int times, Func<int, int, bool> slot) =>
        Enumerable.Range(0, times).SelectMany(_ => Enumerable.Range(0, 81).Where(i => slot(i % 9, i / 9)).SelectMany(i => new[] { $"tap Slot_{i % 9}x{i / 9}", "wait 0.3" }));

    // On level 14 taps kept away from its lava lamp (top middle) and gift bag (right) run the moves out.
    static IEnumerable<string> AwayFromTheLampAndBag(int times) => Sweep(times, (x, y) => !(x >= 2 && x <= 5 && y >= 5 || x >= 6 && y >= 3 && y <= 5));

    /// <summary>
    /// Splitting on "&gt; screen" leaves element 0 as everything before the first dump, so
    /// screens[1] is the first screen; each piece is then cut at the next echoed command ("\n&gt;
    /// "), keeping only that dump. For example "x&gt; screen\nA\n&gt; tap B" gives ["x", "\nA"].
    /// </summary>
    static string[] Screens(string output) => output.Split("> screen").Select(x => x.Split("\n> ")[0]).ToArray();

    [Fact]
    public void LevelOneIsWonByTappingGroupsAndPaysItsStarAndCoinsInTheHouse()
    {
        using var game = Player(0);
        // One tap on Slot_3x4 spends a move, then Sweep(3, all) taps all 81 slots three times in
        // row order; index i becomes x = i % 9, y = i / 9, so i = 22 taps Slot_4x2.
        var screens = Screens(game.Play(ToLevel.Concat(new[] { "screen", "tap Slot_3x4", "wait 2", "screen" }).Concat(Sweep(3, (x, y) => true))
            .Concat(new[] { "wait 3", "screen", "tap quitBlackBG", "wait 10", "screen" }).ToArray()));
        Assert.Contains("Level \"Level 1\"", screens[1]);
        Assert.Contains("SimpleChip\n        valueText \"20\"", screens[1]);
        Assert.Contains("Slot_3x4\n    SimpleChip (red_tile)", screens[1]);
        // The chip counter reads 20 before the tap on the red tile at 3x4 and 16 after it, so that
        // one tap lowered it by 4, while moves went from 20 to 19.
        Assert.Contains("SimpleChip\n        valueText \"16\"", screens[2]);
        Assert.Contains("Moves\n      valueText \"19\"", screens[2]);
        // Pieces minus one counts the chip entries in the dump; 81 means every slot of the 9 by 9
        // board holds a chip again after the tap.
        Assert.Equal(81, screens[2].Split("\n    SimpleChip (").Length - 1);
        Assert.Contains("completeInfoText \"Complete\"", screens[3]);
        // The coin reward is read from the win dump rather than fixed, then reused to check the
        // coin panel and the save.
        int earned = int.Parse(screens[3].Split("earnedText \"")[1].Split('"')[0]);
        Assert.Contains("scene: DecorScene", screens[4]);
        Assert.Contains("starBoxText \"1 / 3\"", screens[4]);
        // The panel uses thousands separators in the invariant culture, so 1000 + 250 would have
        // to read "1,250".
        Assert.Contains("coinsPanel\n      Text \"" + (1000 + earned).ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + "\"", screens[4]);
        var saved = game.Save;
        // Four saved fields at once: level index 0 advanced to 1, lives 5 became 4, coins rose by
        // the reward, and the star box holds 1.
        Assert.Equal((1, 4, 1000.0 + earned, 1), (saved.publicData.currentLevelPlayed, saved.privateData.lives, saved.privateData.totalCoins, saved.privateData.starBoxProgress));
    }

    [Fact]
    public void OutOfMovesThePlayerPaysGemsToPlayOnThenWatchesAnAdForFreeMovesThenGivesUpAndRetriesForAnotherLife()
    {
        using var game = Player(13, gems: 100, lives: 2);
        // The game reads RANDOM_SEED from its environment; the move counts and prices asserted
        // below are those of a run with seed 7.
        game.Env["RANDOM_SEED"] = "7";
        // The script runs the moves out with 30 sweeps and plays on with gems, runs out again
        // after 10 sweeps and gives up into the free-moves ad. It watches the ad, runs out after 2
        // more sweeps, gives up again and retries from the retry window.
        var output = game.Play(ToLevel.Concat(AwayFromTheLampAndBag(30)).Concat(new[] { "wait 2", "screen", "call WLevelFailed.OnButtonClicked play", "wait 3", "screen" })
            .Concat(AwayFromTheLampAndBag(10)).Concat(new[] { "wait 2", "screen", "call WLevelFailed.OnButtonClicked giveup", "wait 3", "screen",
                "call WFreeMoves.OnButtonClick watch", "wait 3", "screen" }).Concat(AwayFromTheLampAndBag(2)).Concat(new[] { "wait 2", "call WLevelFailed.OnButtonClicked giveup", "wait 3", "screen",
                "call WRetryLevel.OnButtonClick play", "wait 10", "screen" }).ToArray());
        var screens = Screens(output);
        Assert.Contains("  Lose\n", screens[1]);
        // The first play-on costs 18 gems with 100 held; the second offer costs 30 and is turned
        // down.
        Assert.Contains("playOnText \"Play on <sprite name=\"gem\">18\"", screens[1]);
        Assert.Contains("gemsPanelController\n    Text \"100\"", screens[1]);
        Assert.Contains("Moves\n      valueText \"5\"", screens[2]);
        Assert.Contains("playOnText \"Play on <sprite name=\"gem\">30\"", screens[3]);
        Assert.Contains("WFreeMoves", screens[4]);
        Assert.Contains("Moves\n      valueText \"2\"", screens[5]);
        Assert.Contains("WRetryLevel", screens[6]);
        Assert.Contains("titleText \"Level 14\"", screens[6]);
        Assert.Contains("Level \"Level 14\"", screens[7]);
        Assert.Contains("Moves\n      valueText \"30\"", screens[7]);
        var saved = game.Save;
        // 100 - 18 = 82 because only the first play-on was paid; lives 2 fall to 0, the level
        // stays at index 13 (shown as "Level 14") and one failure is counted.
        Assert.Equal((13, 0, 82, 1), (saved.publicData.currentLevelPlayed, saved.privateData.lives, saved.privateData.totalGems, saved.consecutiveFailCount));
    }

    [Fact]
    public void HelperFeedbackAndPauseDoTheirJobsAndGivingUpKeepsTheLifeSpent()
    {
        using var game = Player(13);
        // A Monday quest step to lose: the pause menu's map shows it before the give-up window.
        var save = game.Save; save.privateData.mondayFundayStep = 2; game.Save = save;
        // The helper is opened and closed; feedback is answered up, then down. Pause toggles music
        // and opens the map, which leads to the give-up window, and confirming it returns to the
        // house.
        var output = game.Play(ToLevel.Concat(new[] { "tap Helper", "wait 1", "screen", "tap Close", "wait 1",
            "call SessionAssistant.ShowFeedbackWindow", "wait 1", "call WLevelFeedback.OnButtonClicked up", "wait 0.5", "screen",
            "call SessionAssistant.ShowFeedbackWindow", "wait 1", "call WLevelFeedback.OnButtonClicked down", "wait 1",
            "tap Pause", "wait 1", "call WPauseGame.OnButtonClick music", "wait 1", "screen", "call WPauseGame.OnButtonClick map", "wait 2", "tap Continue", "wait 1", "screen",
            "call WGiveUp.OnButtonClicked confirm", "wait 10", "screen" }).ToArray());
        var screens = Screens(output);
        Assert.Contains("helperText \"Tap same color tiles to activate VACUUM CLEANER!\"", screens[1]);
        Assert.Contains("helperText \"Make a color match for each LAVA LAMP to remove it!\"", screens[1]);
        Assert.Contains("Got Something Text Info(Clone) \"Thanks for your feedback!\"", screens[2]);
        // The thumbs-down answer opens a mail URL whose subject carries the player's name
        // percent-encoded, a space becoming %20; the next check finds level 14 with 0 retries in
        // its body.
        Assert.Contains("OpenURL: mailto:support@studio.example?cc=support@publisher.example&subject=Bob's%20Feedback", output);
        Assert.Contains("Current%20Level%20(Retries):%2014%20(0)", output);
        // Toggling music removes the music check mark while the sound one stays, and the save
        // keeps muteMusic set.
        Assert.DoesNotContain("musicCheck", screens[3]);
        Assert.Contains("soundCheck", screens[3]);
        Assert.Contains("WGiveUp", screens[4]);
        Assert.Contains("scene: DecorScene", screens[5]);
        var saved = game.Save;
        Assert.True(saved.muteMusic);
        // Five lives minus the one spent on the level; giving up doesn't give it back.
        Assert.Equal(4, saved.privateData.lives);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AnEmptyBoosterIsBoughtInTheLevelForGems()
    {
        // Seven zero counts indexed by AmuletID, so tapping any booster opens its buy window
        // instead of using it.
        using var game = Player(13, gems: 60, boosters: new List<int> { 0, 0, 0, 0, 0, 0, 0 });
        var screens = Screens(game.Play(ToLevel.Concat(new[] { "tap Saw", "wait 1", "screen", "call WBuyBoosters.OnButtonClicked buy", "wait 1", "screen" }).ToArray()));
        Assert.Contains("  Store\n    icon\n    titleText \"Saw\"\n    amountText \"3\"", screens[1]);
        Assert.Contains("Saw [button Saw]\n        counter \"3\"", screens[2]);
        // 60 gems minus the Saw pack's price leaves 10, so the pack of three cost 50.
        Assert.Equal(10, game.Save.privateData.totalGems);
    }

    [Fact]
    public void AHammerWonByAnAdBreaksTheTappedPieceWithoutAMove()
    {
        using var game = Player(13, boosters: new List<int> { 0, 0, 0, 0, 0, 0, 0 });
        // The player has no gems; the buy window is closed once, reopened by the game, and its buy
        // leaves one Hammer. That Hammer is then used on Slot_7x4.
        var screens = Screens(game.Play(ToLevel.Concat(new[] { "tap Hammer", "wait 1", "call WBuyBoosters.OnButtonClicked close", "wait 1",
            "call WBuyBoosters.OnButtonClicked buy", "wait 2", "screen", "tap Hammer", "wait 1", "tap Slot_7x4", "wait 3", "screen" }).ToArray()));
        Assert.Contains("Hammer [button Hammer]\n        counter \"1\"", screens[1]);
        Assert.DoesNotContain("\n    GiftBox\n", screens[1]);
        Assert.Contains("\n    GiftBox\n", screens[2]);
        // Slot_7x4 lies in the area AwayFromTheLampAndBag avoids (x at least 6, y from 3 to 5);
        // the hammer there uncovers the GiftBox, moves stay at 30 and the saved hammer count is
        // back to 0.
        Assert.Contains("Moves\n      valueText \"30\"", screens[2]);
        Assert.Equal(0, game.Save.privateData.currentAmulet[(int)AmuletID.Hammer]);
    }

    [Fact]
    public void AShuffleDealsTheTilesColoursAgainAndTakesOneFromTheCount()
    {
        using var game = Player(19, boosters: new List<int> { 0, 0, 0, 2, 0, 0, 0 });
        // At level index 19 the first play brings up the max-level notice; after OK, a second play
        // enters the level.
        var screens = Screens(game.Play(ToHouse.Concat(new[] { "call DecorSceneController.OnButtonClicked play", "wait 2", "call WMaxLevelNotif.OnButtonClick ok", "wait 2",
            "call DecorSceneController.OnButtonClicked play", "wait 2", "call WHeadStartBooster.OnButtonClick play", "wait 10", "screen", "tap Shuffle", "wait 1", "tap Slot_7x4", "wait 3", "screen" }).ToArray()));
        // Keeping only tile-chip lines compares colours by slot and ignores counters and other UI
        // text.
        Func<string, string> tiles = screen => string.Join("\n", screen.Split('\n').Where(x => x.Contains("SimpleChip (")));
        Assert.NotEqual(tiles(screens[1]), tiles(screens[2]));
        Assert.Contains("Shuffle [button Shuffle]\n        counter \"1\"", screens[2]);
        // Shuffle is index 3 in the list given to Player: 2 minus the one used leaves 1.
        Assert.Equal(1, game.Save.privateData.currentAmulet[(int)AmuletID.Shuffle]);
    }

    [Fact]
    public void HeadStartBoostersAreBoughtWithGemsOnlyWhenAffordableAndSpentOnPlay()
    {
        using var game = Player(27, gems: 45, boosters: new List<int> { 4, 4, 4, 4, 0, 0, 3 });
        // The drill's window is opened and escaped, then one Double Bomb is bought. Bomb, battery
        // and drill are tapped in turn, and the last buy happens with too few gems left, before
        // play spends the chosen boosters.
        var output = game.Play(ToHouse.Concat(new[] { "call DecorSceneController.OnButtonClicked play", "wait 2", "screen",
            "call WMaxLevelNotif.OnButtonClick ok", "wait 2", "call DecorSceneController.OnButtonClicked play", "wait 2",
            "tap Booster Double Drill", "wait 1", "screen", "key escape", "wait 1", "tap Booster Double Bomb", "wait 1", "call WBuyBoosters.OnButtonClicked buy", "wait 1",
            "tap Booster Double Bomb", "tap Booster Double Battery", "tap Booster Double Drill", "wait 1", "call WBuyBoosters.OnButtonClicked buy", "wait 1", "screen",
            "key escape", "wait 1", "call WHeadStartBooster.OnButtonClick play", "wait 12", "screen" }).ToArray());
        var screens = Screens(output);
        Assert.Contains("WMaxLevelNotif", screens[1]);
        Assert.Contains("titleText \"Double Drill\"", screens[2]);
        Assert.Contains("descText \"Start the game with 2 drills\"", screens[2]);
        Assert.Contains("buttonText \"Buy <sprite name=\"gem\"> 30\"", screens[2]);
        Assert.DoesNotContain("Watch", screens[2]);
        Assert.Contains("titleText \"Double Drill\"", screens[3]);
        Assert.Contains("gemsPanel\n      Text \"5\"", screens[3]);
        // Too few gems for the drills opens the shop, whose counter shows the gems.
        Assert.Matches("WShop\n      gemsPanel\n(.*\n){5}        Text \"5\"", screens[3]);
        Assert.Contains("Level \"Challenge 1\"", screens[4]);
        var saved = game.Save.privateData;
        // Index 5 went from 0 to 2 and index 6 from 3 to 2, while 45 gems fell to 5, so 40 were
        // spent.
        Assert.Equal(new[] { 4, 4, 4, 4, 0, 2, 2 }, saved.currentAmulet);
        Assert.Equal(5, saved.totalGems);
    }
}
