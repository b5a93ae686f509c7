/*
 * Checks the start menu through the printed output. It covers buttons that fall into place over
 * 3.5 seconds, play loading level 1, the tutorial's image steps, the OpenFeint and more-games
 * links, and the back key quitting.
 */
using Xunit;

public class MenuTests
{
    [Fact]
    public void ButtonsFallIntoPlaceAndPlayLoadsTheGame()
    {
        var output = Game.Run("wait 2\nshow\nwait 1.5\nshow\ntouch 240 540\nup\nshow\n");
        // Everything printed before the 3.50 show is the falling stage: at 2 s play is still at y
        // 740, below its resting 200, and the more-games texture is not drawn.
        var falling = output.Substring(0, output.IndexOf("3.50 camera"));
        Assert.Contains("2.00 camera at (-40.85, 11.00, 0.00)\n  gui button (120, 740, 240, 120) play", falling);
        Assert.DoesNotContain("moregame", falling);
        Assert.Contains("3.50 camera at (-41.85, 11.00, 0.00)", output);
        Assert.Contains("gui button (120, 200, 240, 120) play", output);
        Assert.Contains("gui button (120, 350, 240, 120) tutorial", output);
        Assert.Contains("gui button (120, 500, 240, 120) openfeint", output);
        Assert.Contains("gui texture (400, 720, 80, 80) moregame", output);
        Assert.Contains("gui texture (0, 0, 480, 800) loading", output);
        Assert.Contains("3.54 level 1", output);
    }

    [Fact]
    public void TutorialStepsThroughItsImagesAndMenuGoesBack()
    {
        // Three taps on next at (375, 38) walk step0 to step3, where next is gone. The tap at
        // (105, 38) then leaves the tutorial for the menu.
        var output = Game.Run("wait 3.5\ntap 240 390\nwait 0.1\nshow\ntap 375 38\nwait 0.1\nshow\ntap 375 38\ntap 375 38\nwait 0.1\nshow\ntap 105 38\nwait 0.1\nshow\n");
        var shows = output.Split(" camera at ");
        Assert.Contains("Tutorial shows step0 (0, 0, 480, 800)", shows[1]);
        Assert.Contains("next", shows[1]);
        Assert.Contains("Tutorial shows step1", shows[2]);
        Assert.Contains("Tutorial shows step3", shows[3]);
        Assert.DoesNotContain("next", shows[3]);
        Assert.DoesNotContain("Tutorial shows", shows[4]);
        Assert.Contains("play", shows[4]);
    }

    [Fact]
    public void OpenFeintStartsWithTheMenuAndTheButtonLaunchesItsDashboard()
    {
        var output = Game.Run("wait 3.5\ntap 240 240\n");
        Assert.Contains("YOUR_OPENFEINT_PRODUCT_KEY YOUR_OPENFEINT_PRODUCT_SECRET YOUR_OPENFEINT_APP_ID kOrientationPortrait", output);
        Assert.Contains("openfeint LaunchDashboard", output);
    }

    [Fact]
    public void MoreGamesOpensTheMarketSearch()
    {
        Assert.Contains("url market://search?q=pub:JalteFen", Game.Run("wait 3.5\ntap 440 40\n"));
    }

    [Fact]
    public void BackQuitsButNotWithinATenthOfASecond()
    {
        // The first escape, at 0.02, is ignored and the second, at 0.14, quits, so the later show
        // prints no camera.
        var output = Game.Run("key escape\nwait 0.1\nkey escape\nwait 1\nshow\n");
        Assert.DoesNotContain("0.02 quit", output);
        Assert.Contains("0.14 quit", output);
        Assert.DoesNotContain("camera", output);
    }
}
