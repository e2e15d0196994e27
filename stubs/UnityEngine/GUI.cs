// Stand-in for the immediate-mode GUI: GUI, GUISkin, GUIStyle, GUIStyleState and Gizmos (nothing is drawn;
// a button is pressed by the start's gui command).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static GUISkin m_Skin = new GUISkin();

		public static GUISkin skin
		{
			get { return m_Skin; }
		}

		// The start's gui command: the text of the button pressed in the next frame; and the buttons
		// and labels drawn in the last one, for its screen command.
		internal static string m_Press;
		internal static List<string> m_Drawn = new List<string>();

		// A text with a running count ("Remove Enemy : 3") is pressed by the part before the colon.
		public static bool Button(Rect position, string text)
		{
			m_Drawn.Add("button \"" + text + "\"");
			if (m_Press == null || (text != m_Press && text.Split(':')[0].Trim() != m_Press))
			{
				return false;
			}
			m_Press = null;
			return true;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Button(position, text);
		}

		public static void Label(Rect position, string text)
		{
			m_Drawn.Add("label \"" + text + "\"");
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
