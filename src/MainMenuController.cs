/*
 * Runs the main menu. On Start it plays menu music, loads ads, reports a pause that led back here,
 * and hides the remove-ads button when the saved flag is 1. Buttons switch between the main,
 * settings, exit and level-selection panels and open store pages, and Escape opens the exit panel
 * unless it is already showing.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
public class MainMenuController : MonoBehaviour
{
    public GameObject mainPanel;
    public GameObject settingsPanel;
    public GameObject exitPanel;
    public AudioClip bgMusic;
    public GameObject removeAdsBtn;
    public GameObject levelSelectionPanel;
    // Start is called before the first frame update
    void Start()
    {
        SoundManager.Instance.PlayMusic(bgMusic);
        Ads_Analytics.Instance.LoadMainSceneAds();
        Ads_Analytics.Instance.MainMenuScreen();
        // Paused is still set when the player left a paused game through the menu, so it is
        // reported and cleared here.
        if (GameConstants.Paused)
        {
            GameConstants.Paused = false;
            Ads_Analytics.Instance.MainMenuAd_Analytics(PlayerPrefs.GetInt("LevelNo"));
        }
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            removeAdsBtn.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        AMenu.CreateInstance();
        // The activeSelf check keeps held or repeated Escape presses from re-running OnBtnExit and
        // its analytics.
        if (Input.GetKeyDown(KeyCode.Escape) && !exitPanel.activeSelf)
        {
            OnBtnExit();
        }
    }

    public void OnBtnPlay()
    {
        SoundManager.Instance.PlayBtnClickSound();
        levelSelectionPanel.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens an external store page through the system's URL handler.
    /// </summary>
    public void OnBtnMoreApps()
    {
        SoundManager.Instance.PlayBtnClickSound();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    public void OnBtnRateUs()
    {
        SoundManager.Instance.PlayBtnClickSound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.constructionsim");
    }

    public void OnBtnSettings()
    {
        new AMenu().showRateCenter(3);

        SoundManager.Instance.PlayBtnClickSound();
        mainPanel.SetActive(false);
        settingsPanel.SetActive(true);
    }

    public void OnBtnExit()
    {
        SoundManager.Instance.PlayBtnClickSound();
        mainPanel.SetActive(false);
        exitPanel.SetActive(true);
        Ads_Analytics.Instance.AppExitAd_Analytics();
    }

    public void OnBtnYes()
    {
        SoundManager.Instance.PlayBtnClickSound();
        Application.Quit();
        Ads_Analytics.Instance.ExitYesBtn_Analytics();
    }

    public void OnBtnNo()
    {
        SoundManager.Instance.PlayBtnClickSound();
        exitPanel.SetActive(false);
        mainPanel.SetActive(true);
        Ads_Analytics.Instance.ExitNoBtn_Analytics();
    }
    /// <summary>
    /// Viewing the privacy policy hides the banner, and OnBtnAgree shows it again.
    /// </summary>
    public void OnBtnPrivacyPolicy()
    {
        Ads_Analytics.Instance.HideBanner();
    }
    public void OnBtnAgree()
    {
        Ads_Analytics.Instance.ShowBanner();
        
    }
}
