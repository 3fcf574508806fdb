// Stand-in for Unity's ParticleSystem (no particles are made; the emission rate, play state and simulated time are kept).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool playing, paused;
        float time;
        public float emissionRate { get; set; } = 10f;
        public void Play(bool withChildren = true) { playing = true; paused = false; }
        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; playing = false; paused = true; }
    }
}
