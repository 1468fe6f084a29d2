/*
 * Each test starts the Game scene with Play.Game, drives it with scripted clicks, slider moves and
 * waits through Play.Run, and then checks the controller exposed as Play.Main and the named
 * objects that Find returns. The tests cover the direction switch, the brake, the doors, the
 * door-closing sound callback, and the rate-us window with its pause-menu toggle and its saved
 * flag.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The train's controls and the rate-us window, through a started Game scene.
/// </summary>
public class ControlsTests
{
    /// <summary>
    /// Lookup output goes to TextWriter.Null. The tests compare the result with null to tell
    /// whether an object is shown.
    /// </summary>
    static GameObject Find(string name) => Program.Find(name, TextWriter.Null);

    [Fact]
    public void DirectionSwitchesOnlyStandingAndCapsReverseSpeed()
    {
        Play.Game(1, 0);
        // A click while the train is moving must leave the label at Forward.
        Play.Run("slide Speed 0.6", "wait 1", "click Direction");
        Assert.Equal("Forward", Find("Direction").GetComponentInChildren<Text>().text);
        Play.Run("slide Speed 0", "slide Brake 1");
        // The train must stand still before the second click, which is the one that switches.
        Play.Until(() => Play.Main.kmh == 0, 5);
        Play.Run("click Direction", "slide Brake 0", "slide Speed 0.6", "wait 8");
        Assert.Equal("Reverse", Find("Direction").GetComponentInChildren<Text>().text);
        // A third of the 0.6 target, give or take one acceleration step.
        Assert.InRange(Play.Main.move_speed, -Play.Main.max_speed * 0.2f - 0.5f, -Play.Main.max_speed * 0.2f + 0.5f);
    }

    [Fact]
    public void ReverseWithTheBrakeOnStaysPut()
    {
        Play.Game(1, 0);
        Vector3 at = Play.Main.player.transform.position;
        // Thirty seconds in reverse with the brake full on must leave the position exactly equal,
        // not merely close.
        Play.Run("click Direction", "slide Brake 1", "wait 30");
        Assert.Equal(0, Play.Main.kmh);
        Assert.Equal(at, Play.Main.player.transform.position);
    }

    [Fact]
    public void DoorsOpenOnlyAtStoppedStation()
    {
        Play.Game(1, 0);
        Play.Run("slide Speed 0.6", "wait 1", "click Doors");
        Assert.False(Play.Main.doors_button.IsOn);
        Assert.False(Play.Main.doorsOpen);
        Play.DriveToStop(Play.NextStation());
        Play.Run("click Doors");
        Assert.True(Play.Main.doors_button.IsOn);
        Assert.True(Play.Main.doorsOpen);
    }

    [Fact]
    public void CloseDoorsCallbackWaitsForSound()
    {
        Play.Game(1, 0);
        bool closed = false;
        Play.Main.snd_controller.CloseDoors(() => closed = true);
        // The two waits bracket the callback: it has not fired after 1.4 seconds but has fired by
        // 1.6.
        Play.Run("wait 1.4");
        Assert.False(closed);
        Play.Run("wait 0.2");
        Assert.True(closed);
    }

    /// <summary>
    /// Mission 1 of line 1 is won on entering its finish; rating there stops the offer after
    /// mission 3.
    /// </summary>
    [Fact]
    public void RateUsWindowAfterWin()
    {
        Play.Game(1, 1);
        Play.Run("slide Speed 0.6");
        Play.Until(() => Play.Main.win_screen.activeSelf);
        Assert.NotNull(Find("RateWindow"));
        Play.Run("click Star3");
        // The chosen star turns opaque and the ones past it stay transparent.
        Assert.Equal(1, Find("Star3").GetComponent<Image>().color.a);
        Assert.Equal(0, Find("Star4").GetComponent<Image>().color.a);
        Play.Run("click Email");
        Assert.StartsWith("mailto:support@example.com", Application.lastURL);
        Play.Run("click Close");
        Assert.Null(Find("RateWindow"));
        // The pause menu's RatingWindows button reopens the window, and its label then offers to
        // hide it.
        Play.Run("click Pause", "click RatingWindows");
        Assert.NotNull(Find("RateWindow"));
        Assert.Equal("Hide Rating Windows", Find("RatingWindows").GetComponentInChildren<Text>().text);
        Play.Run("click RatingWindows");
        Assert.Null(Find("RateWindow"));
        Assert.Equal("Show Rating Windows", Find("RatingWindows").GetComponentInChildren<Text>().text);
        Play.Run("click RatingWindows", "click Rate");
        Assert.Equal("https://example.com/rate", Application.lastURL);
        // Clicking Rate stores the RateUs flag that later wins check.
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
        // Moving to a later mission makes the next win fall past the offer's limit, so no window
        // may open.
        StaticData.CurrentLevel = 2;
        Play.Run("click Resume", "click NextLevel", "click Next");
        Play.DriveToStop(Play.NextStation());
        Assert.True(Play.Main.win_screen.activeSelf);
        Assert.Null(Find("RateWindow"));
    }
}
