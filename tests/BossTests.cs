/*
 * Drives the example into level 1 and checks the boss through what it prints. It covers the boss
 * walking, looking around after a hit, throwing back when it sees the player, the harm a throwback
 * does, hiding that dodges it, and the enraged round after a full bar. Each check splits the
 * output at " camera at ", so part k holds what the k-th show printed.
 */
using System.Linq;
using Xunit;

public class BossTests
{
    // Six guaranteed hits, hiding after each throw, fill the bar.
    static readonly string SixHits = Game.ToLevel1 +
        string.Concat(Enumerable.Repeat(Game.BuyHit + Game.FastThrow + "tilt -1\nwait 3.6\n", 6));

    [Fact]
    public void AFullBarEnragesTheBossWhoThrowsBackThriceThenWalksOn()
    {
        // The run starts with 100 gold because each of the six hits first buys the guaranteed hit.
        var output = Game.Run(SixHits + "show\nwait 14.6\nshow\n", Game.Prefs("TotalGold=100\n"));
        // Cutting at the sixth hit's sound keeps earlier shows and throwbacks out of the checks,
        // so shows[1] is the show right after the bar filled.
        var full = output.Substring(output.IndexOf("27.20 sound hit"));
        var shows = full.Split(" camera at ");
        Assert.Contains("Target at (265, 293) boss2", shows[1]);
        Assert.Contains("AngerFire at (266, 359) anger_fire", shows[1]);
        Assert.Contains("gui texture (120, 30, 240, 30) bar", shows[1]);
        Assert.Contains("GoldAmount says 69", shows[1]);
        // The enraged boss throws at 29.10, 34.10 and 39.10, five seconds apart, and by the next
        // show the bar is back to zero width.
        Assert.Contains("29.10 sound throwback2", full);
        Assert.Contains("34.10 sound throwback2", full);
        Assert.Contains("39.10 sound throwback0", full);
        Assert.Contains("Target plays walk", shows[2]);
        Assert.DoesNotContain("AngerFire", shows[2]);
        Assert.Contains("gui texture (120, 30, 0, 30) bar", shows[2]);
    }

    [Fact]
    public void TheBossWalksTurnsLooksAroundAfterAHitAndSeesOnlyAlongAClearLine()
    {
        var walk = Game.Run(Game.ToLevel1 + "wait 1\nshow\nwait 1.5\nshow\n");
        Assert.Contains("Target at (240, 236) boss0\n  Target plays walk", walk);
        Assert.Contains("Target at (202, 196) boss0\n  Target plays walk", walk);

        var hidden = Game.Run(Game.ToLevel1 + Game.FastThrow + "tilt -1\nwait 4\nshow\nwait 4\nshow\n");
        var shows = hidden.Split(" camera at ");
        Assert.Contains("Target at (240, 303) boss0\n  Target plays up", shows[1]);
        Assert.Contains("Target at (238, 301) boss0\n  Target plays walk", shows[2]);
        Assert.DoesNotContain("spotted", hidden);

        // Without the tilt the boss spots the player at 7.08 and throws back 1.24 s later.
        var seen = Game.Run(Game.ToLevel1 + Game.FastThrow + "wait 5\n");
        Assert.Contains("7.08 sound spotted3", seen);
        Assert.Contains("8.32 sound throwback2", seen);
    }

    [Fact]
    public void ThrowbacksHurtInViewAndHidingBehindTheParapetDodgesThem()
    {
        var output = Game.Run(Game.ToLevel1 + Game.FastThrow + "wait 5.02\nshow\nwait 1.1\nshow\nwait 4\nshow\n" +
                              "tilt -0.4\nwait 1.5\nshow\ntilt -1\nwait 0.2\nshow\n");
        var shows = output.Split(" camera at ");
        // The throwback takes gold from the hit's 2 down to -3, clears the score, and moves the
        // camera's z off 0 while blurring it.
        Assert.Contains("8.66 sound throwback_hit", output);
        Assert.Contains("(-40.85, 11.00, -0.28) blurred", shows[1]);
        Assert.Contains("CurrentScore says 0", shows[1]);
        Assert.Contains("GoldAmount says -3", shows[1]);
        Assert.Contains("gui texture (120, 30, 6, 30) bar", shows[1]);
        Assert.Contains("(-40.85, 11.00, 0.00) blurred", shows[2]);
        // Four seconds on the blur is gone. A tilt of -0.4 moves the camera 0.92 along x, and a
        // tilt of -1 moves it 0.92 further.
        Assert.StartsWith("(-40.85, 11.00, 0.00)\n", shows[3]);
        Assert.StartsWith("(-41.77, 11.00, 0.00)\n", shows[4]);
        Assert.StartsWith("(-42.69, 11.00, 0.00)\n", shows[5]);

        var dodges = Game.Run(SixHits + "wait 18\n", Game.Prefs("TotalGold=100\n"));
        Assert.Contains("29.10 sound throwback2\n29.40 sound special", dodges);
        // The fifth dodge, the second after the first sudden throw was armed, arms one again.
        Assert.Contains("39.40 sound special\n45.10 sound special\n46.40 sound throwback2\n46.68 sound special", dodges);
    }
}
