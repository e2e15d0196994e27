// Stand-in for UnityEngine.Input (touches, mouse and keys of the current frame, fed by the start).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static List<Touch> m_Touches = new List<Touch>();
		static Vector3 m_MousePosition = Vector3.zero;
		static bool m_MouseDown;
		static bool m_MouseUp;
		static List<KeyCode> m_KeysDown = new List<KeyCode>();

		public static bool multiTouchEnabled { get; set; }

		public static Vector3 mousePosition
		{
			get { return m_MousePosition; }
		}

		public static int touchCount
		{
			get { return m_Touches.Count; }
		}

		public static Touch[] touches
		{
			get { return m_Touches.ToArray(); }
		}

		public static Touch GetTouch(int index)
		{
			return m_Touches[index];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && m_MouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && m_MouseUp;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return m_KeysDown.Contains(key);
		}

		// A finger on the screen this frame; as on a device it also moves the mouse, and Began and
		// Ended press and release mouse button 0.
		public static void FeedTouch(TouchPhase phase, Vector2 position)
		{
			m_Touches.Add(new Touch(phase, position));
			m_MousePosition = new Vector3(position.x, position.y, 0f);
			if (phase == TouchPhase.Began)
			{
				m_MouseDown = true;
			}
			else if (phase == TouchPhase.Ended)
			{
				m_MouseUp = true;
			}
		}

		public static void FeedKey(KeyCode key)
		{
			m_KeysDown.Add(key);
		}

		// Called by the player loop at the end of each frame: this frame's touches and presses are over.
		public static void EndFrame()
		{
			m_Touches.Clear();
			m_MouseDown = false;
			m_MouseUp = false;
			m_KeysDown.Clear();
		}
	}
}
