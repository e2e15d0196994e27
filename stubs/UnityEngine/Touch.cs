// Stand-in for UnityEngine.Touch and TouchPhase (one finger on the screen).
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Ended = 3,
	}

	public struct Touch
	{
		TouchPhase m_Phase;
		Vector2 m_Position;

		internal Touch(TouchPhase phase, Vector2 position)
		{
			m_Phase = phase;
			m_Position = position;
		}

		public TouchPhase phase
		{
			get { return m_Phase; }
		}

		public Vector2 position
		{
			get { return m_Position; }
		}
	}
}
