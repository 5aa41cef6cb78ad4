/*
 * Runs the game through HostRun and checks the dialogue box in the printed screens. Each test
 * splits the output on "> screen" and drops the first piece, so screens[0] is the first screen
 * asked for. Assertions then read the rows nested under the indented DialogueManager line.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DialogueTests
{
    /// <summary>
    /// Cuts the screen from its DialogueManager line onward. If that line is missing, IndexOf gives
    /// -1 and Substring throws, so call this only on screens that must show the dialogue.
    /// </summary>
    static string Dialogue(string screen) => screen.Substring(screen.IndexOf("    DialogueManager"));

    [Fact]
    public void OpeningDialogueShowsItsRowsOnTheirEventsAndAForcedClickRowWaitsForItsTarget()
    {
        using var game = new HostRun();
        // Starts from a new save: the title, naming the player Bob, closing the connect window,
        // then four clicks through the opening rows. Five "screen" commands give screens[0] to
        // [4]; the last is taken on the title, reached through settings, before the music toggle.
        var screens = game.Play("wait 5", "call TitleSceneController.OnButtonClicked play", "wait 2", "call TMP_InputField.set_text Bob",
            "call WChangeName.OnButtonClick ok", "wait 3", "call WConnectInfo.OnButtonClicked close", "wait 10", "screen",
            "call DialogueManager.OnDialogueClicked", "call DialogueManager.OnDialogueClicked", "call DialogueManager.OnDialogueClicked", "wait 1",
            "call DialogueManager.OnDialogueClicked", "wait 1", "screen", "call DecorSceneController.OnButtonClicked changeroom", "wait 3", "screen",
            "tap Client Item 0/Desc Container/Enter Room Button", "wait 8", "screen", "call DecorSceneController.OnButtonClicked settings", "wait 2",
            "call WSettings.OnButtonClick mainmenu", "wait 8", "screen", "call TitleSceneController.OnButtonClicked settings", "wait 2",
            "call WSettings.OnButtonClick music").Split("> screen").Skip(1).ToArray();
        Assert.StartsWith("    DialogueManager\n      dialogueText \"Hello there! I am Hazel", Dialogue(screens[0]));
        Assert.Contains("nameText \"Hazel\"", Dialogue(screens[0]));
        Assert.Contains("      arrow\n", Dialogue(screens[1]));
        Assert.Contains("Client Button [button Client Button]", screens[1]);
        // The room window prints ahead of the dialogue, which still waits with its arrow.
        Assert.True(screens[2].IndexOf("    WChangeRoom") < screens[2].IndexOf("    DialogueManager"));
        Assert.Contains("      arrow\n", Dialogue(screens[2]));
        Assert.DoesNotContain("WChangeRoom", screens[3]);
        Assert.Contains("nameText \"Luke\"", Dialogue(screens[3]));
        // Leaving the house ends its dialogue: the title shows none, and the game saves again.
        Assert.DoesNotContain("DialogueManager", screens[4]);
        Assert.True(game.Save.muteMusic);
    }

    [Fact]
    public void LevelTwosDrillRowsHoldTheBoardToTheirMarkedTilesAndThenToTheDrillWhereItLanded()
    {
        using var game = new HostRun();
        game.Env["RANDOM_SEED"] = "1";
        // Level index 1 with the first three dialogue flags already true, so index 3 is the first
        // unseen row; the test's end checks that it is saved as shown.
        game.Save = new PlayerData { publicData = new PublicData { currentLevelPlayed = 1, playerName = "Bob" },
            privateData = new PrivateData { lives = 5, lastDayLoginBonusClaimed = 1, dialogueShowed = new List<bool> { true, true, true } } };
        var screens = game.Play("wait 5", "call TitleSceneController.OnButtonClicked play", "wait 3", "call WConnectInfo.OnButtonClicked close", "wait 10",
            "call DecorSceneController.OnButtonClicked play", "wait 2", "call WHeadStartBooster.OnButtonClick play", "wait 10", "tap Slot_0x0", "wait 2", "screen",
            "tap Slot_3x4", "wait 3", "tap Slot_0x0", "wait 2", "screen", "tap Slot_3x2", "wait 3", "screen").Split("> screen").Skip(1).ToArray();
        Assert.Contains("dialogueText \"Tap 5 or 6 tiles to make a DRILL!\"", screens[0]);
        // Moves fall one per screen, from 20 to 19 to 18. Slot_0x0 is tapped between them, so
        // those taps off the marked tiles spend no move.
        Assert.Contains("Moves\n      valueText \"20\"", screens[0]);
        Assert.Contains("dialogueText \"Now tap the DRILL to blast a line of tiles!\"", screens[1]);
        Assert.Contains("Moves\n      valueText \"19\"", screens[1]);
        Assert.Contains("Moves\n      valueText \"18\"", screens[2]);
        Assert.True(game.Save.privateData.dialogueShowed[3]);
    }
}
