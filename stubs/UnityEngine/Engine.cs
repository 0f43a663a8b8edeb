// Stand-in for Unity's player loop: frames, MonoBehaviour messages, coroutines, Invoke, scene
// loading and Instantiate. Engine is the host's handle on it (Boot, Step, the scene builders);
// the rest is Unity's API (Time, Input, Application, Screen, Debug, SceneManager).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The host's scene builders by name: each makes a scene's objects.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static double time;
        internal static int frame;
        internal static string activeScene;
        static string pendingScene;
        static int holdAwake;

        /// <summary>Clears everything and builds the first scene, as a fresh start of the game.</summary>
        public static void Boot(string scene)
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            loads.Clear();
            DG.Tweening.Tween.all.Clear();
            Physics2D.contacts.Clear();
            AudioSource.played.Clear();
            Input.Clear();
            PlayerPrefs.prefs = null;
            Application.quitRequested = false;
            Time.timeScale = 1;
            time = 0;
            frame = 0;
            Load(scene);
            // Every such method runs here after the first scene has been built and awoken,
            // whatever its load type, whereas Unity runs BeforeSceneLoad methods before the
            // scene's Awake calls.
            foreach (MethodInfo m in GameTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))))
            {
                m.Invoke(null, null);
            }
        }

        /// <summary>One frame of 1/60 s.</summary>
        public static void Step()
        {
            // Each frame advances a fixed 1/60 s of scaled time, whereas Unity measures the real
            // time since the last frame.
            Time.deltaTime = Time.timeScale / 60f;
            time += Time.deltaTime;
            frame++;
            List<MonoBehaviour> behaviours = Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                if (!Alive(b)) continue;
                b.started = true;
                Send(b, "Start");
            }
            // Physics moves once per frame by the frame's delta, where Unity steps it on its own
            // fixed timestep, which can run several times or not at all in a frame.
            Physics2D.Step(Time.deltaTime);
            foreach (MonoBehaviour b in behaviours.Where(b => b.started))
            {
                if (Alive(b)) Send(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (!c.done && frame >= c.resumeFrame && time + 1e-6 >= c.resumeAt && (c.waitFor == null || c.waitFor.isDone)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var call in invokes.Where(i => time + 1e-6 >= i.at).ToList())
            {
                invokes.Remove(call);
                if (call.owner != null) Send(call.owner, call.method);
            }
            DG.Tweening.Tween.StepAll(Time.deltaTime);
            foreach (AsyncOperation op in loads.ToList())
            {
                // Loading takes a few frames; the scene comes in at the end of the frame that reaches 0.9.
                op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f) pendingScene = op.scene;
            }
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(g);
                Load(scene);
                foreach (AsyncOperation op in loads.Where(op => op.scene == scene)) (op.progress, op.isDone) = (1, true);
                loads.RemoveAll(op => op.isDone);
            }
            Input.EndFrame();
        }

        // An unknown scene is an error, as in Unity; async loads come in once their progress is full.
        internal static bool RequestLoad(string scene, bool now = true)
        {
            if (!scenes.ContainsKey(scene))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
                return false;
            }
            if (now) pendingScene = scene;
            return true;
        }

        // Like a scene file: every object is made first, then each gets its Awake.
        static void Load(string scene)
        {
            activeScene = scene;
            holdAwake++;
            try { scenes[scene](); }
            finally { holdAwake--; }
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) Awaken(g);
        }

        internal static IEnumerable<GameObject> Hierarchy()
        {
            var stack = new Stack<Transform>(objects.Where(g => g.transform.parent == null).Select(g => g.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        static bool Alive(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        // Awake, once, for each behaviour under an object that is active in the hierarchy.
        internal static void Awaken(GameObject root)
        {
            if (holdAwake > 0 || !root.activeInHierarchy) return;
            foreach (MonoBehaviour b in root.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (Transform child in root.transform.children.ToList()) Awaken(child.gameObject);
        }

        // A message goes to the most derived method of that name, private ones too, as in Unity.
        internal static object Send(MonoBehaviour target, string message, params object[] args)
        {
            for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                try { return m.Invoke(target, args); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
                return null;
            }
            return null;
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogError(e);
                return;
            }
            c.resumeFrame = frame + 1;
            c.resumeAt = c.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
            c.waitFor = c.routine.Current as AsyncOperation;
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed || (o as GameObject)?.asset == true) return;
            // No OnDisable or OnDestroy message goes to the behaviours, as Unity would send.
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }

        // Instantiate: copies the tree with its components; references inside the tree point at the copies.
        internal static GameObject Clone(GameObject original, Action<Transform> place)
        {
            var map = new Dictionary<Object, Object>();
            holdAwake++;
            GameObject clone = Copy(original, null, map);
            clone.name = original.name + "(Clone)";
            place?.Invoke(clone.transform);
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        if (value is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(c, copy);
                        else if (value is UnityEventBase) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    }
                }
            }
            holdAwake--;
            Awaken(clone);
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            if (!original.activeSelf) g.SetActive(false);
            map[original] = g;
            map[original.transform] = g.transform;
            g.transform.SetParent(parent, false);
            g.transform.localPosition = original.transform.localPosition;
            g.transform.localScale = original.transform.localScale;
            g.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, unserialized private ones included, whereas
                // Unity's Instantiate carries over only serialized fields.
                var copy = (Component)c.Copy();
                copy.gameObject = g;
                if (copy is MonoBehaviour b) b.awoken = b.started = false;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }

        internal static IEnumerable<Type> GameTypes()
            => AppDomain.CurrentDomain.GetAssemblies().Where(a => a == typeof(Engine).Assembly || a.GetReferencedAssemblies().Any(n => n.Name == typeof(Engine).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes());
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal double resumeAt;
        internal AsyncOperation waitFor;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Only the keys the scripts use are here, and the enum's numeric values do not match Unity's
    /// KeyCode.
    /// </summary>
    public enum KeyCode { None, Space, Delete, Escape, P, X, LeftArrow, RightArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>For the host: a key goes down (GetKeyDown for this frame) or up.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed) held.Remove(key);
        }

        internal static void EndFrame() => down.Clear();

        internal static void Clear()
        {
            held.Clear();
            down.Clear();
        }
    }

    public static class Application
    {
        /// <summary>For the host: Quit was called, so its loop ends.</summary>
        public static bool quitRequested { get; internal set; }
        /// <summary>
        /// Only a flag is set, and the host ends its loop on it, where Unity shuts the player down.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080, whereas Unity reports the actual window or screen
        /// size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => Engine.activeScene;
        /// <summary>
        /// Objects marked DontDestroyOnLoad are returned too, whereas Unity holds them in a
        /// separate scene outside the active scene's roots.
        /// </summary>
        public GameObject[] GetRootGameObjects() => Engine.objects.Where(g => g.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();

        // The scene comes in at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.RequestLoad(sceneName, false)) return null;
            var op = new AsyncOperation { scene = sceneName };
            Engine.loads.Add(op);
            return op;
        }
    }
}
