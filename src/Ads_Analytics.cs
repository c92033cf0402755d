/*
 * Keeps one persistent object that puts ConsoliAds banner and interstitial calls and GA_Analytics
 * screen and event logging behind named UI and game hooks. Each banner or interstitial request
 * first reads the RemoveAds PlayerPrefs flag and does nothing when it equals 1, but hiding a
 * banner is never blocked. Combined methods show an ad, then log the matching level, screen or
 * navigation event, with labels built from the level number. Banner index 0 is used throughout,
 * and interstitial index 0 serves the menu, exit and selection screens while index 1 serves
 * gameplay.
 */
using UnityEngine;

public class Ads_Analytics : MonoBehaviour
{
    public static Ads_Analytics Instance;
    // Use this for initialization
    void Awake()
    {
        // The first instance claims Instance, and a later duplicate destroys its own object so
        // that only the first one carries across scene loads.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    #region Ads
    //Load Different Ads
    public void LoadMainSceneAds()
    {
    }

    public void LoadGamePlayAds()
    {
    }

    //Show Ads
    public void ShowBanner()
    {
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
            return;

        // The current banner is hidden first so the new banner takes its place.
        HideBanner();

        ConsoliAds.Instance.ShowBanner(0);
    }

    /// <summary>
    /// Works like ShowBanner() but takes the banner index from the caller, with the same RemoveAds
    /// check and hide-then-show order.
    /// </summary>
    public void ShowBanner(int banner_Id)
    {
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
            return;

        HideBanner();
        ConsoliAds.Instance.ShowBanner(banner_Id);
    }

    /// <summary>
    /// This call is not gated by RemoveAds, so a banner can still be hidden after ads are removed.
    /// </summary>
    public void HideBanner()
    {
        ConsoliAds.Instance.HideBanner();
    }

    public void ShowAd(int ad_Id)
    {
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
            return;

        ConsoliAds.Instance.ShowInterstitial(ad_Id);
    }

    #region MainMenuAds
    public void MainMenuAd()
    {
        ShowAd(0);
    }

    /// <summary>
    /// Shows the menu interstitial, then logs a Level Progression event; with levelId 3 the label
    /// reads "Level 3 Pause Menu: Level 3 Quit".
    /// </summary>
    public void MainMenuAd_Analytics(int levelId)
    {
        MainMenuAd();

        GA_Analytics.LogEvent("Level Progression", "Level " + levelId + " Pause Menu: Level " + levelId + " Quit");
    }
    #endregion //MainMenuAds

    #region MainScreen Functions
    public void MainMenuScreen()
    {
        ShowBanner(0);

        GA_Analytics.LogScreen("Main Menu Screen");
    }
    #endregion

    #region ExitAd
    public void AppExitAd()
    {
        ShowAd(0);
    }

    public void AppExitAd_Analytics()
    {
        AppExitAd();

        GA_Analytics.LogScreen("Exit Screen");
    }
    #endregion //ExitAd

    #region SelectionSceneAds
    public void SelectionSceneAd()
    {
        ShowAd(0);
    }
    public void LevelSelectionAd_Analytics()
    {
        SelectionSceneAd();

        GA_Analytics.LogScreen("Level Selection Screen");
    }
    #endregion //SelectionSceneAds

    #region GamePlay General Ads
    public void OnPauseAd()
    {
        ShowAd(1);
    }

    /// <summary>
    /// Shows banner 0 and interstitial 1, exactly as OnFailureAd does, so success and failure
    /// differ only in the analytics their callers log.
    /// </summary>
    public void OnSuccessAd()
    {
        ShowBanner(0);
        ShowAd(1);//Success
    }

    public void OnFailureAd()
    {
        ShowBanner(0);
        ShowAd(1);//Failure
    }
    #endregion //GamePlay General Ads

    #region GameScreens Function
    public void LevelAnalytics(int levelId)
    {
        GA_Analytics.LogScreen("GamePlay Level " + levelId + " Screen");
        GA_Analytics.LogEvent("Level Progression", "Level " + levelId + " Started");
    }

    public void LevelCompleteAnalytics(int levelId)
    {
        GA_Analytics.LogScreen("GamePlay Level " + levelId + " Complete Screen");
        GA_Analytics.LogEvent("Level Progression", "Level " + levelId + " Successful");
    }
    public void LevelCompleteAd_Analytics(int levelId)
    {
        OnSuccessAd();
        LevelCompleteAnalytics(levelId);
    }

    public void LevelFailAnalytics(int levelId)
    {
        GA_Analytics.LogScreen("GamePlay Level " + levelId + " Failed Screen");
        GA_Analytics.LogEvent("Level Progression", "Level " + levelId + " Failed");
    }

    public void LevelFailAd_Analytics(int levelId)
    {
        OnFailureAd();
        LevelFailAnalytics(levelId);
    }

    public void PauseRestartAd_Analytics(int levelId)
    {
        HideBanner();
        ShowAd(1);

        GA_Analytics.LogEvent("Level Progression", "Level " + levelId + " Pause Menu: Level " + levelId + " Restarted");
    }
    #endregion //GameScreens Function

    #region Navigation Buttons
    public void PauseResume_Analytics()
    {
        HideBanner();
        GA_Analytics.LogEvent("Screen Navigation", "Pause Panel: Resume Button Pressed");
    }

    public void Pause_Analytics()
    {
        ShowBanner(0);
        GA_Analytics.LogEvent("Screen Navigation", "Navigation: Pause Button Pressed");
    }

    public void LevelCompleteRestart_Analytics(int levelId)
    {
        // The restart paths hide the banner before logging, while the quit and next-button paths
        // only log and leave any banner as it is.
        HideBanner();
        GA_Analytics.LogEvent("Game Over Screen", "Level " + levelId + " Complete Navigation: Level "	+ levelId + " Completed and Restarted");
    }
    public void LevelFailRestart_Analytics(int levelId)
    {
        HideBanner();
        GA_Analytics.LogEvent("Game Over Screen", "Level " + levelId + " Failed Navigation: Level " + levelId + " Failed and Restarted");
    }

    public void LevelCompleteQuit_Analytics(int levelId)
    {
        GA_Analytics.LogEvent("Game Over Screen", "Level " + levelId + " Complete Navigation: Level " + levelId + " Completed and Quit");
    }

    public void LevelFailQuit_Analytics(int levelId)
    {
        GA_Analytics.LogEvent("Game Over Screen", "Level " + levelId + " Failed Navigation: Level " + levelId + " Failed and Quit");
    }

    

    public void LevelCompleteNextButton_Analytics(int levelId)
    {
        GA_Analytics.LogEvent("Game Over Screen", "Level " + levelId + " Complete Navigation: Next Button Pressed");
    }
    #endregion //Game Buttons Navigations

    #region Exit Navigation Buttons
    public void ExitYesBtn_Analytics()
    {
        GA_Analytics.LogEvent("Screen Navigation", "Game Exit Navigation: Yes Button Pressed");
    }

    public void ExitNoBtn_Analytics()
    {
        GA_Analytics.LogEvent("Screen Navigation", "Game Exit Navigation: No Button Pressed");
    }

    #endregion //Exit Navigation Buttons
    #endregion

    #region OnApplicationPauseFunction

    /// <summary>
    /// Alternates on ConsoliAds.AdCalled. When the flag is clear, the call shows interstitial 1 and
    /// sets the flag. When the flag is set, the next call only clears it and shows nothing, so ads
    /// are shown on every other call.
    /// </summary>
    public void OnApplicationPauseAd()
    {
        if (ConsoliAds.AdCalled)
        {
            print("COMING FROM AD !!!! ");
            ConsoliAds.AdCalled = false;
        }
        else
        {
            print("HOME BUTTON !!!! ");
            ShowAd(1);						//Pause
            ConsoliAds.AdCalled = true;
        }
    }
    #endregion //OnApplicationPauseFunction
}
