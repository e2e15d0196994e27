// Stand-in for UnityEngine.Time: the clock of the frame loop (scaled game time and unscaled real time).
namespace UnityEngine
{
	public static class Time
	{
		internal static float m_DeltaTime;
		internal static float m_Time;
		internal static float m_RealTime;
		internal static float m_TimeScale = 1f;
		internal static int m_FrameCount;

		public static float deltaTime
		{
			get { return m_DeltaTime; }
		}

		public static float time
		{
			get { return m_Time; }
		}

		public static float timeScale
		{
			get { return m_TimeScale; }
			set { m_TimeScale = value; }
		}

		public static float realtimeSinceStartup
		{
			get { return m_RealTime; }
		}

		// Unity's default physics step.
		public static float fixedDeltaTime
		{
			get { return 0.02f; }
		}
	}
}
