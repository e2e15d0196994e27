// Stand-in for UnityEngine.AnimationCurve and Keyframe (Hermite curve over keyframes; keys come from serialized data).
namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;
	}

	public sealed class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = keys;
		}

		public WrapMode preWrapMode { get; set; }

		public WrapMode postWrapMode { get; set; }

		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0)
			{
				return 0f;
			}
			Keyframe first = m_Keys[0];
			Keyframe last = m_Keys[m_Keys.Length - 1];
			float span = last.time - first.time;
			if (time < first.time)
			{
				// Only Loop wraps in this stub; every other mode, PingPong included, holds the end
				// key's time, where Unity mirrors PingPong.
				time = preWrapMode == WrapMode.Loop && span > 0f ? last.time - Repeat(first.time - time, span) : first.time;
			}
			else if (time > last.time)
			{
				time = postWrapMode == WrapMode.Loop && span > 0f ? first.time + Repeat(time - first.time, span) : last.time;
			}
			for (int i = 0; i < m_Keys.Length - 1; i++)
			{
				Keyframe k0 = m_Keys[i];
				Keyframe k1 = m_Keys[i + 1];
				if (time <= k1.time)
				{
					float dt = k1.time - k0.time;
					if (dt <= 0f)
					{
						return k1.value;
					}
					float t = (time - k0.time) / dt;
					float t2 = t * t;
					float t3 = t2 * t;
					return (2f * t3 - 3f * t2 + 1f) * k0.value
						+ (t3 - 2f * t2 + t) * k0.outTangent * dt
						+ (-2f * t3 + 3f * t2) * k1.value
						+ (t3 - t2) * k1.inTangent * dt;
				}
			}
			return last.value;
		}

		static float Repeat(float t, float length)
		{
			return t - Mathf.Floor(t / length) * length;
		}
	}
}
