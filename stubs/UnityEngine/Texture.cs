// Stand-in for UnityEngine.Texture and Texture2D (image placeholders; no pixels).
namespace UnityEngine
{
	public class Texture : Object
	{
		// Missing art is a blank placeholder; a non-zero size keeps quad sizing from dividing by zero.
		public int width
		{
			get { return 64; }
		}

		public int height
		{
			get { return 64; }
		}
	}

	public sealed class Texture2D : Texture
	{
	}
}
