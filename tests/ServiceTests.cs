/*
 * Checks the kept service singletons and two camera behaviours. These cover ad calls and the pause
 * ad, singleton uniqueness across menu reloads, the sound manager's source switching, the cutscene
 * camera and the end camera. Ad calls are observed through captured console lines and the banner
 * flag. Timing is checked by running the host just under and just over the expected time.
 */
using StandIn;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

public class ServiceTests : Play
{
    [Fact]
    public void RemovedAdsSuppressBannersAndInterstitialsButNotHidingAndTheAppPauseAdAlternates()
    {
        Menu();
        var ads = Ads_Analytics.Instance;
        // The pause ad alternates: the first call shows interstitial 1 and sets AdCalled, and the
        // second shows nothing and clears it.
        Assert.Contains("show interstitial 1", Output(ads.OnApplicationPauseAd));
        Assert.True(ConsoliAds.AdCalled);
        Assert.DoesNotContain("show interstitial", Output(ads.OnApplicationPauseAd));
        Assert.False(ConsoliAds.AdCalled);
        PlayerPrefs.SetInt("RemoveAds", 1);
        // With ads removed, none of these calls prints a show line. The banner the menu showed
        // stays up, and HideBanner still clears it.
        var output = Output(() => { ads.ShowBanner(); ads.ShowBanner(2); ads.ShowAd(1); });
        Assert.DoesNotContain("ConsoliAds: show", output);
        Assert.True(ConsoliAds.Instance.bannerShowing);
        ads.HideBanner();
        Assert.False(ConsoliAds.Instance.bannerShowing);
    }

    [Fact]
    public void SecondManagersDestroyThemselves()
    {
        Menu();
        // A second menu load brings new copies, and each must destroy itself, so the first
        // instances stay and one of each remains.
        var kept = (Ads_Analytics.Instance, SoundManager.Instance);
        Menu();
        Assert.Equal(kept, (Ads_Analytics.Instance, SoundManager.Instance));
        Assert.Equal((1, 1), (Object.FindObjectsOfType<Ads_Analytics>().Length, Object.FindObjectsOfType<SoundManager>().Length));
    }

    [Fact]
    public void SoundManagerSwitchesItsSources()
    {
        Menu();
        var sound = SoundManager.Instance;
        var clip = new AudioClip();
        // The level-end sound mutes the music and plays unmuted on its own source; PlayMusic
        // unmutes the music again.
        sound.PlayLevelEndSound(clip);
        Assert.True(sound.musicSource.mute && sound.levelEndSound.isPlaying && !sound.levelEndSound.mute && sound.levelEndSound.clip == clip);
        sound.PlayMusic(clip);
        Assert.False(sound.musicSource.mute);
        sound.StopLevelEndSound();
        // Stopping clears the clip as well as playback, and the loop source behaves the same way.
        Assert.False(sound.levelEndSound.clip || sound.levelEndSound.isPlaying);
        sound.PlayLoop(clip);
        Assert.True(sound.soundSource.isPlaying);
        sound.StopLoop();
        Assert.False(sound.soundSource.clip || sound.soundSource.isPlaying);
        // The sources are gathered once, so StopAllAudio and PlayAllAudio are checked on the same
        // set: all muted, then none muted.
        var sources = Object.FindObjectsOfType<AudioSource>();
        sound.StopAllAudio();
        Assert.DoesNotContain(sources, source => !source.mute);
        sound.PlayAllAudio();
        Assert.DoesNotContain(sources, source => source.mute);
        var listener = Object.FindObjectOfType<AudioListener>();
        sound.EnableAudioListener(false);
        Assert.False(listener.enabled);
        sound.EnableAudioListener(true);
        Assert.True(listener.enabled);
    }

    [Fact]
    public void CutsceneHidesCanvasesAndManagerForItsLength()
    {
        // Level 2 is loaded so that a GamePlayManager and a Canvas exist for the cutscene to hide.
        Level(2);
        GameObject cutscene = null;
        Host.Build(() =>
        {
            cutscene = Make("Cutscene", typeof(PlayableDirector));
            // The timeline lasts 2 s. At 1.9 s the manager is gone and the canvas is disabled; at
            // 2.1 s both are back and the cutscene object is inactive.
            cutscene.GetComponent<PlayableDirector>().duration = 2;
            Add<CutSceneCamera>(cutscene, ("playableTimeline", cutscene.GetComponent<PlayableDirector>()));
        });
        Host.Run(1.9f);
        Assert.False(Find("GamePlayManager") || Find("Canvas").GetComponent<Canvas>().enabled);
        Host.Run(0.2f);
        Assert.True(Find("GamePlayManager") && Find("Canvas").GetComponent<Canvas>().enabled && !cutscene.activeSelf);
    }

    [Fact]
    public void EndCameraReportsCompleteOrFailAfterItsWait()
    {
        // The complete camera keeps its default wait, which the checks place at about 2 s; the
        // fail camera waits 3 s. Outcomes are checked at 1.9, 2.1 and 3.1 s.
        Machines(() => Make("EndCamera").AddComponent<GameEndCamera>().levelComplete = true);
        Host.Build(() => { var fail = Make("FailCamera").AddComponent<GameEndCamera>(); fail.levelFail = true; fail.wait = 3; });
        Host.Run(1.9f);
        Assert.Equal((0, 0), (completed, failed));
        Host.Run(0.2f);
        Assert.Equal((1, 0), (completed, failed));
        Host.Run(1);
        Assert.Equal((1, 1), (completed, failed));
    }
}
