/*
 * Drives the game's jobs through typed player commands and checks the controller's state after
 * each step. The jobs covered are driving, the pause menu, what follows a win, camera views,
 * lights and horn, passenger mode, walking between cab and carriage, boarding, doors on departure,
 * the oncoming train, the achievements screen and the audio fade. Every test begins with
 * Play.Game, which resets the save and static data before loading the Game scene. Play.Run and
 * Play.Until advance game time in 0.02 s frames and fail on any script error. Play.DriveToStop
 * halts the train at a chosen station.
 */
using System;
using System.Linq;
using DigitalRuby.RainMaker;
using UnityEngine;
using Xunit;

/// <summary>
/// The in-game jobs, driven through the player's commands; free ride on line 1 (Pelham Bay Park,
/// then Buhre Avenue, Middletown Road) unless a mission is needed.
/// </summary>
public class JobsTests
{
    /// <summary>
    /// A property, not a stored reference, so after a scene reload it returns the new controller.
    /// </summary>
    static MainController Main => Play.Main;
    /// <summary>
    /// Enter/exit component of the first-person walker; its inside and inCabin flags tell where the
    /// walker stands.
    /// </summary>
    static RCCEnterExitPlayer Walker => Main.fpsController.GetComponent<RCCEnterExitPlayer>();
    /// <summary>
    /// Compared before and after a wait to tell whether the train moved at all.
    /// </summary>
    static Vector3 TrainAt => Main.player.transform.position;

    [Fact]
    public void DrivingFollowsTheLeversAndKeys()
    {
        Play.Game(1, 0);
        // Half throttle for 8 s must settle between 44 and 45.5 km/h, with the speedometer showing
        // exactly that value.
        Play.Run("slide Speed 0.5", "wait 8");
        Assert.InRange(Main.kmh, 44, 45.5f);
        Assert.Equal(Main.kmh, Main.speedometre.Value);
        Assert.Equal("Buhre Avenue", Main.minmap.label.text);

        // W raises the throttle: after 6 more seconds the train must exceed 80 km/h and the engine
        // sound's pitch must rise above 0.9.
        Play.Run("key W", "wait 6");
        Assert.True(Main.kmh > 80);
        Assert.True(Main.train_snd.pitch > 0.9f);

        // A brake above the throttle slows the train, and squeals from speed.
        float kmh = Main.kmh;
        // The squeal is checked after only 0.1 s, before the speed falls; the drop of more than 10
        // km/h is checked a second later.
        Play.Run("slide Brake 0.8", "wait 0.1");
        Assert.True(Main.brakes_snd.isPlaying);
        Play.Run("wait 1");
        Assert.True(Main.kmh < kmh - 10);

        // With the brake off and S lowering the throttle, 20 s must bring the speed to exactly 0
        // and the engine sound to volume 0.
        Play.Run("slide Brake 0", "key S", "wait 20");
        Assert.Equal(0, Main.kmh);
        Assert.Equal(0, Main.train_snd.volume);
    }

