/*
 * Drives the main menu scene through taps, key presses and frames, and checks its panels, stored
 * preferences, analytics reports, music and banner state. Every test calls Menu() from the base
 * class before tapping, which loads scene 1 and runs a frame so the menu's objects exist. Tap
 * asserts that the named object accepted the tap, then advances one frame so the menu's reaction
 * can be seen. Panel visibility is read through Shown, which counts an object as shown only when
 * GameObject.Find returns it, so inactive panels count as hidden. Preferences written after the
 * menu loads but before a panel opens are picked up when that panel opens.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Reads the banner flag from the ad singleton; it is true while a banner is up.
    /// </summary>
    static bool Banner => ConsoliAds.Instance.bannerShowing;

    [Fact]
    public void ExitButtonsReportTheirOwnPress()
    {
        Menu();
        Tap("Exit");
        // Declining must leave the app running, and the last analytics hit must name the No
        // button.
        Tap("No");
        Assert.Equal("Screen Navigation: Game Exit Navigation: No Button Pressed", GA_Analytics.hits.Last());
        Assert.False(Host.QuitRequested);
        // The dialog is opened again because No closed it; Yes must both report its own press and
        // request quit.
        Tap("Exit");
        Tap("Yes");
        Assert.Equal("Screen Navigation: Game Exit Navigation: Yes Button Pressed", GA_Analytics.hits.Last());
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void MainMenuPlaysMusicShowsBannerAndOpensLevelSelection()
    {
        Menu();
        Assert.True(SoundManager.Instance.musicSource.isPlaying);
        Assert.Equal("MenuMusic", SoundManager.Instance.musicSource.clip.name);
        Assert.True(Banner);
        // Play swaps panels: the level selection is found and the main panel is not.
        Tap("Play");
        Assert.Equal(new[] { true, false }, Shown("LevelSelectionPanel", "MainPanel"));
    }

    [Fact]
    public void EscapeOpensTheExitDialogOnlyWhenItIsClosed()
    {
        Menu();
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        // The count is taken after the first Escape has opened the dialog. A second Escape while
        // it is open must add no report and must leave the dialog open.
        int reports = GA_Analytics.hits.Count;
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(reports, GA_Analytics.hits.Count);
        Assert.Equal(new[] { true, false }, Shown("ExitPanel", "MainPanel"));
        Tap("No");
        Assert.Equal(new[] { false, true }, Shown("ExitPanel", "MainPanel"));
    }

    [Fact]
    public void StoreLinksOpenAndPrivacyHidesTheBannerTillAgreed()
    {
        Menu();
        // Console output is captured because store links are printed as "Open URL:" lines. Both
        // taps go into one capture.
        var output = Output(() => { Tap("MoreApps"); Tap("RateUs"); });
        Assert.Contains("Open URL: https://play.google.com/store/apps/developer?id=Example+Studio", output);
        Assert.Contains("details?id=com.example.constructionsim", output);
        // The privacy panel hides the banner, and only Agree brings it back.
        Tap("Privacy");
        Assert.False(Banner);
        Tap("Agree");
        Assert.True(Banner);
    }

    [Fact]
    public void RemovedAdsHideTheirButtonAndBanner()
    {
        // The flag is set before the menu loads, so the menu sees it from the start. The RemoveAds
        // button is then gone and no banner shows.
        PlayerPrefs.SetInt("RemoveAds", 1);
        Menu();
        Assert.Null(Find("RemoveAds"));
        Assert.False(Banner);
    }

    /// <summary>
    /// A control option counts as marked when its first child is active itself.
    /// </summary>
    static bool Marked(int control) => Find("Control" + control).transform.GetChild(0).gameObject.activeSelf;

    [Fact]
    public void SettingsStoreControlAndVolume()
    {
        Menu();
        Tap("Settings");
        // When settings open, the stored volume is 1 and control 0 is marked.
        Assert.Equal(1, PlayerPrefs.GetFloat("Volume"));
        Assert.True(Marked(0));
        Tap("Control2");
        Assert.Equal(2, PlayerPrefs.GetInt("Controls"));
        Assert.Equal((false, true), (Marked(0), Marked(2)));
        // ControlVolume is called directly rather than through a slider. One value sets music,
        // effects and the stored volume alike: 0.3 gives (0.3, 0.3, 0.3).
        Object.FindObjectOfType<ControlSettings>().ControlVolume(0.3f);
        var sound = SoundManager.Instance;
        Assert.Equal((0.3f, 0.3f, 0.3f), (sound.musicSource.volume, sound.soundSource.volume, PlayerPrefs.GetFloat("Volume")));
        Tap("Back");
        Assert.Equal(new[] { true, false }, Shown("MainPanel", "SettingsPanel"));
    }

    /// <summary>
    /// A level counts as open only when its button is interactable and its first child is inactive;
    /// both must hold.
    /// </summary>
    static bool Open(int level) => Find("Level" + level).GetComponent<Button>().interactable && !Find("Level" + level).transform.GetChild(0).gameObject.activeSelf;

    [Fact]
    public void OpenedLevelsAreUnlockedAndPickingOneShowsLoading()
    {
        Menu();
        // With levels opened up to 3, level 3 is open and 4 is not. The stale LevelNo of 5 is
        // reset to 1 when the level selection opens.
        PlayerPrefs.SetInt("LevelOpened", 3);
        PlayerPrefs.SetInt("LevelNo", 5);
        Tap("Play");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal((true, false), (Open(3), Open(4)));
        // Scenes.Tap is called directly because a locked level must refuse the tap, and Tap would
        // fail the test on a refusal.
        Assert.False(Scenes.Tap("Level4"));
        Tap("Level3");
        Assert.Equal(3, PlayerPrefs.GetInt("LevelNo"));
        // Picking an open level stores its number and shows the loading object.
        Assert.NotNull(Find("Loading"));
        Tap("Back");
        Assert.Equal(new[] { true, false }, Shown("MainPanel", "LevelSelectionPanel"));
    }

    [Fact]
    public void LoadingWaitsASecondThenLoadsGameplayFillingTo90Percent()
    {
        Menu();
        Tap("Play");
        Tap("Level1");
        var fill = Find("LoadFill").GetComponent<Image>();
        // At 0.9 s the gameplay scene is not loaded yet; 0.2 s more crosses the one-second wait.
        // The fill image was taken before the load and ends at 0.9.
        Host.Run(0.9f);
        Assert.Null(Find("GamePlayManager"));
        Host.Run(0.2f);
        Assert.NotNull(Find("GamePlayManager"));
        Assert.Equal(0.9f, fill.fillAmount);
    }

    [Fact]
    public void WatchedVideoOpensTheNextLevelAndShowsTheOneAfterTillTheTenth()
    {
        Menu();
        PlayerPrefs.SetInt("LevelOpened", 2);
        Tap("Play");
        // With two levels opened, only the video button for level 3 is shown.
        Assert.Equal(new[] { true, false }, Shown("Video3", "Video4"));
        Tap("Video3");
        Assert.Equal(3, PlayerPrefs.GetInt("LevelOpened"));
        Assert.True(Open(3) && Find("Video4"));
        // The test jumps to nine opened levels. A frame runs before the tap so the menu can react
        // to the change.
        PlayerPrefs.SetInt("LevelOpened", 9);
        Host.Frame();
        Tap("Video10");
        Host.Frame();
        Assert.Equal(10, PlayerPrefs.GetInt("LevelOpened"));
        // Range(5, 6) covers Video5 to Video10. After the tenth is opened, none of them is shown.
        Assert.DoesNotContain(true, Shown(Enumerable.Range(5, 6).Select(level => "Video" + level).ToArray()));
    }
}
