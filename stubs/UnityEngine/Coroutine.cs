// Stand-in for UnityEngine's yield instructions and Coroutine (Unity engine, not available here): the values a
// coroutine yields and the running coroutine state the frame loop advances.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>
    /// Unity's version also exposes a waitTime property, so the wait can be read or changed; here
    /// the time is private and fixed at construction.
    /// </summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float m_Time;
        private double m_Until = -1;

        public WaitForSecondsRealtime(float time) { m_Time = time; }

        public override bool keepWaiting
        {
            get
            {
                if (m_Until < 0) m_Until = Time.s_RealTime + m_Time;
                if (Time.s_RealTime + 1e-6 < m_Until) return true;
                m_Until = -1;
                return false;
            }
        }
    }

    /// <summary>
    /// Only isDone exists in this stub; Unity's AsyncOperation also has progress,
    /// allowSceneActivation, priority and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        private long m_Frame;
        private double m_Until = double.MinValue;
        private Coroutine m_WaitFor;
        private AsyncOperation m_WaitOp;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }

        internal bool Ready =>
            !m_Done && m_Frame < EngineDriver.s_Frame && Time.s_Time + 1e-6 >= m_Until
            && (m_WaitFor == null || m_WaitFor.m_Done) && (m_WaitOp == null || m_WaitOp.isDone);

        // Runs the coroutine up to its next yield; a nested IEnumerator runs inside it and its parent goes on
        // in the same frame when it ends.
        internal void Advance()
        {
            m_WaitFor = null;
            m_WaitOp = null;
            m_Until = double.MinValue;
            m_Frame = EngineDriver.s_Frame;
            while (!m_Done)
            {
                if (m_Stack.Count == 0) { m_Done = true; return; }
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    m_Done = true;
                    EngineDriver.LogException(e);
                    return;
                }
                if (m_Done) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: m_Until = Time.Now + w.m_Seconds; return;
                    case Coroutine c: m_WaitFor = c; return;
                    case AsyncOperation op: m_WaitOp = op; return;
                    case IEnumerator nested: m_Stack.Push(nested); continue;
                    default: return;
                }
            }
        }
    }
}
