/*
 * Unlocks level buttons up to the saved LevelOpened count, creating default keys on first run.
 * Picking a level stores LevelNo and shows the loading object, and Back returns to the main menu
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LevelSelection : MonoBehaviour
{
    public Transform levels;
    public Image highlight;
    public GameObject loading;
    public AudioClip bgMusic;
    private int levelOpened;
    public GameObject mainMenuPanel;

    void OnEnable()
    {
        // Runs each time the panel is shown, resetting LevelNo to 1 until a level is picked.
        PlayerPrefs.SetInt("LevelNo", 1);
        Ads_Analytics.Instance.LevelSelectionAd_Analytics();
    }
    void Start()
    {
        if (!PlayerPrefs.HasKey("LevelOpened"))
        {
            PlayerPrefs.SetInt("LevelOpened", 1);
        }
        if (!PlayerPrefs.HasKey("LevelNo"))
        {
            PlayerPrefs.SetInt("LevelNo", 1);
        }
        levelOpened = PlayerPrefs.GetInt("LevelOpened");
        Debug.Log("opened: " + levelOpened);
        // Children of levels are taken in level order. For LevelOpened 3, the first three buttons
        // become interactable and their first child object is hidden, so levels needs at least
        // LevelOpened children.
        for (int i = 0; i < levelOpened; i++)
        {
            levels.GetChild(i).GetComponent<Button>().interactable = true;
            levels.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
    }

    public void SelectLevel(int level)
    {
        new AMenu().showRateCenter(6);

        SoundManager.Instance.PlayBtnClickSound();
        PlayerPrefs.SetInt("LevelNo", level);
        OnBtnSelect();
    }

    public void OnBtnSelect()
    {
        // Only activates the loading object; no scene is loaded in this method.
        loading.SetActive(true);
    }

    public void OnBtnBack()
    {
        new AMenu().showRateCenter(4);

        SoundManager.Instance.PlayBtnClickSound();
        mainMenuPanel.SetActive(true);
        gameObject.SetActive(false);
    }
}
