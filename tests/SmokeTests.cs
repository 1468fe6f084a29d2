using Xunit;

public class SmokeTests
{
    [Fact]
    public void Mission2StopWins()
    {
        Play.Game(1, 2);
        Play.DriveToStop(Play.NextStation());
        Assert.True(Play.Main.win_screen.activeSelf);
    }
}
