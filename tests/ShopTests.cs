/*
 * Checks the rack of items, reached by tilting the phone. Locked items show a price and unlock
 * against the gold, the guaranteed hit is paid once, hints go once learnt, and back returns to the
 * menu. Each run reads and writes the file from Game.Prefs, so a second run on the same path
 * starts from the first run's progress.
 */
using System.IO;
using Xunit;

public class ShopTests
{
    const string Rack = "tilt -1\nwait 0.3\n";
    const string UnlockNow = "tap 120 234\nwait 0.1\n";

    [Fact]
    public void LockedItemsShowTheirPriceAndUnlockForGoodWithEnoughGold()
    {
        var prefs = Game.Prefs("TotalGold=30\n");
        var output = Game.Run(Game.ToLevel1 + Rack + "tap 143 426\nwait 0.1\nshow\n" + UnlockNow + "show\ntap 360 234\nwait 0.1\nshow\n" +
                              "tap 143 426\ntilt -0.35\nwait 0.1\nshow\ntilt -1\nwait 0.3\ntap 240 353\nwait 0.1\nshow\n" + UnlockNow +
                              "show\ntap 240 353\nwait 0.1\nshow\n", prefs);
        var shows = output.Split(" camera at ");
        Assert.Contains("gui box (0, 266, 480, 240) price_bomb", shows[1]);
        Assert.Contains("gui button (0, 506, 240, 120) unlock_now", shows[1]);
        // With 30 gold the bomb stays locked: gold is unchanged and the price box stays open until
        // the tap at (360, 234) closes it. Tilting to -0.35 closes the next box the same way.
        Assert.Contains("GoldAmount says 30", shows[2]);
        Assert.Contains("price_bomb", shows[2]);
        Assert.DoesNotContain("gui box", shows[3]);
        Assert.DoesNotContain("gui box", shows[4]);
        Assert.Contains("gui box (0, 266, 480, 240) price_matongxi", shows[5]);
        // The matongxi costs 20, leaving 10 of the 30. Once it is unlocked, a tap takes it into
        // the hand at (240, 542), and the lock is saved.
        Assert.Contains("GoldAmount says 10", shows[6]);
        Assert.DoesNotContain("gui box", shows[6]);
        Assert.Contains("Matongxi at (240, 542) matongxi", shows[7]);
        Assert.Contains("LockedMatongxi=1", File.ReadAllText(prefs));
    }

    [Fact]
    public void TheGuaranteedHitSteersAnySwipeOntoTheBossAndIsPaidOnce()
    {
        var output = Game.Run(Game.ToLevel1 + Rack + "tap 240 478\nwait 0.1\nshow\n" + UnlockNow + "tap 240 478\n" + UnlockNow +
                              "show\ntilt 0\nwait 0.3\ntouch 240 300\nmove 340 350\nup\nwait 1.3\nshow\n", Game.Prefs("TotalGold=15\n"));
        var shows = output.Split(" camera at ");
        Assert.Contains("gui box (0, 266, 480, 240) price_100hit", shows[1]);
        // 15 gold minus the price of 10 leaves 5, and the second buy and unlock still leave 5.
        Assert.Contains("GoldAmount says 5", shows[2]);
        Assert.DoesNotContain("gui box", shows[2]);
        Assert.Contains("sound hit", output);
        // The swipe is bent aside to (340, 350) yet still hits, and the hit's 2 gold takes 5 to 7.
        Assert.Contains("GoldAmount says 7", shows[3]);
    }

    [Fact]
    public void TheNextRunStartsWithTheSavedProgress()
    {
        var prefs = Game.Prefs("TotalGold=28\n");
        Game.Run(Game.ToLevel1 + Game.FastThrow + "wait 1\n" + Rack + "tap 240 353\n" + UnlockNow, prefs);
        var output = Game.Run(Game.ToLevel1 + "show\n" + Rack + "tap 240 353\nwait 0.1\nshow\n", prefs);
        // 28 gold plus the hit's 2, minus the matongxi's 20, gives the 10 this second run starts
        // with.
        Assert.Contains("CurrentScore says 2\n  Record says 2\n  GoldAmount says 10", output);
        Assert.Contains("Matongxi at (240, 542) matongxi", output);
    }

    [Fact]
    public void HintsShowTheHandTryMeAndLeanThePhoneUntilTheyAreLearnt()
    {
        var prefs = Game.Prefs();
        var output = Game.Run(Game.ToLevel1 + "show\nwait 10.5\nshow\nwait 2.5\nshow\nwait 107\n" + Rack + "show\nwait 8\nshow\ntap 240 246\n", prefs);
        var shows = output.Split(" camera at ");
        Assert.Contains("HandMoveAction(Clone) at (240, 565) hand", shows[1]);
        Assert.Contains("HandMoveAction(Clone)", shows[2]);
        // The hand hint is still up at 10.5 s and gone by 13 s. The try-me hint is on the rack at
        // about 124 s and gone 8 s later, and a later run on the same prefs never shows it.
        Assert.DoesNotContain("HandMoveAction", shows[3]);
        Assert.Contains("TryMe at (240, 395) tryme", shows[4]);
        Assert.DoesNotContain("TryMe", shows[5]);
        Assert.DoesNotContain("TryMe", Game.Run(Game.ToLevel1 + "wait 121\n" + Rack + "show\n", prefs));

        var round = Game.BuyHit + Game.FastThrow + "tilt -1\nwait 0.5\nshow\nwait 3.1\n";
        // Each round buys a hit, throws and hides. The lean-phone hint is up in the second round
        // with the special sound, and by the fourth round the throwback comes without it.
        var windUps = Game.Run(Game.ToLevel1 + round + round + round + round, Game.Prefs("TotalGold=100\n")).Split(" camera at ");
        Assert.Contains("LeanPhone shows leanphone", windUps[2]);
        Assert.Contains("9.52 sound special", windUps[2]);
        Assert.Contains("18.00 sound throwback2", windUps[4]);
        Assert.DoesNotContain("LeanPhone", windUps[4]);
    }

    [Fact]
    public void BackGoesToTheMenuAndEveryFourthTimeAsksForARating()
    {
        var prefs = Game.Prefs();
        const string PlayAndBack = Game.ToLevel1 + "key escape\n";
        // The escape 0.05 s into the menu doesn't quit. Four trips to level 1 and back load level
        // 0 four times, the fourth back asks for a rating, and the tap at (330, 486) ends at the
        // menu with RateHintOnce saved as 0.
        var output = Game.Run(PlayAndBack + "wait 0.05\nkey escape\n" + PlayAndBack + PlayAndBack + PlayAndBack + "wait 0.1\nshow\ntap 330 486\n", prefs);
        Assert.DoesNotContain("quit", output);
        Assert.Equal(5, output.Split("level 0").Length);
        Assert.Contains("gui button (60, 260, 180, 108) \"rate\"", output);
        Assert.Contains("gui texture (0, 200, 480, 240) ratehint", output);
        Assert.EndsWith("level 0\n", output);
        Assert.Contains("RateHintOnce=0", File.ReadAllText(prefs));

        // Starting from RateHintOnce=3, a single back brings the request, and the tap at (150,
        // 486) opens the store page.
        var rated = Game.Run(PlayAndBack + "wait 0.1\ntap 150 486\nwait 0.1\nkey escape\n", Game.Prefs("RateHintOnce=3\n"));
        Assert.Contains("url market://details?id=com.example.jumpgame", rated);
        Assert.EndsWith("level 0\n", rated);
    }
}
