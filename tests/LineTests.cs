using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The train's cars and the line they run on: coupling, doors, the line data behind every mission,
/// station to station driving and the end loops.
/// </summary>
public class LineTests
{
    static MainController Main => Play.Main;

    /// <summary>
    /// Full speed to the far end of line 1, round its end loop and back on the straight: every car
    /// stands at the coupling point of the car ahead and faces the same way.
    /// </summary>
    [Fact]
    public void CarsStayCoupledThroughTheEndLoop()
    {
        Play.Game(1, 0);
        Play.Run("slide Speed 1");
        Play.Until(() => Main.revers && Main.node.name == "Whitlock Avenue");
        Train ahead = Main.player;
        for (Train car = ahead.prev; car != null; ahead = car, car = car.prev)
        {
            Assert.True(Vector3.Distance(car.transform.position, ahead.backward.position) < 0.01f, car.name + " is off its coupling");
            Assert.True(Vector3.Dot(car.transform.forward, ahead.transform.forward) > 0.99f, car.name + " faces the wrong way");
        }
    }

    /// <summary>
    /// Doors open on the platform side of every car, through the car's Animator, whose place in
    /// the car differs from line 4 on.
    /// </summary>
    [Fact]
    public void DoorsOpenOnThePlatformSideOfEveryCar()
    {
        foreach (int line in new[] { 1, 4 })
        {
            Play.Game(line, 0);
            Play.Run("wait 0.1", "click Doors");
            Assert.True(Main.doorsOpen);
            int cars = 0;
            for (Train car = Main.player.prev; car != null; car = car.prev, cars++)
                Assert.Equal(new[] { "Right" }, car.GetComponent<Animator>().triggers);
            Assert.Equal(3, cars);
        }
    }

    /// <summary>
    /// Every mission of every line starts standing at its start station, with its finish ahead in
    /// the direction the train runs.
    /// </summary>
    [Fact]
    public void EveryMissionStartsAtItsStationFacingItsFinish()
    {
        for (int line = 1; line <= 6; line++)
            for (int level = 1; level <= (line < 4 ? 10 : 15); level++)
            {
                Play.Game(line, level);
                Mission mission = StaticData.GetMission(level);
                Assert.Equal(mission.station_start, Main.node.name);
                Assert.Equal(0, Main.kmh);
                var ahead = new List<string>();
                for (SubwayNode node = Main.node; node.type != NodeType.Finish; node = Main.revers ? node.prev : node.next)
                    ahead.Add(node.name);
                Assert.Contains(mission.station_finish, ahead);
            }
    }

    /// <summary>
    /// A free ride on line 1 enters each station in the line's order (onStation there, not in the
    /// tunnels), turns in the end loop and comes back into the last station the other way.
    /// </summary>
    [Fact]
    public void TrainRunsStationToStationAndTurnsBackAtTheEnd()
    {
        Play.Game(1, 0);
        var expected = Main.generator.DATA.Lines[0].nodes.Where(n => n.type == NodeType.Station).Select(n => n.name + " " + false).ToList();
        expected.Add("Longwood Avenue " + true);
        var entered = new List<string> { Main.node.name + " " + Main.revers };
        SubwayNode last = Main.node;
        Play.Run("slide Speed 1");
        Play.Until(() =>
        {
            if (Main.node != last)
            {
                last = Main.node;
                Assert.Equal(last.type == NodeType.Station, Main.events.onStation);
                if (last.type == NodeType.Station)
                    entered.Add(last.name + " " + Main.revers);
            }
            return entered.Count == expected.Count;
        });
        Assert.Equal(expected, entered);
    }

    /// <summary>
    /// The minimap names each station as the train enters it: on line 1 out to the end and back,
    /// and on line 4 (its own marker distance) out to the end.
    /// </summary>
    [Fact]
    public void MinimapNamesEachNextStationOnItsApproach()
    {
        foreach (int line in new[] { 1, 4 })
        {
            Play.Game(line, 0);
            SubwayNode last = Main.node;
            Play.Run("slide Speed 1");
            Play.Until(() =>
            {
                if (Main.node != last && (last = Main.node).type == NodeType.Station)
                    Assert.Equal(last.name, Main.minmap.label.text);
                return Main.revers && (line == 4 || last.name == "Pelham Bay Park");
            }, 1000);
        }
    }
}
