using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Getting out at the station's exit point, getting into the cab, the first-run walkthrough and
/// the bought capacity, each followed through the job that needs it.
/// </summary>
public class JoinsTests
{
    static RCCEnterExitPlayer Walker => Play.Main.fpsController.GetComponent<RCCEnterExitPlayer>();

    /// <summary>
    /// Free ride to Buhre Avenue, stopped in the window, then C: the driver steps out.
    /// </summary>
    static Station StopAndGetOut()
    {
        Play.Game(1, 0);
        Station station = Play.NextStation();
        Play.DriveToStop(station);
        Play.Run("key C", "wait 0.1");
        return station;
    }

    [Fact]
    public void GettingOutPutsTheWalkerAtTheStationsExitPoint()
    {
        Station station = StopAndGetOut();
        Assert.Equal("Buhre Avenue", station.name);
        Assert.True(Play.Main.fpsController.activeSelf);
        Assert.False(Play.Main.player.prev.GetComponent<RCCEnterExitCar>().inTrain);
        Vector3 exit = station.GetExitPoint(!Play.Main.revers).position;
        Assert.True(Vector3.Distance(exit, Play.Main.fpsController.transform.position) < 0.01f);

        // Standing at the start station is stopped in its window too.
        Play.Game(1, 0);
        Play.Run("key C", "wait 0.1");
        exit = Play.Main.node.GetStation().GetExitPoint(!Play.Main.revers).position;
        Assert.True(Vector3.Distance(exit, Play.Main.fpsController.transform.position) < 0.01f);

        // Back in and out again: the walker stays there when the train pulls away.
        Play.Run("key C", "wait 0.1", "key C", "wait 0.1", "slide Speed 0.6", "wait 2");
        Assert.True(Play.Main.kmh > 0);
        Assert.True(Vector3.Distance(exit, Play.Main.fpsController.transform.position) < 0.01f);
    }

    [Fact]
    public void GetInCabinPutsTheWalkerInTheCab()
    {
        StopAndGetOut();
        Assert.True(Walker.getInCabinButton.gameObject.activeSelf);
        Play.Run("click GetInCabin");
        Transform seat = Play.Main.mainTrain.prev.cabin.transform.GetChild(1);
        Assert.True(Walker.inCabin);
        Assert.False(Walker.getInCabinButton.gameObject.activeSelf);
        Assert.True(Vector3.Distance(seat.position, Play.Main.fpsController.transform.position) < 0.01f);
    }

    [Fact]
    public void FirstRunShowsTheWalkthroughThenTheBriefingAndOnlyOnce()
    {
        Play.Game(1, 1, first_time: true);
        Tutorial tutor = Play.Main.tutor;
        Assert.StartsWith("Hello, trainee!", tutor.label.text);
        for (int i = 0; i < 8; i++)
            Play.Run("click Next");
        Assert.StartsWith("First day at work", tutor.label.text);
        Play.Run("click Next");
        Assert.False(tutor.gameObject.activeSelf);
        Assert.False(StaticData.first_time);

        // The next launch starts from the saved flag: the briefing alone.
        Play.Run("quit");
        Engine.Reset();
        PlayerPrefs.Reload();
        StaticData.Loaded = false;
        StaticData.first_time = true;
        Program.Start();
        Play.Run("click Play", "click Line1", "click Mission1", "click Play");
        Assert.StartsWith("First day at work", Play.Main.tutor.label.text);
        Play.Run("click Next");
        Assert.False(Play.Main.tutor.gameObject.activeSelf);
    }

    [Fact]
    public void BoughtCapacityFillsTheStartStationsSpots()
    {
        Play.Start();
        Play.Run("click Play", "click Line1", "click Mission1", "click CapacityBuy", "click Play");
        Assert.Equal(1, StaticData.Upgrades[StaticData.SelectedTrain][UpgradeType.Capacity].level);
        Station start = Play.Main.node.GetStation();
        PassangerSpot spot = (Play.Main.revers ? start.revers_spots : start.direct_spots)[0];
        Assert.Equal(7, spot.count);
        Assert.Equal(7, spot.passangers.Count(p => p.passanger.passanger != null));
    }
}
