// Stand-in for UnityEngine.Random (seeded pseudo-random numbers; float Range includes max, int Range excludes it).
namespace UnityEngine
{
	public static class Random
	{
		// A fixed start seed keeps runs repeatable until the game sets its own.
		static System.Random m_Random = new System.Random(0);

		public static int seed
		{
			set { m_Random = new System.Random(value); }
		}

		// A value in [0, 1], both ends included.
		static float Value()
		{
			return (float)(m_Random.Next() / (double)(int.MaxValue - 1));
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * Value();
		}

		public static int Range(int min, int max)
		{
			if (max > min)
			{
				return min + m_Random.Next(max - min);
			}
			if (max < min)
			{
				return min - m_Random.Next(min - max);
			}
			return min;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float radius = Mathf.Sqrt(Value());
				float angle = Value() * 2f * Mathf.PI;
				return new Vector2(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle));
			}
		}
	}
}
