using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class LevelFlowTests : Play
{
    [Fact]
    public void LevelCompleteShowsDialogStopsTimeOpensNextLevelAndReports()
    {
        Level(3, 3);
        EventManager.Instance.LevelCompleteEvent();
        Assert.NotNull(Find("LevelCompleteDialog"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(4, PlayerPrefs.GetInt("LevelOpened"));
        Assert.Contains("Level Progression: Level 3 Successful", GA_Analytics.hits);
    }

    [Fact]
    public void ParkingLevelWithTwoVehiclesPutsEachInPlayThenCompletes()
    {
        Level(2);
        Find("Parking").SetActive(false);
        GameObject first = null, second = null;
        GameObject[] firstZone = null, secondZone = null;
        Host.Build(() =>
        {
            first = Obj("Truck1");
            second = Obj("Truck2", null, "Untagged", false);
            firstZone = Zone(first);
            secondZone = Zone(second);
            Obj("TruckParking").AddComponent<ParkingManager>().gameObject.AddComponent<TruckLoader>().vehicles = new[] { first, second };
        });
        Park(firstZone);
        Assert.False(first.activeSelf);
        Assert.True(second.activeSelf);
        Park(secondZone);
        Host.Run(2.7f);
        Assert.Equal(0, completed);
        Host.Run(0.2f);
        Assert.Equal(1, completed);
    }
}

public class LeavingLevelTests : Play
{
    [Fact]
    public void MainMenuFromPausedLevelThenALevelLoadsAndPlaysMusic()
    {
        Level(2, 2);
        Tap("OK");
        Tap("Pause");
        Tap("MainMenu");
        Host.Frame();
        Assert.Contains("Level Progression: Level 2 Pause Menu: Level 2 Quit", GA_Analytics.hits);
        Tap("Play");
        Tap("Level2");
        Host.Run(1.2f);
        var music = SoundManager.Instance.musicSource;
        Assert.NotNull(Object.FindObjectOfType<GamePlayManager>());
        Assert.True(music.isPlaying && music.enabled && !music.mute);
        Assert.Equal("GameplayMusic", music.clip.name);
    }

    [Fact]
    public void MainMenuFromFinishedLevelReportsTheQuit()
    {
        Level(2);
        EventManager.Instance.LevelFailedEvent();
        Tap("MainMenu");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("Game Over Screen: Level 2 Failed Navigation: Level 2 Failed and Quit", GA_Analytics.hits);
    }

    GameObject[] RockLevel()
    {
        var objects = new GameObject[4];
        Host.Build(() =>
        {
            var text = Scenes.Make("Count", Scenes.Make("CountPanel", null, false), true, "Untagged", typeof(UnityEngine.UI.Text));
            objects[0] = Obj("Truck");
            Add<RockCollection>(objects[0], ("_countText", text.GetComponent<UnityEngine.UI.Text>()));
            var rocks = Scenes.Make("Rocks");
            for (int i = 1; i < 4; i++) objects[i] = Obj("Rock", rocks, "Rock");
        });
        return objects;
    }

    [Fact]
    public void RestartedRockCollectionNeedsAllItsRocksAgain()
    {
        Level(2);
        var level = RockLevel();
        foreach (var rock in level.Skip(1)) Host.Touch(level[0], rock);
        Assert.Equal(1, completed);
        Tap("Restart");
        level = RockLevel();
        Host.Touch(level[0], level[1]);
        Host.Touch(level[0], level[2]);
        Assert.Equal(1, completed);
        Assert.Equal("1", Find("Count").GetComponent<UnityEngine.UI.Text>().text);
        Host.Touch(level[0], level[3]);
        Assert.Equal(2, completed);
    }
}
