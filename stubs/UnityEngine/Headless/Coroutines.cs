// The headless engine stand-in's coroutine scheduler and delayed invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Headless
{
    /// <summary>
    /// Runs coroutines as Unity does: at once up to the first yield, then once a frame after Update
    /// (or at the end of the frame for WaitForEndOfFrame) until the awaited instruction is done.
    /// Nested enumerators run inside their parent. A coroutine stops with its object.
    /// </summary>
    internal static class Coroutines
    {
        private static List<Coroutine> s_Running = new List<Coroutine>();

        internal static void Clear() { s_Running = new List<Coroutine>(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(Coroutine co) { if (co != null) co.m_Done = true; }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine) { foreach (Coroutine co in s_Running.Where(c => c.m_Owner == owner && c.m_Routine == routine)) co.m_Done = true; }
        /// <summary>
        /// This matches any coroutine whose enumerator type name holds the method name in angle
        /// brackets, however it was started; Unity's StopCoroutine with a string stops only
        /// coroutines that were started by name.
        /// </summary>
        internal static void Stop(MonoBehaviour owner, string method) { foreach (Coroutine co in s_Running.Where(c => c.m_Owner == owner && c.m_Routine.GetType().Name.Contains("<" + method + ">"))) co.m_Done = true; }
        internal static void StopAll(MonoBehaviour owner) { foreach (Coroutine co in s_Running.Where(c => ReferenceEquals(c.m_Owner, owner))) co.m_Done = true; }

        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in s_Running.ToArray()) {
                if (co.m_Done || (co.m_Waiting is WaitForEndOfFrame) != endOfFrame) continue;
                if (IsWaiting(co.m_Waiting)) continue;
                Step(co);
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        private static bool IsWaiting(object instruction)
        {
            switch (instruction) {
                case null: return false;
                case WaitForSeconds s: return Time.time < s.m_End;
                case WaitForSecondsRealtime r: return Time.realtimeSinceStartup < r.m_End;
                case Coroutine c: return !c.m_Done;
                case AsyncOperation op: return !op.isDone;
                default: return false;
            }
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        private static void Step(Coroutine co)
        {
            co.m_Waiting = null;
            while (!co.m_Done) {
                if (!co.m_Owner || co.m_Owner.m_Destroyed) { co.m_Done = true; return; }
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, co.m_Owner); co.m_Done = true; return; }
                if (co.m_Done) return;
                if (!more) {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is WaitForSeconds ws) { ws.m_End = Time.time + ws.m_Seconds; co.m_Waiting = ws; return; }
                if (yielded is WaitForSecondsRealtime wr) { wr.m_End = Time.realtimeSinceStartup + wr.m_Seconds; co.m_Waiting = wr; return; }
                if (yielded is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_Waiting = yielded is Coroutine || yielded is AsyncOperation || yielded is WaitForEndOfFrame ? yielded : null;
                return;
            }
        }
    }

    /// <summary>MonoBehaviour.Invoke and InvokeRepeating on the simulated clock.</summary>
    internal static class Invokes
    {
        private class Entry { public MonoBehaviour owner; public string method; public float at, repeat; }
        private static List<Entry> s_Entries = new List<Entry>();

        internal static void Clear() { s_Entries = new List<Entry>(); }
        internal static void Add(MonoBehaviour owner, string method, float time, float repeat) { s_Entries.Add(new Entry { owner = owner, method = method, at = Time.time + time, repeat = repeat }); }
        internal static void Cancel(MonoBehaviour owner, string method) { s_Entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method)); }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return s_Entries.Any(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method)); }

        internal static void Run()
        {
            foreach (Entry e in s_Entries.ToArray()) {
                if (!s_Entries.Contains(e) || e.at > Time.time) continue;
                if (e.repeat > 0f) e.at += e.repeat; else s_Entries.Remove(e);
                if (e.owner) Engine.Call(e.owner, e.method, null);
            }
        }
    }
}
