// Stand-in for Unity's player loop and frame services: PlayerLoop (host side), Time, Input, Debug, Gizmos,
// Application, Resources and Camera.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, rate;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<IEnumerator, float> waits = new Dictionary<IEnumerator, float>();

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += Time.fixedDeltaTime) Frame();
        }

        public static void Frame()
        {
            // Every frame is exactly one fixed step, so FixedUpdate runs once per frame, unlike
            // Unity, where frames and fixed steps are timed apart.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.current = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();
            foreach (Behaviour b in Behaviours(false))
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            if (Time.deltaTime > 0)
            {
                foreach (Behaviour b in Behaviours()) Call(b, "FixedUpdate");
                Physics.Step();
            }
            foreach (Behaviour b in Behaviours()) Call(b, "Update");
            foreach (Invocation i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                if (i.rate < 0) invokes.Remove(i);
                else i.due += Math.Max(i.rate, Time.fixedDeltaTime);
                if (i.target) Call(i.target, i.method);
            }
            foreach (MonoBehaviour m in scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                foreach (IEnumerator routine in m.coroutines.ToList())
                    if (!waits.TryGetValue(routine, out float due) || due <= Time.time) Step(m, routine);
            foreach (Animator a in Behaviours().OfType<Animator>()) a.WritePose();
            foreach (Behaviour b in Behaviours()) Call(b, "LateUpdate");
            foreach (KeyValuePair<float, Object> d in destroys.Where(d => d.Key <= Time.time).ToList())
            {
                destroys.Remove(d);
                Remove(d.Value);
            }
        }

        // An empty scene at time 0 with no input and no assets; what was there before counts as destroyed.
        public static void Reset()
        {
            foreach (GameObject g in scene.ToList()) Remove(g);
            scene.Clear();
            destroys.Clear();
            invokes.Clear();
            waits.Clear();
            Physics.touching.Clear();
            Resources.assets.Clear();
            Input.pressed.Clear();
            Input.current.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Object.generation++;
        }

        static List<Behaviour> Behaviours(bool started = true)
        {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.Runs && b.started == started).ToList();
        }

        internal static void Call(Behaviour b, string message, params object[] args)
        {
            if (b.IsDead) return;
            try
            {
                b.Send(message, args);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            waits.Remove(routine);
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more) owner.coroutines.Remove(routine);
            else if (routine.Current is WaitForSeconds w) waits[routine] = Time.time + w.seconds;
        }

        static void Remove(Object obj)
        {
            if (obj.IsDead) return;
            GameObject g = obj as GameObject;
            List<Component> gone = g != null ? g.Hierarchy().SelectMany(h => h.components).ToList() : new List<Component> { (Component)obj };
            foreach (Component c in gone)
                if (c is Behaviour b && b.awoken)
                {
                    if (b.Runs) Call(b, "OnDisable");
                    Call(b, "OnDestroy");
                    b.coroutines.Clear();
                }
            foreach (Component c in gone) c.destroyed = true;
            if (g == null)
            {
                obj.destroyed = true;
                ((Component)obj).gameObject.components.Remove((Component)obj);
                return;
            }
            foreach (GameObject h in g.Hierarchy().ToList())
            {
                h.destroyed = true;
                scene.Remove(h);
            }
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter; Unity lets scripts change it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { None, Space, Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> current = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return current.Contains(key); }

        // Host side: GetKeyDown(key) is true during the next frame.
        public static void Press(KeyCode key) { pressed.Add(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static string persistentDataPath { get { return System.IO.Path.GetTempPath(); } }
        public static string openedURL { get; private set; }
        public static string loadedLevelName { get; private set; }
        public static void OpenURL(string url) { openedURL = url; }
        /// <summary>
        /// Only records the name; Unity loads the level.
        /// </summary>
        public static void LoadLevel(string name) { loadedLevelName = name; }
        /// <summary>
        /// Writes nothing, unlike Unity, which saves a PNG to the file.
        /// </summary>
        public static void CaptureScreenshot(string filename) { }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (!assets.TryGetValue(path, out Object asset)) return null;
            if (asset is GameObject g && !(asset is T)) return g.GetComponent<T>();
            return asset as T;
        }

        // Host side: an asset for Load and a prefab for the scripts' fields; its GameObject leaves the scene.
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            GameObject g = asset as GameObject ?? (asset as Component)?.gameObject;
            if (g == null) return;
            g.isAsset = true;
            foreach (GameObject h in g.Hierarchy()) PlayerLoop.scene.Remove(h);
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera of any tag; Unity picks one tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }
    }
}
