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

public class LevelRunTests : Play
{
    static string Timer => Find("Timer").GetComponent<UnityEngine.UI.Text>().text;

    [Fact]
    public void LevelShowsItsChildAndCountsDownItsTimeTillTimeStops()
    {
        Level(3);
        Assert.NotNull(Find("Level3"));
        Assert.Null(Find("Level2"));
        Assert.Equal("02:29", Timer);
        Host.Run(10);
        Assert.Equal("02:19", Timer);
        Time.timeScale = 0;
        Host.Run(5);
        Assert.Equal("02:19", Timer);
    }

    [Theory]
    [InlineData(0, false, false)]
    [InlineData(1, true, false)]
    [InlineData(2, false, true)]
    public void ControlsSetTheSteering(int controls, bool accelerometer, bool steeringWheel)
    {
        PlayerPrefs.SetInt("Controls", controls);
        RCC_Settings.Instance.useAccelerometerForSteering = !accelerometer;
        RCC_Settings.Instance.useSteeringWheelForSteering = !steeringWheel;
        Level(2);
        Assert.Equal(accelerometer, RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.Equal(steeringWheel, RCC_Settings.Instance.useSteeringWheelForSteering);
    }

    [Fact]
    public void FirstLevelPlaysTheIntroThenShowsTheLevelAndDropsTheFade()
    {
        Level(1);
        Assert.NotNull(Find("IntroCutscene"));
        Assert.Null(Find("Level1"));
        Host.Run(4.4f);
        Assert.NotNull(Find("Fade"));
        Host.Run(0.2f);
        Assert.NotNull(Find("Level1"));
        Assert.Null(Find("IntroCutscene"));
        Assert.Null(Find("Fade"));
    }

    [Fact]
    public void TimeOutFailsTheLevelOnce()
    {
        Level(2);
        Host.Run(119.9f);
        Assert.Null(Find("LevelFailDialog"));
        Host.Run(0.2f);
        Host.Run(1);
        Assert.NotNull(Find("LevelFailDialog"));
        Assert.Single(GA_Analytics.hits, hit => hit == "Level Progression: Level 2 Failed");
        Assert.Equal("00:00", Timer);
    }

    [Fact]
    public void LevelFailShowsDialogHidesControlsPlaysFailSoundAndReports()
    {
        Level(4);
        Tap("OK");
        EventManager.Instance.LevelFailedEvent();
        var end = SoundManager.Instance.levelEndSound;
        Assert.NotNull(Find("LevelFailDialog"));
        Assert.Null(Find("DriveControls"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(end.isPlaying && end.enabled && !end.mute && end.clip.name == "LevelFail");
        Assert.True(SoundManager.Instance.musicSource.mute);
        Assert.Contains("Level Progression: Level 4 Failed", GA_Analytics.hits);
        Assert.True(GameConstants.LevelFailed);
    }

    [Fact]
    public void CompletingAnEarlierOrTheLastLevelOpensNone()
    {
        Level(2, 5);
        EventManager.Instance.LevelCompleteEvent();
        Assert.Equal(5, PlayerPrefs.GetInt("LevelOpened"));
        Level(10, 10);
        EventManager.Instance.LevelCompleteEvent();
        Assert.Equal(10, PlayerPrefs.GetInt("LevelOpened"));
    }
}

public class GameplayUITests : Play
{
    static bool[] Controls => new[] { "DriveControls", "CameraControls", "ExtraControls" }.Select(n => Find(n) != null).ToArray();

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void ObjectiveHidesTheControlsAndOkShowsThem(int level, bool third)
    {
        Level(level);
        Assert.Equal(new[] { false, false, false }, Controls);
        Assert.StartsWith("Level " + level + ":", Find("Objective").GetComponent<UnityEngine.UI.Text>().text);
        Tap("OK");
        Assert.Null(Find("ObjectiveDialog"));
        Assert.Equal(new[] { true, true, third }, Controls);
    }

    [Fact]
    public void PauseAndResumeSwitchTimeControlsAudioListenerAndBanner()
    {
        Level(2);
        Tap("OK");
        Tap("Pause");
        var music = SoundManager.Instance.musicSource;
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { false, false, false }, Controls);
        Assert.True(music.mute && !music.enabled);
        Assert.False(Object.FindObjectOfType<AudioListener>().enabled);
        Assert.True(ConsoliAds.Instance.bannerShowing);
        Assert.Contains("Screen Navigation: Navigation: Pause Button Pressed", GA_Analytics.hits);
        Tap("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { true, true, false }, Controls);
        Assert.True(!music.mute && music.enabled);
        Assert.True(Object.FindObjectOfType<AudioListener>().enabled);
        Assert.False(ConsoliAds.Instance.bannerShowing);
        Assert.Contains("Screen Navigation: Pause Panel: Resume Button Pressed", GA_Analytics.hits);
        Assert.False(GameConstants.Paused);
    }

    [Fact]
    public void RestartReloadsTheLevelAndReportsWhereItCameFromOnce()
    {
        Level(2);
        Tap("OK");
        Tap("Pause");
        var before = Object.FindObjectOfType<GamePlayManager>();
        Tap("Restart");
        Host.Frame();
        Assert.True(before == null);
        Assert.NotNull(Find("Level2"));
        Assert.Equal(1, Time.timeScale);
        Assert.Single(GA_Analytics.hits, hit => hit.Contains("Restarted"));
        Assert.Contains("Level Progression: Level 2 Pause Menu: Level 2 Restarted", GA_Analytics.hits);
    }

    [Fact]
    public void NextLevelLoadsTheNextOneAndAfterTheTenthTheMenu()
    {
        Level(4, 4);
        EventManager.Instance.LevelCompleteEvent();
        Tap("NextLevel");
        Host.Frame();
        Assert.Equal(5, PlayerPrefs.GetInt("LevelNo"));
        Assert.NotNull(Find("Level5"));
        Assert.Contains("Game Over Screen: Level 4 Complete Navigation: Next Button Pressed", GA_Analytics.hits);
        Level(10, 10);
        EventManager.Instance.LevelCompleteEvent();
        Tap("NextLevel");
        Host.Frame();
        Assert.NotNull(Find("MainPanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ContinueReloadsTheFailedLevelWithTimeAndSound()
    {
        Level(3);
        EventManager.Instance.LevelFailedEvent();
        Tap("Continue");
        Host.Frame();
        Assert.NotNull(Find("Level3"));
        Assert.Null(Find("LevelFailDialog"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(SoundManager.Instance.musicSource.mute);
        Assert.Null(SoundManager.Instance.levelEndSound.clip);
    }

    [Fact]
    public void BackFromTheBackgroundPausesARunningLevelOnly()
    {
        Level(2);
        Host.Pause(false);
        Host.Frame();
        Assert.Null(Find("PauseOnResumeDialog"));
        Host.Run(1.5f);
        Host.Pause(true);
        Host.Pause(false);
        Host.Frame();
        Assert.NotNull(Find("PauseOnResumeDialog"));
        Assert.Equal(0, Time.timeScale);
        Tap("Resume");
        Assert.Null(Find("PauseOnResumeDialog"));
        Assert.Equal(1, Time.timeScale);
        EventManager.Instance.LevelCompleteEvent();
        Host.Pause(false);
        Host.Frame();
        Assert.Null(Find("PauseOnResumeDialog"));
    }
}
