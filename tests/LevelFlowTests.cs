/*
 * Plays whole levels through the Play base class and the StandIn host. Each test loads a level
 * with Level, taps buttons by name, advances frames or seconds with Host.Frame and Host.Run, and
 * then checks which objects are shown, Time.timeScale, PlayerPrefs, sound sources and the strings
 * collected in GA_Analytics.hits. Scene changes requested by a tap are followed by Host.Frame,
 * because the stub's SceneManager.LoadScene acts only at the end of the frame. Extra scene objects
 * are made inside Host.Build, and contact between them is made with Host.Touch.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests : Play
{
    /// <summary>
    /// Text of the countdown, which the timeout test expects in mm:ss form, starting at 01:59.
    /// </summary>
    static string Timer => Find("Timer").GetComponent<Text>().text;
    /// <summary>
    /// Shown state of the three control panels in drive, camera, extra order; the objective test
    /// expects the extra panel on level 1 only.
    /// </summary>
    static bool[] Controls => Shown("DriveControls", "CameraControls", "ExtraControls");

    [Fact]
    public void LevelCompleteShowsDialogStopsTimeOpensNextLevelAndReports()
    {
        Level(3, 3);
        EventManager.Instance.LevelCompleteEvent();
        Assert.NotNull(Find("LevelCompleteDialog"));
        Assert.Equal(0, Time.timeScale);
        // Completing level 3 raises LevelOpened to 4. CompletingAnEarlierLevelOpensNone and the
        // tenth level in NextLevelLoadsTheNextOne show that it does not move otherwise.
        Assert.Equal(4, PlayerPrefs.GetInt("LevelOpened"));
        Assert.Contains("Level Progression: Level 3 Successful", GA_Analytics.hits);
    }

    [Fact]
    public void ParkingLevelWithTwoVehiclesPutsEachInPlayThenCompletes()
    {
        Level(2);
        Find("Parking").SetActive(false);
        var trucks = new GameObject[2];
        var zones = new GameObject[2][];
        // Each truck carries a zone with two Wheel-tagged markers that hold ParkingCollider, and
        // TruckLoader is given both trucks.
        Host.Build(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                var zone = Obj("Zone", trucks[i] = Obj("Truck" + i, null, "Untagged", i == 0));
                zones[i] = new[] { Obj("MarkerA", zone, "Wheel"), Obj("MarkerB", zone, "Wheel") };
                foreach (var marker in zones[i]) marker.AddComponent<ParkingCollider>();
            }
            Obj("TruckParking").AddComponent<ParkingManager>().gameObject.AddComponent<TruckLoader>().vehicles = trucks;
        });
        Park(zones[0]);
        // Parking the first truck takes it out of play and puts the second one in.
        Assert.Equal((false, true), (trucks[0].activeSelf, trucks[1].activeSelf));
        Park(zones[1]);
        CompletesAfter(2.8f);
    }

    [Fact]
    public void MainMenuFromPausedLevelThenALevelLoadsAndPlaysMusic()
    {
        Level(2, 2);
        Tap("OK");
        Tap("Pause");
        Tap("MainMenu");
        // OK, Pause and MainMenu are tapped in turn, and the frame lets the menu load that the
        // last tap requested take effect.
        Host.Frame();
        Tap("Play");
        Tap("Level2");
        Host.Run(1.2f);
        // The quit report joins the progression, the pause menu and the level into one string.
        Assert.Contains("Level Progression: Level 2 Pause Menu: Level 2 Quit", GA_Analytics.hits);
        var music = SoundManager.Instance.musicSource;
        // Find("Level2") is used as a bool, so it is true only for a live object, through the
        // stub's implicit conversion.
        Assert.True(Find("Level2") && music.isPlaying && music.enabled && !music.mute && music.clip.name == "GameplayMusic");
    }

    /// <summary>
    /// Index 0 is a truck whose RockCollection shows its count in the Count text under CountPanel,
    /// and 1 to 3 are Rock-tagged rocks.
    /// </summary>
    GameObject[] RockLevel()
    {
        var objects = new GameObject[4];
        Host.Build(() =>
        {
            var text = Make("Count", Make("CountPanel", null, false), true, typeof(Text));
            Add<RockCollection>(objects[0] = Obj("Truck"), ("_countText", text.GetComponent<Text>()));
            var rocks = Make("Rocks");
            for (int i = 1; i < 4; i++) objects[i] = Obj("Rock", rocks, "Rock");
        });
        return objects;
    }

    [Fact]
    public void RockCollectionCountsEachRockOnceAndARestartNeedsThemAllAgain()
    {
        Level(2);
        var level = RockLevel();
        foreach (var rock in level.Skip(1)) Host.Touch(level[0], rock);
        // Touching all three rocks completes the level once.
        Assert.Equal(1, completed);
        Tap("Restart");
        // Restart rebuilds the level, so these are new rocks that all have to be touched again.
        level = RockLevel();
        Host.Touch(level[0], level[1]);
        Host.Touch(level[0], level[1]);
        Host.Touch(level[0], level[2]);
        // Two distinct rocks are touched, one of them twice, and the count reads 1: three rocks
        // less the two distinct ones. No second completion has happened yet.
        Assert.Equal((1, "1"), (completed, Find("Count").GetComponent<Text>().text));
        Host.Touch(level[0], level[3]);
        Assert.Equal(2, completed);
    }

    [Fact]
    public void LevelShowsItsChildCountsDownItsTimeTillTimeStopsAndFailsOnceAtTimeOut()
    {
        Level(2);
        Assert.Equal(new[] { true, false }, Shown("Level2", "Level3"));
        // The timer starts at 01:59, and ten running seconds take it to 01:49.
        Assert.Equal("01:59", Timer);
        Host.Run(10);
        Assert.Equal("01:49", Timer);
        Time.timeScale = 0;
        Host.Run(5);
        // With timeScale at 0, five more host seconds leave it unchanged, so the countdown runs on
        // scaled time.
        Assert.Equal("01:49", Timer);
        Time.timeScale = 1;
        Host.Run(109.9f);
        Assert.Null(Find("LevelFailDialog"));
        Host.Run(1.2f);
        // After 10 + 109.9 = 119.9 scaled seconds there is still no fail dialog; 1.2 s more, at
        // 121.1 s, brings it up.
        Assert.NotNull(Find("LevelFailDialog"));
        // Only one Failed report is made, even though time has run past the timeout.
        Assert.Single(GA_Analytics.hits, hit => hit == "Level Progression: Level 2 Failed");
    }

    [Theory]
    [InlineData(0, false, false)]
    [InlineData(1, true, false)]
    [InlineData(2, false, true)]
    public void ControlsSetTheSteering(int controls, bool accelerometer, bool steeringWheel)
    {
        PlayerPrefs.SetInt("Controls", controls);
        // Both flags start opposite to the expected result, so the assert passes only if loading
        // the level sets them from Controls: 0 neither, 1 accelerometer, 2 steering wheel.
        var settings = RCC_Settings.Instance;
        (settings.useAccelerometerForSteering, settings.useSteeringWheelForSteering) = (!accelerometer, !steeringWheel);
        Level(2);
        Assert.Equal((accelerometer, steeringWheel), (settings.useAccelerometerForSteering, settings.useSteeringWheelForSteering));
    }

    [Fact]
    public void FirstLevelPlaysTheIntroThenShowsTheLevelAndDropsTheFade()
    {
        Level(1);
        Host.Run(4.4f);
        Assert.Equal(new[] { true, true, false }, Shown("IntroCutscene", "Fade", "Level1"));
        Host.Run(0.2f);
        // At 4.4 s the intro and the fade are still shown and the level is hidden; by 4.6 s they
        // have swapped.
        Assert.Equal(new[] { false, false, true }, Shown("IntroCutscene", "Fade", "Level1"));
    }

    [Fact]
    public void LevelFailShowsDialogHidesControlsPlaysFailSoundReportsAndQuits()
    {
        Level(4);
        Tap("OK");
        EventManager.Instance.LevelFailedEvent();
        var end = SoundManager.Instance.levelEndSound;
        Assert.Equal(new[] { true, false }, Shown("LevelFailDialog", "DriveControls"));
        Assert.Equal(0, Time.timeScale);
        // The fail clip plays on levelEndSound while the music source is muted.
        Assert.True(end.isPlaying && end.enabled && !end.mute && end.clip.name == "LevelFail" && SoundManager.Instance.musicSource.mute);
        Assert.Contains("Level Progression: Level 4 Failed", GA_Analytics.hits);
        Tap("MainMenu");
        Assert.Equal(1, Time.timeScale);
        // Leaving by MainMenu restores timeScale 1 and adds a navigation report for the failed
        // level.
        Assert.Contains("Game Over Screen: Level 4 Failed Navigation: Level 4 Failed and Quit", GA_Analytics.hits);
    }

    [Fact]
    public void CompletingAnEarlierLevelOpensNone()
    {
        Level(2, 5);
        EventManager.Instance.LevelCompleteEvent();
        // Completing level 2 leaves LevelOpened at 5, not 3.
        Assert.Equal(5, PlayerPrefs.GetInt("LevelOpened"));
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void ObjectiveHidesTheControlsAndOkShowsThem(int level, bool third)
    {
        Level(level);
        // While the objective shows, all three control panels are hidden.
        Assert.Equal(new[] { false, false, false }, Controls);
        Assert.StartsWith("Level " + level + ":", Find("Objective").GetComponent<Text>().text);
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
        var listener = Object.FindObjectOfType<AudioListener>();
        Assert.Equal(new[] { false, false, false }, Controls);
        // Pause mutes and disables the music, disables the audio listener and shows the banner;
        // Resume undoes each of these.
        Assert.True(Time.timeScale == 0 && music.mute && !music.enabled && !listener.enabled && ConsoliAds.Instance.bannerShowing);
        Assert.Contains("Screen Navigation: Navigation: Pause Button Pressed", GA_Analytics.hits);
        Tap("Resume");
        Assert.Equal(new[] { true, true, false }, Controls);
        Assert.True(Time.timeScale == 1 && !music.mute && music.enabled && listener.enabled && !ConsoliAds.Instance.bannerShowing);
        Assert.Contains("Screen Navigation: Pause Panel: Resume Button Pressed", GA_Analytics.hits);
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
        // before == null holds because the stub's Object equality treats the destroyed
        // GamePlayManager as null. The frame lets the reload requested by Restart take effect.
        Assert.True(before == null && Find("Level2") != null && Time.timeScale == 1);
        // The restart is reported exactly once.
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
        Assert.Equal(10, PlayerPrefs.GetInt("LevelOpened"));
        Tap("NextLevel");
        // After the tenth level, NextLevel goes to the menu's MainPanel instead of an eleventh
        // level, and LevelOpened stays at 10.
        Assert.NotNull(Find("MainPanel"));
    }

    [Fact]
    public void ContinueReloadsTheFailedLevelWithTimeAndSound()
    {
        Level(3);
        EventManager.Instance.LevelFailedEvent();
        Tap("Continue");
        Host.Frame();
        Assert.Equal(new[] { true, false }, Shown("Level3", "LevelFailDialog"));
        // Continue reloads level 3 with the fail dialog gone, time running, the music unmuted and
        // the levelEndSound clip cleared.
        Assert.True(Time.timeScale == 1 && !SoundManager.Instance.musicSource.mute && SoundManager.Instance.levelEndSound.clip == null);
    }

    [Fact]
    public void BackFromTheBackgroundPausesARunningLevelOnly()
    {
        Level(2);
        Host.Pause(false);
        Host.Frame();
        Assert.Null(Find("PauseOnResumeDialog"));
        Host.Run(1.5f);
        Host.Pause(false);
        Host.Frame();
        // Coming back from the background right after loading brings no dialog, but after 1.5 s of
        // play it shows PauseOnResumeDialog and stops time.
        Assert.NotNull(Find("PauseOnResumeDialog"));
        Assert.Equal(0, Time.timeScale);
        Tap("Resume");
        Assert.Null(Find("PauseOnResumeDialog"));
        EventManager.Instance.LevelCompleteEvent();
        Host.Pause(false);
        Host.Frame();
        // Once the level is complete, coming back from the background brings no dialog.
        Assert.Null(Find("PauseOnResumeDialog"));
    }
}
