// Stand-in for UnityEngine.WrapMode (how curves and animations behave past their ends).
namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		ClampForever = 8,
	}
}
