using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Marks the saved control scheme and applies one volume to both music and sound, saving both in
/// PlayerPrefs under "Controls" and "Volume"; Volume defaults to 1 on the first run.
/// </summary>
public class ControlSettings : MonoBehaviour {

    public Image[] controls;
    public Sprite activeSprite;
    public Sprite unActiveSprite;
    public GameObject mainPanel;

    private int currentControl;


	// Use this for initialization
	void Start ()
    {
        currentControl = PlayerPrefs.GetInt("Controls");
        // The mark is child 0 of each control image; a missing Controls key reads as 0, and the
        // saved index must fall within controls.
        controls[currentControl].transform.GetChild(0).gameObject.SetActive(true);
        if (!PlayerPrefs.HasKey("Volume"))
        {
            PlayerPrefs.SetFloat("Volume", 1);
        }
        ControlVolume(PlayerPrefs.GetFloat("Volume"));
    }
	
    public void SelectControl(int control)
    {
        SoundManager.Instance.PlayBtnClickSound();
        currentControl = PlayerPrefs.GetInt("Controls");
        controls[currentControl].transform.GetChild(0).gameObject.SetActive(false);
        PlayerPrefs.SetInt("Controls", control);
        // The new mark is found through the clicked button, so the button wired to
        // SelectControl(n) must be controls[n] for Start to show the same mark later.
        EventSystem.current.currentSelectedGameObject.transform.GetChild(0).gameObject.SetActive(true);
    }

    public void ControlVolume(float volume)
    {
        SoundManager.Instance.musicSource.volume = volume;
        SoundManager.Instance.soundSource.volume = volume;
        PlayerPrefs.SetFloat("Volume", volume);
    }

    public void OnBtnBack()
    {
        SoundManager.Instance.PlayBtnClickSound();
        gameObject.SetActive(false);
        mainPanel.SetActive(true);
    }
}
