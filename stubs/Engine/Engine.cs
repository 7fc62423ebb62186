// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the frame loop and its one clock. Awake, OnEnable,
// OnDisable, Start, Update, FixedUpdate and LateUpdate are called by reflection on private methods as Unity does;
// coroutines, Invoke and deferred destroys run on the same clock. EngineLoop is the engine's public entry, used only
// by the host (the example) and the tests, to advance time and to deliver what the phone would (pause, focus).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken, m_Started;
        [NonSerialized] internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        [NonSerialized] internal readonly List<InvokeEntry> m_Invokes = new List<InvokeEntry>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var co = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? new object[0] : new[] { value }));
            if (co != null) co.m_Name = methodName;
            return co;
        }
        public void StopCoroutine(Coroutine c) { if (c != null) c.m_Done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in m_Coroutines) if (c.m_Root == routine) c.m_Done = true; }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in m_Coroutines) if (c.m_Name == methodName) c.m_Done = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines) c.m_Done = true; }

        public void Invoke(string methodName, float time) { m_Invokes.Add(new InvokeEntry { name = methodName, due = Time.time + time, repeat = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            m_Invokes.Add(new InvokeEntry { name = methodName, due = Time.time + time, repeat = repeatRate });
        }
        public void CancelInvoke() { m_Invokes.Clear(); }
        public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(i => i.name == methodName); }
        public bool IsInvoking(string methodName) { return m_Invokes.Any(i => i.name == methodName); }
        public bool IsInvoking() { return m_Invokes.Count > 0; }

        public static void print(object message) { Debug.Log(message); }
    }

    internal class InvokeEntry { public string name; public float due, repeat; }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSecondsRealtime(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal string m_Name;
        float m_WakeScaled = -1, m_WakeReal = -1;
        int m_WakeFrame = -1;
        Coroutine m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Root = routine; m_Stack.Push(routine); }

        internal bool Ready
        {
            get
            {
                if (m_WaitFor != null && !m_WaitFor.m_Done) return false;
                if (m_WakeFrame >= 0 && Time.frameCount < m_WakeFrame) return false;
                if (m_WakeScaled >= 0 && Time.time < m_WakeScaled - 1e-5f) return false;
                if (m_WakeReal >= 0 && Time.realtimeSinceStartup < m_WakeReal - 1e-5f) return false;
                return true;
            }
        }

        internal void Step()
        {
            m_WaitFor = null; m_WakeFrame = -1; m_WakeScaled = m_WakeReal = -1;
            while (!m_Done && m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                // An exception ends the coroutine.
                try { more = top.MoveNext(); }
                catch (Exception e) { EngineLoop.Report(e); m_Done = true; return; }
                if (!more) { m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
                // Every other yield, including null, WaitForEndOfFrame and WaitForFixedUpdate,
                // resumes in the next frame after Update; Unity resumes WaitForEndOfFrame at the
                // end of the same frame and WaitForFixedUpdate after the next physics step.
                if (y is WaitForSeconds) m_WakeScaled = Time.time + ((WaitForSeconds)y).m_Seconds;
                else if (y is WaitForSecondsRealtime) m_WakeReal = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)y).m_Seconds;
                else if (y is Coroutine) m_WaitFor = (Coroutine)y;
                else m_WakeFrame = Time.frameCount + 1;
                return;
            }
            m_Done = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; internal set; }
        public static float unscaledTime { get { return realtimeSinceStartup; } }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        static float s_TimeScale = 1;
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0, value); } }
    }

    /// <summary>The engine's loop, driven by the host: frames, time, and the application's pause and focus.</summary>
    public static class EngineLoop
    {
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> s_DelayedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        /// <summary>Exceptions thrown by scripts that the engine called (logged, as Unity does).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Length of one frame, in seconds, used by Advance.</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Advances the engine by the given time, frame by frame.</summary>
        public static void Advance(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
            for (int i = 0; i < frames; i++) Frame(seconds / frames);
        }

        /// <summary>Runs one frame of the given real length.</summary>
        public static void Frame(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.realtimeSinceStartup += dt;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            MonoBehaviour[] live = s_Behaviours.Where(b => !b.m_Destroyed).ToArray();
            foreach (MonoBehaviour b in live) if (b.isActiveAndEnabled && !b.m_Started) { b.m_Started = true; Call(b, "Start", new object[0]); }
            if (Time.deltaTime > 0)
            {
                // FixedUpdate runs once per frame with the frame's scaled deltaTime, and
                // Time.fixedDeltaTime does not set the step; Unity runs it zero or more times per
                // frame at fixedDeltaTime, and Time.deltaTime equals fixedDeltaTime while it runs.
                foreach (MonoBehaviour b in live) if (b.isActiveAndEnabled) Call(b, "FixedUpdate", new object[0]);
                foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Step(Time.deltaTime);
            }
            foreach (MonoBehaviour b in live) if (b.isActiveAndEnabled && b.m_Started) Call(b, "Update", new object[0]);
            foreach (MonoBehaviour b in live)
            {
                if (b.m_Destroyed) continue;
                foreach (InvokeEntry inv in b.m_Invokes.ToArray())
                {
                    if (!b.m_Invokes.Contains(inv) || Time.time < inv.due - 1e-5f) continue;
                    if (inv.repeat < 0) b.m_Invokes.Remove(inv); else inv.due += Math.Max(inv.repeat, 1e-3f);
                    if (!Call(b, inv.name, new object[0])) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + inv.name + " couldn't be called.");
                }
                foreach (Coroutine co in b.m_Coroutines.ToArray()) if (!co.m_Done && co.Ready) co.Step();
                b.m_Coroutines.RemoveAll(c => c.m_Done);
            }
            foreach (MonoBehaviour b in live) if (b.isActiveAndEnabled && b.m_Started) Call(b, "LateUpdate", new object[0]);
            foreach (var d in s_DelayedDestroy.ToArray())
                if (Time.time >= d.Key) { s_DelayedDestroy.Remove(d); s_PendingDestroy.Add(d.Value); }
            FlushDestroys();
        }

        /// <summary>Destroys what Destroy asked for (the end of a frame).</summary>
        public static void FlushDestroys()
        {
            Object[] pending = s_PendingDestroy.ToArray();
            s_PendingDestroy.Clear();
            foreach (Object o in pending) if (o) o.DestroyNow();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        /// <summary>The app goes to the background for the given seconds and comes back, as a phone reports it.</summary>
        public static void Away(float seconds)
        {
            Broadcast("OnApplicationPause", true);
            Broadcast("OnApplicationFocus", false);
            Time.realtimeSinceStartup += seconds;
            Broadcast("OnApplicationPause", false);
            Broadcast("OnApplicationFocus", true);
        }

        /// <summary>Calls a message on every active behaviour.</summary>
        public static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (!b.m_Destroyed && b.gameObject.activeInHierarchy) Call(b, message, new[] { arg });
        }

        /// <summary>Destroys every object and resets the clock (between tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.s_All.ToArray()) if (go && go.transform.parent == null) go.DestroyNow();
            GameObject.s_All.Clear();
            s_Behaviours.Clear();
            s_PendingDestroy.Clear();
            s_DelayedDestroy.Clear();
            Exceptions.Clear();
            Time.time = Time.realtimeSinceStartup = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
        }

        internal static void Register(MonoBehaviour b) { s_Behaviours.Add(b); }

        internal static void ComponentAdded(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null) return;
            s_Behaviours.Add(b);
            if (c.gameObject.activeInHierarchy)
            {
                Wake(b);
                if (b.enabled && !b.m_Destroyed) Call(b, "OnEnable", new object[0]);
            }
        }

        internal static void EnabledChanged(Behaviour c)
        {
            var b = c as MonoBehaviour;
            if (b == null) return;
            // Awake and OnEnable, or OnDisable, are called here even when the GameObject is
            // inactive; Unity calls them on an enabled change only when the object is active in
            // the hierarchy.
            if (c.enabled) { Wake(b); Call(b, "OnEnable", new object[0]); }
            else Call(b, "OnDisable", new object[0]);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.m_Awoken) return;
            b.m_Awoken = true;
            Call(b, "Awake", new object[0]);
        }

        /// <summary>After a change that may have changed an object's activeInHierarchy, sends Awake/OnEnable or OnDisable.</summary>
        internal static void HierarchyActivationChanged(GameObject go, bool before)
        {
            bool after = go.activeInHierarchy;
            if (before == after) return;
            if (after) Enable(go); else Disable(go);
        }

        static IEnumerable<MonoBehaviour> Tree(GameObject go, bool activeOnly)
        {
            if (activeOnly && !go.activeInHierarchy) yield break;
            foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour) yield return (MonoBehaviour)c;
            foreach (Transform t in go.transform.m_Children.ToArray()) foreach (MonoBehaviour b in Tree(t.gameObject, activeOnly)) yield return b;
        }

        static void Enable(GameObject go)
        {
            // As a scene load does: every Awake (with its OnEnable) in the tree, in hierarchy order.
            foreach (MonoBehaviour b in Tree(go, true).ToArray())
            {
                if (b.m_Destroyed || !b.gameObject.activeInHierarchy) continue;
                Wake(b);
                if (b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable", new object[0]);
            }
        }

        internal static void Disable(GameObject go)
        {
            foreach (MonoBehaviour b in Tree(go, false).ToArray())
            {
                if (b.m_Destroyed || !b.m_Awoken) continue;
                foreach (Coroutine c in b.m_Coroutines) c.m_Done = true;
                b.m_Coroutines.Clear();
                if (b.enabled) Call(b, "OnDisable", new object[0]);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
                if (found == null && argCount == 1)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length == 0) { found = m; break; }
            }
            s_Methods[key] = found;
            return found;
        }

        /// <summary>As in Unity, a script's exception is logged and the frame goes on.</summary>
        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        /// <summary>Calls a message by reflection; a method that returns an enumerator is started as a coroutine.</summary>
        internal static bool Call(Component c, string name, object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m == null) return false;
            if (m.GetParameters().Length == 0) args = new object[0];
            object result;
            try { result = m.Invoke(c, args); }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return true;
            }
            var routine = result as IEnumerator;
            if (routine != null && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine(routine);
            return true;
        }
    }
}
