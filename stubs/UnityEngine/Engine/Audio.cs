// Stand-in for Unity's AudioSource and AudioClip, written from the game's callers: silent; a playing source reports isPlaying for its clip's length (a placeholder clip lasts 1 s) or for ever when it loops.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip() { length = 1f; }
        public float length { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip m_clip;
        bool m_playing;
        float m_start, m_pausedAt = -1f;

        public AudioClip clip { get { return m_clip; } set { if (value != m_clip) Stop(); m_clip = value; } }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;

        internal override void ResetForCopy() { base.ResetForCopy(); Stop(); }

        public bool isPlaying
        {
            get { return m_playing && m_pausedAt < 0f && m_clip != null && (loop || Time.time - m_start < m_clip.length); }
        }
        public void Play()
        {
            if (m_clip == null) return;
            m_start = m_pausedAt >= 0f ? Time.time - m_pausedAt : Time.time;
            m_pausedAt = -1f;
            m_playing = true;
        }
        public void Pause() { if (isPlaying) m_pausedAt = Time.time - m_start; }
        public void Stop() { m_playing = false; m_pausedAt = -1f; }
    }
}
