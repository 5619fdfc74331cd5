// Stand-in for Unity 5's UnityEngine.ParticleSystem: the start size setting; nothing is emitted here.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float startSize { get; set; } = 1f;
    }
}
