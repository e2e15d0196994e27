// Stand-in for UnityEngine.TextMesh, Font, TextAlignment and TextAnchor (3D text holders).
namespace UnityEngine
{
	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2,
	}

	/// <summary>
	/// Only MiddleCenter of Unity's nine anchors is declared, with Unity's value.
	/// </summary>
	public enum TextAnchor
	{
		MiddleCenter = 4,
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; }

		public Color color { get; set; }

		public int fontSize { get; set; }

		public float characterSize { get; set; }

		public float lineSpacing { get; set; }

		public TextAnchor anchor { get; set; }
	}

	public sealed class Font : Object
	{
	}
}
