/*
 * Plays decor scene features end to end: the tutorial purchase, the order of entry pop-ups,
 * changing rooms, a prestige reward, the star box and its ad cap, achievements and screenshots. A
 * player starts in one of three ways: fresh through NewPlayer, seeded directly through Save, or
 * loaded from a cloud database file that Returning writes before logging in. The assertions read
 * the indented listings printed by "screen" commands. Screens, TextUnder and After cut those
 * listings out of the whole output.
 */
using System.IO;
using System.Linq;
using Xunit;

public class DecorTests
{
    /// <summary>
    /// Substring(-1) throws if the command was never echoed, so a missing step fails the test
    /// loudly.
    /// </summary>
    static string After(string output, string command) => output.Substring(output.IndexOf("> " + command));

    // The text shown on the first text line below the named object of a screen listing.
    static string TextUnder(string screen, string name)
    {
        // The name must be followed directly by a newline. A line such as "Wall Variant 2 [button
        // …]" therefore never matches, while "    coinsPanel\n      Text \"5\"" yields 5.
        var rest = screen.Substring(screen.IndexOf(" " + name + "\n"));
        rest = rest.Substring(rest.IndexOf(" \"") + 2);
        return rest.Substring(0, rest.IndexOf('"'));
    }

    // The listing that each "screen" command printed, from index 1.
    static string[] Screens(string output) => output.Split("> screen").Select(x => x.Split("\n> ")[0]).ToArray();

    static readonly string[] NewPlayer = { "wait 5", "call TitleSceneController.OnButtonClicked play", "wait 2",
        "call TMP_InputField.set_text Bob", "call WChangeName.OnButtonClick ok", "wait 3", "call WConnectInfo.OnButtonClicked close", "wait 10" };

    // A player whose cloud save (level, coins and the given private fields, every dialogue seen) comes back
    // through the Facebook login on the title; the "newly linked" notice that greets them is closed.
    static string[] Returning(HostRun game, int level, string privateFields = "")
    {
        var db = Path.Combine(game.DataDir, "db.json");
        // privateFields is pasted right after the dialogueShowed array inside the private object,
        // so it must start with a comma, as every caller's does.
        File.WriteAllText(db, "{\"users\":{\"localuser1\":{\"public\":{\"a\":\"Bob\",\"b\":" + level + "},\"private\":{\"lastSavedDate\":4102444800000,\"e\":1000,"
            + "\"dialogueShowed\":[" + string.Join(",", Enumerable.Repeat("true", 86)) + "]" + privateFields + "}}}}");
        game.Env["FIREBASE_DB_JSON"] = db;
        // The escape closes the linked-account notice. Callers that keep only the first three
        // steps leave it open.
        return new[] { "wait 5", "call TitleSceneController.OnButtonClicked login", "wait 12", "key escape", "wait 1" };
    }

    [Fact]
    public void NewPlayerBuysTheWallInTheTutorialKeepsItAndCannotAffordTheSofa()
    {
        using var game = new HostRun();
        // The script clears the opening dialogues and enters the first room from the room list. It
        // then opens the sketch, selects the wall's second variant, lists the shop, confirms and
        // starts a level, closing the head start booster.
        var output = game.Play(NewPlayer.Concat(new[] {
            "call DialogueManager.OnDialogueClicked", "call DialogueManager.OnDialogueClicked", "call DialogueManager.OnDialogueClicked",
            "call DialogueManager.OnDialogueClicked", "call DecorSceneController.OnButtonClicked changeroom", "wait 2",
            "tap Client Item 0/Desc Container/Enter Room Button", "wait 8", "call DialogueManager.OnDialogueClicked", "call DialogueManager.OnDialogueClicked",
            "call DecorSceneController.OnButtonClicked sketch", "wait 8", "call DialogueManager.OnDialogueClicked", "call DialogueManager.OnDialogueClicked",
            "call DialogueManager.OnDialogueClicked", "call DialogueManager.OnDialogueClicked", "wait 1", "call DialogueManager.OnDialogueClicked",
            "tap Wall Marker", "wait 1", "tap Wall Variant 2", "wait 1", "screen", "call DecorShopManager.OnButtonClick confirm", "wait 3",
            "call DialogueManager.OnDialogueClicked", "wait 1", "call DialogueManager.OnDialogueClicked", "wait 1", "call DialogueManager.OnDialogueClicked",
            "wait 1", "call DecorSceneController.OnButtonClicked play", "wait 2", "call WHeadStartBooster.OnButtonClick close", "wait 2", "screen" }).ToArray());
        var screens = Screens(output);
        Assert.Contains("Decor Shop Panel", screens[1]);
        // The selected variant costs 50, and the room's wall object already shows wall_2 before
        // confirming.
        Assert.Contains("Wall Variant 2 [button Wall Variant 2]\n            icon\n            priceText \"<sprite name=\"money\">50\"\n            selectedFrame", screens[1]);
        Assert.Contains("wall_0 (wall_2)", screens[1]);
        // After the purchase the coin panel reads 5 and the prestige panel 1.
        Assert.Equal("5", TextUnder(screens[2], "coinsPanel"));
        Assert.Equal("1", TextUnder(screens[2], "prestigePanel"));
        Assert.DoesNotContain("WDailyBonus", output);

        // This second session reuses the save from the first, so the bought wall's marker is gone
        // and the sofa is tried with only 5 coins.
        output = game.Play("wait 5", "call TitleSceneController.OnButtonClicked play", "wait 3", "call WConnectInfo.OnButtonClicked close", "wait 10",
            "screen", "tap Sofa Marker", "wait 1", "call DecorShopManager.OnButtonClick confirm", "wait 1", "screen");
        screens = Screens(output);
        Assert.Equal("5", TextUnder(screens[1], "coinsPanel"));
        Assert.Contains("Sofa Marker", screens[1]);
        Assert.DoesNotContain("Wall Marker", screens[1]);
        Assert.Contains("WCoreLoop", screens[2]);
        // Confirming the sofa leaves coins at 5, so the purchase was refused.
        Assert.Equal("5", TextUnder(screens[2], "coinsPanel"));
        Assert.DoesNotContain("Exception", After(output, "screen"));
    }

