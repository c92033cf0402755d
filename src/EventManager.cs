/*
 * Keeps a single instance in Instance, destroying any later copy in Awake, and raises the static
 * level-complete and level-failed events on request. Listeners subscribe to the static events
 * directly, while code that raises them goes through Instance.
 */
using UnityEngine;

public class EventManager : MonoBehaviour
{
    public static EventManager Instance = null;

    public delegate void LevelCompleteAction();
    public static event LevelCompleteAction OnLevelComplete;

    public delegate void LevelFailedAction();
    public static event LevelFailedAction OnLevelFailed;

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    public void LevelCompleteEvent()
    {
        // Skips the call when nothing is subscribed, since invoking a null delegate would throw.
        if (OnLevelComplete != null)
        {
            OnLevelComplete();
        }
    }

    public void LevelFailedEvent()
    {
        if (OnLevelFailed != null)
        {
            OnLevelFailed();
        }
    }
}
