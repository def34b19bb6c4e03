// Stand-in for UnityEngine.MonoBehaviour, Coroutine and WaitForSeconds: coroutines and Invoke timers run by the
// EngineHost player loop. No message methods are declared here: scripts' Awake/Start/Update... are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineHost.s_coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = Messages.Invoke(this, m, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
            Coroutine co = StartCoroutine(routine);
            if (co != null) co.m_methodName = methodName;
            return co;
        }
        public void StopCoroutine(IEnumerator routine) { StopWhere(c => c.m_routine == routine); }
        public void StopCoroutine(Coroutine routine) { StopWhere(c => c == routine); }
        public void StopCoroutine(string methodName) { StopWhere(c => c.m_methodName == methodName); }
        public void StopAllCoroutines() { StopWhere(c => true); }
        void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in EngineHost.s_coroutines) if (c.m_owner == this && match(c)) c.m_done = true;
            EngineHost.s_coroutines.RemoveAll(c => c.m_done);
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // With no value, Find falls back to a method taking one reference-type parameter, so
            // such a method can be scheduled here, whereas Unity only invokes parameterless
            // methods.
            MethodInfo m = Messages.Find(GetType(), methodName, null);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            EngineHost.s_invokes.Add(new EngineHost.Invocation { owner = this, name = methodName, method = m, due = Time.s_time + time, repeat = repeatRate });
        }
        public void CancelInvoke() { EngineHost.s_invokes.RemoveAll(i => i.owner == (object)this); }
        public void CancelInvoke(string methodName) { EngineHost.s_invokes.RemoveAll(i => i.owner == (object)this && i.name == methodName); }
    }

    /// <summary>A running coroutine: a stack of routines (nested IEnumerators) and what it waits for.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal string m_methodName;
        internal bool m_done;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_wait;
        double m_resumeAt;
        int m_lastStepFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_routine = routine; m_stack.Push(routine); }

        internal bool Ready
        {
            get
            {
                if (m_done || m_lastStepFrame == Time.frameCount) return false;
                if (m_wait is WaitForSeconds) return Time.s_time + 1e-5 >= m_resumeAt;
                if (m_wait is WWW www) return www.isDone;
                if (m_wait is Coroutine c) return c.m_done;
                return true;
            }
        }

        internal void Step()
        {
            m_lastStepFrame = Time.frameCount;
            while (!m_done)
            {
                if (m_stack.Count == 0) { m_done = true; return; }
                IEnumerator top = m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { m_done = true; EngineHost.Report(e); return; }
                if (!moved) { m_stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { m_stack.Push(nested); continue; }
                m_wait = y;
                if (y is WaitForSeconds w) m_resumeAt = Time.s_time + w.m_seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
}
