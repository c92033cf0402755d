// Stand-in for the Unity engine's UI, event-system, scene-management, playables and advertisements
// modules. Not Unity: UI elements keep their values and draw nothing; scenes are what the host
// registered with StandIn.Host.
using StandIn;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount { get; set; } = 1;
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Button : Behaviour
    {
        /// <summary>A button that is not interactable takes no taps.</summary>
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>The button the host tapped last.</summary>
        public GameObject currentSelectedGameObject { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var operation = new AsyncOperation { scene = sceneBuildIndex };
            Host.loads.Add(operation);
            return operation;
        }
    }
}

namespace UnityEngine
{
    /// <summary>Progress climbs to 0.9 over two frames and stops there while activation is held
    /// back; once allowed, the scene loads at the end of the frame and isDone turns true.</summary>
    public class AsyncOperation
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.Playables
{
    /// <summary>Plays nothing; the host sets the timeline's duration.</summary>
    public class PlayableDirector : Behaviour
    {
        public double duration { get; set; }
        public void Stop() { }
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Scripts only name this namespace in a using directive; a namespace exists for
    /// another assembly only through a type.</summary>
    public static class NamespaceMarker { }
}
