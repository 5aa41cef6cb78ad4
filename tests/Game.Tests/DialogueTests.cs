using System.Linq;
using Xunit;

public class DialogueTests
{
    static string Dialogue(string screen) => screen.Substring(screen.IndexOf("    DialogueManager"));

    [Fact]
    public void OpeningDialogueShowsItsRowsOnTheirEventsAndAForcedClickRowWaitsForItsTarget()
    {
        using var game = new HostRun();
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
        Assert.True(screens[2].IndexOf("    WChangeRoom") < screens[2].IndexOf("    DialogueManager"));
        Assert.Contains("      arrow\n", Dialogue(screens[2]));
        Assert.DoesNotContain("WChangeRoom", screens[3]);
        Assert.Contains("nameText \"Luke\"", Dialogue(screens[3]));
        // Leaving the house ends its dialogue: the title shows none, and the game saves again.
        Assert.DoesNotContain("DialogueManager", screens[4]);
        Assert.True(game.Save.muteMusic);
    }
}
