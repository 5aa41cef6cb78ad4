using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Xunit;

public class PiecesTests
{
    // A player at `level` (zero-based) past every dialogue, with lives, today's bonuses seen and `amulets` boosters of each kind,
    // who enters the level from the house; a player past the last level plays the challenge levels from level 1.
    static string[] Screens(int level, int amulets, params string[] commands)
    {
        using var game = new HostRun();
        var now = DateTime.UtcNow;
        var data = new PlayerData
        {
            publicData = new PublicData { currentLevelPlayed = level },
            privateData = new PrivateData
            {
                dialogueShowed = Enumerable.Repeat(true, 100).ToList(), lives = 5, lastTimeLivesChanged = now,
                lastLoginBonusIncrease = now, lastDailyBonusShowed = now, currentAmulet = Enumerable.Repeat(amulets, 7).ToList(),
            },
        };
        game.Save = data;
        var output = game.Play(new[] {
            "wait 5", "call TitleSceneController.OnButtonClicked play", "wait 2", "call TMP_InputField.set_text Bob",
            "call WChangeName.OnButtonClick ok", "wait 2", "call WConnectInfo.OnButtonClicked close", "wait 10",
            "call DecorSceneController.OnButtonClicked play", "wait 2", "call WMaxLevelNotif.OnButtonClick ok", "wait 2" }
            .Concat(commands).ToArray());
        return output.Split("> screen").Skip(1).Select(s => string.Join("\n", s.Split('\n').Select(l => l.Trim()))).ToArray();
    }

    static readonly string[] Enter = { "call WHeadStartBooster.OnButtonClick play", "wait 10" };

    // Each slot tapped, then the board after it has settled.
    static string[] Taps(params string[] slots) => Enter.Concat(slots.SelectMany(s => new[] { "tap Slot_" + s, "wait 3", "screen" })).ToArray();

    static int Goal(string screen, string target) => int.Parse(Regex.Match(screen, "\n" + target + "\nvalueText \"([0-9]+)\"").Groups[1].Value);

    // Lines that read `line`: the pieces on the board, and the goal's counter when the level collects that piece.
    static int Count(string screen, string line) => Regex.Matches(screen, "\n" + Regex.Escape(line) + "(?=\n)").Count;

    [Fact]
    public void GroupsOfFiveSevenAndNineLeaveARocketABombAndABatteryThatGoOffWhenTapped()
    {
        // Level 2: the rocket lands where the group was and clears its row or column (8 tiles).
        var rocket = Screens(1, 0, Taps("3x3", "3x2"));
        Assert.Matches("\nSlot_3x2\n(Horizontal|Vertical)Rocket\n", rocket[0]);
        Assert.Equal((25, 17), (Goal(rocket[0], "SimpleChip"), Goal(rocket[1], "SimpleChip")));

        // Level 3: the bomb clears the 24 tiles within two steps.
        var bomb = Screens(2, 0, Taps("4x4", "4x3"));
        Assert.Contains("\nSlot_4x3\nBomb\n", bomb[0]);
        Assert.Equal((28, 4), (Goal(bomb[0], "SimpleChip"), Goal(bomb[1], "SimpleChip")));

        // Level 4: the battery takes the group's colour and clears every tile of it.
        var battery = Screens(3, 0, Taps("4x4", "4x3"));
        Assert.Contains("\nSlot_4x3\nBatteryBomb\n", battery[0]);
        Assert.Equal(31 - Regex.Matches(battery[0], "SimpleChip \\(red_tile\\)").Count, Goal(battery[1], "SimpleChip"));
        Assert.DoesNotContain("BatteryBomb", battery[1]);
    }

    [Fact]
    public void TwoBombsSideBySideGoOffTogetherAcrossTheBoard()
    {
        // Level 5 holds a rocket beside a bomb: their pair in LevelRule's bomb mixes blasts every other cell, which collects all 40 tiles.
        var screens = Screens(4, 0, Enter.Concat(new[] { "tap Slot_3x4", "wait 10", "screen" }).ToArray());
        Assert.Equal(0, Goal(screens[0], "SimpleChip"));
        Assert.DoesNotContain("Rocket\n", screens[0]);
        Assert.DoesNotContain("\nBomb\n", screens[0]);
        Assert.Contains("completeInfoText \"Complete\"", screens[0]);
    }

