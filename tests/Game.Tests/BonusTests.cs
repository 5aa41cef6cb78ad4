using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

public class BonusTests
{
    static readonly string[] ToDecor =
    {
        "wait 5", "call TitleSceneController.OnButtonClicked play", "wait 2", "call TMP_InputField.set_text Bob",
        "call WChangeName.OnButtonClick ok", "wait 2", "call WConnectInfo.OnButtonClicked close", "wait 10",
    };

    // A player who has played `level` levels and seen the tutorials before the daily bonus's own.
    static HostRun Player(int level)
    {
        var game = new HostRun();
        var data = new PlayerData
        {
            publicData = new PublicData { currentLevelPlayed = level },
            privateData = new PrivateData { dialogueShowed = Enumerable.Repeat(true, (int)DialogueID.DailyLogin_Tutorial).ToList() },
        };
        game.Save = data;
        return game;
    }

    static PrivateData Saved(HostRun game) =>
        game.Save.privateData;

    // The database stand-in's server clock a day ahead of the device's.
    static void Tomorrow(HostRun game)
    {
        string seed = Path.Combine(game.DataDir, "tomorrow.json");
        File.WriteAllText(seed, "{\".info\": {\"serverTimeOffset\": 86400000}}");
        game.Env["FIREBASE_DB_JSON"] = seed;
    }

    static string[] Then(params string[] commands) => ToDecor.Concat(commands).ToArray();

    [Fact]
    public void DailyBonusGrantsTheFlippedCardOnceAndOpensAgainOnlyOnTheNextServerDay()
    {
        using var game = Player(28);
        var output = game.Play(Then("wait 5", "call DialogueManager.OnDialogueClicked", "wait 1", "call DialogueManager.OnDialogueClicked", "wait 1",
            "tap cardItems (0)", "wait 2", "call WDailyBonus.OnButtonClick ads", "wait 1", "screen", "call WInfo.OnButtonClick pos", "wait 1",
            "call WDailyBonus.OnButtonClick claim", "wait 5"));
        Assert.Contains("Show DailyLogin Window", output);
        Assert.Contains("txtMessage \"No ads are available right now. Please try again later.\"", output);
        var saved = Saved(game);
        Assert.Equal(DateTime.UtcNow.Date, saved.lastDailyBonusShowed.Date);
        Assert.Equal(1, new[] { saved.currentAmulet.Sum() == 26, saved.totalCoins == 50, saved.totalGems == 2 }.Count(won => won));

        Assert.DoesNotContain("Show DailyLogin Window", game.Play(ToDecor.Append("wait 5").ToArray()));
        Tomorrow(game);
        Assert.Contains("Show DailyLogin Window", game.Play(ToDecor.Append("wait 5").ToArray()));
    }

    [Fact]
    public void LoginBonusClaimsTheDaysPrizeOnceAndTheNextDayOnTheNextServerDay()
    {
        using var game = Player(5);
        var output = game.Play(Then("wait 5", "screen", "tap claimBtn", "wait 2", "tap claimBtn", "wait 2"));
        Assert.Contains("totalLoginDaysText \"Total login days: 1\"", output);
        Assert.Contains("DayText \"Day 7\"", output);
        var saved = Saved(game);
        Assert.Equal((1, 0, 100.0), (saved.lastDayLoginBonusClaimed, saved.lastIndexLoginBonusClaimed, saved.totalCoins));

        Tomorrow(game);
        output = game.Play(Then("wait 5", "screen", "tap claimBtn", "wait 2"));
        Assert.Contains("totalLoginDaysText \"Total login days: 2\"", output);
        saved = Saved(game);
        Assert.Equal((2, 1, 100.0), (saved.lastDayLoginBonusClaimed, saved.lastIndexLoginBonusClaimed, saved.totalCoins));
        Assert.True(saved.infiniteLifeEndDate > DateTime.UtcNow);
    }

    [Fact]
    public void WheelSpinGrantsOneRewardAndStartsTheCooldownThatRefusesTheNextSpin()
    {
        using var game = Player(15);
        var output = game.Play(Then("wait 5", "tap claimBtn", "key escape", "wait 3", "call DecorSceneController.OnButtonClicked spinwheel", "wait 1",
            "call FortuneWheelController.OnButtonClick spin", "wait 6", "call FortuneWheelController.OnButtonClick spin", "wait 6", "screen"));
        var saved = Saved(game);
        Assert.Equal(1, saved.fortuneWheelData.claimCount);
        var won = new[] { saved.totalCoins - 100 is 20 or 35 or 50, saved.totalGems == 2, saved.infiniteLifeEndDate > DateTime.UtcNow, saved.currentAmulet.Sum() == 26 };
        Assert.Equal(1, won.Count(w => w));
        Assert.Matches("spinWheelText \"9m [0-9]+s\"", output);
    }
}
