// Stand-in for the Unity engine: the frame loop that the host drives (Awake, Start, Update, Invoke,
// coroutines, OnGUI, end-of-frame Destroy, scene loading) and the input that the host injects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: scenes, frames and input.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> mRoots = new List<GameObject>();
        internal static readonly List<(float at, Object obj)> mDestroys = new List<(float, Object)>();
        internal static readonly List<(float at, MonoBehaviour owner, string method)> mInvokes = new List<(float, MonoBehaviour, string)>();
        internal static readonly List<Coroutine> mCoroutines = new List<Coroutine>();
        internal static bool mbLoading;
        static readonly Dictionary<string, Action> mScenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> mMethods = new Dictionary<(Type, string), MethodInfo>();
        static string mstrPendingScene;
        static readonly Queue<Action> mInput = new Queue<Action>();

        internal static long mlFrame;
        public static bool QuitRequested { get; set; }

        /// <summary>What OnGUI drew in the last frame: kind, rect (GUI space, y down), text.</summary>
        public static List<(string kind, Rect rect, string text)> GuiControls { get; } = new List<(string, Rect, string)>();

        public static void RegisterScene(string name, Action build) => mScenes[name] = build;

        /// <summary>Replaces the scene at once with the one registered under this name.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject o in mRoots.ToList()) DestroyNow(o);
            mRoots.Clear();
            mInvokes.Clear();
            mCoroutines.Clear();
            mDestroys.Clear();
            mbLoading = true;
            try { mScenes[name](); }
            finally { mbLoading = false; }
            foreach (GameObject o in mRoots.ToList()) o.WakeUp();
        }

        /// <summary>Takes an object out of the scene so it serves as a prefab.</summary>
        public static GameObject Prefab(GameObject go)
        {
            mRoots.Remove(go);
            return go;
        }

        /// <summary>Every object in the scene, active or not.</summary>
        public static IEnumerable<GameObject> AllObjects() => mRoots.ToList().SelectMany(r => r.SelfAndDescendants());
        internal static IEnumerable<GameObject> ActiveObjects() => AllObjects().Where(o => o.activeInHierarchy);

        internal static MethodInfo MethodOf(Type t, string name)
        {
            if (mMethods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type s = t; s != null && m == null; s = s.BaseType)
                m = s.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            return mMethods[(t, name)] = m;
        }

        /// <summary>Calls a script's method by name; as in Unity, an exception is logged and the
        /// frame goes on.</summary>
        internal static object Call(MonoBehaviour owner, string method)
        {
            try { return MethodOf(owner.GetType(), method)?.Invoke(owner, null); }
            catch (TargetInvocationException e) { Console.WriteLine("Exception: " + e.InnerException); return null; }
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours() =>
            ActiveObjects().SelectMany(o => o.mComponents.OfType<MonoBehaviour>()).Where(b => b.enabled && b.mbAwake);

        /// <summary>Queues a finger at a screen point: it touches down in one frame and lifts in
        /// the next, as a touch and as a left mouse click.</summary>
        public static void Tap(Vector2 screenPoint)
        {
            mInput.Enqueue(() => Input.Press(screenPoint));
            mInput.Enqueue(() => Input.Release(screenPoint));
        }

        public static void KeyDown(KeyCode key) => mInput.Enqueue(() => Input.mKeysDown.Add(key));
        public static void Type(string text) => mInput.Enqueue(() => GUI.mstrTyped = text);

        /// <summary>Runs frames for the given seconds, and at least until queued input is used.</summary>
        public static void Run(float seconds)
        {
            long llEnd = mlFrame + (long)Math.Round(seconds / Time.deltaTime);
            while ((mlFrame < llEnd || mInput.Count > 0) && !QuitRequested) Frame();
        }

        public static void Frame()
        {
            mlFrame++;
            Input.NextFrame();
            if (mInput.Count > 0) mInput.Dequeue()();

            List<MonoBehaviour> starting;
            while ((starting = LiveBehaviours().Where(b => !b.mbStarted).ToList()).Count > 0)
                foreach (MonoBehaviour b in starting)
                    if (!b.mbStarted) { b.mbStarted = true; b.SendMessage("Start"); }

            foreach (MonoBehaviour b in LiveBehaviours().Where(b => b.mbStarted).ToList())
                if (b && b.gameObject.activeInHierarchy) b.SendMessage("Update");

            foreach (var inv in mInvokes.Where(i => i.at <= Time.time).ToList())
            {
                mInvokes.Remove(inv);
                if (inv.owner) Call(inv.owner, inv.method);
            }

            foreach (Coroutine c in mCoroutines.ToList())
                if (c.mfResumeAt <= Time.time && c.mlFrame < mlFrame) c.Step();
            mCoroutines.RemoveAll(c => c.mbDone);

            GuiControls.Clear();
            GUI.mControl = 0;
            foreach (MonoBehaviour b in LiveBehaviours().ToList())
                if (b) b.SendMessage("OnGUI");
            GUI.mstrTyped = null;

            foreach (var d in mDestroys.Where(d => d.at <= Time.time).ToList())
            {
                mDestroys.Remove(d);
                DestroyNow(d.obj);
            }
            mInvokes.RemoveAll(i => !i.owner);

            if (mstrPendingScene != null)
            {
                string lstrScene = mstrPendingScene;
                mstrPendingScene = null;
                LoadScene(lstrScene);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
                mRoots.Remove(go);
                foreach (GameObject o in go.SelfAndDescendants().ToList())
                {
                    o.mbDestroyed = true;
                    foreach (Component c in o.mComponents) c.mbDestroyed = true;
                }
            }
            else if (obj is Component c)
            {
                c.mbDestroyed = true;
                c.gameObject.mComponents.Remove(c);
            }
            else obj.mbDestroyed = true;
        }

        internal static void RequestScene(string name) => mstrPendingScene = name;
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is a fixed sixtieth of a second here, and Time.time only counts frames times
        /// it, unlike Unity, where both follow the real clock and the frame length varies.
        /// </summary>
        public const float deltaTime = 1f / 60f;
        public static float time => Engine.mlFrame * deltaTime;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 480 by 640 in this stub, unlike Unity, which reports the size of
        /// the real display.
        /// </summary>
        public const int width = 480, height = 640;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    /// <summary>
    /// Only Escape is defined here, unlike Unity's full KeyCode list.
    /// </summary>
    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static Touch[] mTouches = new Touch[0];
        static bool mbDown, mbHeld, mbUp;
        internal static readonly HashSet<KeyCode> mKeysDown = new HashSet<KeyCode>();
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches => mTouches;
        public static int touchCount => mTouches.Length;

        /// <summary>
        /// Only button 0 is ever pressed in this stub; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mbDown;
        public static bool GetMouseButton(int button) => button == 0 && mbHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mbUp;
        public static bool GetKeyDown(KeyCode key) => mKeysDown.Contains(key);

        internal static void NextFrame()
        {
            mTouches = new Touch[0];
            mbDown = mbUp = false;
            mKeysDown.Clear();
        }

        internal static void Press(Vector2 p)
        {
            // At most one touch exists, and only in the Began or Ended phase, unlike Unity, which
            // tracks every finger and also reports Moved and Stationary.
            mTouches = new[] { new Touch { phase = TouchPhase.Began, position = p } };
            mousePosition = p;
            mbDown = mbHeld = true;
        }

        internal static void Release(Vector2 p)
        {
            mTouches = new[] { new Touch { phase = TouchPhase.Ended, position = p } };
            mbHeld = false;
            mbUp = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
