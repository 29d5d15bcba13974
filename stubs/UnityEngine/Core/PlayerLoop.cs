// Stand-in for Unity's player loop: it holds the scene's objects and runs frames of a fixed time step
// (Awake/OnEnable when added, Start before the first Update, FixedUpdate, Update, coroutines,
// LateUpdate, end of frame, Invoke timers, then the destroys of the frame), and loads levels through
// SceneBuilder, which the player sets. Messages are found by name as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Every frame moves game time forward by this step, however much real time it took. In
        /// Unity, a frame's length follows the real clock and the frame rate.
        /// </summary>
        public const float FrameStep = 1f / 30f;
        // Makes the root objects of the named scene; set by the player. Returns false for an unknown scene.
        public static Func<string, bool> SceneBuilder;
        public static string[] SceneNames = new string[0];
        // Gives a blank placeholder prefab (by its name) the parts that the game finds in it by name or tag; set by the player.
        public static Action<GameObject> PrefabBuilder;
        public static bool QuitRequested;

        internal static int s_assetDepth;
        internal static int s_wireDepth;
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Component> s_pendingAwake = new List<Component>();
        static string s_pendingLevel;
        static bool s_pendingAdditive;

        internal class Invocation
        {
            public readonly string method; public float next; public readonly float rate;
            public Invocation(string m, float n, float r) { method = m; next = n; rate = r; }
        }

        internal static void Register(GameObject go) { s_objects.Add(go); }
        internal static void Unregister(GameObject go) { s_objects.Remove(go); }
        internal static List<GameObject> AllObjects() { return new List<GameObject>(s_objects); }

        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            Type t;
            if (s_types.TryGetValue(name, out t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                try { foreach (Type c in a.GetTypes()) if (c.Name == name && typeof(Component).IsAssignableFrom(c)) t = c; }
                catch (ReflectionTypeLoadException) { }
                if (t != null) break;
            }
            return s_types[name] = t;
        }

        // ---- messages by name ----
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        static MethodInfo FindMethod(Type type, string name, object arg)
        {
            string key = type.FullName + ":" + name + ":" + (arg == null ? "" : arg.GetType().Name);
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType || ps[0].IsOptional : ps[0].ParameterType.IsInstanceOfType(arg))))
                    {
                        if (found == null || ps.Length > found.GetParameters().Length) found = m;
                    }
                }
            return s_methods[key] = found;
        }
        internal static bool Call(Component target, string name, object arg)
        {
            object result;
            return TryCall(target, name, arg, out result, true);
        }
        internal static object CallForResult(Component target, string name, object arg)
        {
            object result;
            TryCall(target, name, arg, out result, false);
            return result;
        }
        static bool TryCall(Component target, string name, object arg, out object result, bool startRoutine)
        {
            result = null;
            MethodInfo m = FindMethod(target.GetType(), name, arg);
            if (m == null) return false;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                result = m.Invoke(target, ps.Length == 0 ? null : new object[] { arg ?? (ps[0].IsOptional ? ps[0].DefaultValue : null) });
                if (startRoutine && result is IEnumerator && target is MonoBehaviour)
                    ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        // ---- life cycle ----
        internal static void Added(Component c)
        {
            if (c.gameObject.activeInHierarchy) Awake(c);
        }
        static void Awake(Component c)
        {
            if (c.m_awoken || !(c is MonoBehaviour)) { c.m_awoken = true; return; }
            c.m_awoken = true;
            Call(c, "Awake", null);
            if (!c.m_destroyed && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable", null);
        }
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            ActiveChanged(go, wasActive, go.activeInHierarchy);
        }
        internal static void ActiveChanged(GameObject go, bool wasActive, bool nowActive)
        {
            if (wasActive == nowActive) return;
            List<GameObject> tree = new List<GameObject>();
            Gather(go, tree);
            foreach (GameObject g in tree)
            {
                if (nowActive && !g.m_activeSelf) continue;
                foreach (Component c in g.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    if (nowActive)
                    {
                        if (!mb.m_awoken) Awake(mb);
                        else if (mb.enabled) Call(mb, "OnEnable", null);
                    }
                    else if (mb.m_awoken)
                    {
                        if (mb.enabled) Call(mb, "OnDisable", null);
                        foreach (Coroutine co in mb.m_coroutines.ToArray()) co.Stop();
                    }
                }
            }
        }
        static void Gather(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform t in go.transform.Children)
                if (t.gameObject.m_activeSelf) Gather(t.gameObject, tree);
        }
        internal static void Removed(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            if (mb.m_awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
            foreach (Coroutine co in mb.m_coroutines.ToArray()) co.Stop();
            if (mb.m_awoken) Call(mb, "OnDestroy", null);
        }
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        // ---- frames ----
        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && c.m_awoken && !c.m_destroyed) list.Add((MonoBehaviour)c);
            return list;
        }
        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Running())
                if (!mb.m_destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, message, null);
        }

        public static void Frame()
        {
            Time.BeginFrame(FrameStep);
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.m_started || mb.m_destroyed) continue;
                mb.m_started = true;
                object r = CallForResult(mb, "Start", null);
                if (r is IEnumerator && mb.gameObject.activeInHierarchy) mb.StartCoroutine((IEnumerator)r);
            }
            // Here, FixedUpdate, the trigger pass and WaitForFixedUpdate coroutines run exactly
            // once per frame, and this loop never reads Time.fixedDeltaTime. Unity runs the fixed
            // step as many times as fixedDeltaTime (0.02 s by default) fits into the elapsed time,
            // which can be none or several times in one frame.
            Each("FixedUpdate");
            Physics.Triggers();
            StepCoroutines(Coroutine.Phase.FixedUpdate);
            Each("Update");
            StepCoroutines(Coroutine.Phase.Update);
            Each("LateUpdate");
            StepCoroutines(Coroutine.Phase.EndOfFrame);
            RunInvokes();
            RunDestroys();
            Input.EndFrame();
            if (s_pendingLevel != null) LoadPending();
        }
        public static void Run(float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / FrameStep);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        static void StepCoroutines(Coroutine.Phase phase)
        {
            foreach (GameObject go in s_objects.ToArray())
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_coroutines.Count == 0) continue;
                    foreach (Coroutine co in mb.m_coroutines.ToArray())
                        if (co.WaitsFor(phase)) co.Step();
                }
        }
        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in Running())
                foreach (Invocation inv in mb.m_invokes.ToArray())
                {
                    if (inv.next > Time.time) continue;
                    if (inv.rate < 0) mb.m_invokes.Remove(inv);
                    else inv.next += Mathf.Max(inv.rate, FrameStep);
                    Call(mb, inv.method, null);
                }
        }
        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in s_destroyQueue.ToArray())
            {
                if (d.Value > Time.time) continue;
                s_destroyQueue.Remove(d);
                d.Key.DestroyNow();
            }
        }

        // ---- levels ----
        internal static void LoadLevel(string name, bool additive)
        {
            s_pendingLevel = name;
            s_pendingAdditive = additive;
        }
        static void LoadPending()
        {
            string name = s_pendingLevel;
            s_pendingLevel = null;
            if (!s_pendingAdditive)
                foreach (GameObject go in s_objects.ToArray())
                    if (go.transform.parent == null && !go.m_keepOnLoad) go.DestroyNow();
            Application.SetLoadedLevel(name);
            Time.LevelLoaded();
            if (SceneBuilder == null || !SceneBuilder(name)) Debug.LogError("Level '" + name + "' is not in the player's scene list");
            foreach (GameObject go in s_objects.ToArray())
                foreach (Component c in go.m_components.ToArray())
                    if (c is MonoBehaviour && c.m_awoken) Call(c, "OnLevelWasLoaded", Application.loadedLevel);
        }

        // Ends the run: every object is destroyed, as when the player quits, and the clock starts again. Used between tests.
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray()) go.DestroyNow();
            s_objects.Clear();
            s_destroyQueue.Clear();
            s_pendingLevel = null;
            QuitRequested = false;
            Input.Lift();
            Time.Reset();
        }
    }
}
