// Stand-in for Unity's coroutines, written from the game's callers: a routine runs to its first
// yield when started, then resumes each frame after Update (null, WaitForSeconds in game time,
// a nested IEnumerator or Coroutine, WWW and async operations until done), after FixedUpdate
// (WaitForFixedUpdate) or at the end of the frame (WaitForEndOfFrame).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress here is only 0 or 1, where Unity reports fractions while the operation runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, FixedUpdate, EndOfFrame }
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal string m_methodName;
        internal bool m_done;
        object m_wait;
        float m_until;
        int m_lastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner; m_routine = routine; m_methodName = methodName;
        }

        internal bool WaitsFor(Phase phase)
        {
            if (m_done || m_lastFrame == Time.frameCount) return false;
            if (m_wait is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (m_wait is WaitForFixedUpdate) return phase == Phase.FixedUpdate;
            if (phase != Phase.Update) return false;
            if (m_wait is WaitForSeconds) return Time.time >= m_until;
            if (m_wait is Coroutine) return ((Coroutine)m_wait).m_done;
            if (m_wait is AsyncOperation) return ((AsyncOperation)m_wait).isDone;
            if (m_wait is WWW) return ((WWW)m_wait).isDone;
            if (m_wait is CustomYieldInstruction) return !((CustomYieldInstruction)m_wait).keepWaiting;
            return true;
        }

        internal void Step()
        {
            m_lastFrame = Time.frameCount;
            bool more;
            try { more = m_routine.MoveNext(); }
            catch (System.Exception e) { Debug.LogException(e); more = false; }
            if (!more || m_owner.m_destroyed) { Stop(); return; }
            m_wait = m_routine.Current;
            if (m_wait is WaitForSeconds) m_until = Time.time + ((WaitForSeconds)m_wait).m_seconds;
            else if (m_wait is IEnumerator && !(m_wait is CustomYieldInstruction))
            {
                Coroutine nested = m_owner.StartCoroutine((IEnumerator)m_wait);
                m_wait = nested;
                if (nested == null || nested.m_done) m_wait = null;
            }
        }

        internal void Stop()
        {
            m_done = true;
            m_owner.m_coroutines.Remove(this);
        }
    }
}
