/*
 * Runs a fresh game, waits, then checks the title scene's number, guest greeting and version text,
 * and that nothing from the wait onward mentions an exception.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartReachesTheTitleSceneGreetingTheGuest()
    {
        using var game = new HostRun();
        var output = game.Play("wait 5", "screen");
        Assert.Contains("scene: TitleScene (2)", output);
        Assert.Contains("playerNameText \"Hello Guest!\"", output);
        Assert.Contains("versionText \"v 1.0.0\"", output);
        Assert.DoesNotContain("Exception", output.Substring(output.IndexOf("> wait 5")));
    }
}
