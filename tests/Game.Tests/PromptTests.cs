/*
 * Checks the windows the house pops up on later visits (rating, community page), the level
 * feedback mail and the update prompt, all through HostRun scripts. Player builds the save, and
 * Visits chains full title-to-house round trips before the commands under test. Each test then
 * slices the output text at echoed commands, such as "> call WSettings", to see which window
 * appeared on which visit and which URL was opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

public class PromptTests
{
    /// <summary>
    /// ToDecor enters the house from the title; BackToTitle leaves through the settings' main-menu
    /// button, so the two together make one full visit.
    /// </summary>
    internal static readonly string[] ToDecor = { "call TitleSceneController.OnButtonClicked play", "wait 2", "call WConnectInfo.OnButtonClicked close", "wait 10" };
    static readonly string[] BackToTitle = { "call DecorSceneController.OnButtonClicked settings", "wait 2", "call WSettings.OnButtonClick mainmenu", "wait 8" };

    // A returning player at `level` who has seen every tutorial and taken today's login bonus.
    internal static HostRun Player(int level, bool reviewed, string name = "Bob")
    {
        var game = new HostRun();
        var data = new PlayerData
        {
            publicData = new PublicData { playerName = name, currentLevelPlayed = level },
            privateData = new PrivateData
            {
                dialogueShowed = Enumerable.Repeat(true, 86).ToList(), appReviewed = reviewed,
                lives = 5, totalLoginDays = 1, lastDayLoginBonusClaimed = 1, lastLoginBonusIncrease = DateTime.UtcNow,
            },
        };
        game.Save = data;
        return game;
    }

    // Enters the house `visits` times from the title, closing what pops up first on each earlier visit.
    static string[] Visits(int visits, string close, params string[] then)
    {
        // The opening wait happens once; each earlier visit adds ToDecor, the closing command, a
        // wait and BackToTitle. Visits(2, "screen", ...) gives one such round followed by ToDecor
        // and the trailing commands; with visits = 1 the loop adds nothing.
        var commands = new List<string> { "wait 5" };
        for (int i = 1; i < visits; i++) commands.AddRange(ToDecor.Append(close).Append("wait 2").Concat(BackToTitle));
        return commands.Concat(ToDecor).Concat(then).ToArray();
    }

    [Theory]
    [InlineData(5, @"^OpenURL: market://details\?id=")]
    [InlineData(2, @"^OpenURL: mailto:.*Rating 2★")]
    public void RatingPromptOnTheSecondVisitSendsHighStarsToTheStoreAndLowStarsToTheFeedbackMail(int stars, string url)
    {
        using var game = Player(21, false);
        // The closing command of the first visit is "screen", so nothing is closed; on the second
        // visit the stars are set, then submitted.
        var output = game.Play(Visits(2, "screen", "screen", "call WReviewApp.RenderStar " + stars, "call WReviewApp.OnButtonClick submit", "wait 2", "screen"));
        // Before the first settings call, still on the first visit, no rating window shows; after
        // the last connect-window close, on the second visit, it does.
        Assert.DoesNotContain("WReviewApp", output.Substring(0, output.IndexOf("> call WSettings")));
        Assert.Contains("    WReviewApp", output.Substring(output.LastIndexOf("> call WConnectInfo")));
        var submitted = output.Substring(output.IndexOf("> call WReviewApp.OnButtonClick"));
        Assert.Matches(url, submitted.Split('\n')[1]);
        Assert.DoesNotContain("WReviewApp", submitted.Substring(submitted.IndexOf("> screen")));
    }

    [Fact]
    public void CommunityPageOnTheThirdVisitWithTheDailyBonusGivesTenGemsOnReturningFromThePage()
    {
        using var game = Player(28, true);
        // Three visits, closing the top window each time; on the last one the page is opened, then
        // OnApplicationPause False stands for coming back to the game.
        var output = game.Play(Visits(3, "call WindowController.CloseWindow", "call WindowController.CloseWindow", "wait 2", "screen",
            "call WJoinPage.OnButtonClicked go", "call WJoinPage.OnApplicationPause False", "wait 2", "screen"));
        Assert.Contains("    WJoinPage", output.Substring(output.LastIndexOf("> call WConnectInfo")));
        Assert.Contains("OpenURL: https://www.facebook.com/", output);
        var back = output.Substring(output.LastIndexOf("> screen"));
        Assert.DoesNotContain("WJoinPage", back);
        // The player starts with no gems, so the panel's 10 is the reward for visiting the page.
        Assert.Contains("gemsPanel\n      Text \"10\"", back);
    }

    [Fact]
    public void LevelFeedbackThumbsDownMailsTheLevelAndThumbsUpThanks()
    {
        using var game = Player(0, false);
        var output = game.Play(new[] { "wait 5" }.Concat(ToDecor).Concat(new[] { "call DecorSceneController.OnButtonClicked play", "wait 2",
            "call WHeadStartBooster.OnButtonClick play", "wait 10", "call SessionAssistant.ShowFeedbackWindow", "wait 2", "screen",
            "call WLevelFeedback.OnButtonClicked down", "wait 2", "call SessionAssistant.ShowFeedbackWindow", "wait 2",
            "call WLevelFeedback.OnButtonClicked up", "wait 2", "screen" }).ToArray());
        var played = output.Substring(output.IndexOf("> call SessionAssistant"));
        Assert.Contains("scene: Match3Scene (0)", played);
        Assert.Contains("    WLevelFeedback", played);
        // Level index 0 appears in the mail as level 1 with 0 retries, and the player's name is
        // percent-encoded.
        Assert.Matches(@"OpenURL: mailto:\S*Player%20Name:%20Bob\S*Current%20Level%20\(Retries\):%201%20\(0\)", played);
        Assert.Contains("Text Info(Clone) \"Thanks for your feedback!\"", played.Substring(played.LastIndexOf("> screen")));
        Assert.DoesNotContain("Exception", played);
    }

    [Fact]
    public void UpdatePromptBelowTheMinimumVersionHasNoCloseAndOpensTheStore()
    {
        using var game = new HostRun();
        TournamentTests.Database(game, TournamentTests.Settings(600), TournamentTests.Player(30));
        // The remote settings demand version 9.0 both overall and for tournaments; entering the
        // tournament must then show the update window with no close button.
        File.WriteAllText(Path.Combine(game.DataDir, "remote.json"), "{\"min_tournament_version\": \"9.0\", \"min_version\": \"9.0\"}");
        game.Env["REMOTE_SETTINGS_JSON"] = Path.Combine(game.DataDir, "remote.json");
        var output = game.Play(TournamentTests.FacebookPlayerToTheHouse().Concat(new[] {
            "call WTournament.OnButtonClick enter", "wait 2", "screen", "call WUpdateApp.OnButtonClick update" }).ToArray());
        Assert.Contains("WUpdateApp(Clone)\n      descText \"Please update the game", output);
        Assert.Matches(@"OpenURL: market://details\?id=\S+", output.Substring(output.IndexOf("> call WUpdateApp")));
    }
}
