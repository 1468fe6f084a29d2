using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The mission rules of GameEvents, played on line 1: wins, losses, penalties, free ride and the
/// skip offer after losses in a row.
/// </summary>
public class RulesTests
{
    static MainController Main => Play.Main;

    static void Briefing()
    {
        for (int click = 0; click < 20 && Main.tutor.gameObject.activeSelf; click++)
            Play.Run("click Next");
    }

    static float ToSign(Station station) =>
        Vector3.Distance(Main.player.transform.position, station.GetStopSign(!Main.revers).transform.position);

    /// <summary>
    /// Mission 2, the newest unlocked: the win pays its 70 gold and unlocks mission 3, both saved.
    /// </summary>
    [Fact]
    public void StoppingAtTheFinishWinsRewardAndProgress()
    {
        Play.Game(1, 2);
        StaticData.LastUsLevel = 2;
        int gold = StaticData.gold;
        Play.DriveToStop(Play.NextStation());
        Assert.True(Main.win_screen.activeSelf);
        Assert.False(Main.lose_screen.activeSelf);
        Assert.Equal("70", Main.win_reward.text);
        Assert.Equal(gold + 70, StaticData.gold);
        Assert.Equal(3, StaticData.LastUsLevel);
        Assert.Equal(gold + 70, PlayerPrefs.GetInt("gold"));
        Assert.Equal(3, PlayerPrefs.GetInt("usLevel"));
    }

    /// <summary>
    /// Mission 1 wins on entering Buhre Avenue, still running.
    /// </summary>
    [Fact]
    public void JustReachMissionWinsOnEnteringTheFinish()
    {
        Play.Game(1, 1);
        Play.Run("slide Speed 0.6");
        Play.Until(() => Main.win_screen.activeSelf);
        Assert.Equal("Buhre Avenue", Main.node.name);
        Assert.True(Main.kmh > 30);
        Assert.Equal(2, StaticData.LastUsLevel);
    }

    /// <summary>
    /// Mission 3 gives 120 s: standing at the start loses only past them.
    /// </summary>
    [Fact]
    public void TimeLimitRunsOutIntoALoss()
    {
        Play.Game(1, 3);
        Play.Run("wait 119");
        Assert.False(Main.lose_screen.activeSelf);
        Play.Run("wait 2");
        Assert.True(Main.lose_screen.activeSelf);
        Assert.Equal("Time is up!", Main.lose_text.text);
        Assert.False(Main.win_screen.activeSelf);
    }

    /// <summary>
    /// Mission 6 asks for 70 km/h on the way: stopping at the finish after 54 km/h loses, after
    /// 72 km/h wins.
    /// </summary>
    [Fact]
    public void MaxSpeedChallengeWinsOnlyAboveItsSpeed()
    {
        Play.Game(1, 6);
        Play.DriveToStop(Play.NextStation());
        Assert.True(Main.lose_screen.activeSelf);
        Assert.Contains("70 km/h", Main.lose_text.text);

        Play.Game(1, 6);
        Play.Run("slide Speed 1");
        Play.Until(() => Main.kmh > 72);
        Play.DriveToStop(Play.NextStation());
        Assert.True(Main.win_screen.activeSelf);
        Assert.False(Main.lose_screen.activeSelf);
    }

    /// <summary>
    /// Mission 4 (Pelham Bay Park to Middletown Road) may not skip Buhre Avenue: a stop there and
    /// on is fine, driving through loses. Passing the finish's sign loses on any mission.
    /// </summary>
    [Fact]
    public void PassingAStopSignLosesUnlessStationsCanBeIgnored()
    {
        Play.Game(1, 4);
        Play.DriveToStop(Play.NextStation());
        Play.DriveToStop(Play.NextStation());
        Assert.Equal("Middletown Road", Main.node.name);
        Assert.True(Main.win_screen.activeSelf);

        Play.Game(1, 4);
        Play.Run("slide Speed 0.6");
        Play.Until(() => Main.lose_screen.activeSelf);
        Assert.Equal("You did not stop at Buhre Avenue!", Main.lose_text.text);

        Play.Game(1, 2);
        Play.Run("slide Speed 0.6");
        Play.Until(() => Main.lose_screen.activeSelf);
        Assert.Equal("You passed the stop at Buhre Avenue!", Main.lose_text.text);
        Assert.False(Main.win_screen.activeSelf);
    }

