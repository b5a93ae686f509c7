using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayLoadsTheGame()
    {
        var output = Game.Run("wait 3.5\nshow\ntap 240 540\nshow\n");
        Assert.Contains("gui button (120, 200, 240, 120) play", output);
        Assert.Contains("level 1", output);
    }
}
