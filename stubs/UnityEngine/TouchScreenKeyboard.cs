// Stand-in for UnityEngine.TouchScreenKeyboard (the on-screen keyboard; never opened by the code).
namespace UnityEngine
{
	public sealed class TouchScreenKeyboard
	{
		public bool done { get; }

		public string text { get; }
	}
}