    [Fact]
    public void EntryPopUpsShowOneAfterAnotherAsTheReturningPlayersStateCallsForThem()
    {
        using var game = new HostRun();
        // Take(3) stops before the escape, so screens[1] still shows the notice. Each later escape
        // closes one pop-up: notice, then daily bonus, then login bonus.
        var screens = Screens(game.Play(Returning(game, 30).Take(3).Concat(new[] { "screen", "key escape", "wait 2", "screen", "key escape", "wait 2", "screen" }).ToArray()));
        Assert.Contains("txtMessage \"Your Facebook account is now connected! A gift is waiting in your mail.\"", screens[1]);
        Assert.Contains("WDailyBonus", screens[2]);
        Assert.DoesNotContain("WLoginBonus", screens[2]);
        Assert.Contains("WLoginBonus", screens[3]);
    }

    [Fact]
    public void ChangeRoomEntersTheUnlockedBedroomAndShowsTheDiningRoomLocked()
    {
        using var game = new HostRun();
        var output = game.Play(Returning(game, 3, ",\"t\":[[1,1,1,1,0,1,0,0,0,0,0,0,0,1,0,0,3]],\"s\":[[0,0,0,0,-1,0,-1,-1,-1,-1,-1,-1,-1,0,-1,-1,1]]")
            .Concat(new[] { "call DecorSceneController.OnButtonClicked changeroom", "wait 2", "screen", "tap Client Item 2/Desc Container/Enter Room Button",
                "tap Client Item 1/Desc Container/Enter Room Button", "wait 8", "screen" }).ToArray());
        var rooms = Screens(output)[1];
        // Cuts the listing between the bedroom card and the next card so the assertions look at
        // that card alone.
        var bedroomCard = rooms.Substring(rooms.IndexOf("Client Item 1 "), rooms.IndexOf("Client Item 2 ") - rooms.IndexOf("Client Item 1 "));
        Assert.Contains("Enter Room Button [button Enter Room Button]\n                Text \"Enter\"", bedroomCard);
        Assert.Contains("progressText \"Complete: 0/18\"", bedroomCard);
        Assert.Contains("progressText \"Locked\"\n            roomName \"Dining room\"\n            lockedIcon", rooms);
        // The dining room's button is inactive, so the tap is reported as failed and the next tap
        // enters the bedroom.
        Assert.Contains("tap: no active object Client Item 2/Desc Container/Enter Room Button", output);
        var bedroom = After(output, "tap Client Item 1/Desc Container/Enter Room Button");
        Assert.Contains("scene: DecorScene (3)", bedroom);
        Assert.Contains("\n    bed\n", bedroom);
        Assert.DoesNotContain("Exception", bedroom);
    }

    [Fact]
    public void PrestigeTierRewardIsClaimedOnce()
    {
        using var game = new HostRun();
        var output = game.Play(Returning(game, 3, ",\"t\":[[3,3,3,3,2]],\"s\":[[1,1,1,1,1]],\"q\":[5]")
            .Concat(new[] { "call DecorSceneController.OnButtonClicked prestige", "wait 2", "screen", "tap BoosterTarget(Clone)", "wait 2",
                "tap BoosterTarget(Clone)", "wait 2", "screen" }).ToArray());
        Assert.Contains("Notif\n          Image\n            Text \"200\"\n        Prestige Target \"5\"", Screens(output)[1]);
        // The coins went up by the 200 shown on the notice once; granting it again on the second
        // tap would have added another 200.
        Assert.Equal("1,200", TextUnder(Screens(output)[2], "coinsPanel"));
        Assert.DoesNotContain("Exception", After(output, "tap"));
    }

