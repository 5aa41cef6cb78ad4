/*
 * These tests drive the title screen through scripted commands on a HostRun and search the printed
 * output for scene names, window names and text values. After cuts the output at a command's echo,
 * so each assertion only sees what followed that command. Calling Play a second time on the same
 * HostRun is used as the next start over the same data, so a setting made in the first call can be
 * checked in the second. One test writes a database file and points FIREBASE_DB_JSON at it before
 * playing, so sign-in reads that cloud copy.
 */
using System.IO;
using Xunit;

public class TitleTests
{
    /// <summary>
    /// IndexOf finds the first echo of the command, so a repeated command such as "screen" always
    /// cuts at its first use; a command that never ran gives -1, and Substring then throws.
    /// </summary>
    static string After(string output, string command) => output.Substring(output.IndexOf("> " + command));

    [Fact]
    public void PlayAsksForANameThenGoesThroughTheConnectOfferToTheHouseAndBack()
    {
        using var game = new HostRun();
        var output = game.Play("wait 5", "call TitleSceneController.OnButtonClicked play", "wait 1",
            "call WChangeName.OnButtonClick ok", "wait 1", "screen",
            "call TMP_InputField.set_text Bob", "call WChangeName.OnButtonClick ok", "wait 3", "screen",
            "call WConnectInfo.OnButtonClicked close", "wait 10", "screen",
            "call DecorSceneController.OnButtonClicked settings", "wait 2", "call WSettings.OnButtonClick mainmenu", "wait 8", "screen");
        var blank = After(output, "screen");
        // The slice ends where the name is typed, so the change-name window found here is the one
        // still open after OK was pressed with an empty name.
        Assert.Contains("WChangeName", blank.Substring(0, blank.IndexOf("> call TMP_InputField")));
        // Everything from typing the name onward: the greeting uses the new name, and the connect
        // offer appears before it is closed.
        var named = After(output, "call TMP_InputField");
        Assert.Contains("playerNameText \"Hello Bob!\"", named);
        Assert.Contains("WConnectInfo", named.Substring(0, named.IndexOf("> call WConnectInfo")));
        Assert.Contains("scene: DecorScene (3)", After(output, "call WConnectInfo"));
        // Leaving through the settings window's main-menu button returns from the house to the
        // title scene.
        Assert.Contains("scene: TitleScene (2)", After(output, "call WSettings.OnButtonClick mainmenu"));
    }

    [Fact]
    public void ChosenLanguageRetranslatesTheTitleAndIsKeptOnTheNextStart()
    {
        using var game = new HostRun();
        var output = game.Play("wait 5", "call TitleSceneController.OnButtonClicked language", "wait 2", "screen",
            "tap Bahasa Indonesia", "wait 2", "screen");
        // The language list is open before the tap, so its English entry is on the first screen.
        Assert.Contains("Text \"English\"", output);
        Assert.Contains("playerNameText \"Halo Tamu!\"", After(output, "tap"));
        // A second Play restarts the game; the greeting and the exit confirmation still come out
        // in the language chosen in the first run.
        var next = game.Play("wait 5", "screen", "call TitleSceneController.OnButtonClicked settings", "wait 2", "call WSettings.OnButtonClick exit", "wait 2", "screen");
        Assert.Contains("playerNameText \"Halo Tamu!\"", next);
        Assert.Contains("txtConfirm \"Ya\"\n      txtDecline \"Tidak\"\n      txtTitle \"Keluar dari game\"", After(next, "call WSettings.OnButtonClick exit"));
    }

    [Fact]
    public void SettingsToggleSurvivesARestartContactOpensMailAndExitAsksFirst()
    {
        using var game = new HostRun();
        // The first run only switches music off in the settings window; the second run checks that
        // the choice was kept.
        game.Play("wait 5", "call TitleSceneController.OnButtonClicked settings", "wait 2", "call WSettings.OnButtonClick music", "wait 1");
        var output = game.Play("wait 5", "call TitleSceneController.OnButtonClicked settings", "wait 2", "screen",
            "call WSettings.OnButtonClick contact", "call WSettings.OnButtonClick exit", "wait 2", "screen");
        var settings = After(output, "screen");
        // The music check mark is gone while the sound one stays, so only the toggled setting
        // changed.
        Assert.DoesNotContain("musicCheck", settings);
        Assert.Contains("soundCheck", settings);
        // Contact opens a mail link instead of a window, which shows up in the output as an
        // OpenURL line.
        Assert.Contains("OpenURL: mailto:support@studio.example", output);
        Assert.Contains("txtConfirm \"Yes\"\n      txtDecline \"No\"\n      txtTitle \"Exit game\"\n      txtDesc \"Are you sure you want to exit the game?\"", After(output, "call WSettings.OnButtonClick exit"));
    }

    [Fact]
    public void FacebookConnectSignsInMergesTheCloudSaveAndEntersTheHouse()
    {
        using var game = new HostRun();
        var db = Path.Combine(game.DataDir, "db.json");
        File.WriteAllText(db, "{\"users\":{\"localuser1\":{\"public\":{\"a\":\"Cloud Bob\",\"b\":12}}}}");
        // The run reads its cloud database from the file this variable names, so it has to be set
        // before Play.
        game.Env["FIREBASE_DB_JSON"] = db;
        var output = game.Play("wait 5", "call TitleSceneController.OnButtonClicked login", "screen", "wait 12", "screen");
        // Straight after the login button, a loading window shows while sign-in runs.
        Assert.Contains("WLoading(Clone)\n      messageText \"Loading...\"", After(output, "call TitleSceneController.OnButtonClicked login"));
        Assert.Contains("scene: DecorScene (3)", After(output, "wait 12"));
        // The next start is still signed in and linked: Play goes straight into the house, without the connect offer.
        var again = game.Play("wait 5", "screen", "call TitleSceneController.OnButtonClicked play", "wait 12", "screen");
        Assert.Contains("playerNameText \"Hello Cloud Bob!\"", again);
        Assert.Contains("scene: DecorScene (3)", After(again, "call TitleSceneController.OnButtonClicked play"));
        Assert.DoesNotContain("WConnectInfo", again);
    }
}
