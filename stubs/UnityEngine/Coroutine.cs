// Stand-in for Unity's Coroutine (UnityEngine): a running routine of a MonoBehaviour, stepped by the engine loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each coroutine keeps a stack of enumerators, so a yielded IEnumerator runs nested until it
    /// ends and then its caller continues. Step advances the top until something to wait on is
    /// yielded. Resume, called after Update and at the end of the frame, steps those whose wait is
    /// over. A wait recorded during one Resume pass counts only from the next pass.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { None, NextFrame, Seconds, EndOfFrame, Other }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        static int s_Phase;

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        Wait m_Wait;
        int m_WaitFrame;
        int m_WaitPhase;
        float m_WaitUntil;
        object m_WaitOn;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
            s_Running.Add(this);
        }

        // runs the routine until it yields something to wait on, or ends
        internal void Step()
        {
            m_Wait = Wait.None;
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_Done = true;
                    break;
                }
                if (m_Done) break;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) m_Done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    m_Stack.Push((IEnumerator)y);
                    continue;
                }
                SetWait(y);
                return;
            }
        }

        void SetWait(object y)
        {
            m_WaitFrame = Time.frameCount;
            m_WaitPhase = s_Phase;
            m_WaitOn = null;
            if (y is WaitForSeconds)
            {
                m_Wait = Wait.Seconds;
                m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                m_Wait = Wait.EndOfFrame;
            }
            else if (y is Coroutine || y is WWW || y is AsyncOperation)
            {
                m_Wait = Wait.Other;
                m_WaitOn = y;
            }
            else
            {
                m_Wait = Wait.NextFrame;
            }
        }

        bool Ready(bool endOfFrame)
        {
            if (m_Done || m_Wait == Wait.None || m_WaitPhase >= s_Phase) return false;
            if (endOfFrame) return m_Wait == Wait.EndOfFrame;
            switch (m_Wait)
            {
                case Wait.NextFrame: return Time.frameCount > m_WaitFrame;
                case Wait.Seconds: return Time.frameCount > m_WaitFrame && Time.time >= m_WaitUntil;
                case Wait.Other:
                    if (m_WaitOn is Coroutine) return ((Coroutine)m_WaitOn).m_Done;
                    if (m_WaitOn is WWW) return ((WWW)m_WaitOn).isDone;
                    return ((AsyncOperation)m_WaitOn).isDone;
            }
            return false;
        }

        // resumes the waiting routines: after Update (endOfFrame false) or at the end of the frame
        internal static void Resume(bool endOfFrame)
        {
            s_Phase++;
            Coroutine[] running = s_Running.ToArray();
            foreach (Coroutine c in running)
            {
                if (c.m_Owner.m_Destroyed) c.m_Done = true;
                if (c.Ready(endOfFrame)) c.Step();
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Running)
            {
                if (ReferenceEquals(c.m_Owner, owner) && match(c)) c.m_Done = true;
            }
        }
    }
}
