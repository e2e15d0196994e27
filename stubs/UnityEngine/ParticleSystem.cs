// Stand-in for UnityEngine.ParticleSystem (particle effect holder; nothing is emitted).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public void Play()
		{
		}

		public void Clear()
		{
		}
	}
}
