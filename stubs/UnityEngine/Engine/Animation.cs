// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip, AnimationEvent and the Animator, written from the game's callers: states keep game time, end with their clip or loop, send their clip's events; none moves anything.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
        public AnimationClip() { length = 1f; }
        internal AnimationClip(string name) : this() { this.name = name; }
        // A clip that the project holds no file for lasts a second, or up to its last event.
        public float length { get; internal set; }
        public void AddEvent(AnimationEvent evt)
        {
            m_events.Add(evt);
            if (evt.time > length) length = evt.time;
        }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public int intParameter { get; set; }
        public float time { get; set; }
    }

    public sealed class AnimationState
    {
        readonly Animation m_owner;
        bool m_playing;
        float m_time, m_since, m_speed = 1f;
        internal int m_session;
        bool m_fresh;

        internal AnimationState(Animation owner, string name, AnimationClip clip)
        {
            m_owner = owner; this.name = name; this.clip = clip; wrapMode = owner.wrapMode;
        }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public int layer { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip == null ? 0f : clip.length; } }
        public bool enabled { get { Settle(); return m_playing; } set { Settle(); m_playing = value; } }
        public float speed { get { return m_speed; } set { Settle(); m_speed = value; } }
        public float time { get { Settle(); return m_time; } set { Settle(); m_time = value; } }
        public float normalizedTime
        {
            get { float l = length; return l > 0f ? time / l : 0f; }
            set { time = value * length; }
        }

        bool StopsAtEnd { get { return wrapMode == WrapMode.Default || wrapMode == WrapMode.Once; } }

        // The copy that an instantiated object's Animation gets: the settings, not the playing.
        internal AnimationState CopyFor(Animation owner)
        {
            return new AnimationState(owner, name, clip) { layer = layer, weight = weight, wrapMode = wrapMode, m_speed = m_speed };
        }

        internal void Start()
        {
            Settle();
            if (!m_playing) m_fresh = true;
            m_playing = true;
            weight = 1f;
            m_session++;
        }
        internal void Halt() { m_since = Time.time; m_playing = false; m_time = 0f; m_session++; }

        // Brings the time up to now (a disabled Animation does not advance its states) and sends the events passed on the way.
        internal void Settle()
        {
            float now = Time.time, elapsed = now - m_since;
            m_since = now;
            if (!m_playing || elapsed <= 0f || !((Behaviour)m_owner).enabled || m_speed == 0f) return;
            float from = m_time, to = m_time + elapsed * m_speed, l = length;
            bool ended = StopsAtEnd && (m_speed > 0f ? to >= l : to <= 0f);
            if (ended) { to = m_speed > 0f ? l : 0f; m_playing = false; m_time = 0f; m_session++; }
            else m_time = to;
            bool fromStart = m_fresh;
            m_fresh = false;
            if (clip != null && clip.m_events.Count > 0) FireEvents(from, to, l, !StopsAtEnd, fromStart);
        }

        // Each event whose time lies in (from, to], or [from, to] on the first step after Play, once a cycle for looping clips.
        void FireEvents(float from, float to, float l, bool cycles, bool fromStart)
        {
            float lo = Mathf.Min(from, to), hi = Mathf.Max(from, to);
            foreach (AnimationEvent e in clip.m_events.ToArray())
            {
                int times;
                if (cycles && l > 0f) times = Mathf.Max(0, (int)System.Math.Floor((hi - e.time) / l) - (int)System.Math.Floor((lo - e.time) / l));
                else times = e.time > lo && e.time <= hi ? 1 : 0;
                if (fromStart && e.time == from) times++;
                for (int i = 0; i < times && m_owner; i++)
                    m_owner.gameObject.SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> m_states = new List<AnimationState>();
        AnimationClip m_clip;
        WrapMode m_wrapMode;

        // A placeholder's Animation stands for one that the editor gave a default clip.
        public AnimationClip clip
        {
            get { if (m_clip == null && gameObject != null && gameObject.m_placeholder) m_clip = new AnimationClip("default"); return m_clip; }
            set { m_clip = value; }
        }
        public bool playAutomatically { get; set; } = true;
        public AnimationCullingType cullingType { get; set; }
        public WrapMode wrapMode
        {
            get { return m_wrapMode; }
            set { m_wrapMode = value; foreach (AnimationState s in m_states) s.wrapMode = value; }
        }
        public new bool enabled
        {
            get { return base.enabled; }
            set { foreach (AnimationState s in m_states) s.Settle(); base.enabled = value; }
        }

        internal override void ResetForCopy()
        {
            base.ResetForCopy();
            List<AnimationState> states = m_states;
            m_states = new List<AnimationState>();
            foreach (AnimationState s in states) m_states.Add(s.CopyFor(this));
        }

        /// <summary>
        /// Asking for a name that has no state makes a state here, with a one-second clip of that
        /// name, where Unity gives null.
        /// </summary>
        public AnimationState this[string name] { get { return State(name, true); } }
        AnimationState State(string name, bool create)
        {
            foreach (AnimationState s in m_states) if (s.name == name) return s;
            if (!create || name == null) return null;
            AnimationClip c = m_clip != null && m_clip.name == name ? m_clip : new AnimationClip(name);
            AnimationState made = new AnimationState(this, name, c);
            m_states.Add(made);
            return made;
        }
        public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states).GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState old = State(newName, false);
            if (old != null) m_states.Remove(old);
            m_states.Add(new AnimationState(this, newName, clip));
        }
        public AnimationClip GetClip(string name)
        {
            AnimationState s = State(name, gameObject != null && gameObject.m_placeholder);
            return s == null ? null : s.clip;
        }

        public bool isPlaying { get { foreach (AnimationState s in m_states) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s = State(name, false); return s != null && s.enabled; }

        public bool Play() { return clip != null && Play(clip.name); }
        /// <summary>
        /// A name with no state gets a new state here and the call returns true; Unity returns
        /// false and plays nothing.
        /// </summary>
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState state = State(animation, true);
            if (state == null) return false;
            foreach (AnimationState s in m_states)
                if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) s.Halt();
            state.Start();
            if (state.clip != null && state.clip.m_events.Count > 0) WatchEvents(state);
            return true;
        }
        /// <summary>
        /// The fade length is ignored: the state starts at once at full weight, where Unity blends
        /// it in over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); }
        public void Stop() { foreach (AnimationState s in m_states) s.Halt(); }
        public void Stop(string name) { AnimationState s = State(name, false); if (s != null) s.Halt(); }
        /// <summary>
        /// The body is empty here, where Unity applies the current state of the animation to the
        /// object's transforms.
        /// </summary>
        public void Sample() { }

        // The events of a playing clip are sent as the frames pass, on a routine of a script of this object.
        void WatchEvents(AnimationState state)
        {
            foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
                if (mb.enabled && mb.gameObject.activeInHierarchy) { mb.StartCoroutine(Watch(state, state.m_session)); return; }
        }
        IEnumerator Watch(AnimationState state, int session)
        {
            while (this && state.m_session == session)
            {
                yield return null;
                state.Settle();
            }
        }
    }

    /// <summary>
    /// Empty in this stub; Unity's Animator has members for parameters, states and playback.
    /// </summary>
    public class Animator : Behaviour { }
}
