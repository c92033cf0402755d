using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

/// <summary>
/// During a timeline cutscene, this deactivates the GamePlayManager object, disables the canvases
/// and hides the banner. After the timeline's duration it turns them all back on and deactivates
/// itself.
/// </summary>
public class CutSceneCamera : MonoBehaviour
{
    [SerializeField]
    private PlayableDirector playableTimeline;

    private GameObject gamePlayManager;
    private Canvas[] canvas;

    private void Awake()
    {
        gamePlayManager = FindObjectOfType<GamePlayManager>().gameObject;
        // FindObjectsOfType returns only active objects, so only canvases active at Awake are
        // disabled and later re-enabled.
        canvas = FindObjectsOfType<Canvas>();
        gamePlayManager.SetActive(false);

        foreach (var item in canvas)
        {
            item.enabled = false;
        }

        Ads_Analytics.Instance.HideBanner();
    }

	// Use this for initialization
	void Start ()
    {
       Invoke("ResetCamera",(float)playableTimeline.duration);
    }
	

	void ResetCamera()
    {
        Debug.Log("Gameplay Started");
        gamePlayManager.SetActive(true);
        foreach(var item in canvas)
        {
            item.enabled = true;
        }
        gameObject.SetActive(false);
    }
}
