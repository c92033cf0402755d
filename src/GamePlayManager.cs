/*
 * Runs a level in the gameplay scene. It reads the level number from PlayerPrefs, plays the
 * opening cutscene on level 1 or starts background music otherwise, activates the matching child
 * of levels, applies steering settings, and counts down that level's time limit. It listens to
 * EventManager's static events between OnEnable and OnDisable. Completion, failure or the timer
 * running out freezes time, hides the controls, silences every audio source and shows the result
 * dialog. Completion also unlocks the next level in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class GamePlayManager : MonoBehaviour
{
    public GameObject gameStartCutscene;
    public Transform levels;
    public GameObject[] controls;
    private int level;
    public GamePlayUIManager gpuic;
    public Transform[] vehiclePosition;
    public GameObject gameEndCamera;
    public Transform[] gameEndCameraPosition;
    public AudioClip levelCompleteSound;
    public AudioClip levelFailSound;
    public AudioClip bgMusic;
    public float[] levelTime;
    public GameObject[] fadingImage;
    private float timer;
    private bool gameEnd;
    [HideInInspector]
    Camera mainCamera;

    void Awake()
    {
        // LevelNo is 1-based and is used as level - 1 to index levelTime and the children of
        // levels, so level 1 uses index 0.
        level = PlayerPrefs.GetInt("LevelNo");
        if (level == 1)
        {
            gameStartCutscene.SetActive(true);
            SoundManager.Instance.StopMusic();
            // Started by name, so the coroutine method must keep the name
            // DisableGameStartCutScene.
            StartCoroutine("DisableGameStartCutScene");
        }
        else
        {
            SoundManager.Instance.PlayMusic(bgMusic);
        }
        mainCamera = Camera.main;
    }
    
    void Start()
    {
        SetupLevel();
    }

    //register over events
    void OnEnable()
    {
        EventManager.OnLevelComplete += LevelComplete;
        EventManager.OnLevelFailed += LevelFail;
    }

    void OnDisable()
    {
        EventManager.OnLevelComplete -= LevelComplete;
        EventManager.OnLevelFailed -= LevelFail;
    }

    void LevelComplete()
    {
        new AMenu().showRateCenter(8);

        gameEnd = true;
        // With timeScale 0, Update still runs but Time.deltaTime is 0, so the countdown stops.
        Time.timeScale = 0f;
        foreach (GameObject go in controls)
        {
            go.SetActive(false);
        }
        gpuic.levelCompleteDialogue.SetActive(true);
        StopAllAudio();
        SoundManager.Instance.PlayLevelEndSound(levelCompleteSound);
        // Only finishing the highest unlocked level unlocks another, and never past 10. LevelNo 4
        // with LevelOpened 4 raises it to 5, while replaying level 2 changes nothing.
        if (PlayerPrefs.GetInt("LevelNo") == PlayerPrefs.GetInt("LevelOpened")
            && PlayerPrefs.GetInt("LevelOpened") < 10)
        {
            PlayerPrefs.SetInt("LevelOpened", PlayerPrefs.GetInt("LevelOpened") + 1);
            Debug.Log("Level Opened: " + PlayerPrefs.GetInt("LevelOpened"));
        }

        Debug.Log("Level Played: " + PlayerPrefs.GetInt("LevelNo"));
        GameConstants.LevelComplete = true;
        Ads_Analytics.Instance.LevelCompleteAd_Analytics(level);
    }

    IEnumerator GameEnd()
    {
        yield return new WaitForSeconds(2);
        Time.timeScale = 0;
        gpuic.levelCompleteDialogue.SetActive(true);
        SoundManager.Instance.PlayLevelEndSound(levelCompleteSound);
        if (PlayerPrefs.GetInt("LevelNo") == PlayerPrefs.GetInt("LevelOpened")
            && PlayerPrefs.GetInt("LevelOpened") < 10)
        {
            PlayerPrefs.SetInt("LevelOpened", PlayerPrefs.GetInt("LevelOpened") + 1);
            Debug.Log("Level Opened: " + PlayerPrefs.GetInt("LevelOpened"));
        }

        Debug.Log("Level Played: " + PlayerPrefs.GetInt("LevelNo"));
        GetComponent<AudioSource>().mute = true;
        GameConstants.LevelComplete = true;
        Ads_Analytics.Instance.LevelCompleteAd_Analytics(level);
    }

    void LevelFail()
    {
        new AMenu().showRateCenter(8);

        gameEnd = true;
        Time.timeScale = 0f;
        foreach (GameObject go in controls)
        {
            go.SetActive(false);
        }
        gpuic.levelFailDialogue.SetActive(true);
        StopAllAudio();
        SoundManager.Instance.PlayLevelEndSound(levelFailSound);
        GameConstants.LevelFailed = true;
        Ads_Analytics.Instance.LevelFailAd_Analytics(level);
    }

    void SetupLevel()
    {
        // levelTime needs at least level entries.
        timer = levelTime[level - 1];
        // Level 1's child is activated later, by DisableGameStartCutScene, once the cutscene ends.
        if (level != 1)
        {
            levels.GetChild(level - 1).gameObject.SetActive(true);
        }


        // Controls 0 turns off both accelerometer and wheel steering, 1 selects the accelerometer
        // and 2 the steering wheel. Any other value leaves the RCC settings unchanged.
        if (PlayerPrefs.GetInt("Controls") == 0)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;

        }
        else if (PlayerPrefs.GetInt("Controls") == 1)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = true;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }
        else if (PlayerPrefs.GetInt("Controls") == 2)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = true;
        }
    }

    void Update()
    {
        timer -= Time.deltaTime;
        // Splits the remaining seconds: 125.7 gives minutes 2 and seconds 5, shown as 02:05.
        int minutes = Mathf.FloorToInt(timer / 60F);
        int seconds = (int)(timer % 60F);
        gpuic.timeText.text = string.Format("{0:D2}:{1:D2}", minutes, seconds);

        // gameEnd stops failure from firing again, and from firing at all after a completion.
        if (timer <= 0 && !gameEnd)
        {
            timer = 0;
            LevelFail();
        }
    }

    void StopAllAudio()
    {
        // Disables every AudioSource in the scene, then turns the SoundManager level-end source
        // back on before PlayLevelEndSound is called.
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource item in audioSources)
        {
            item.mute = true;
            item.enabled = false;
        }
        SoundManager.Instance.levelEndSound.enabled = true;
    }

    IEnumerator DisableGameStartCutScene()
    {
        // Waits, in scaled time, until half a second before the timeline ends, then shows the
        // level content and stops the director.
        yield return new WaitForSeconds((float)gameStartCutscene.GetComponent<PlayableDirector>().duration - 0.5f);
        levels.GetChild(level - 1).gameObject.SetActive(true);
        gameStartCutscene.GetComponent<PlayableDirector>().Stop();
        gameStartCutscene.SetActive(false);
        // The fade images are hidden one frame after the cutscene object is turned off.
        yield return new WaitForEndOfFrame();
        foreach (GameObject go in fadingImage)
        {
            go.SetActive(false);
        }
    }
}
