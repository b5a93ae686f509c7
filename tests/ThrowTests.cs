/*
 * Checks throwing in level 1 through the printed output. It covers picking items from the rack,
 * how swipe speed and direction set where a throw lands, swipes too short, downward or flat to
 * throw, and what a hit or a miss does to score, gold, bar and boss.
 */
using Xunit;

public class ThrowTests
{
    [Fact]
    public void TiltedTapOnAnUnlockedItemSendsTheHeldOneBack()
    {
        // With the cake held, tapping the bucket at (356, 353) takes the bucket and puts the cake
        // back at (384, 246). Tapping the locked matongxi then leaves the bucket held.
        var output = Game.Run(Game.ToLevel1 + "tilt -1\nwait 0.3\ntap 356 353\nwait 0.1\nshow\ntap 240 353\nwait 0.1\nshow\n");
        var shows = output.Split(" camera at ");
        Assert.Contains("Bucket at (240, 542) bucket", shows[1]);
        Assert.Contains("Cake at (384, 246) cake", shows[1]);
        Assert.Contains("Matongxi at (240, 353) matongxi", shows[2]);
        Assert.Contains("Bucket at (240, 542) bucket", shows[2]);
    }

    [Fact]
    public void SlowSwipesFallShortFastSideSwipesFlyFarAsideAndGrowingItemsGrow()
    {
        // A fast swipe aside lands at (382, 235). The swim ring, held a second before a slow
        // swipe, has grown to size 1.41 by 0.3 s after release and lands at (240, 59).
        var output = Game.Run(Game.ToLevel1 + "touch 240 300\nmove 300 400\nup\nwait 1.1\nshow\nwait 3\n" +
                              "tilt -1\nwait 0.3\ntap 96 246\ntilt 0\nwait 0.3\ntouch 240 300\nwait 1\nmove 240 400\nup\nwait 0.3\nshow\nwait 0.4\nshow\n");
        var shows = output.Split(" camera at ");
        Assert.Contains("LandEffect(Clone) at (382, 235) land_effect", shows[1]);
        Assert.Contains("SwimRing at (240, 283) swimring size 1.41", shows[2]);
        Assert.Contains("LandEffect(Clone) at (240, 59) land_effect", shows[3]);
    }

    [Fact]
    public void ShortDownwardAndFlatSwipesThrowNothing()
    {
        // The swipes move 1 pixel, 50 pixels downward, and 100 across for only 5 up.
        var output = Game.Run(Game.ToLevel1 + "touch 240 300\nmove 241 301\nup\ntouch 240 300\nmove 240 250\nup\n" +
                              "touch 240 300\nmove 340 305\nup\nwait 2\nshow\n");
        Assert.DoesNotContain("sound", output);
        Assert.Contains("Cake at (240, 196) cake", output);
    }

    [Fact]
    public void AHitScoresPaysAndTheBossReacts()
    {
        var output = Game.Run(Game.ToLevel1 + Game.FastThrow + "wait 0.95\nshow\nwait 3.4\nshow\n");
        var hit = output.Split(" camera at ")[1];
        // The hit pays 2 points and 2 gold, drops one coin and fills 40 of the bar. 3.4 s later
        // the next cake waits at (240, 196).
        Assert.Contains("4.54 sound hit", output);
        Assert.Contains("Target at (240, 234) boss1", hit);
        Assert.Contains("Target plays L_head", hit);
        Assert.Contains("CurrentScore says 2", hit);
        Assert.Contains("GoldAmount says 2", hit);
        Assert.Contains("Coin1 at (240, 311) coin", hit);
        Assert.DoesNotContain("Coin2", hit);
        Assert.Contains("gui texture (120, 30, 40, 30) bar", hit);
        Assert.Contains("Cake at (240, 196) cake", output.Split(" camera at ")[2]);
    }

    [Fact]
    public void AMissLandsResetsTheRoundAndTheEffectGoesBackToThePool()
    {
        var output = Game.Run(Game.ToLevel1 + "touch 240 300\nwait 1\nmove 240 400\nup\nwait 0.7\nshow\nwait 1\nshow\nwait 1\nshow\n" +
                              "tilt -1\nwait 0.3\ntap 356 353\ntilt 0\nwait 0.3\ntouch 240 300\nwait 1\nmove 240 400\nup\nwait 0.7\n");
        var shows = output.Split(" camera at ");
        // A miss plays two tap sounds 0.62 s apart, and the later miss plays them the same way.
        Assert.Contains("4.70 sound tap\n5.32 sound tap", output);
        Assert.Contains("LandEffect(Clone) at (240, 59) land_effect", shows[1]);
        Assert.DoesNotContain("Cake", shows[1]);
        Assert.Contains("Cake at (240, 196) cake", shows[2]);
        Assert.DoesNotContain("LandEffect", shows[3]);
        Assert.Contains("CurrentScore says 0", shows[3]);
        Assert.Contains("9.10 sound tap\n9.72 sound tap", output);
    }

    [Fact]
    public void TheRecordIsSavedAndSentAndTheScoreStopsAt9999()
    {
        var prefs = Game.Prefs("playerScore=9998\nplayerRecord=9998\n");
        // The hit's 2 would take 9998 to 10000, but the score stops at 9999, which is submitted
        // and saved as the record.
        var output = Game.Run(Game.ToLevel1 + "show\n" + Game.FastThrow + "wait 1\nshow\n", prefs);
        Assert.Contains("CurrentScore says 9998", output);
        Assert.Contains("openfeint SubmitScore YOUR_LEADERBOARD_ID 9999", output);
        Assert.Contains("CurrentScore says 9999\n  Record says 9999", output);
        Assert.Contains("playerScore=9999\nplayerRecord=9999", System.IO.File.ReadAllText(prefs));
    }
}
