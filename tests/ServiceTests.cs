using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

public class ServiceTests : Play
{
    [Fact]
    public void RemovedAdsSuppressBannersAndInterstitialsButNotHiding()
    {
        Menu();
        PlayerPrefs.SetInt("RemoveAds", 1);
        var ads = Ads_Analytics.Instance;
        var output = Output(() => { ads.ShowBanner(); ads.ShowBanner(2); ads.ShowAd(1); ads.LevelCompleteAd_Analytics(1); });
        Assert.DoesNotContain("ConsoliAds: show", output);
        Assert.True(ConsoliAds.Instance.bannerShowing);
        ads.HideBanner();
        Assert.False(ConsoliAds.Instance.bannerShowing);
    }

    [Fact]
    public void AppPauseAdAlternatesWithItsFlag()
    {
        Menu();
        Assert.Contains("show interstitial 1", Output(Ads_Analytics.Instance.OnApplicationPauseAd));
        Assert.True(ConsoliAds.AdCalled);
        Assert.DoesNotContain("show interstitial", Output(Ads_Analytics.Instance.OnApplicationPauseAd));
        Assert.False(ConsoliAds.AdCalled);
    }

    [Fact]
    public void SecondManagersDestroyThemselves()
    {
        Menu();
        var ads = Ads_Analytics.Instance;
        var sound = SoundManager.Instance;
        Host.LoadScene(1);
        Host.Frame();
        Assert.Same(ads, Ads_Analytics.Instance);
        Assert.Same(sound, SoundManager.Instance);
        Assert.Single(Object.FindObjectsOfType<Ads_Analytics>());
        Assert.Single(Object.FindObjectsOfType<SoundManager>());
    }

    [Fact]
    public void SoundManagerSwitchesItsSources()
    {
        Menu();
        var sound = SoundManager.Instance;
        var clip = new AudioClip();
        sound.PlayLevelEndSound(clip);
        Assert.True(sound.musicSource.mute);
        Assert.True(sound.levelEndSound.isPlaying && !sound.levelEndSound.mute && sound.levelEndSound.clip == clip);
        sound.PlayMusic(clip);
        Assert.False(sound.musicSource.mute);
        sound.StopLevelEndSound();
        Assert.True(sound.levelEndSound.clip == null && !sound.levelEndSound.isPlaying);
        sound.PlayLoop(clip);
        Assert.True(sound.soundSource.isPlaying);
        sound.StopLoop();
        Assert.True(sound.soundSource.clip == null && !sound.soundSource.isPlaying);
        sound.StopAllAudio();
        Assert.All(Object.FindObjectsOfType<AudioSource>(), source => Assert.True(source.mute));
        sound.PlayAllAudio();
        Assert.All(Object.FindObjectsOfType<AudioSource>(), source => Assert.False(source.mute));
        sound.EnableAudioListener(false);
        Assert.False(Object.FindObjectOfType<AudioListener>().enabled);
        sound.EnableAudioListener(true);
        Assert.True(Object.FindObjectOfType<AudioListener>().enabled);
    }

    [Fact]
    public void CutsceneHidesCanvasesAndManagerForItsLength()
    {
        Level(2);
        GameObject cutscene = null;
        Host.Build(() =>
        {
            cutscene = Scenes.Make("Cutscene", null, true, "Untagged", typeof(PlayableDirector));
            cutscene.GetComponent<PlayableDirector>().duration = 2;
            Add<CutSceneCamera>(cutscene, ("playableTimeline", cutscene.GetComponent<PlayableDirector>()));
        });
        Host.Run(1.9f);
        Assert.Null(Find("GamePlayManager"));
        Assert.False(Find("Canvas").GetComponent<Canvas>().enabled);
        Host.Run(0.2f);
        Assert.NotNull(Find("GamePlayManager"));
        Assert.True(Find("Canvas").GetComponent<Canvas>().enabled);
        Assert.False(cutscene.activeSelf);
    }

    [Fact]
    public void EndCameraReportsCompleteOrFailAfterItsWait()
    {
        Machines();
        Host.Build(() => Scenes.Make("EndCamera").AddComponent<GameEndCamera>().levelComplete = true);
        Host.Build(() => { var fail = Scenes.Make("FailCamera").AddComponent<GameEndCamera>(); fail.levelFail = true; fail.wait = 3; });
        Host.Run(1.9f);
        Assert.Equal((0, 0), (completed, failed));
        Host.Run(0.2f);
        Assert.Equal((1, 0), (completed, failed));
        Host.Run(1);
        Assert.Equal((1, 1), (completed, failed));
    }
}
