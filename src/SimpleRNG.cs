/// <summary>
/// Process-wide pseudo-random source: each call advances two static state words by
/// multiply-and-shift steps and combines them. The int range excludes max, and equal bounds divide
/// by zero.
/// </summary>
public class SimpleRNG
{
	static uint m_w = 521288629;
	static uint m_z = 362436069;
	public static int RandomRange(int min, int max)
	{
		return min + (int)((long)GetUint() % (max - min));
	}
	public static float RandomRange(float min, float max)
	{
		double d = GetUniform();
		return (float)(min + (max - min) * d);
		
	}

	static double GetUniform()
	{
		uint val = GetUint();
		return (val + 1.0) * 2.328306435454494e-10; 
	}
	/* generate a random number */
	static uint GetUint()
	{
		m_z = 36969u * (m_z & 65535) + (m_z >> 16);
		m_w = 18000u * (m_w & 65535) + (m_w >> 16);
		return ((m_z << 16) + m_w);  /* 32-bit result */
	}

	}
