using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void ExitButtonsReportTheirOwnPress()
    {
        Menu();
        Tap("Exit");
        Tap("No");
        Assert.Equal("Screen Navigation: Game Exit Navigation: No Button Pressed", GA_Analytics.hits.Last());
        Assert.False(Host.QuitRequested);
        Tap("Exit");
        Tap("Yes");
        Assert.Equal("Screen Navigation: Game Exit Navigation: Yes Button Pressed", GA_Analytics.hits.Last());
        Assert.True(Host.QuitRequested);
    }
}

public class MainMenuTests : Play
{
    static bool Banner => ConsoliAds.Instance.bannerShowing;

    [Fact]
    public void MainMenuPlaysMusicShowsBannerAndOpensItsPanels()
    {
        Menu();
        Assert.True(SoundManager.Instance.musicSource.isPlaying);
        Assert.Equal("MenuMusic", SoundManager.Instance.musicSource.clip.name);
        Assert.True(Banner);
        Tap("Play");
        Assert.NotNull(Find("LevelSelectionPanel"));
        Assert.Null(Find("MainPanel"));
        Tap("Back");
        Tap("Settings");
        Assert.NotNull(Find("SettingsPanel"));
        Assert.Null(Find("MainPanel"));
    }

    [Fact]
    public void EscapeOpensTheExitDialogOnlyWhenItIsClosed()
    {
        Menu();
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.NotNull(Find("ExitPanel"));
        int reports = GA_Analytics.hits.Count;
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(reports, GA_Analytics.hits.Count);
        Tap("No");
        Assert.NotNull(Find("MainPanel"));
        Assert.Null(Find("ExitPanel"));
    }

    [Fact]
    public void StoreLinksOpenAndPrivacyHidesTheBannerTillAgreed()
    {
        Menu();
        var output = Output(() => { Tap("MoreApps"); Tap("RateUs"); });
        Assert.Contains("Open URL: https://play.google.com/store/apps/developer?id=Example+Studio", output);
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.constructionsim", output);
        Tap("Privacy");
        Assert.False(Banner);
        Tap("Agree");
        Assert.True(Banner);
    }

    [Fact]
    public void RemovedAdsHideTheirButtonAndBanner()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        Menu();
        Assert.Null(Find("RemoveAds"));
        Assert.False(Banner);
    }
}

public class SettingsTests : Play
{
    static bool Marked(int control) => Find("Control" + control).transform.GetChild(0).gameObject.activeSelf;

    [Fact]
    public void SettingsStoreControlAndVolume()
    {
        Menu();
        Tap("Settings");
        Assert.Equal(1, PlayerPrefs.GetFloat("Volume"));
        Assert.True(Marked(0));
        Tap("Control2");
        Assert.Equal(2, PlayerPrefs.GetInt("Controls"));
        Assert.False(Marked(0));
        Assert.True(Marked(2));
        Object.FindObjectOfType<ControlSettings>().ControlVolume(0.3f);
        Assert.Equal(0.3f, SoundManager.Instance.musicSource.volume);
        Assert.Equal(0.3f, SoundManager.Instance.soundSource.volume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Volume"));
        Tap("Back");
        Assert.NotNull(Find("MainPanel"));
        Assert.Null(Find("SettingsPanel"));
    }

    [Fact]
    public void SettingsKeepTheStoredControlAndVolume()
    {
        PlayerPrefs.SetFloat("Volume", 0.5f);
        PlayerPrefs.SetInt("Controls", 1);
        Menu();
        Tap("Settings");
        Assert.Equal(0.5f, SoundManager.Instance.musicSource.volume);
        Assert.True(Marked(1));
        Assert.False(Marked(0));
    }
}

public class LevelSelectionTests : Play
{
    [Fact]
    public void OpenedLevelsAreUnlockedAndPickingOneShowsLoading()
    {
        Menu();
        PlayerPrefs.SetInt("LevelOpened", 3);
        PlayerPrefs.SetInt("LevelNo", 5);
        Tap("Play");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
        Assert.True(Find("Level3").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.False(Find("Level3").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Find("Level4").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.True(Find("Level4").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Scenes.Tap("Level4"));
        Tap("Level3");
        Assert.Equal(3, PlayerPrefs.GetInt("LevelNo"));
        Assert.NotNull(Find("Loading"));
        Tap("Back");
        Assert.NotNull(Find("MainPanel"));
        Assert.Null(Find("LevelSelectionPanel"));
    }

    [Fact]
    public void LoadingWaitsASecondThenLoadsGameplayFillingTo90Percent()
    {
        Menu();
        Tap("Play");
        Tap("Level1");
        var fill = Find("LoadFill").GetComponent<UnityEngine.UI.Image>();
        Host.Run(0.9f);
        Assert.Null(Object.FindObjectOfType<GamePlayManager>());
        Host.Run(0.2f);
        Assert.NotNull(Object.FindObjectOfType<GamePlayManager>());
        Assert.Equal(0.9f, fill.fillAmount);
        Assert.True(Time.timeSinceLevelLoad < 0.1f);
    }

    [Fact]
    public void WatchedVideoOpensTheNextLevelAndShowsTheOneAfter()
    {
        Menu();
        PlayerPrefs.SetInt("LevelOpened", 2);
        Tap("Play");
        Assert.NotNull(Find("Video3"));
        Assert.Null(Find("Video4"));
        Tap("Video3");
        Assert.Equal(3, PlayerPrefs.GetInt("LevelOpened"));
        Assert.True(Find("Level3").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.False(Find("Level3").transform.GetChild(0).gameObject.activeSelf);
        Assert.NotNull(Find("Video4"));
    }

    [Fact]
    public void VideosStopAtTheTenthLevel()
    {
        Menu();
        PlayerPrefs.SetInt("LevelOpened", 9);
        Tap("Play");
        Tap("Video10");
        Host.Frame();
        Assert.Equal(10, PlayerPrefs.GetInt("LevelOpened"));
        Assert.DoesNotContain(Enumerable.Range(2, 9), level => Find("Video" + level) != null);
    }
}
