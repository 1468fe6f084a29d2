// Stand-in for the Unity engine's player loop: object registry, lifecycle messages, coroutines, the frame,
// scene loading and prefabs. Engine is the driver API the stand-in player and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Set by the player: lays out the scene of the given name.</summary>
        public static Action<string> SceneLoader;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        /// <summary>Exceptions thrown by messages and coroutines; each is also printed, as Unity's console would.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static int nextId, fixedCount;
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static bool s_Deferring, s_InFrame;
        static string s_PendingScene;

        #region Driver API
        /// <summary>Unloads the current scene (DontDestroyOnLoad objects stay), lays out the new one through
        /// SceneLoader, then sends Awake/OnEnable to what it made, in component creation order.</summary>
        public static void LoadScene(string name)
        {
            s_PendingScene = null;
            var roots = new List<GameObject>();
            foreach (GameObject go in gameObjects)
                if (!go.m_Destroyed && go.m_Transform.m_Parent is null && !go.m_DontDestroy) roots.Add(go);
            DestroyTrees(roots, true);
            s_DestroyQueue.Clear();
            Compact();
            s_Deferring = true;
            try { SceneLoader?.Invoke(name); }
            finally { s_Deferring = false; }
            Refresh(components.ToArray());
        }

        /// <summary>Runs one frame of 0.02 s times Time.timeScale.</summary>
        public static void Frame()
        {
            s_InFrame = true;
            try
            {
                Time.frameCount++;
                // Every frame lasts exactly 0.02 s times Time.timeScale, unlike Unity, where
                // deltaTime is the measured length of the last frame.
                Time.deltaTime = 0.02f * Time.timeScale;
                Time.s_Time += Time.deltaTime;

                for (bool any = true; any;)
                {
                    any = false;
                    foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                        if (!mb.m_StartSent && mb.m_AwakeSent && Running(mb))
                        {
                            mb.m_StartSent = any = true;
                            object r = Send(mb, "Start");
                            if (r is IEnumerator e) StartCoroutine(mb, e);
                        }
                }
                // Update is the last per-frame message sent to behaviours, unlike Unity, which
                // also sends LateUpdate after all Updates of a frame.
                MonoBehaviour[] list = s_Behaviours.ToArray();
                foreach (MonoBehaviour mb in list)
                    if (mb.m_StartSent && Running(mb)) Send(mb, "Update");
                // Unlike Unity, which runs FixedUpdate zero or more times per frame at the fixed
                // timestep and before Update, this stub sends it exactly once per frame, after
                // Update, and not at all while timeScale is 0.
                if (Time.timeScale > 0f)
                {
                    fixedCount++;
                    foreach (MonoBehaviour mb in list)
                        if (mb.m_StartSent && Running(mb)) Send(mb, "FixedUpdate");
                    Physics.CheckTriggers();
                    RunCoroutines(true);
                }
                RunCoroutines(false);
                AudioSource.Advance(0.02f);
                for (int i = 0; i < s_DestroyQueue.Count; i++) DestroyNow(s_DestroyQueue[i]);
                s_DestroyQueue.Clear();
                Input.EndFrame();
            }
            finally { s_InFrame = false; }
            if (s_PendingScene != null) LoadScene(s_PendingScene);
            Compact();
        }

        /// <summary>Takes root and its children out of the scene: no messages, not found; Instantiate clones it into the scene.</summary>
        public static void MakePrefab(GameObject root)
        {
            root.m_Prefab = true;
            if (root.transform.m_Parent != null) root.transform.SetParent(null, true);
            else Refresh(root);
        }

        /// <summary>Destroys every object (DontDestroyOnLoad ones too) without messages and clears all engine state.</summary>
        public static void Reset()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in gameObjects)
                if (!go.m_Destroyed && go.m_Transform.m_Parent is null) roots.Add(go);
            DestroyTrees(roots, false);
            gameObjects.Clear(); components.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_DestroyQueue.Clear();
            s_PendingScene = null; s_Deferring = false; s_InFrame = false;
            QuitRequested = false; Errors.Clear();
            Input.Clear(); Physics.Clear(); AudioSource.s_Playing.Clear();
            Time.timeScale = 1f; Time.deltaTime = 0.02f; Time.s_Time = 0; Time.frameCount = 0; fixedCount = 0;
            RenderSettings.Reset(); Screen.sleepTimeout = 0; Cursor.lockState = CursorLockMode.None; Application.lastURL = null;
        }
        #endregion

        internal static void RequestLoad(string name) { s_PendingScene = name; }

        internal static void Register(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
        }

        static void Compact()
        {
            gameObjects.RemoveAll(g => g.m_Destroyed);
            components.RemoveAll(c => c.m_Destroyed);
            s_Behaviours.RemoveAll(c => c.m_Destroyed);
        }

        static bool Running(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.IsLive;

        /// <summary>Loaded (live) objects of the type, in creation order.</summary>
        internal static IEnumerable<Object> Loaded(Type type)
        {
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in gameObjects.ToArray()) if (go.IsLive) yield return go;
                yield break;
            }
            foreach (Component c in components.ToArray())
                if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GameObject.IsLive) yield return c;
        }

        #region Lifecycle
        internal static void Refresh(GameObject root)
        {
            if (s_Deferring) return;
            var list = new List<Component>();
            CollectTree(root, list);
            list.Sort((a, b) => a.m_Id.CompareTo(b.m_Id));
            Refresh(list);
        }

        static void CollectTree(GameObject go, List<Component> list)
        {
            list.AddRange(go.m_Components);
            foreach (Transform t in go.m_Transform.m_Children) CollectTree(t.m_GameObject, list);
        }

        /// <summary>Sends OnDisable, Awake and OnEnable as the components' live state now asks, in list order:
        /// all Awakes of the batch before its OnEnables.</summary>
        internal static void Refresh(IList<Component> list)
        {
            if (s_Deferring) return;
            foreach (Component c in list)
            {
                if (c.m_Destroyed) continue;
                bool live = c.m_GameObject.IsLive;
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_EnableSent && (!live || !mb.m_Enabled)) { mb.m_EnableSent = false; Send(mb, "OnDisable"); }
                    if (!live) StopCoroutines(mb);
                }
                else if (c is AudioSource a && (!live || !a.m_Enabled)) a.Stop();
            }
            // All Awakes of the batch come before any OnEnable, unlike Unity, where each script
            // gets its OnEnable right after its own Awake.
            foreach (Component c in list)
                if (c is MonoBehaviour mb && !mb.m_Destroyed && !mb.m_AwakeSent && mb.m_GameObject.IsLive)
                {
                    mb.m_AwakeSent = true;
                    Send(mb, "Awake");
                }
            foreach (Component c in list)
                if (c is MonoBehaviour mb && mb.m_AwakeSent && !mb.m_EnableSent && Running(mb))
                {
                    mb.m_EnableSent = true;
                    Send(mb, "OnEnable");
                }
        }

        /// <summary>Calls the message method (any visibility, also declared in a base class) if the behaviour has it.</summary>
        internal static object Send(MonoBehaviour mb, string message, Collider arg = null)
        {
            Type type = mb.GetType();
            if (!s_Methods.TryGetValue((type, message), out MethodInfo m))
            {
                Type[] sig = message.StartsWith("OnTrigger") ? new[] { typeof(Collider) } : Type.EmptyTypes;
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, sig, null);
                s_Methods[(type, message)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(mb, arg == null ? null : new object[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            return null;
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Out.WriteLine(e.ToString());
        }
        #endregion

        #region Destroy
        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null) return;
            // Outside a frame the object goes at once, unlike Unity's Destroy, which always waits
            // until the end of the current frame.
            if (s_InFrame && !immediate) { if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj); }
            else DestroyNow(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            switch (obj)
            {
                case GameObject go: DestroyTrees(new List<GameObject> { go }, true); break;
                case Component c:
                    if (c is MonoBehaviour mb && mb.m_EnableSent) { mb.m_EnableSent = false; Send(mb, "OnDisable"); }
                    (c as AudioSource)?.Stop();
                    c.m_GameObject.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default: obj.m_Destroyed = true; break;
            }
        }

        static void DestroyTrees(List<GameObject> roots, bool messages)
        {
            var comps = new List<Component>();
            foreach (GameObject r in roots) if (!r.m_Destroyed) CollectTree(r, comps);
            comps.Sort((a, b) => a.m_Id.CompareTo(b.m_Id));
            // Destroyed behaviours get only OnDisable; unlike Unity, OnDestroy is never sent.
            if (messages)
                foreach (Component c in comps)
                    if (c is MonoBehaviour mb && mb.m_EnableSent) { mb.m_EnableSent = false; Send(mb, "OnDisable"); }
            foreach (GameObject r in roots)
            {
                if (r.m_Destroyed) continue;
                r.m_Transform.m_Parent?.m_Children.Remove(r.m_Transform);
                r.m_Transform.m_Parent = null;
                MarkDestroyed(r);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                (c as AudioSource)?.Stop();
                c.m_Destroyed = true;
            }
            foreach (Transform t in go.m_Transform.m_Children) MarkDestroyed(t.m_GameObject);
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines) if (co.m_Owner == owner) co.m_Done = true;
        }

        /// <summary>Runs the coroutine to its next yield; nested IEnumerators run inside it.</summary>
        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); co.m_Done = true; return; }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object y = top.Current;
                co.m_Frame = Time.frameCount;
                co.m_Kind = Coroutine.Wait.Frame;
                switch (y)
                {
                    case IEnumerator nested: co.m_Stack.Push(nested); continue;
                    case WaitForSeconds w: co.m_Kind = Coroutine.Wait.Seconds; co.m_Until = Time.s_Time + w.m_Seconds; break;
                    case WaitForFixedUpdate _: co.m_Kind = Coroutine.Wait.Fixed; co.m_Fixed = fixedCount; break;
                }
                return;
            }
        }

        static void RunCoroutines(bool fixedPhase)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.IsLive) { co.m_Done = true; continue; }
                bool ready;
                if (fixedPhase) ready = co.m_Kind == Coroutine.Wait.Fixed && fixedCount > co.m_Fixed;
                else switch (co.m_Kind)
                {
                    case Coroutine.Wait.Frame: ready = Time.frameCount > co.m_Frame; break;
                    case Coroutine.Wait.Seconds: ready = Time.frameCount > co.m_Frame && Time.s_Time + 1e-6 >= co.m_Until; break;
                    default: ready = false; break;
                }
                if (ready) Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }
        #endregion
    }

    public static class Time
    {
        internal static double s_Time;
        /// <summary>Game seconds of the current frame: 0.02 times timeScale.</summary>
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        internal static int frameCount;
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed }
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Kind;
        internal int m_Frame, m_Fixed;
        internal double m_Until;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
