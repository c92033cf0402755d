/*
 * On start, waits `wait` seconds, then raises the level-complete event, or the level-failed event
 * if only that flag is set; with neither flag set, nothing fires.
 */
using UnityEngine;

public class GameEndCamera : MonoBehaviour
{
    public bool levelComplete, levelFail;
    public float wait = 2;

    void Start()
    {
        if (levelComplete)
        {
            // Invoke finds the method by its name string, so renaming LevelComplete or LevelFail
            // stops the call without a compile error.
            Invoke("LevelComplete", wait);
        }
        else if (levelFail)
        {
            Invoke("LevelFail", wait);
        }
        
    }

    void LevelComplete()
    {
        EventManager.Instance.LevelCompleteEvent();
    }

    void LevelFail()
    {
        EventManager.Instance.LevelFailedEvent();
    }
}
