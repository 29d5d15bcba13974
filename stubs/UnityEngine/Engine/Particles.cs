// Stand-in for Unity's ParticleSystem and legacy ParticleEmitter, written from the game's callers: they keep whether they play and show nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear(bool withChildren) { }
    }

    public sealed class ParticleEmitter : Component
    {
        public void ClearParticles() { }
    }
}
