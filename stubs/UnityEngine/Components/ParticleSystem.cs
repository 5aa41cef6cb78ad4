// Stand-in for UnityEngine.ParticleSystem: Play and Stop only; no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }
}
