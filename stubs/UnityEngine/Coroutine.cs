// Stand-in for Unity's coroutine and yield instruction types (headless engine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Waiting;
        internal bool m_Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        internal float m_End;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal readonly float m_Seconds;
        internal float m_End;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; m_End = Time.realtimeSinceStartup + time; }
        /// <summary>
        /// Whatever the sprite or mesh, the bounds are a unit square at the position, scaled by
        /// lossyScale and with zero depth; Unity computes them from the drawn geometry.
        /// </summary>
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_End; } }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Waits while keepWaiting is true, checked once a frame.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    /// <summary>A load that completes on a later frame; completed is raised then, or at once if already done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> m_Completed;
        public bool isDone { get; private set; }
        public float progress { get { return isDone ? 1f : 0f; } }
        public int priority { get; set; }

        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }

        internal void Complete()
        {
            isDone = true;
            Action<AsyncOperation> callbacks = m_Completed;
            m_Completed = null;
            callbacks?.Invoke(this);
        }
    }
}
