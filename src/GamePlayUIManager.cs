/*
 * Drives the gameplay scene's dialogs and buttons. It shows the level's objective text, pauses and
 * resumes by setting Time.timeScale and muting every audio source, and loads scenes by build index
 * for next level, restart, continue and main menu. Restart and main-menu presses report analytics
 * according to which GameConstants flags are set, and clear each flag they report. When the app
 * comes back from the background mid-level, a pause panel is shown and time is frozen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlayUIManager : MonoBehaviour
{

    public string[] objective;
    public GameObject objectiveDialogue;
    public GameObject levelCompleteDialogue;
    public GameObject levelFailDialogue;
    public GameObject pauseDailogue;
    public GameObject pauseOnApplicationResume;
    public GameObject loadingPanel;
    public Text objectiveText;
    public Text timeText;
    public Image parkingProgressBar;
    public GameObject[] controls;
    void Awake()
    {
        // The flags and the level counters are static and carry over from the previous scene, so
        // they are cleared before anything reads them.
        ResetAllStatics();
    }

    void Start()
    {
        // objective is indexed by LevelNo - 1. An empty entry skips the dialog and leaves the
        // controls as they are.
        if (objective[PlayerPrefs.GetInt("LevelNo") - 1] != string.Empty)
        {
            objectiveDialogue.SetActive(true);
            foreach (GameObject go in controls)
            {
                go.SetActive(false);
            }
            objectiveText.text = objective[PlayerPrefs.GetInt("LevelNo") - 1];
        }

        GetComponent<AudioSource>().mute = false;
        Ads_Analytics.Instance.LevelAnalytics(PlayerPrefs.GetInt("LevelNo"));
        Ads_Analytics.Instance.HideBanner();
        Ads_Analytics.Instance.LoadGamePlayAds();
    }

    public void OnBtnOk()
    {
        SoundManager.Instance.PlayBtnClickSound();
        objectiveDialogue.SetActive(false);
        foreach (GameObject go in controls)
        {
            go.SetActive(true);
        }
        // From level 2 on, the third control object stays hidden, so controls needs at least three
        // entries.
        if (PlayerPrefs.GetInt("LevelNo") > 1)
        {
            controls[2].SetActive(false);
        }
    }

    public void OnBtnNextLevel()
    {
        // timeScale is global and would stay 0 in the next scene if it were not reset here.
        MuteAudio(false);
        SoundManager.Instance.PlayBtnClickSound();
        Time.timeScale = 1;
        SoundManager.Instance.StopLevelEndSound();
        // After level 10 the game goes to build index 0. Otherwise LevelNo is advanced and scene 2
        // is loaded, so finishing level 3 stores 4 and reports 3.
        if (PlayerPrefs.GetInt("LevelNo") >= 10)
        {
            SceneManager.LoadScene(0);
        }
        else
        {
            PlayerPrefs.SetInt("LevelNo", PlayerPrefs.GetInt("LevelNo") + 1);
            loadingPanel.SetActive(true);
            SceneManager.LoadScene(2);
            Ads_Analytics.Instance.LevelCompleteNextButton_Analytics(PlayerPrefs.GetInt("LevelNo") - 1);
        }
    }

    public void OnBtnRestart()
    {
        MuteAudio(false);
        SoundManager.Instance.PlayBtnClickSound();
        SoundManager.Instance.StopLevelEndSound();
        Time.timeScale = 1;
        loadingPanel.SetActive(true);
        // SceneManager.LoadScene completes on the next frame, so the analytics call after it still
        // runs in this scene.
        SceneManager.LoadScene(2);
        RestartAnalytics();
    }

    /// <summary>
    /// Each flag is cleared as it is reported, so the same state is not reported twice.
    /// </summary>
    void RestartAnalytics()
    {
        if (GameConstants.Paused)
        {
            GameConstants.Paused = false;
            Ads_Analytics.Instance.PauseRestartAd_Analytics(PlayerPrefs.GetInt("LevelNo"));
        }
        if (GameConstants.LevelComplete)
        {
            GameConstants.LevelComplete = false;
            Ads_Analytics.Instance.LevelCompleteRestart_Analytics(PlayerPrefs.GetInt("LevelNo"));
        }
        if (GameConstants.LevelFailed)
        {
            GameConstants.LevelFailed = false;
            Ads_Analytics.Instance.LevelFailRestart_Analytics(PlayerPrefs.GetInt("LevelNo"));
        }
    }

    void QuitAnalytics()
    {
        if (GameConstants.LevelComplete)
        {
            GameConstants.LevelComplete = false;
            Ads_Analytics.Instance.LevelCompleteQuit_Analytics(PlayerPrefs.GetInt("LevelNo"));
        }
        if (GameConstants.LevelFailed)
        {
            GameConstants.LevelFailed = false;
            Ads_Analytics.Instance.LevelFailQuit_Analytics(PlayerPrefs.GetInt("LevelNo"));
        }
    }
    public void OnBtnMainMenu()
    {
        MuteAudio(false);
        SoundManager.Instance.PlayBtnClickSound();
        SoundManager.Instance.StopLevelEndSound();
        Time.timeScale = 1;
        // The main menu is build index 1, while OnBtnNextLevel goes to index 0 after the last
        // level.
        SceneManager.LoadScene(1);
        QuitAnalytics();
    }

    public void OnBtnPause()
    {
        new AMenu().showRateCenter(7);

        foreach (GameObject go in controls)
        {
            go.SetActive(false);
        }
        // Audio and controls are shut off before time freezes. Paused stays set so that a later
        // restart or the main menu can report the pause.
        SoundManager.Instance.EnableAudioListener(false);
        SoundManager.Instance.StopLoop();
        MuteAudio(true);
        Time.timeScale = 0;
        pauseDailogue.SetActive(true);
        GameConstants.Paused = true;
        Ads_Analytics.Instance.Pause_Analytics();
    }

    public void OnBtnResume()
    {
        MuteAudio(false);
        foreach (GameObject go in controls)
        {
            go.SetActive(true);
        }
        // Same rule as in OnBtnOk.
        if (PlayerPrefs.GetInt("LevelNo") > 1)
        {
            controls[2].SetActive(false);
        }
        SoundManager.Instance.EnableAudioListener(true);
        SoundManager.Instance.PlayBtnClickSound();
        Time.timeScale = 1;
        pauseDailogue.SetActive(false);
        pauseOnApplicationResume.SetActive(false);
        GameConstants.Paused = false;
        Ads_Analytics.Instance.PauseResume_Analytics();
    }

    public void OnBtnContinue()
    {
        MuteAudio(false);
        SoundManager.Instance.PlayBtnClickSound();
        SoundManager.Instance.StopLevelEndSound();
        Time.timeScale = 1;
        // Reloads gameplay scene 2 without changing LevelNo.
        SceneManager.LoadScene(2);
    }

    void ResetAllStatics()
    {
        GameConstants.LevelComplete = false;
        GameConstants.LevelFailed = false;
        RockCollection.count = 0;
        StoneCollector.done = false;
        ParkingCollider.count = 0;
    }

    IEnumerator OnApplicationPause(bool pauseStatus)
    {
        // pauseStatus false means the app is resuming from the background.
        if (!pauseStatus)
        {
            Ads_Analytics.Instance.OnApplicationPauseAd();
            // The 1.5 second grace after load and the result flags stop this panel from appearing
            // on a fresh scene or over a result dialog.
            if (Time.timeSinceLevelLoad >= 1.5 && !GameConstants.LevelComplete && !GameConstants.LevelFailed)
            {
                MuteAudio(true);
                pauseDailogue.SetActive(false);
                foreach (GameObject go in controls)
                {
                    go.SetActive(false);
                }
                pauseOnApplicationResume.SetActive(true);
                Time.timeScale = 0;
            }
        }
        yield return null;
    }
    /// <summary>
    /// Muting also disables each source, and unmuting re-enables every source found, including ones
    /// that were disabled beforehand.
    /// </summary>
    void MuteAudio(bool mute)
    {
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource item in audioSources)
        {
            item.mute = mute;
            item.enabled = !mute;
        }
    }
}