    [Fact]
    public void StarBoxAdGrantsTheHiddenGemsThenTheDailyCapRefusesTheNextAd()
    {
        using var game = new HostRun();
        // Sets the save directly instead of through the database file, with the star box progress
        // and the ad counters given here.
        game.Save = new PlayerData
        {
            publicData = new PublicData { currentLevelPlayed = 3, playerName = "Bob", lastTimePlayed = System.DateTime.UtcNow },
            privateData = new PrivateData { starBoxProgress = 5, boxTargetLevel = 3, limitAdsBonusCounter = new() { 0, 0, 0, 0, 2 },
                dialogueShowed = Enumerable.Repeat(true, 86).ToList() },
        };
        string[] box = { "wait 5", "call TitleSceneController.OnButtonClicked play", "wait 3", "call WConnectInfo.OnButtonClicked close", "wait 10",
            "call DecorSceneController.OnButtonClicked star_box", "wait 6", "call WOpenStarBox.OnButtonClick ads", "wait 1" };
        var output = game.Play(box.Concat(new[] { "call WConfirmation.OnButtonClick yes", "wait 2", "call WOpenStarBox.OnButtonClick ok", "wait 3" }).ToArray());
        Assert.Contains("Ads: rewarded ad NEUTRAL shown", output);
        var saved = game.Save;
        // One watched ad leaves 3 gems and the star box ad counter at 3.
        Assert.Equal((3, 3), (saved.privateData.totalGems, saved.privateData.limitAdsBonusCounter[(int)AdsTarget.StarBox]));

        // Changes reach the next run only by assigning Save again.
        saved.privateData.starBoxProgress = 6;
        game.Save = saved;
        // The same script a second time must meet the cap and show the no-ads message.
        Assert.Contains("txtMessage \"No ads are available right now. Please try again later.\"", game.Play(box.Append("screen").ToArray()));
    }

    [Fact]
    public void FullStarBoxGrantsItsRollsThenShowsTheStarsStillNeeded()
    {
        using var game = new HostRun();
        var output = game.Play(Returning(game, 3, ",\"h\":3")
            .Concat(new[] { "call DecorSceneController.OnButtonClicked star_box", "wait 6", "screen", "call WOpenStarBox.OnButtonClick ok", "wait 3",
                "call DecorSceneController.OnButtonClicked star_box", "wait 2", "screen" }).ToArray());
        var box = Screens(output)[1];
        Assert.DoesNotContain(" rewardTemplate\n", box);
        // Takes the first Amount value as the coin roll; for Amount "73" the two splits give "73".
        var money = int.Parse(box.Split("Amount \"")[1].Split('"')[0]);
        Assert.InRange(money, 50, 100);
        Assert.Contains("Amount \"2\"", box);
        var after = Screens(output)[2];
        // N0 with the invariant culture formats 1073 as "1,073", the grouping the panel prints.
        Assert.Equal((1000 + money).ToString("N0", System.Globalization.CultureInfo.InvariantCulture), TextUnder(after, "coinsPanel"));
        Assert.Equal("2", TextUnder(after, "gemsPanel"));
        Assert.Contains("description \"Collect 3 more stars to open the Star Box!\"", after);
        Assert.DoesNotContain("Exception", After(output, "call WOpenStarBox"));
    }

    [Fact]
    public void AchievementsListEveryRowLockedAtTheStart()
    {
        using var game = new HostRun();
        var output = game.Play(Returning(game, 3).Concat(new[] { "call DecorSceneController.OnButtonClicked achievement", "wait 2", "screen" }).ToArray());
        // Splitting at a pattern that occurs n times gives n + 1 pieces, so Length − 1 counts the
        // locked rows with an empty description.
        Assert.Equal(7, Screens(output)[1].Split("AchievementItem(Clone)\n          desc \"\"\n          lockImage").Length - 1);
        // Seven rows with five star entries each.
        Assert.Equal(7 * 5, Screens(output)[1].Split("starList (").Length - 1);
        Assert.DoesNotContain("Exception", After(output, "call DecorSceneController"));
    }

    [Fact]
    public void ScreenshotIsSavedToAFileAndSharedWithTheInviteLink()
    {
        using var game = new HostRun();
        var output = game.Play(Returning(game, 3).Concat(new[] { "call DecorSceneController.OnButtonClicked screenshot", "wait 3", "screen",
            "call WScreenshotSaved.OnButtonClick ok", "wait 1", "call WScreenshotSaved.OnButtonClick share", "wait 2", "screen" }).ToArray());
        Assert.Contains("WScreenshotSaved\n      btnSave [button btnSave]\n        Text \"Save\"\n      titleText \"LIVING ROOM\"", Screens(output)[1]);
        // Single fails the test if there is no matching screenshot, or more than one.
        var file = Directory.GetFiles(game.DataDir, "Screenshot_*.png").Single();
        // 137, 80, 78, 71 are the first four bytes of the PNG file signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(file).Take(4));
        var shared = After(output, "call WScreenshotSaved.OnButtonClick share");
        Assert.Contains("Permission: WRITE_EXTERNAL_STORAGE granted", shared);
        // The shared text carries the invite link with this user's id, followed on the next line
        // by the saved file's path.
        Assert.Contains("invitedby=localuser1\n" + file, shared);
        Assert.Contains("Text \"Saved\"", shared);
    }
}
