// Stand-in of what the Unity engine does for a scene, for the example and the tests: it loads a scene built
// in code, runs frames (life cycle, coroutines, repeating invokes) and delivers input (clicks, taps, drags,
// typing, keys). Not part of Unity's script API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Drives the scene in fixed steps of 1/30 second. Each Update starts due behaviours, calls
    /// Update, steps coroutines and fires repeating invokes, in that order. The Object stubs report
    /// creation, activation and destruction back here through Awaken and ActivationChanged. Unlike
    /// Unity, the frame time never varies and nothing is rendered.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invoke> invokes = new List<Invoke>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        private static int frame;

        /// <summary>The project's version, as its player settings would give it.</summary>
        public static string BundleVersion = "1.0";

        public static bool QuitRequested { get; internal set; }

        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        /// <summary>Ends the running scene as a new process would start: no objects, time at zero, prefs reread.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) Object.Destroy(g);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            keysPressed.Clear();
            keysDown.Clear();
            Time.time = 0;
            frame = 0;
            QuitRequested = false;
            Input.location = new LocationService();
            PlayerPrefs.Unload();
        }

        /// <summary>Builds a scene: every object is active before the first Awake, and all Awakes run before any Start.</summary>
        public static void LoadScene(Action build)
        {
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var behaviour in Behaviours())
                Awaken(behaviour);
        }

        /// <summary>One frame: Starts due, Update, coroutine steps, repeating invokes.</summary>
        public static void Update()
        {
            frame++;
            Time.time += FrameTime;
            keysDown.Clear();
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();

            foreach (var b in Behaviours().Where(b => b.awoken && !b.started && b.enabled))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Behaviours().Where(b => b.started && Live(b)))
                Call(b, "Update");
            foreach (var c in coroutines.ToList())
            {
                if (c.done || !c.owner.gameObject || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (c.frame == frame || Time.time < c.resumeAt) continue;
                if (c.waitFor is WWW www) www.Wait();
                if (c.waitFor is Coroutine other && !other.done) continue;
                Step(c);
                if (c.done) coroutines.Remove(c);
            }
            foreach (var i in invokes.ToList())
            {
                if (!i.owner) { invokes.Remove(i); continue; }
                if (Time.time < i.next || !Live(i.owner)) continue;
                i.next += i.repeat;
                Call(i.owner, i.method);
            }
        }

        public static void Run(float seconds)
        {
            // The half-frame margin absorbs float drift, so Run(1) runs exactly 30 frames: t takes
            // the values 0 through 29/30, and the next value, about 1, fails the test against 1 -
            // 1/60.
            for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime)
                Update();
        }

        /// <summary>Quitting as the app does: OnApplicationQuit is sent and the prefs are written.</summary>
        public static void Quit()
        {
            // Unlike Unity, which follows OnApplicationQuit with OnDisable and OnDestroy, no
            // behaviour is disabled or destroyed here.
            foreach (var b in Behaviours()) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>Active in the hierarchy, with no zero scale on it or above it.</summary>
        public static bool IsVisible(GameObject g)
        {
            if (!g || !g.activeInHierarchy) return false;
            for (var t = g.transform; t != null; t = t.parent)
                if (t.localScale.x == 0 || t.localScale.y == 0) return false;
            return true;
        }

        public static bool Click(GameObject g)
        {
            var button = g ? g.GetComponent<Button>() : null;
            if (!button || !button.enabled || !button.interactable || !IsVisible(g)) return false;
            Guard(button.onClick.Invoke);
            return true;
        }

        public static bool Tap(GameObject g)
        {
            var handlers = Handlers<IPointerClickHandler>(g);
            var data = new PointerEventData(null);
            foreach (var h in handlers) Guard(() => h.OnPointerClick(data));
            return handlers.Any();
        }

        public static bool Drag(GameObject g, float dx, float dy)
        {
            var data = new PointerEventData(null) { delta = new Vector2(dx, dy) };
            foreach (var h in Handlers<IBeginDragHandler>(g)) Guard(() => h.OnBeginDrag(data));
            data.dragging = true;
            foreach (var h in Handlers<IDragHandler>(g)) Guard(() => h.OnDrag(data));
            foreach (var h in Handlers<IEndDragHandler>(g)) Guard(() => h.OnEndDrag(data));
            data.dragging = false;
            return Handlers<IDragHandler>(g).Any();
        }

        public static bool Type(GameObject g, string text)
        {
            var field = Field(g);
            if (field) Guard(() => field.text = text);
            return field;
        }

        public static bool Submit(GameObject g)
        {
            var field = Field(g);
            if (field) Guard(() => field.onEndEdit.Invoke(field.text));
            return field;
        }

        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        private static InputField Field(GameObject g)
        {
            var field = g ? g.GetComponent<InputField>() : null;
            return field && field.interactable && IsVisible(g) ? field : null;
        }

        private static T[] Handlers<T>(GameObject g)
        {
            if (!IsVisible(g)) return new T[0];
            return g.GetComponents<T>().Where(h => !(h is Behaviour b) || b.enabled).ToArray();
        }

        private static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        private static bool Live(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
            if (Live(b)) Call(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject g, bool wasActive)
        {
            if (loading || wasActive == g.activeInHierarchy) return;
            var behaviours = g.GetComponentsInChildren<MonoBehaviour>(true).Where(b => b.gameObject.activeInHierarchy == !wasActive).ToList();
            foreach (var b in behaviours)
            {
                if (wasActive) Call(b, "OnDisable");
                else if (!b.awoken) Awaken(b);
                else if (b.enabled) Call(b, "OnEnable");
            }
        }

        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var method = Method(b.GetType(), name);
            if (method == null || !b) return;
            try { method.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // Magic methods are found whether public, protected or private, in the class or a base class.
        private static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine, frame = frame };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner)) c.done = true;
        }

        private static void Step(Coroutine c)
        {
            c.waitFor = null;
            c.resumeAt = 0;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
                return;
            }
            var current = c.routine.Current;
            if (current is WaitForSeconds wait) c.resumeAt = Time.time + wait.seconds;
            else if (current is IEnumerator nested) current = StartCoroutine(c.owner, nested);
            c.waitFor = current;
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invoke { owner = owner, method = method, next = Time.time + time, repeat = repeat });
        }

        private class Invoke
        {
            public MonoBehaviour owner;
            public string method;
            public float next;
            public float repeat;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    /// <summary>
    /// Unlike Unity, which resumes the coroutine at the end of the same frame, Step treats this
    /// like any other yielded value, so the coroutine resumes on the next Update.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
