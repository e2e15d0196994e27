// Stand-in for UnityEngine.KeyCode (keys; Escape is the Android back key).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}
}