    [Fact]
    public void SawAndScraperClearARowAndAColumnAndHeadStartBoostersArePlaced()
    {
        var screens = Screens(30, 3, Enter.Concat(new[] { "tap Saw", "wait 1", "tap Slot_4x4", "wait 4", "screen",
            "tap Scraper", "wait 1", "tap Slot_2x2", "wait 4", "screen" }).ToArray());
        Assert.Equal((11, 2), (Goal(screens[0], "SimpleChip"), Goal(screens[1], "SimpleChip")));
        Assert.Contains("Saw [button Saw]\ncounter \"2\"", screens[1]);
        Assert.Contains("Scraper [button Scraper]\ncounter \"2\"", screens[1]);
        Assert.Contains("Moves\nvalueText \"20\"", screens[1]);

        var start = Screens(30, 3, "tap Booster Double Drill", "tap Booster Double Bomb", "wait 1", "call WHeadStartBooster.OnButtonClick play", "wait 15", "screen");
        Assert.Equal(2, Regex.Matches(start[0], "\n(Horizontal|Vertical)Rocket\n").Count);
        Assert.Equal(2, Count(start[0], "Bomb"));
    }

    [Fact]
    public void PiecesBesideAMatchBreakOrLoseALayer()
    {
        // Level 6: one match beside the four gift boxes collects them all; a two-layer crate loses one layer, a one-layer crate breaks.
        var crates = Screens(5, 0, Taps("1x8", "3x5", "1x0"));
        Assert.Equal((4, 4), (Goal(crates[0], "GiftBox"), Goal(crates[0], "Crate")));
        Assert.Contains("\nSlot_0x8\nCrate\nlayerObjects (0)\nSlot_1x8\n", crates[0]);
        Assert.Equal(0, Goal(crates[1], "GiftBox"));
        Assert.Equal(3, Goal(crates[2], "Crate"));

        // Level 13: a tile beside two of the cup's cells knocks two of its nine cups; a mixer counts one load a match.
        var cup = Screens(12, 0, Taps("3x7", "0x2"));
        Assert.Equal(7, Regex.Matches(cup[0], "\nlayerObjects \\(").Count);
        Assert.Equal(5, Goal(cup[1], "ConcreteMixer"));
    }

    [Fact]
    public void ColouredAndSwitchingPiecesReactOnlyWhileTheirRuleHolds()
    {
        // Level 9: the red lantern goes with a red match; then the blue one has turned yellow and a blue match leaves it;
        // a red match beside the red crate breaks it.
        var lanterns = Screens(8, 0, Taps("3x6", "3x2", "1x2"));
        Assert.Equal((1, 1, 3), (Goal(lanterns[0], "PaperLantern"), Goal(lanterns[1], "PaperLantern"), Goal(lanterns[2], "ColorCrate")));

        // Level 11: a match beside a closed coin safe leaves it, and the match opens it for the next one.
        var safes = Screens(10, 0, Taps("5x2", "7x2"));
        Assert.Equal((3, 2), (Goal(safes[0], "CoinSafe"), Goal(safes[1], "CoinSafe")));
    }

    [Fact]
    public void FoamSpreadsUnlessCrushedAndBubblesLampsAndBagsFollowTheirMatches()
    {
        // Level 7: crushing a foam stops its spread for that move; freeing two cages lets one foam spread.
        var foam = Screens(6, 0, Taps("0x3", "4x3"));
        Assert.Equal((3, 3), (Goal(foam[0], "Foam"), Count(foam[0], "Foam") - 1));
        Assert.Equal(4, Goal(foam[1], "Cage"));
        Assert.Equal(4, Count(foam[1], "Foam") - 1);

        // Level 15: matching two bubbled tiles pops their bubbles; the sponge leaves nine bubbles around it.
        var bubbles = Screens(14, 0, Taps("3x3", "2x6"));
        Assert.Equal(12, Goal(bubbles[0], "Bubble"));
        Assert.Equal(1 + 9, Count(bubbles[1], "Bubble") - 1);

        // Level 14: a red match beside the lava lamp puts out one of its four red lamps; a match beside Santa's bag sends a gift.
        var lamp = Screens(13, 0, Enter.Concat(new[] { "tap Slot_2x7", "wait 3", "tap Slot_6x4", "wait 6", "screen" }).ToArray());
        Assert.Equal(3, Regex.Matches(lamp[0], "red \\(red_lamp\\)").Count);
        Assert.Equal(1, Count(lamp[0], "GiftBox") - 1);
    }
}
