// Stand-in for the Unity engine (UnityEngine): the player loop and scene loading, driven by the
// host (Engine, not an engine type), plus Time and UnityEngine.SceneManagement.SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's side of the engine: scenes, prefabs, frames, pause and reset.
    public static class Engine
    {
        private const double Epsilon = 1e-6;
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private class Invocation
        {
            public MonoBehaviour m_target;
            public string m_name;
            public MethodInfo m_method;
            public double m_due;
            public float m_rate;
            public bool m_cancelled;
        }

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Component> s_components = new List<Component>();
        internal static readonly List<Camera> s_cameras = new List<Camera>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<Rigidbody2D> s_bodies = new List<Rigidbody2D>();
        private static readonly List<Collider2D> s_colliders = new List<Collider2D>();
        private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_messages = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly List<Invocation> s_invokes = new List<Invocation>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
        private static HashSet<long> s_overlaps = new HashSet<long>();
        private static List<Action> s_nextFrame = new List<Action>();
        private static string s_pendingScene;
        private static int s_building;
        private static bool s_inFrame, s_inEndOfFrame, s_paused;
        internal static bool s_dirty;
        internal static double s_time;

        // builder for SceneManager.LoadScene(name)
        public static void RegisterScene(string name, Action build)
        {
            s_scenes[name] = build;
        }

        // A new GameObject marked as an asset (prefab): it, its children and their components never
        // wake, update or get messages, are not found, and survive scene loads. Parent children
        // under it before adding their components (or build it inside a scene builder).
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go._isPrefab = true;
            return go;
        }

        // frames of 1/60 s until `seconds` have passed or QuitRequested
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step(1f / 60f);
            }
        }

        // runs at the start of the next frame
        public static void NextFrame(Action action)
        {
            s_nextFrame.Add(action);
        }

        // set by Application.Quit()
        public static bool QuitRequested { get; internal set; }

        // OnApplicationPause(paused) to every live, awake MonoBehaviour on an active object, when the
        // app goes to or comes from the background (not again while it stays there)
        public static void SetPaused(bool paused)
        {
            if (paused == s_paused)
            {
                return;
            }
            s_paused = paused;
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (b._awoken && !b._destroyed && b._gameObject.activeInHierarchy && b._gameObject.IsLive)
                {
                    Send(b, "OnApplicationPause", paused);
                }
            }
        }

        // Forgets everything without messages: objects, scenes, pending work, time, input, quit.
        public static void Reset()
        {
            s_objects.ForEach(o => o._destroyed = true);
            s_components.ForEach(c => c._destroyed = true);
            foreach (IList list in new IList[] { s_objects, s_components, s_cameras, s_behaviours, s_bodies, s_colliders, s_invokes, s_coroutines, s_destroys })
            {
                list.Clear();
            }
            s_scenes.Clear();
            s_overlaps.Clear();
            s_nextFrame = new List<Action>();
            s_pendingScene = null;
            s_building = 0;
            s_inFrame = s_inEndOfFrame = s_paused = false;
            s_time = 0;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Input.Clear();
            QuitRequested = false;
        }

        // advances one frame
        public static void Step(float deltaTime)
        {
            s_inFrame = true;
            Time.deltaTime = deltaTime;
            s_time += deltaTime;
            Time.frameCount++;
            Input.BeginFrame();

            List<Action> actions = s_nextFrame;
            s_nextFrame = new List<Action>();
            foreach (Action a in actions)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    LogException(e, a.Target, a.Method.Name);
                }
            }
            RunInvokes();
            // Coroutines waiting a frame resume here, ahead of Start and Update; in Unity a
            // coroutine that yields null resumes after every Update of the frame, so a routine
            // reading values set in Update sees this frame's values there and the previous frame's
            // here.
            RunCoroutines(false);

            MonoBehaviour[] behaviours = s_behaviours.ToArray();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b._started && b._awoken && b.isActiveAndEnabled && b._gameObject.IsLive)
                {
                    b._started = true;
                    StartCoroutine(b, Send(b, "Start") as IEnumerator);
                }
            }
            SendAll(behaviours, "Update", true);
            // Physics runs once per frame with this frame's deltaTime, after Update; Unity steps
            // physics at a fixed timestep before Update, and neither FixedUpdate nor LateUpdate is
            // ever sent here.
            StepPhysics(deltaTime);
            // OnGUI is sent once per frame; Unity calls it several times a frame, at least once
            // for layout and once for repaint.
            SendAll(s_behaviours.ToArray(), "OnGUI", false);

            foreach (Camera camera in s_cameras.Where(c => c.isActiveAndEnabled && c._gameObject.IsLive).OrderBy(c => c.depth).ToArray())
            {
                MonoBehaviour[] effects = camera._gameObject._components.OfType<MonoBehaviour>()
                    .Where(b => b._awoken && b.isActiveAndEnabled && FindMessage(b.GetType(), "OnRenderImage", 2) != null).ToArray();
                if (effects.Length > 0)
                {
                    RenderTexture source = RenderTexture.GetTemporary(Screen.width, Screen.height);
                    foreach (MonoBehaviour b in effects.Where(b => b.isActiveAndEnabled))
                    {
                        Send(b, "OnRenderImage", source, null);
                    }
                    RenderTexture.ReleaseTemporary(source);
                }
            }

            s_inEndOfFrame = true;
            RunCoroutines(true);
            s_inEndOfFrame = false;
            foreach (KeyValuePair<Object, double> d in s_destroys.ToArray())
            {
                if (d.Value <= s_time + Epsilon)
                {
                    s_destroys.Remove(d);
                    DestroyNow(d.Key, true);
                }
            }
            Compact();
            Input.EndFrame();
            s_inFrame = false;

            if (s_pendingScene != null)
            {
                string scene = s_pendingScene;
                s_pendingScene = null;
                LoadScene(scene);
            }
        }

        private static void SendAll(MonoBehaviour[] p_behaviours, string p_message, bool p_started)
        {
            foreach (MonoBehaviour b in p_behaviours)
            {
                if (b._awoken && (b._started || !p_started) && b.isActiveAndEnabled && b._gameObject.IsLive
                    && FindMessage(b.GetType(), p_message, 0) != null)
                {
                    Send(b, p_message);
                }
            }
        }

        // Bodies move by their velocity; trigger pairs that start to overlap get OnTriggerEnter2D.
        private static void StepPhysics(float p_deltaTime)
        {
            foreach (Rigidbody2D body in s_bodies.ToArray())
            {
                // A body's position only changes by its velocity: no gravity, drag, mass or
                // collision response, unlike Unity, where a dynamic body also falls under gravity.
                Vector2 v = body.velocity;
                if (!body._destroyed && (v.x != 0f || v.y != 0f) && body._gameObject.activeInHierarchy && body._gameObject.IsLive)
                {
                    Vector3 p = body.transform.position;
                    body.transform.position = new Vector3(p.x + v.x * p_deltaTime, p.y + v.y * p_deltaTime, p.z);
                }
            }

            List<Collider2D> colliders = s_colliders.Where(c => c.isActiveAndEnabled && c._gameObject.IsLive).ToList();
            HashSet<long> overlaps = new HashSet<long>();
            List<Collider2D> entered = new List<Collider2D>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unlike Unity, no Rigidbody2D is needed for a trigger pair, and only
                    // OnTriggerEnter2D is ever sent, never Stay or Exit; a pair that keeps
                    // overlapping gets Enter once, and again only after a frame in which it did
                    // not overlap.
                    if ((a.isTrigger || b.isTrigger) && !ReferenceEquals(a._gameObject, b._gameObject) && a.Overlaps(b))
                    {
                        long key = ((long)Math.Min(a._id, b._id) << 32) | (uint)Math.Max(a._id, b._id);
                        overlaps.Add(key);
                        if (!s_overlaps.Contains(key))
                        {
                            entered.Add(a);
                            entered.Add(b);
                        }
                    }
                }
            }
            s_overlaps = overlaps;
            for (int i = 0; i < entered.Count; i += 2)
            {
                SendTrigger(entered[i], entered[i + 1]);
                SendTrigger(entered[i + 1], entered[i]);
            }
        }

        private static void SendTrigger(Collider2D p_self, Collider2D p_other)
        {
            foreach (MonoBehaviour b in p_self._gameObject._components.OfType<MonoBehaviour>().ToArray())
            {
                if (!p_self._destroyed && b._awoken && b.isActiveAndEnabled)
                {
                    Send(b, "OnTriggerEnter2D", p_other);
                }
            }
        }

        // ---- components, activation and destruction ----

        internal static void Register(Component p_component)
        {
            s_components.Add(p_component);
            if (p_component is MonoBehaviour)
            {
                s_behaviours.Add((MonoBehaviour)p_component);
            }
            else if (p_component is Rigidbody2D)
            {
                s_bodies.Add((Rigidbody2D)p_component);
            }
            else if (p_component is Collider2D)
            {
                s_colliders.Add((Collider2D)p_component);
            }
            else if (p_component is Camera)
            {
                s_cameras.Add((Camera)p_component);
            }
        }

        private static bool CanWake(GameObject p_go)
        {
            return s_building == 0 && !p_go._destroyed && p_go.activeInHierarchy && !p_go.IsAsset;
        }

        // Awake for the components not yet woken, then OnEnable for the enabled behaviours.
        internal static void Activate(GameObject p_go)
        {
            if (!CanWake(p_go))
            {
                return;
            }
            Component[] components = p_go._components.ToArray();
            foreach (Component c in components)
            {
                if (!c._awoken && !c._destroyed)
                {
                    c._awoken = true;
                    if (c is MonoBehaviour)
                    {
                        Send(c, "Awake");
                        if (!CanWake(p_go))
                        {
                            return;
                        }
                    }
                }
            }
            foreach (Behaviour b in components.OfType<Behaviour>())
            {
                if (b._awoken && b._enabled && !b._enabledSent && !b._destroyed)
                {
                    b._enabledSent = true;
                    if (b is MonoBehaviour)
                    {
                        Send(b, "OnEnable");
                        if (!CanWake(p_go))
                        {
                            return;
                        }
                    }
                }
            }
        }

        internal static void ActivateTree(GameObject p_go)
        {
            Activate(p_go);
            foreach (Transform child in p_go.transform._children.ToArray())
            {
                if (CanWake(child.gameObject))
                {
                    ActivateTree(child.gameObject);
                }
            }
        }

        // OnDisable for the behaviours that had OnEnable, top-down; coroutines stop.
        internal static void DeactivateTree(GameObject p_go)
        {
            foreach (Behaviour b in p_go._components.OfType<Behaviour>().ToArray())
            {
                Disable(b);
            }
            s_coroutines.ForEach(co => co._done |= ReferenceEquals(co._owner._gameObject, p_go));
            foreach (Transform child in p_go.transform._children.ToArray())
            {
                if (child.gameObject._activeSelf)
                {
                    DeactivateTree(child.gameObject);
                }
            }
        }

        private static void Disable(Behaviour p_behaviour)
        {
            if (p_behaviour._enabledSent)
            {
                p_behaviour._enabledSent = false;
                if (p_behaviour is MonoBehaviour)
                {
                    Send(p_behaviour, "OnDisable");
                }
            }
        }

        internal static void EnabledChanged(Behaviour p_behaviour)
        {
            if (!p_behaviour._enabled)
            {
                Disable(p_behaviour);
            }
            else if (!p_behaviour._destroyed && p_behaviour._awoken && !p_behaviour._enabledSent && CanWake(p_behaviour._gameObject))
            {
                p_behaviour._enabledSent = true;
                if (p_behaviour is MonoBehaviour)
                {
                    Send(p_behaviour, "OnEnable");
                }
            }
        }

        internal static void QueueDestroy(Object p_object, float p_delay)
        {
            // A zero delay still waits until after the end-of-frame coroutines, so a
            // WaitForEndOfFrame routine still finds the object; Unity destroys after the Update
            // loop and before rendering, so there the object is already gone.
            s_destroys.Add(new KeyValuePair<Object, double>(p_object, p_delay > 0f ? s_time + p_delay : double.MinValue));
        }

        // OnDisable then OnDestroy (for what was woken), children with their GameObject.
        internal static void DestroyNow(Object p_object, bool p_messages)
        {
            if (Object.IsNull(p_object))
            {
                return;
            }
            GameObject go = p_object as GameObject;
            Component component = p_object as Component;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                if (p_messages && go.IsLive)
                {
                    if (go.activeInHierarchy)
                    {
                        DeactivateTree(go);
                    }
                    foreach (MonoBehaviour b in tree.SelectMany(g => g._components.OfType<MonoBehaviour>()).ToArray())
                    {
                        if (b._awoken && !b._destroyed)
                        {
                            Send(b, "OnDestroy");
                        }
                    }
                }
                go.transform.Attach(null);
                foreach (GameObject g in tree)
                {
                    g._destroyed = true;
                    g._components.ForEach(c => c._destroyed = true);
                }
            }
            else if (component is Transform)
            {
                Debug.LogError("Can't destroy the Transform of " + component.name);
                return;
            }
            else if (component != null)
            {
                if (p_messages && component is Behaviour)
                {
                    Disable((Behaviour)component);
                }
                if (p_messages && component is MonoBehaviour && component._awoken && component._gameObject.IsLive)
                {
                    Send(component, "OnDestroy");
                }
                component._gameObject._components.Remove(component);
            }
            p_object._destroyed = true;
            s_dirty = true;
        }

        private static void Collect(GameObject p_go, List<GameObject> p_list)
        {
            p_list.Add(p_go);
            foreach (Transform child in p_go.transform._children)
            {
                Collect(child.gameObject, p_list);
            }
        }

        private static void Compact()
        {
            if (s_dirty)
            {
                s_dirty = false;
                s_objects.RemoveAll(o => o._destroyed);
                s_components.RemoveAll(o => o._destroyed);
                s_behaviours.RemoveAll(o => o._destroyed);
                s_bodies.RemoveAll(o => o._destroyed);
                s_colliders.RemoveAll(o => o._destroyed);
                s_cameras.RemoveAll(o => o._destroyed);
                s_invokes.RemoveAll(i => i.m_target._destroyed);
                s_coroutines.RemoveAll(c => c._owner._destroyed);
            }
        }

        // ---- scenes ----

        internal static void RequestScene(string p_name)
        {
            if (s_inFrame)
            {
                s_pendingScene = p_name;
            }
            else
            {
                // Unlike Unity, which finishes a LoadScene in a later frame, host code calling
                // between frames gets the new scene's objects already awake and enabled when the
                // call returns; their Start still waits for the next Step.
                LoadScene(p_name);
            }
        }

        // Destroys what is not kept, runs the builder, then wakes its objects in hierarchy order.
        private static void LoadScene(string p_name)
        {
            Action build;
            if (!s_scenes.TryGetValue(p_name, out build))
            {
                Debug.LogError("Scene '" + p_name + "' couldn't be loaded: it is not registered");
                return;
            }
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go._destroyed && go.transform._parent == null && !go._dontDestroyOnLoad && !go._isPrefab)
                {
                    DestroyNow(go, true);
                }
            }
            Compact();
            s_overlaps.Clear();
            s_building++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                LogException(e, build.Target, "scene " + p_name);
            }
            finally
            {
                s_building--;
            }
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.transform._parent == null && CanWake(go))
                {
                    ActivateTree(go);
                }
            }
        }

        // ---- messages, invokes and coroutines ----

        // A method of that name and parameter count, public or not, on the type or a base class.
        internal static MethodInfo FindMessage(Type p_type, string p_name, int p_count)
        {
            MethodInfo found;
            if (!s_messages.TryGetValue((p_type, p_name, p_count), out found))
            {
                for (Type t = p_type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == p_name && m.GetParameters().Length == p_count && !m.IsGenericMethodDefinition);
                }
                s_messages[(p_type, p_name, p_count)] = found;
            }
            return found;
        }

        // Calls the message if the component has it; returns what it returned.
        internal static object Send(Component p_target, string p_message, params object[] p_args)
        {
            MethodInfo m = FindMessage(p_target.GetType(), p_message, p_args.Length);
            return m != null ? Call(p_target, m, p_args) : null;
        }

        private static object Call(object p_target, MethodInfo p_method, object[] p_args)
        {
            try
            {
                return p_method.Invoke(p_target, p_args);
            }
            catch (Exception e)
            {
                LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, p_target, p_method.Name);
            }
            return null;
        }

        // Printed as the engine logs an exception, and the frame goes on.
        internal static void LogException(Exception p_exception, object p_context, string p_where)
        {
            string where = (p_context != null ? p_context.GetType().Name + "." : "") + p_where;
            // Only the first stack frame is printed, where Unity's console keeps the whole trace.
            string top = (p_exception.StackTrace ?? "").Split('\n')[0].Trim();
            Console.Error.WriteLine("[Error] " + p_exception.GetType().Name + ": " + p_exception.Message + " (in " + where + ")"
                + (top.Length > 0 ? Environment.NewLine + "  " + top : ""));
        }

        internal static void AddInvoke(MonoBehaviour p_target, string p_name, float p_delay, float p_rate)
        {
            // As the engine: only a method with no parameters, not even optional ones, is invoked.
            MethodInfo method = null;
            for (Type t = p_target.GetType(); method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == p_name && m.GetParameters().Length == 0);
            }
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + p_target.GetType().Name + "." + p_name + " couldn't be called.");
                return;
            }
            Invocation invocation = new Invocation();
            invocation.m_target = p_target;
            invocation.m_name = p_name;
            invocation.m_method = method;
            invocation.m_due = s_time + p_delay;
            invocation.m_rate = p_rate;
            s_invokes.Add(invocation);
        }

        internal static void CancelInvokes(MonoBehaviour p_target, string p_name)
        {
            s_invokes.ForEach(i => i.m_cancelled |= ReferenceEquals(i.m_target, p_target) && (p_name == null || i.m_name == p_name));
        }

        // Invokes keep going on disabled or inactive behaviours, not on destroyed ones.
        private static void RunInvokes()
        {
            foreach (Invocation i in s_invokes.ToArray())
            {
                i.m_cancelled |= i.m_target._destroyed;
                if (!i.m_cancelled && i.m_due <= s_time + Epsilon)
                {
                    i.m_due += i.m_rate;
                    i.m_cancelled = i.m_rate <= 0f;
                    Call(i.m_target, i.m_method, null);
                }
            }
            s_invokes.RemoveAll(i => i.m_cancelled);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour p_owner, IEnumerator p_routine)
        {
            if (p_routine == null)
            {
                return null;
            }
            if (p_owner._destroyed || !p_owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + p_owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co._owner = p_owner;
            co._routine = p_routine;
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the routine to its next yield and notes what it waits for.
        private static void Advance(Coroutine p_co)
        {
            bool more;
            try
            {
                more = p_co._routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e, p_co._owner, "coroutine");
                more = false;
            }
            p_co._done |= !more;
            object current = more ? p_co._routine.Current : null;
            p_co._nested = current as Coroutine;
            p_co._resumeFrame = Time.frameCount + 1;
            // Anything else yielded, including an IEnumerator, waits one frame only; Unity runs a
            // yielded IEnumerator, such as a custom yield instruction, as a nested coroutine and
            // waits until it ends.
            p_co._wait = p_co._nested != null ? 3 : 0;
            if (current is WaitForSeconds)
            {
                p_co._wait = 1;
                p_co._resumeTime = s_time + ((WaitForSeconds)current)._seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                p_co._wait = 2;
                p_co._resumeFrame = s_inFrame && !s_inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
            }
        }

        // Coroutines stop with their behaviour's object (destroyed or inactive).
        private static void RunCoroutines(bool p_endOfFrame)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                co._done |= co._owner._destroyed || !co._owner._gameObject.activeInHierarchy;
                bool frame = Time.frameCount >= co._resumeFrame;
                bool ready = p_endOfFrame ? co._wait == 2 && frame
                    : co._wait == 0 ? frame
                    : co._wait == 1 ? frame && s_time + Epsilon >= co._resumeTime
                    : co._wait == 3 && co._nested._done;
                if (ready && !co._done)
                {
                    Advance(co);
                }
            }
            s_coroutines.RemoveAll(c => c._done);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.s_time;
        public static int frameCount { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Outside a frame the scene loads at once; inside one, at the end of that frame.
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }
    }
}
