// Stand-in for the Unity engine (UnityEngine): the frame loop (EngineLoop), Time and script messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Drives the simulated frames: the start program and the tests call Frame/Run/RunUntil/Reset.
    public static class EngineLoop
    {
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }

        public static void Frame()
        {
            WWW.AwaitInFlight(TimeSpan.FromSeconds(30));
            Time.Advance();
            Application.ProcessLevelLoads();
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                foreach (Component c in go.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        behaviours.Add(mb);
                    }
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                EnsureStarted(mb);
            }
            // Each enabled script gets exactly one FixedUpdate per frame, just before its Update,
            // and Time.deltaTime there is the frame's own step. Unity instead runs FixedUpdate
            // zero or more times per frame to keep pace with its fixed time step, and there
            // reports fixedDeltaTime.
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour mb in behaviours)
                {
                    if (EnsureStarted(mb))
                    {
                        Messages.Call(mb, message);
                    }
                }
            }
            Scheduler.Tick(false);
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_On && !mb.m_Destroyed)
                {
                    Messages.Call(mb, "LateUpdate");
                }
            }
            Scheduler.Tick(true);
            FlushDestroys();
        }

        static bool EnsureStarted(MonoBehaviour mb)
        {
            if (!mb.m_On || mb.m_Destroyed)
            {
                return false;
            }
            if (!mb.m_Started)
            {
                mb.m_Started = true;
                Messages.Call(mb, "Start");
            }
            return mb.m_On && !mb.m_Destroyed;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // Runs frames until done() holds (checked before each frame); returns whether it did.
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                {
                    return true;
                }
                Frame();
            }
            return done();
        }

        // Destroys every object and clears engine state. Settings (Application.levelLoader,
        // persistentDataPath, platform, Resources.rootPath) are kept.
        public static void Reset()
        {
            for (int pass = 0; pass < 3 && GameObject.s_All.Count > 0; pass++)
            {
                foreach (GameObject go in GameObject.s_All.ToArray())
                {
                    if (go.transform.parent == null)
                    {
                        go.DestroyNow();
                    }
                }
            }
            foreach (GameObject go in GameObject.s_All)
            {
                go.m_Destroyed = true;
            }
            GameObject.s_All.Clear();
            s_PendingDestroy.Clear();
            Scheduler.Clear();
            Application.ResetState();
            Resources.ClearCache();
            WWW.ClearInFlight();
            PlayerPrefs.Unload();
            Time.ResetState();
            Input.ResetState();
            Random.ResetState();
            Screen.ResetState();
            LayerMask.ResetState();
            Exceptions.Clear();
            QuitRequested = false;
        }

        internal static void DestroyLater(Object obj)
        {
            if (!s_PendingDestroy.Contains(obj))
            {
                s_PendingDestroy.Add(obj);
            }
        }

        internal static void FlushDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject)
            {
                ((GameObject)obj).DestroyNow();
            }
            else if (obj is Component)
            {
                ((Component)obj).DestroyComponent();
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Exceptions.Add(e);
            Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }
    }

    public static class Time
    {
        internal const float Step = 1f / 30f;
        static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        static Time()
        {
            ResetState();
        }

        /// <summary>
        /// Every frame lasts a fixed Step of 1/30 second. deltaTime is Step times timeScale, so
        /// 1/30 at scale 1 and 1/60 at scale 0.5, and realtimeSinceStartup grows by Step whatever
        /// the scale. In Unity both come from the measured clock and vary from frame to frame.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            deltaTime = Step * s_TimeScale;
            time += deltaTime;
            realtimeSinceStartup += Step;
        }

        internal static void ResetState()
        {
            s_TimeScale = 1f;
            deltaTime = Step;
            time = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    // Finds and calls script methods by name (private ones and those of base classes too).
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), List<MethodInfo>> s_Cache = new Dictionary<(Type, string), List<MethodInfo>>();

        static List<MethodInfo> All(Type type, string name)
        {
            List<MethodInfo> list;
            if (!s_Cache.TryGetValue((type, name), out list))
            {
                list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1)
                        {
                            list.Add(m);
                        }
                    }
                }
                s_Cache[(type, name)] = list;
            }
            return list;
        }

        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            foreach (MethodInfo m in All(type, name))
            {
                if (m.GetParameters().Length == parameters)
                {
                    return m;
                }
            }
            return null;
        }

        // Engine events: a method without parameters, or else one taking a single parameter (given its default).
        internal static void Call(MonoBehaviour mb, string name)
        {
            List<MethodInfo> list = All(mb.GetType(), name);
            if (list.Count == 0)
            {
                return;
            }
            MethodInfo m = Find(mb.GetType(), name, 0);
            if (m != null)
            {
                Invoke(mb, m, null);
                return;
            }
            Type p = list[0].GetParameters()[0].ParameterType;
            Invoke(mb, list[0], new[] { p.IsValueType ? Activator.CreateInstance(p) : null });
        }

        internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                {
                    mb.StartCoroutine((IEnumerator)result);
                }
            }
            catch (Exception e)
            {
                EngineLoop.Report(e);
            }
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy && name != null)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed)
                    {
                        continue;
                    }
                    MethodInfo one = null, none = null;
                    foreach (MethodInfo m in All(mb.GetType(), name))
                    {
                        ParameterInfo[] ps = m.GetParameters();
                        if (ps.Length == 0 && none == null)
                        {
                            none = m;
                        }
                        else if (ps.Length == 1 && one == null && hasValue
                                 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                        {
                            one = m;
                        }
                    }
                    if (one != null)
                    {
                        Invoke(mb, one, new[] { value });
                        received = true;
                    }
                    else if (none != null)
                    {
                        Invoke(mb, none, null);
                        received = true;
                    }
                    else if (All(mb.GetType(), name).Count > 0)
                    {
                        Debug.LogError("SendMessage " + name + " on " + mb.GetType().Name + ": parameters do not match the value sent");
                        received = true;
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        internal static void Broadcast(string name, object value)
        {
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go.m_Destroyed)
                {
                    Send(go, name, value, true, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