    [Fact]
    public void PauseMenuStopsTheTrain()
    {
        Play.Game(1, 0);
        // Paused while moving, so an unchanged position after a 1 s wait proves timeScale 0 froze
        // the train.
        Play.Run("slide Speed 0.5", "wait 2", "click Pause");
        Assert.True(Main.uiController.pauseMenu.activeSelf);
        Vector3 at = TrainAt;
        Play.Run("wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(at, TrainAt);
        Play.Run("click Resume", "wait 1");
        Assert.False(Main.uiController.pauseMenu.activeSelf);
        Assert.NotEqual(at, TrainAt);

        // Escape opens the same menu, so it must stop the train as well, and free ride's locked
        // cursor is freed for its buttons until it closes.
        Play.Run("key Escape");
        Assert.True(Main.uiController.pauseMenu.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        at = TrainAt;
        Play.Run("wait 1");
        Assert.Equal(at, TrainAt);
        Play.Run("key Escape");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    /// <summary>
    /// Closing the pause menu leaves the first-run walkthrough and the win screen paused.
    /// </summary>
    [Fact]
    public void PauseMenuKeepsTheBriefingAndWinPaused()
    {
        // With first_time set, Play.Game leaves the walkthrough open; throttle 0.6 for 3 s after
        // closing the pause menu must not move the train.
        Play.Game(1, 1, first_time: true);
        Vector3 at = TrainAt;
        Play.Run("key Escape", "click Resume", "slide Speed 0.6", "wait 3");
        Assert.Equal(at, TrainAt);
        // At most 20 Next clicks, stopping as soon as the tutorial hides; mission 1 then wins
        // while still running, so Until just waits for it.
        for (int click = 0; click < 20 && Main.tutor.gameObject.activeSelf; click++)
            Play.Run("click Next");
        Play.Until(() => Main.win_screen.activeSelf);
        at = TrainAt;
        // The first Escape opens the pause menu and the second closes it; the train must still
        // stand because the win screen keeps the game paused.
        Play.Run("key Escape", "key Escape", "wait 3");
        Assert.Equal(at, TrainAt);
    }

    [Fact]
    public void AfterAWinNextLevelOrMenu()
    {
        Play.Game(1, 2);
        Play.DriveToStop(Play.NextStation());
        // Kept to prove that NextLevel loads a new controller instead of reusing this one.
        MainController won = Main;
        Play.Run("click NextLevel");
        Assert.Equal(3, StaticData.CurrentLevel);
        Assert.NotSame(won, Main);
        Assert.Equal("Mission 3", Main.tutor.missionLabel.text);

        Play.Game(1, 2);
        Play.DriveToStop(Play.NextStation());
        // Menu leaves the Game scene entirely: a MenuController exists and no MainController
        // remains.
        Play.Run("click Menu");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MenuController>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<MainController>());
    }

    [Fact]
    public void CameraViewsCycleButNotInTunnels()
    {
        Play.Game(1, 0);
        // The first Tab parents the camera to the cabin look point of the car behind the player's;
        // there, mouse X turns the view.
        Play.Run("slide Speed 0.3", "wait 1", "key Tab");
        Assert.Same(Main.mainTrain.prev.cabinLookPoint, Main.cam.transform.parent);
        Quaternion look = Main.cam.transform.rotation;
        Play.Run("axis Mouse X 1", "wait 0.2", "axis Mouse X 0");
        Assert.NotEqual(look, Main.cam.transform.rotation);
        Play.Run("key Tab");
        // A second Tab moves on to the third camera position.
        Assert.Same(Main.camera_positions[2], Main.cam.transform.parent);

        // The tunnel's trigger takes the camera off the side view; Tab does nothing inside.
        Play.Until(() => Main.player.in_tunnel, 30);
        Assert.Same(Main.transform, Main.cam.transform.parent);
        Play.Run("key Tab");
        Assert.Same(Main.transform, Main.cam.transform.parent);
    }

    [Fact]
    public void LightsAndHorn()
    {
        Play.Game(1, 0);
        // The first F turns the light off, so the lights start on.
        Play.Run("key F");
        Assert.False(Main.lights[0].enabled);
        Play.Run("key F");
        Assert.True(Main.lights[0].enabled);
        Play.Run("key E");
        Assert.True(Main.uiController.toot.isPlaying);
    }

    /// <summary>
    /// Stopped at the next station (going back after the line's end loop if asked), doors opened
    /// with Space, out with C, into the carriage with C.
    /// </summary>
    static void IntoTheCarriage(bool back = false)
    {
        // For the backward case, W runs the train round the end loop until revers flips (up to 400
        // s) before the next station is taken in the other direction.
        Play.Game(1, 0);
        if (back)
        {
            Play.Run("key W");
            Play.Until(() => Main.revers, 400);
        }
        Play.DriveToStop(Play.NextStation());
        // Space opens the doors, the first C steps out and the second C enters the carriage.
        Play.Run("key Space", "key C", "wait 0.1", "key C");
        Assert.True(Walker.inside);
    }

    /// <summary>
    /// The ride ends at the station it stops at: driven on, the train passes the next one.
    /// </summary>
    [Fact]
    public void PassengerModeRidesToTheNextStationFor300()
    {
        IntoTheCarriage();
        StaticData.gold = 100;
        // R offers the ride; 100 gold is below its price, so the popup appears and gold and mode
        // stay unchanged.
        Play.Run("key R");
        Assert.True(Main.passengerPopup.activeSelf);
        Play.Run("click Ride");
        Assert.True(Main.notEnoughMoney.activeSelf);
        Assert.Equal(100, StaticData.gold);
        Assert.False(Main.isPassenger);

        // 400 gold leaves 100 after paying: the ride costs 300.
        StaticData.gold = 400;
        Play.Run("click OK", "key R", "click Ride");
        Assert.Equal(100, StaticData.gold);
        Assert.True(Main.isPassenger);
        Station next = Play.NextStation();
        // The train must stop by itself at the next station within 60 s, which ends passenger
        // mode.
        Play.Until(() => Main.node.GetStation() == next && Main.stop_on_station, 60);
        Assert.False(Main.isPassenger);

        next = Play.NextStation();
        Play.Run("slide Brake 0", "slide Speed 0.6");
        // Reaching a tunnel within 30 s after entering the following station shows the train drove
        // through it.
        Play.Until(() => Main.node.GetStation() == next);
        Play.Until(() => Main.node.type == NodeType.Tunnel, 30);
    }

    [Fact]
    public void PassengerModeGoingBackStopsAtTheNextStation()
    {
        IntoTheCarriage(back: true);
        StaticData.gold = 400;
        Play.Run("key R", "click Ride");
        Station next = Play.NextStation();
        Play.Until(() => Main.node.GetStation() == next && Main.stop_on_station, 60);
    }

    [Fact]
    public void GettingOutWalkingCarriagesAndBackIn()
    {
        Play.Game(1, 0);
        Play.DriveToStop(Play.NextStation());
        // C at a station with shut doors puts the driver on foot; walking back for 0.4 s must
        // cover more than 1.5 units.
        Play.Run("key C", "wait 0.1");
        Assert.True(Main.onFoot);
        Vector3 at = Main.fpsController.transform.position;
        Play.Run("axis Vertical -1", "wait 0.4", "axis Vertical 0");
        Assert.True(Vector3.Distance(at, Main.fpsController.transform.position) > 1.5f);

        // A fast look up stops at the pitch limit: the eye never tips over backwards.
        Transform eye = Main.fpsController.GetComponent<OKController>().camera.transform;
        Play.Run("axis Mouse Y -6");
        for (int frame = 0; frame < 10; frame++)
        {
            Play.Run("wait 0.02");
            // A forward z above 0.25 keeps the look direction within about 75.5 degrees of level
            // for each of the 10 frames.
            Assert.True((eye.localRotation * Vector3.forward).z > 0.25f);
        }
        Play.Run("axis Mouse Y 0");

        // Back at the cab door (doors shut): C gets in.
        Play.Run("axis Vertical 1", "wait 0.4", "axis Vertical 0");
        Assert.True(Walker.getInCabinButton.gameObject.activeSelf);
        Play.Run("key C", "wait 0.1");
        Assert.True(Main.mainTrain.prev.GetComponent<RCCEnterExitCar>().inTrain);
        Assert.False(Main.fpsController.activeSelf);
        Assert.False(Walker.getInCabinButton.gameObject.activeSelf);

        // Doors open: C facing the carriage goes in, C again comes out.
        Play.Run("key Space", "key C", "wait 0.1", "key C");
        Assert.True(Walker.inside);
        Assert.True(Main.mainTrain.prev.interior.activeSelf);
        Play.Run("key C");
        Assert.False(Walker.inside);
        Assert.False(Main.mainTrain.prev.interior.activeSelf);
    }

    [Fact]
    public void PassengersBoardFor10GoldAndGoBackWhenDoorsClose()
    {
        // Seeded so that the passengers' walks repeat and the same ones reach or miss the train on
        // each run.
        UnityEngine.Random.InitState(1);
        Play.Game(1, 0);
        Station station = Play.NextStation();
        Play.DriveToStop(station);
        Passenger[] men = station.direct_spots[0].passangers.Take(5).Select(p => p.passanger).ToArray();
        Play.Run("click Doors", "wait 7.5");
        Assert.Contains(men, m => m.Reached);
        // Gold starts at 50 and rises by 10 for each passenger who reached the train.
        Assert.Equal(50 + 10 * men.Count(m => m.Reached), StaticData.gold);
        // Passengers still walking with no time to enter; at least one must exist for the closing
        // check.
        Passenger[] far = men.Where(m => m.Going && !m.HaveTimeToEnter).ToArray();
        Assert.NotEmpty(far);

        Play.Run("click Doors", "wait 10");
        Assert.False(Main.doorsOpen);
        // After the doors close, these are back within 0.5 units of their spots, and gold is
        // unchanged, so none boarded late.
        Assert.All(far, m => Assert.True(!m.Reached && Vector3.Distance(m.passanger.position, m.transform.position) < 0.5f));
        Assert.Equal(50 + 10 * men.Count(m => m.Reached), StaticData.gold);
    }

    /// <summary>
    /// Quick open and close cycles: the passengers sent back start no one else.
    /// </summary>
    [Fact]
    public void NoPassengerStartsOnceTheDoorsClose()
    {
        Play.Game(1, 0);
        Station station = Play.NextStation();
        Play.DriveToStop(station);
        // Three 0.5 s open/close cycles; after 30 s gold must still be 50 and none of the first
        // five walking or boarded.
        for (int cycle = 0; cycle < 3; cycle++)
            Play.Run("click Doors", "wait 0.5", "click Doors", "wait 0.5");
        Play.Run("wait 30");
        Assert.Equal(50, StaticData.gold);
        Assert.All(station.direct_spots[0].passangers.Take(5), p => Assert.False(p.passanger.Going || p.passanger.Reached));
    }

    /// <summary>
    /// Pulling away with the doors open closes them: no one boards in the tunnel, and the Doors
    /// button works there and at the next station.
    /// </summary>
    [Fact]
    public void LeavingTheStationClosesTheDoors()
    {
        Play.Game(1, 0);
        Play.DriveToStop(Play.NextStation());
        // Doors open, then the train pulls away; by the tunnel the doors and the Doors button must
        // both be off.
        Play.Run("click Doors", "wait 2", "slide Brake 0", "slide Speed 0.6");
        Play.Until(() => Main.node.type == NodeType.Tunnel, 30);
        Assert.False(Main.doorsOpen);
        Assert.False(Main.doors_button.IsOn);
        int gold = StaticData.gold;
        // In the tunnel the Doors click must neither open the doors nor change gold.
        Play.Run("wait 5", "click Doors");
        Assert.Equal(gold, StaticData.gold);
        Assert.False(Main.doorsOpen);
        Play.DriveToStop(Play.NextStation());
        Play.Run("click Doors");
        Assert.True(Main.doorsOpen);
    }

    [Fact]
    public void OncomingTrainRunsThroughTheMarkedTunnel()
    {
        Play.Game(1, 0);
        Play.Run("key W");
        Play.Until(() => Main.node.type == NodeType.Tunnel, 10);
        Assert.Null(Main.some_train.transform.parent);
        // The oncoming train is unparented until the node logs "some_train_enable", then hangs
        // under that node.
        Play.Until(() => Main.node.data.log.Contains("some_train_enable"), 30);
        Assert.Same(Main.node.transform, Main.some_train.transform.parent);
        float z = Main.some_train.transform.localPosition.z;
        Play.Run("wait 1");
        // In 1 s its local z must fall by 39 to 41 units, so it moves about 40 units per second
        // towards negative local z.
        Assert.InRange(Main.some_train.transform.localPosition.z, z - 41, z - 39);
    }

    [Fact]
    public void AchievementsScreenShowsItsEmptyLabel()
    {
        Play.Game(1, 0);
        Play.Run("click Pause", "click AchievementsButton");
        Assert.True(Main.events.achiev_screen.gameObject.activeSelf);
        // A fresh save holds no achievements, so the empty label shows.
        Assert.True(Main.events.achiev_screen.no_achieves_label.activeSelf);
    }

    [Fact]
    public void LoopingAudioSourceFadesInAndOut()
    {
        Play.Game(1, 0);
        // Play(1) starts the loop at volume 0; each Update raises it, so 100 frames of 0.02 s end
        // between 0.8 and 0.9.
        var rain = new LoopingAudioSource(Main, new AudioClip("Rain", 2));
        rain.Play(1);
        Assert.True(rain.AudioSource.isPlaying);
        Assert.Equal(0, rain.AudioSource.volume);
        for (int i = 0; i < 100; i++)
        {
            Play.Run("wait 0.02");
            rain.Update();
        }
        Assert.InRange(rain.AudioSource.volume, 0.8f, 0.9f);
        Assert.True(rain.AudioSource.isPlaying);

        rain.Stop();
        // 300 Update calls with no waits between them must bring the volume to 0.01 or below.
        for (int i = 0; i < 300; i++)
            rain.Update();
        Assert.InRange(rain.AudioSource.volume, 0f, 0.01f);
    }
}
