// Stand-in for the Unity engine's player loop: lifecycle messages, frames, coroutines, timers,
// deferred destroys and scene loading. Beside it, the host surface through which the example and the
// tests do Unity's part: scenes, frames, input, contacts, app pause, animation events and taps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace StandIn
{
    public static class Host
    {
        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public UnityEngine.Object doomed;
            public float due, repeat;
        }

        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<UnityEngine.Object> doomed = new List<UnityEngine.Object>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int? pendingScene;
        static List<GameObject> built;
        static int building, frame, phase;

        /// <summary>Set by Application.Quit; the host's loop ends on it.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Clears every object, scene, timer, pref and setting, for a clean start.</summary>
        public static void Reset()
        {
            foreach (var go in all.Where(go => go.transform.parent is null).ToArray()) Destroy(go, 0);
            Flush();
            coroutines.Clear();
            timers.Clear();
            loads.Clear();
            scenes.Clear();
            keysPressed.Clear();
            keysDown.Clear();
            pendingScene = null;
            QuitRequested = false;
            Time.deltaTime = Time.time = Time.timeSinceLevelLoad = 0;
            Time.timeScale = 1;
            PlayerPrefs.values.Clear();
            CrossPlatformInputManager.axes.Clear();
            RCC_Settings.Instance = new RCC_Settings();
            ConsoliAds.AdCalled = false;
            GA_Analytics.hits.Clear();
            AMenu.instance = null;
            EventSystem.current.currentSelectedGameObject = null;
        }

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>Destroys all but the DontDestroyOnLoad objects and builds the registered scene.</summary>
        public static void LoadScene(int buildIndex)
        {
            if (!scenes.TryGetValue(buildIndex, out var build))
            {
                Console.Error.WriteLine("Scene with build index " + buildIndex + " couldn't be loaded: it is not registered");
                return;
            }
            foreach (var go in all.Where(go => go.transform.parent is null && !go.keep).ToArray()) Destroy(go, 0);
            Flush();
            loads.Clear();
            Time.timeSinceLevelLoad = 0;
            Build(build);
            Flush();
        }

        /// <summary>Runs the builder with every object's Awake and OnEnable held back, then wakes the
        /// objects it made, in the order made, as a scene load does once the fields are set.</summary>
        public static void Build(Action build)
        {
            if (building > 0)
            {
                build();
                return;
            }
            built = new List<GameObject>();
            building++;
            try { build(); }
            finally { building--; }
            foreach (var go in built.ToArray())
                foreach (var component in go.components.ToArray()) Refresh(component);
        }

        /// <summary>One frame of the given real seconds: Starts, Updates, coroutines, timers, destroys,
        /// end-of-frame coroutines and a requested scene load.</summary>
        public static void Frame(float seconds = 1 / 30f)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
            // Load progress climbs 0.45 per frame up to 0.9, so an async load reaches 0.9 on its
            // second frame and, if activation is allowed, loads then; in Unity, progress follows
            // the real loading instead.
            foreach (var operation in loads) operation.progress = Math.Min(0.9f, operation.progress + 0.45f);
            phase = 0;
            // Only Start and Update are sent here. FixedUpdate and LateUpdate, which Unity also
            // calls each frame, never run. An IEnumerator Start is called but never stepped, so
            // its body does not run, unlike Unity, which runs it as a coroutine.
            foreach (var b in Behaviours()) if (b.live && !b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
            foreach (var b in Behaviours()) if (b.live && b.started && !b.destroyed) Send(b, "Update");
            phase = 1;
            Resume(co => !(co.wait is WaitForSeconds || co.wait is WaitForEndOfFrame) && co.frame < frame);
            phase = 2;
            Resume(co => co.wait is WaitForSeconds && co.due <= Time.time);
            RunTimers();
            Flush();
            phase = 3;
            Resume(co => co.wait is WaitForEndOfFrame && (co.frame < frame || co.phase < 3));
            Flush();
            foreach (var operation in loads.ToArray())
            {
                if (operation.progress < 0.9f || !operation.allowSceneActivation) continue;
                operation.progress = 1;
                operation.isDone = true;
                pendingScene = operation.scene;
            }
            if (pendingScene is int scene)
            {
                pendingScene = null;
                LoadScene(scene);
            }
            keysDown.Clear();
            phase = 0;
        }

        /// <summary>Frames of frameSeconds until the seconds have passed or the game quits.</summary>
        public static void Run(float seconds, float frameSeconds = 1 / 30f)
        {
            for (float t = frameSeconds / 2; t < seconds && !QuitRequested; t += frameSeconds) Frame(frameSeconds);
        }

        public static void PressKey(KeyCode key) => keysPressed.Add(key);

        /// <summary>Both sides get OnTriggerEnter with the other's collider, unless either is inactive
        /// or has no enabled collider.</summary>
        public static void Touch(GameObject a, GameObject b) => Contact(a, b, "OnTriggerEnter");

        public static void Part(GameObject a, GameObject b) => Contact(a, b, "OnTriggerExit");

        static void Contact(GameObject a, GameObject b, string message)
        {
            Collider first = a.GetComponent<Collider>(), second = b.GetComponent<Collider>();
            // Here a contact needs only active objects with enabled colliders. Unlike Unity,
            // neither collider has to be a trigger, no Rigidbody is needed, and nothing checks
            // that the objects overlap.
            if (!a.activeInHierarchy || !b.activeInHierarchy || !first || !second || !first.enabled || !second.enabled) return;
            foreach (var c in a.components.OfType<MonoBehaviour>().ToArray()) Send(c, message, second);
            foreach (var c in b.components.OfType<MonoBehaviour>().ToArray()) Send(c, message, first);
        }

        /// <summary>Sends the app to the background (true) or back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in Behaviours())
                if (b.gameObject.activeInHierarchy && Send(b, "OnApplicationPause", paused) is IEnumerator routine)
                    StartCoroutine(b, routine);
        }

        /// <summary>Calls an animation event: the method of that name on the object's scripts.</summary>
        public static void AnimationEvent(GameObject go, string method)
        {
            foreach (var c in go.components.OfType<MonoBehaviour>().ToArray()) Send(c, method);
        }

        /// <summary>Selects the button in the EventSystem and runs its click, unless it is not
        /// interactable; says whether it clicked.</summary>
        public static bool Tap(GameObject button, Action click)
        {
            var b = button.GetComponent<Button>();
            if (b != null && !b.interactable) return false;
            EventSystem.current.currentSelectedGameObject = button;
            click();
            return true;
        }

        internal static void Created(GameObject go)
        {
            all.Add(go);
            if (building > 0) built.Add(go);
        }

        static MonoBehaviour[] Behaviours() => all.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();

        internal static T[] Find<T>() where T : UnityEngine.Object =>
            all.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

        internal static void Refresh(GameObject go)
        {
            foreach (var component in go.components.ToArray()) Refresh(component);
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        /// <summary>Awake once when first active; OnEnable and OnDisable as the behaviour is switched
        /// on or off; coroutines end when its object is inactive or it is destroyed.</summary>
        internal static void Refresh(Component component)
        {
            if (!(component is Behaviour b) || building > 0) return;
            bool on = !b.destroyed && b.gameObject.activeInHierarchy;
            if (on && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                on = !b.destroyed && b.gameObject.activeInHierarchy;
            }
            if (on && b.enabled && !b.live)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
            else if (!(on && b.enabled) && b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
            if (!on) foreach (var co in coroutines) if (co.owner == (object)b) co.stopped = true;
        }

        /// <summary>Calls a message, a private or public method found by name; an exception is
        /// printed and play goes on, as in Unity.</summary>
        internal static object Send(Component target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return null;
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                more = false;
            }
            co.stopped |= !more;
            co.wait = more ? co.routine.Current : null;
            co.frame = frame;
            co.phase = phase;
            if (co.wait is WaitForSeconds w) co.due = Time.time + w.seconds;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var co in coroutines.ToArray()) if (!co.stopped && ready(co)) Step(co);
            coroutines.RemoveAll(co => co.stopped);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat) =>
            timers.Add(new Timer { owner = owner, method = method, due = Time.time + time, repeat = repeat });

        static void RunTimers()
        {
            foreach (var timer in timers.ToArray())
            {
                if (timer.due > Time.time) continue;
                if (timer.doomed is object || !timer.owner || timer.repeat < 0) timers.Remove(timer);
                else timer.due += timer.repeat;
                if (timer.doomed is object) Destroy(timer.doomed, 0);
                else if (timer.owner) Send(timer.owner, timer.method);
            }
        }

        internal static void Destroy(UnityEngine.Object obj, float t)
        {
            if (obj is null) return;
            if (t > 0) timers.Add(new Timer { doomed = obj, due = Time.time + t });
            else if (!doomed.Contains(obj)) doomed.Add(obj);
        }

        /// <summary>Carries out the destroys asked for so far: OnDisable first, then the object is
        /// gone from its parent and compares equal to null.</summary>
        static void Flush()
        {
            while (doomed.Count > 0)
            {
                var obj = doomed[0];
                doomed.RemoveAt(0);
                if (obj.destroyed) continue;
                // A destroyed script gets OnDisable if it was live, but never OnDestroy, which
                // Unity sends to each destroyed script that had awoken.
                obj.destroyed = true;
                if (obj is Component component)
                {
                    Refresh(component);
                    component.gameObject.components.Remove(component);
                    continue;
                }
                var go = (GameObject)obj;
                Refresh(go);
                Bury(go);
                go.transform.parent?.children.Remove(go.transform);
            }
        }

        static void Bury(GameObject go)
        {
            go.destroyed = true;
            all.Remove(go);
            foreach (var component in go.components) component.destroyed = true;
            foreach (var child in go.transform.children) Bury(child.gameObject);
        }

        /// <summary>Copies the object with its children and components (fields copied, references
        /// inside the copy pointed at the copy), active and at the root, and wakes the copy.</summary>
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : UnityEngine.Object
        {
            var source = original as GameObject ?? ((Component)(UnityEngine.Object)original).gameObject;
            var map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
            Build(() =>
            {
                var copy = Copy(source, null, map);
                foreach (var script in map.Values.OfType<MonoBehaviour>().ToArray())
                    for (var t = script.GetType(); t.Assembly != typeof(Host).Assembly; t = t.BaseType)
                        foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (field.GetValue(script) is UnityEngine.Object value && map.TryGetValue(value, out var mapped))
                                field.SetValue(script, mapped);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
                // The copy is switched on even when the original was inactive, unlike Unity, whose
                // clone keeps the original's active state.
                copy.SetActive(true);
            });
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            // The root copy keeps the source's name, where Unity appends "(Clone)" to it.
            var go = new GameObject(source.name) { tag = source.tag };
            go.SetActive(source.activeSelf);
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = component.CloneTo(go);
                go.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children.ToArray()) Copy(child.gameObject, go.transform, map);
            return go;
        }
    }
}
