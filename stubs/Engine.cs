// Stand-in for the engine's player loop: frames, lifecycle messages, coroutines, end-of-frame
// destroys, and the host's Time, Input, Screen, Camera and Debug.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side: loads a scene afresh and advances the program frame by frame.</summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static int frameCount;
        internal static readonly object NoArg = new object();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        public static IEnumerable<GameObject> Roots => roots.ToArray();

        /// <summary>Destroys every object at once and drops coroutines and tweens: a fresh scene.</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToArray()) DestroyNow(g);
            roots.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            DG.Tweening.DOTween.Clear();
            Input.Clear();
        }

        /// <summary>Runs the program for the given seconds, a frame at a time (at least one frame).</summary>
        public static void Advance(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>
        /// One frame: the host's input (as the event system delivers it), Start, Update,
        /// coroutines started in earlier frames, tweens, layout, destroys.
        /// </summary>
        public static void Frame(Action input = null)
        {
            frameCount++;
            Time.deltaTime = FrameTime;
            input?.Invoke();
            var live = new List<MonoBehaviour>();
            foreach (GameObject g in roots.ToArray()) CollectLive(g, live);
            foreach (MonoBehaviour b in live)
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start", NoArg); }
            foreach (MonoBehaviour b in live)
                if (b.isActiveAndEnabled && !b.IsGone) Call(b, "Update", NoArg);
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy || (co.startFrame < frameCount && !Step(co))) coroutines.Remove(co);
            DG.Tweening.DOTween.Tick(FrameTime);
            foreach (GameObject g in roots.ToArray()) UI.ContentSizeFitter.Fit(g);
            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
            Input.EndFrame();
        }

        static void CollectLive(GameObject g, List<MonoBehaviour> live)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components) if (c is MonoBehaviour b) live.Add(b);
            foreach (Transform t in g.transform) CollectLive(t.gameObject, live);
        }

        static void DestroyNow(Object o)
        {
            if (o.IsGone) return;
            if (o is Component c)
            {
                if (c is MonoBehaviour b && b.isActiveAndEnabled) Call(b, "OnDisable", NoArg);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (!(o is GameObject g)) { o.destroyed = true; return; }
            g.SetActiveQuietly(false);
            Sync(g);
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            else roots.Remove(g);
            MarkDestroyed(g);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform t in g.transform) MarkDestroyed(t.gameObject);
        }

        /// <summary>Sends Awake, OnEnable and OnDisable where a subtree's active state changed.</summary>
        internal static void Sync(GameObject g)
        {
            bool now = g.activeInHierarchy;
            if (now != g.notifiedActive)
            {
                g.notifiedActive = now;
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour b)) continue;
                    if (now) Enable(b);
                    else if (b.awoken && b.enabled)
                    {
                        Call(b, "OnDisable", NoArg);
                        coroutines.RemoveAll(co => co.owner == b);
                    }
                }
            }
            foreach (Transform t in g.transform) Sync(t.gameObject);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", NoArg); }
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable", NoArg);
        }

        internal static bool Step(Coroutine co)
        {
            try { return co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); return false; }
        }

        /// <summary>
        /// The method of that name, as the engine finds it: the most derived declaration on the
        /// object's own type, public or not.
        /// </summary>
        internal static MethodInfo[] Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
            found = new MethodInfo[0];
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name);
                if (found.Length > 0) break;
            }
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message on a script; an exception is logged, as the engine does.</summary>
        internal static bool Call(object target, string name, object arg)
        {
            MethodInfo[] candidates = Find(target.GetType(), name);
            if (candidates.Length == 0) return false;
            int count = arg == NoArg ? 0 : 1;
            MethodInfo m = Array.Find(candidates, c => c.GetParameters().Length == count) ?? Array.Find(candidates, c => c.GetParameters().Length == 0);
            if (m == null) return false;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        /// <summary>The mouse messages the engine sends to the object under the pointer.</summary>
        public static void SendMouse(GameObject target, string message)
        {
            if (target == null || !target.activeInHierarchy) return;
            foreach (Component c in target.components.ToArray())
                if (c is MonoBehaviour b) Call(b, message, NoArg);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always FrameTime (0.02 seconds), because Frame sets it to that each frame, whereas in
        /// Unity it is the measured time of the last frame.
        /// </summary>
        public static float deltaTime = Engine.FrameTime;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 that tests may set, whereas Unity reports the real screen size in
        /// pixels.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Input
    {
        static bool down, held, up;
        public static Vector3 mousePosition;
        /// <summary>
        /// No touches are ever reported here, unlike Unity, which reports the touches on the
        /// device.
        /// </summary>
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];

        /// <summary>
        /// Only button 0 ever reads as pressed, while Unity also reports 1 and 2 for the other
        /// mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>The host's pointer: pressed this frame, held, released this frame.</summary>
        public static void Press(Vector3 at) { mousePosition = at; down = held = true; }
        public static void Move(Vector3 to) { mousePosition = to; }
        public static void Release() { held = false; up = true; }

        internal static void EndFrame() { down = false; up = false; }
        internal static void Clear() { down = held = up = false; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A single camera that always exists, whereas Unity gives the first enabled camera tagged
        /// MainCamera, or null if there is none.
        /// </summary>
        public static Camera main { get; } = new Camera();

        /// <summary>A plain mapping: a screen point is the world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;

        /// <summary>
        /// A fixed ray from the point at z 0 along +z, whereas Unity casts from the camera through
        /// the point using its projection.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, 0), new Vector3(0, 0, 1));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// Prints only the exception's type, message and first stack-trace line, while Unity logs
        /// the whole trace.
        /// </summary>
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
    }
}
