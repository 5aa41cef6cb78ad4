/*
 * Checks that five taps on the credits logo, as a player with the given name, unlock the coin and
 * gem cheats of the decor scene, while no Debug Panel is listed. The output is split at each
 * echoed "> screen" and the part before the first is dropped, so screens[i] is the listing printed
 * by the (i+1)th screen command.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

public class CheatTests
{
    [Fact]
    public void FiveCreditLogoTapsByATesterNameOpenTheCoinAndGemCheatsWhileTheDebugPanelStaysHidden()
    {
        using var game = PromptTests.Player(3, true, "ElveVan1022");
        var screens = game.Play(new[] { "wait 5", "screen" }.Concat(PromptTests.ToDecor).Concat(new[] {
            "call DecorSceneController.OnCheatClicked coin_cheat", "wait 1", "screen",
            "call DecorSceneController.OnButtonClicked settings", "wait 2", "call WSettings.OnButtonClick credits", "wait 2",
            "call WCredits.OnLogoCheatTouch", "call WCredits.OnLogoCheatTouch", "call WCredits.OnLogoCheatTouch", "call WCredits.OnLogoCheatTouch",
            "screen", "call WCredits.OnLogoCheatTouch", "wait 2", "screen", "call WSettings.OnButtonClick close", "wait 2",
            "call DecorSceneController.OnCheatClicked coin_cheat", "call DecorSceneController.OnCheatClicked gem_cheat", "wait 2", "screen" }).ToArray())
            .Split("> screen").Skip(1).ToArray();
        Assert.Contains("Top Layer Canvas", screens[0]);
        Assert.DoesNotContain("Debug Panel", screens[0]);
        // Before the logo taps the coin cheat leaves the panel at 0.
        Assert.Contains("coinsPanel\n      Text \"0\"", screens[1]);
        Assert.Contains("WCredits", screens[2]);
        // The fifth tap closes the credits window, where four taps left it open.
        Assert.DoesNotContain("WCredits", screens[3]);
        // After unlocking, the two cheats give 1,000 coins and 100 gems.
        Assert.Contains("coinsPanel\n      Text \"1,000\"\n    gemsPanel\n      Text \"100\"", screens[4]);
        var saved = game.Save;
        Assert.Equal(21, saved.publicData.currentLevelPlayed);
    }
}