    /// <summary>
    /// Standing 30 units short of the window: one penalty of 10, however long the train stands;
    /// the proper stop after it wins 70 - 10.
    /// </summary>
    [Fact]
    public void MissedStopIsPenalisedOnceOffTheReward()
    {
        Play.Game(1, 2);
        Station finish = Play.NextStation();
        Play.DriveToStop(finish, 30);
        Assert.True(Main.events.penalty.gameObject.activeSelf);
        Assert.Equal("Missed stop", Main.events.penalty.type_label.text);
        Assert.Equal("10", Main.events.penalty.value_label.text);
        Play.Run("wait 1");
        Assert.Equal(60, Main.events.Mission.reward);

        Play.Run("slide Brake 0", "slide Speed 0.1");
        Play.Until(() => ToSign(finish) < 3);
        Play.Run("slide Speed 0", "slide Brake 1", "wait 1");
        Assert.True(Main.win_screen.activeSelf);
        Assert.Equal("60", Main.win_reward.text);
    }

    /// <summary>
    /// Free ride passes Buhre Avenue and Middletown Road and stops at Westchester Yard: no end.
    /// </summary>
    [Fact]
    public void FreeRideNeverEnds()
    {
        Play.Game(1, 0);
        Play.DriveToStop(Main.subway.GetComponentsInChildren<Station>(true).First(s => s.name == "Westchester Yard"));
        Assert.True(Main.stop_on_station);
        Assert.Equal("Westchester Yard", Main.node.name);
        Assert.False(Main.win_screen.activeSelf || Main.lose_screen.activeSelf);
    }

    /// <summary>
    /// Mission 10 of line 2 (Pimlico to River Thames) is its last: NextLevel after it plays it again.
    /// </summary>
    [Fact]
    public void NextLevelAfterALinesLastMissionReplaysIt()
    {
        Play.Game(2, 10);
        Play.DriveToStop(Play.NextStation());
        Play.Run("click NextLevel");
        Briefing();
        Assert.Equal(10, StaticData.CurrentLevel);
        Assert.Equal("River Thames", Main.events.Mission.station_finish);
    }

    /// <summary>
    /// The first win of line 2's last mission, line 2 being the newest, opens line 3; winning it
    /// again, or an older mission of line 1, opens none.
    /// </summary>
    [Fact]
    public void OnlyTheFirstWinOfTheNewestLinesLastMissionOpensALine()
    {
        Play.Game(2, 10);
        StaticData.LastLine = 2;
        StaticData.LastUkLevel = 10;
        Play.DriveToStop(Play.NextStation());
        Assert.Equal(3, StaticData.LastLine);
        Play.Run("click NextLevel");
        Briefing();
        Play.DriveToStop(Play.NextStation());
        Assert.True(Main.win_screen.activeSelf);
        Assert.Equal(3, StaticData.LastLine);

        Play.Game(1, 2);
        StaticData.LastUsLevel = 3;
        Play.DriveToStop(Play.NextStation());
        Assert.True(Main.win_screen.activeSelf);
        Assert.Equal(1, StaticData.LastLine);
        Assert.Equal(3, StaticData.LastUsLevel);
    }

    /// <summary>
    /// The fifth loss in a row of one mission offers the skip, which starts the next mission.
    /// </summary>
    [Fact]
    public void LossesInARowOfferTheSkip()
    {
        Play.Game(1, 3);
        for (int loss = 1; loss <= 5; loss++)
        {
            if (loss > 1)
            {
                Play.Run("click Restart");
                Briefing();
            }
            Play.Run("wait 121");
            Assert.True(Main.lose_screen.activeSelf);
            Assert.Equal(loss == 5, Main.skip_screen.activeSelf);
        }
        Play.Run("click SkipLevel");
        Briefing();
        Assert.Equal(4, StaticData.CurrentLevel);
        Assert.Equal("Middletown Road", Main.events.Mission.station_finish);
    }
}
