// Part of the stand-in for the Unity engine (not Unity): the frame loop (Host, the stand-in's own API), Time, Input, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the Unity player does around the scripts: the frame loop, key presses, scene wiring.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, double time)> pending = new List<(Object, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>One frame of dt seconds: Time, Start/Update, coroutines, physics, due Destroys.</summary>
        public static void Frame(float dt = 0.1f)
        {
            Time.Advance(dt);
            Input.Begin();
            MonoBehaviour[] comps = objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour c in comps) if (Runs(c) && !c.started) { c.started = true; Call(c, "Start"); }
            // Only Start and Update are called each frame. Unlike Unity, LateUpdate and
            // FixedUpdate are not called, so scripts that rely on them do nothing here.
            foreach (MonoBehaviour c in comps) if (Runs(c) && c.started) Call(c, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.frame != Time.frameCount && Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
            // Physics advances once per frame by the scaled frame time, after Update and
            // coroutines. Unity instead steps physics in fixed timesteps before Update.
            Physics.Step(Time.deltaTime);
            var due = pending.Where(p => p.time <= Time.t + 1e-6).ToList();
            pending.RemoveAll(due.Contains);
            foreach (var p in due) Object.DestroyImmediate(p.obj);
            Input.End();
        }

        /// <summary>Runs frames of dt until that many seconds have passed.</summary>
        public static void Run(float seconds, float dt = 0.1f)
        {
            for (int i = 0, n = (int)Math.Ceiling(seconds / dt - 1e-4); i < n; i++) Frame(dt);
        }

        /// <summary>The key reads as pressed (GetKeyDown) during the next frame only.</summary>
        public static void Press(KeyCode key) => Input.pending.Add(key);

        /// <summary>Destroys every object at once; clears pending keys, Destroys and coroutines; timeScale back to 1.</summary>
        public static void Reset()
        {
            for (int i = 0; i < 3 && objects.Count > 0; i++)
                foreach (GameObject g in objects.ToArray()) if (g.transform.parent is null) g.Kill();
            objects.Clear();
            pending.Clear();
            coroutines.Clear();
            Input.pending.Clear();
            Input.End();
            Time.timeScale = 1;
        }

        /// <summary>Stand-in for a scene's saved references: fills the null public GameObject/Transform/component
        /// fields of the game's scripts on go (and on the children it makes) — see the team contract.</summary>
        public static GameObject Wire(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!IsGame(c.GetType())) continue;
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    Type ft = f.FieldType;
                    if (!IsGame(f.DeclaringType) || f.IsDefined(typeof(HideInInspector)) || Object.Alive(f.GetValue(c) as Object)) continue;
                    if (ft == typeof(GameObject)) f.SetValue(c, Child(go, f.Name));
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                    {
                        Component v = go.GetComponent(ft);
                        for (Transform t = go.transform.parent; v is null && IsGame(ft) && t is not null; t = t.parent) v = t.GetComponent(ft);
                        if (v is null)
                        {
                            GameObject child = Child(go, f.Name);
                            v = child.AddComponent(ft);
                            Wire(child);
                        }
                        f.SetValue(c, v);
                    }
                }
            }
            return go;
        }
        static bool IsGame(Type t) => t.Assembly.GetName().Name is not ("UnityEngine" or "NGUI");
        static GameObject Child(GameObject go, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(go.transform, false);
            return child;
        }

        static bool Runs(MonoBehaviour c) => !c.destroyed && c.awoken && c.enabled && c.gameObject.activeInHierarchy;

        // Activation: Awake the first time a component is on an active object.
        internal static void Changing(GameObject root, Action change)
        {
            var all = new List<GameObject>();
            void Gather(GameObject g) { all.Add(g); foreach (Transform c in g.transform.children) Gather(c.gameObject); }
            Gather(root);
            bool[] was = all.Select(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < all.Count; i++)
            {
                bool now = all[i].activeInHierarchy;
                if (now == was[i] || all[i].destroyed) continue;
                foreach (Component c in all[i].components.ToArray())
                    if (!c.destroyed && now) Wake(c);
            }
        }
        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }
        /// <summary>Calls a script's message; an exception is logged, as Unity does. False when there is no such method.</summary>
        internal static bool Call(Component c, string name, object arg = null)
        {
            if (c is not MonoBehaviour mb) return false;
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return false;
            try
            {
                if (m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null) is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, frame = Time.frameCount };
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        static bool Ready(Coroutine co) => co.wait switch
        {
            WaitForSeconds _ => Time.t >= co.until - 1e-5,
            WWW w => w.Wait(),
            Coroutine c => c.done,
            _ => true,
        };
        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
                co.wait = co.routine.Current;
                if (co.wait is WaitForSeconds w) co.until = Time.t + w.seconds;
            }
            catch (Exception e) { co.done = true; Debug.LogException(e); }
        }
    }

    /// <summary>Simulated clock advanced by Host.Frame.</summary>
    public static class Time
    {
        internal static double t, rt;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)t;
        /// <summary>
        /// This advances only by the dt passed to Host.Frame, so unlike Unity it does not follow
        /// the wall clock.
        /// </summary>
        public static float realtimeSinceStartup => (float)rt;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            t += deltaTime; rt += dt;
        }
    }

    /// <summary>Keys pressed by the host (Host.Press) for one frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static void Begin() { down.Clear(); down.UnionWith(pending); pending.Clear(); }
        internal static void End() => down.Clear();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// This reads the same set as GetKeyDown, so a key pressed with Host.Press reads as held
        /// for one frame only. Unity's GetKey stays true on every frame the key is held down.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);
    }

    /// <summary>Writes to the console and keeps every line in Debug.lines (errors start "Error: ", warnings "Warning: ").</summary>
    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();
        static void Write(string s) { lock (lines) lines.Add(s); Console.WriteLine(s); }
        static string Str(object m) => m?.ToString() ?? "Null";
        public static void Log(object message) => Write(Str(message));
        public static void LogWarning(object message) => Write("Warning: " + Str(message));
        public static void LogError(object message) => Write("Error: " + Str(message));
        public static void LogException(Exception exception) => LogError(exception);
    }
}
