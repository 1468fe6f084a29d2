using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the stand-in player does: a fresh save, the scenes laid out by the player's
/// own code, and typed commands.
/// </summary>
public static class Play
{
    public static MainController Main => MainController.Instance;

    /// <summary>
    /// A new player on an empty save, standing on the menu.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "subway-tests-" + Environment.ProcessId + ".prefs");
        File.Delete(PlayerPrefs.FilePath);
        StaticData.Loaded = false;
        StaticData.CurrentLine = 1;
        StaticData.CurrentLevel = 0;
        StaticData.SelectedTrain = 0;
        StaticData.lastLosedLine = StaticData.lastLosedLevel = StaticData.levelsLosed = 0;
        foreach (TrainInfo train in StaticData.trains)
            foreach (UpgradeType type in Enum.GetValues(typeof(UpgradeType)))
                train.upgrade_level[type] = 0;
        Program.Start();
    }

    /// <summary>
    /// Starts the Game scene on a mission of a line (level 0: free ride) as the menu does, past
    /// the first-run walkthrough, and clicks through the briefing.
    /// </summary>
    public static void Game(int line, int level, bool first_time = false)
    {
        Start();
        StaticData.first_time = first_time;
        StaticData.CurrentLine = line;
        StaticData.SetMissions();
        StaticData.CurrentLevel = level;
        Engine.LoadScene("Game");
        Run("wait 0.02");
        for (int click = 0; click < 20 && !first_time && Main.tutor.gameObject.activeSelf; click++)
            Run("click Next");
    }

    /// <summary>
    /// Runs typed commands; fails on any exception that the game's scripts threw meanwhile.
    /// </summary>
    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string command in commands)
            Program.Run(command, output);
        Assert.Empty(Engine.Errors);
        return output.ToString();
    }

    /// <summary>
    /// Runs frames until the condition holds, failing after the given game seconds: a run that
    /// ends on the way pauses the game.
    /// </summary>
    public static void Until(Func<bool> done, float seconds = 400)
    {
        for (int frame = 0; !done() && frame < seconds * 50; frame++)
            Run("wait 0.02");
        Assert.True(done());
    }

    /// <summary>
    /// The next station ahead of the train in its direction.
    /// </summary>
    public static Station NextStation()
    {
        SubwayNode node = Main.revers ? Main.node.prev : Main.node.next;
        while (node.type != NodeType.Station)
            node = Main.revers ? node.prev : node.next;
        return node.GetStation();
    }

    /// <summary>
    /// Drives at 54 km/h to the station ahead and brakes hard so as to stand `short_of` units before
    /// its stop sign (a full brake from that speed takes about 44 units).
    /// </summary>
    public static void DriveToStop(Station station, float short_of = 0)
    {
        Vector3 sign = station.GetStopSign(!Main.revers).transform.position;
        Run("slide Brake 0", "slide Speed 0.6");
        Until(() => Main.node == station.GetComponent<SubwayNode>() && Vector3.Distance(Main.player.transform.position, sign) <= 44 + short_of);
        Run("slide Speed 0", "slide Brake 1");
        Until(() => Main.kmh == 0, 5);
        Run("wait 0.1");
    }
}
