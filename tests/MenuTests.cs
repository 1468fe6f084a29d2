/*
 * Each test starts the Menu scene with Play.Start, sets progress in StaticData, clicks through the
 * menus as a player would, and checks Button.interactable, labels, pictures and saved prefs. Open
 * reads interactable, and Find returns null for an object that is not shown. The tests cover line
 * and mission locks, free ride, the upgrade shop, clearing progress, quitting and the control
 * setting. One test restarts the program on the same prefs file to check what survives a quit.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu jobs, clicked through the Menu scene as the player lays it out.
/// </summary>
public class MenuTests
{
    static GameObject Find(string name) => Program.Find(name, TextWriter.Null);
    /// <summary>
    /// This throws if the object is not shown, because Find then returns null.
    /// </summary>
    static bool Open(string name) => Find(name).GetComponent<Button>().interactable;

    [Fact]
    public void MenuShowsGoldAndProgressSavedOnQuit()
    {
        Play.Start();
        StaticData.gold = 345;
        StaticData.LastUsLevel = 3;
        StaticData.Save();
        Play.Run("quit");
        // A new launch on the same prefs file.
        Engine.Reset();
        StaticData.Loaded = false;
        StaticData.gold = 0;
        StaticData.LastUsLevel = 1;
        PlayerPrefs.Reload();
        Program.Start();
        Assert.Equal("345", Find("Gold").GetComponent<Text>().text);
        Play.Run("click Play", "click Line1");
        // LastUsLevel 3 leaves Mission3 open and Mission4 locked.
        Assert.True(Open("Mission3"));
        Assert.False(Open("Mission4"));
    }

    [Fact]
    public void LinesLockPastLastLineAndPage()
    {
        Play.Start();
        StaticData.LastLine = 2;
        Play.Run("click Play");
        Assert.True(Open("Line2"));
        Assert.False(Open("Line3"));
        // On the first page there is no page before, so PrevLines stays locked.
        Assert.False(Open("PrevLines"));
        Play.Run("click NextLines");
        // The next page replaces Line1 with later lines. Line4 is locked past LastLine 2, yet its
        // free ride stays open.
        Assert.Null(Find("Line1"));
        Assert.False(Open("Line4"));
        Assert.True(Open("FreeRide4"));
        Assert.False(Open("NextLines"));
        Play.Run("click PrevLines");
        Assert.True(Open("Line1"));
        Assert.False(Open("PrevLines"));
        Assert.True(Open("NextLines"));
    }

    /// <summary>
    /// Also looks at another line after the first: its own locks, pictures and mission count.
    /// </summary>
    [Fact]
    public void MissionsLockPastProgressAndShowPictures()
    {
        Play.Start();
        StaticData.LastLine = 4;
        StaticData.LastUsLevel = 3;
        Play.Run("click Play", "click Line1");
        Assert.True(Open("Mission3"));
        Assert.False(Open("Mission4"));
        // Child 2 of a mission button holds its picture. A locked mission hides it instead of
        // showing one.
        Assert.Equal("UsMission3", Find("Mission3").transform.GetChild(2).GetComponent<Image>().overrideSprite.name);
        Assert.False(Find("Mission4").transform.GetChild(2).GetComponent<Image>().enabled);
        Assert.Null(Find("Mission11"));
        Play.Run("click Back", "click NextLines", "click Line4");
        Assert.Equal("RuMission1", Find("Mission1").transform.GetChild(2).GetComponent<Image>().overrideSprite.name);
        Assert.False(Open("Mission2"));
        Assert.NotNull(Find("Mission15"));
    }

    [Fact]
    public void FreeRideOfLockedLineStartsGame()
    {
        Play.Start();
        StaticData.LastLine = 1;
        StaticData.CurrentLevel = 2;
        Play.Run("click Play", "click FreeRide3");
        // Free ride sets CurrentLevel to 0 and opens the Upgrades shop before the game.
        Assert.Equal(0, StaticData.CurrentLevel);
        Assert.NotNull(Find("Upgrades"));
        Play.Run("click Play");
        Assert.True(Play.Main.events.Mission.freeride);
        Assert.Equal("Meguro", Play.Main.node.name);
    }

    [Fact]
    public void UpgradeShopSellsAndSaves()
    {
        Play.Start();
        StaticData.gold = 100;
        // Both records are set, so the shop and the train agree. Brakes at 8 are one buy short of
        // the level where the buy button goes.
        StaticData.Upgrades[0][UpgradeType.Brakes].level = StaticData.trains[0].upgrade_level[UpgradeType.Brakes] = 8;
        Play.Run("click Play", "click FreeRide1");
        Assert.Equal("30", Find("EngineBuy").GetComponentInChildren<Text>().text);
        Play.Run("click EngineBuy");
        Assert.Equal(1, StaticData.Upgrades[0][UpgradeType.Engine].level);
        // 100 gold less the 30 price leaves 70, which is written straight to prefs.
        Assert.Equal(70, PlayerPrefs.GetInt("gold"));
        // The label shows the level plus one, so level 1 reads LEVEL 2.
        Assert.Equal("LEVEL 2", Find("EngineLevel").GetComponent<Text>().text);
        Assert.Equal("70", Find("Upgrades").transform.Find("Gold").GetComponent<Text>().text);
        StaticData.gold = 39;
        // 39 gold is not enough for the next engine level, so the level and the gold stay as they
        // were.
        Play.Run("click EngineBuy");
        Assert.Equal(1, StaticData.Upgrades[0][UpgradeType.Engine].level);
        Assert.Equal(39, StaticData.gold);
        StaticData.gold = 200;
        Play.Run("click BrakesBuy");
        Assert.Equal(9, StaticData.Upgrades[0][UpgradeType.Brakes].level);
        // At brakes level 9 the buy button is removed.
        Assert.Null(Find("BrakesBuy"));

        // Another train's brakes are not maxed: its shop sells them.
        StaticData.SelectedTrain = 1;
        Play.Run("click Back", "click Play", "click FreeRide1");
        Assert.NotNull(Find("BrakesBuy"));
    }

    [Fact]
    public void BackFromTheShopShowsTheGoldLeft()
    {
        Play.Start();
        Play.Run("click Play", "click FreeRide1", "click EngineBuy", "click Back");
        // The main menu rereads the gold after a 30-gold purchase and shows 20.
        Assert.Equal("20", Find("Gold").GetComponent<Text>().text);
    }

    [Fact]
    public void ControlsSettingPicksGameControls()
    {
        Play.Start();
        // The control choice made in the menu carries into the Game scene.
        Play.Run("click Hardcore", "click Play", "click Line1", "click Mission1", "click Play");
        Assert.True(Play.Main.hardcoreControls.activeSelf);
        Assert.False(Play.Main.arcadeControls.activeSelf);
        Play.Run("click Pause", "click Menu", "click Arcade", "click Play", "click Line1", "click Mission1", "click Play");
        Assert.True(Play.Main.arcadeControls.activeSelf);
        Assert.False(Play.Main.hardcoreControls.activeSelf);
    }

    [Fact]
    public void ClearResetsProgressInMemory()
    {
        Play.Start();
        StaticData.gold = 999;
        StaticData.LastUsLevel = 4;
        StaticData.LastLine = 3;
        StaticData.Save();
        Play.Run("click Clear");
        Assert.Equal(50, StaticData.gold);
        Assert.Equal(1, StaticData.LastUsLevel);
        Assert.Equal(1, StaticData.LastLine);
        Assert.Equal(1, PlayerPrefs.GetInt("line"));
    }

    /// <summary>
    /// Bought upgrades go back to level 0 with the rest: in the shop, in the save and in the next
    /// purchase.
    /// </summary>
    [Fact]
    public void ClearResetsEveryTrainsUpgrades()
    {
        Play.Start();
        StaticData.gold = 500;
        StaticData.Upgrades[0][UpgradeType.Engine].level = StaticData.trains[0].upgrade_level[UpgradeType.Engine] = 3;
        StaticData.Save();
        Play.Run("click Clear", "click Pause", "click Menu", "click Play", "click FreeRide1");
        Assert.Equal("LEVEL 1", Find("EngineLevel").GetComponent<Text>().text);
        Assert.Equal("30", Find("EngineBuy").GetComponentInChildren<Text>().text);
        // Cleared upgrades are saved too, and the next engine purchase moves the first field from
        // 0 to 1.
        Assert.Equal("0,0,0,True", PlayerPrefs.GetString("Train0"));
        Play.Run("click EngineBuy");
        Assert.Equal("1,0,0,True", PlayerPrefs.GetString("Train0"));
    }

    [Fact]
    public void ExitQuitsAndWritesPrefs()
    {
        Play.Start();
        StaticData.gold = 77;
        StaticData.Save();
        Play.Run("click Exit");
        Assert.True(Engine.QuitRequested);
        // The prefs file holds tab-separated key and value pairs.
        Assert.Contains("gold\t77", File.ReadAllText(PlayerPrefs.FilePath));
    }

    [Fact]
    public void LevelLoaderKeepsMapIntoGame()
    {
        Play.Start();
        Play.Run("click Play", "click Line1", "click Mission1", "click Play");
        Assert.NotNull(Play.Main);
        // The Map object stays alive across the load into the Game scene.
        Assert.NotNull(Find("Map"));
    }

    [Fact]
    public void UpgradesAfterWinOpensShop()
    {
        Play.Game(1, 2);
        Play.DriveToStop(Play.NextStation());
        Play.Run("click Upgrades");
        Assert.NotNull(Find("EngineBuy"));
        // Upgrades on the win screen opens the shop and not the mode menu.
        Assert.Null(Find("Mode"));
    }
}
