// Stand-in for the Unity engine (UnityEngine): coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;

        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// progress here is only ever 0 or 1, flipping when m_Done is set, unlike Unity, where it
        /// moves through values between 0 and 1 as the operation runs.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal bool m_YieldedAtEndOfFrame;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        static bool s_AtEndOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Running.Add(co);
            owner.m_Coroutines++;
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                EngineLoop.Report(e);
                more = false;
            }
            if (co.m_Done)
            {
                return;
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            object y = co.m_Routine.Current;
            co.m_Wait = y;
            co.m_WaitFrame = Time.frameCount;
            co.m_YieldedAtEndOfFrame = s_AtEndOfFrame;
            if (y is WaitForSeconds)
            {
                co.m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
            }
            else if (y is Coroutine && !((Coroutine)y).m_Done)
            {
                ((Coroutine)y).m_Waiters.Add(co);
            }
        }

        static void Finish(Coroutine co)
        {
            Remove(co);
            Coroutine[] waiters = co.m_Waiters.ToArray();
            co.m_Waiters.Clear();
            foreach (Coroutine w in waiters)
            {
                if (!w.m_Done && w.m_Wait == co && Alive(w))
                {
                    Step(w);
                }
            }
        }

        static void Remove(Coroutine co)
        {
            if (!co.m_Done)
            {
                co.m_Done = true;
                co.m_Owner.m_Coroutines--;
                s_Running.Remove(co);
            }
        }

        static bool Alive(Coroutine co)
        {
            return !co.m_Owner.m_Destroyed && co.m_Owner.gameObject.activeInHierarchy;
        }

        static bool Ready(Coroutine co)
        {
            object y = co.m_Wait;
            if (y is WaitForEndOfFrame)
            {
                return s_AtEndOfFrame && (co.m_WaitFrame < Time.frameCount || !co.m_YieldedAtEndOfFrame);
            }
            if (s_AtEndOfFrame)
            {
                return false;
            }
            if (y is WaitForSeconds)
            {
                return Time.time >= co.m_WaitUntil;
            }
            if (y is Coroutine)
            {
                return ((Coroutine)y).m_Done;
            }
            if (y is AsyncOperation)
            {
                return ((AsyncOperation)y).isDone;
            }
            if (y is WWW)
            {
                return ((WWW)y).isDone;
            }
            return co.m_WaitFrame < Time.frameCount;
        }

        internal static void Tick(bool endOfFrame)
        {
            s_AtEndOfFrame = endOfFrame;
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done)
                {
                    continue;
                }
                if (!Alive(co))
                {
                    Remove(co);
                }
                else if (Ready(co))
                {
                    Step(co);
                }
            }
            s_AtEndOfFrame = false;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (owner.m_Coroutines <= 0)
            {
                return;
            }
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Owner == (object)owner)
                {
                    Remove(co);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                Remove(co);
            }
        }
    }
}
