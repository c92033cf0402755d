// Stand-in for the Unity engine's built-in components and assets (colliders, rigidbody, camera,
// animator, audio, renderers and materials, terrain, canvas). Not Unity: nothing is simulated or
// drawn; each keeps the values it is given so that the scripts and the host can read them back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>A disabled collider gets and sends no contacts.</summary>
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    /// <summary>No physics is simulated: the body only keeps its values.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main => System.Array.Find(FindObjectsOfType<Camera>(), c => c.enabled && c.tag == "MainCamera");
    }

    /// <summary>Keeps the parameters it is given; animation events are the host's part.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        /// <summary>
        /// A trigger stays true here until SetBool clears it, unlike Unity, where a transition that
        /// uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;

        internal override Component CloneTo(GameObject owner)
        {
            var copy = (Animator)base.CloneTo(owner);
            copy.parameters = new Dictionary<string, bool>(parameters);
            return copy;
        }
    }

    public class AudioClip : Object { }

    /// <summary>No sound is made: the source keeps its settings and whether it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// PlayOneShot does nothing in this stub and leaves isPlaying unchanged, unlike Unity,
        /// which plays the clip once over whatever the source is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioListener : Behaviour { }

    public class Texture : Object { }

    public class Material : Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; }
        public float GetFloat(string name) => values.TryGetValue(name, out var value) ? value : 0;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetInt(string name, int value) => values[name] = value;
        /// <summary>
        /// DisableKeyword is ignored in this stub, unlike Unity, which turns the keyword off for
        /// this material's shader.
        /// </summary>
        public void DisableKeyword(string keyword) { }
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var value) ? value : Vector2.zero;

        internal Material Copy()
        {
            var copy = (Material)MemberwiseClone();
            copy.values = new Dictionary<string, float>(values);
            copy.offsets = new Dictionary<string, Vector2>(offsets);
            return copy;
        }
    }

    public class Renderer : Component
    {
        Material own;

        /// <summary>This renderer's own material.</summary>
        public Material material { get => own ??= new Material(); set => own = value; }

        internal override Component CloneTo(GameObject owner)
        {
            var copy = (Renderer)base.CloneTo(owner);
            copy.own = own?.Copy();
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Terrain : Component
    {
        public TerrainData terrainData { get; set; }
    }

    /// <summary>Heights are [y, x] and alphamaps [y, x, layer]; the host gives the sizes.</summary>
    public class TerrainData : Object
    {
        readonly float[,] heights;
        readonly float[,,] alphamaps;

        public TerrainData(int heightmapSize, int alphamapSize, int alphamapLayers)
        {
            heights = new float[heightmapSize, heightmapSize];
            alphamaps = new float[alphamapSize, alphamapSize, alphamapLayers];
        }

        public int heightmapWidth => heights.GetLength(1);
        public int heightmapHeight => heights.GetLength(0);
        public int alphamapWidth => alphamaps.GetLength(1);
        public int alphamapHeight => alphamaps.GetLength(0);
        public int alphamapLayers => alphamaps.GetLength(2);

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            var result = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    result[y, x] = heights[yBase + y, xBase + x];
            return result;
        }

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            for (int y = 0; y < values.GetLength(0); y++)
                for (int x = 0; x < values.GetLength(1); x++)
                    heights[yBase + y, xBase + x] = values[y, x];
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var result = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < alphamapLayers; l++)
                        result[j, i, l] = alphamaps[y + j, x + i, l];
            return result;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            for (int j = 0; j < map.GetLength(0); j++)
                for (int i = 0; i < map.GetLength(1); i++)
                    for (int l = 0; l < map.GetLength(2); l++)
                        alphamaps[y + j, x + i, l] = map[j, i, l];
        }
    }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }

    namespace Rendering
    {
        public enum BlendMode
        {
            Zero = 0,
            One = 1,
        }
    }
}
