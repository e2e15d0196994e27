// Stand-in for UnityEngine.AudioSource and AudioClip (sound holders; nothing is heard).
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		public bool playOnAwake { get; set; }

		public bool loop { get; set; }

		// Nothing is heard, so no sound is ever still playing.
		public bool isPlaying
		{
			get { return false; }
		}

		public void Play()
		{
		}

		public void Play(ulong delay)
		{
		}

		public void Stop()
		{
		}
	}

	public class AudioClip : Object
	{
	}
}
