// Stand-in for the immediate-mode GUI: GUI, GUISkin, GUIStyle, GUIStyleState and Gizmos (nothing is drawn; buttons are never pressed).
namespace UnityEngine
{
	public static class GUI
	{
		static GUISkin m_Skin = new GUISkin();

		public static GUISkin skin
		{
			get { return m_Skin; }
		}

		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return false;
		}

		public static void Label(Rect position, string text)
		{
		}

		public static string TextArea(Rect position, string text)
		{
			return text;
		}
	}

	public sealed class GUISkin : Object
	{
		GUIStyle m_Box = new GUIStyle();

		public GUIStyle box
		{
			get { return m_Box; }
		}
	}

	public sealed class GUIStyle
	{
		GUIStyleState m_Normal = new GUIStyleState();

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			m_Normal.textColor = other.m_Normal.textColor;
			font = other.font;
			alignment = other.alignment;
		}

		public GUIStyleState normal
		{
			get { return m_Normal; }
		}

		public Font font { get; set; }

		public TextAnchor alignment { get; set; }
	}

	public sealed class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
