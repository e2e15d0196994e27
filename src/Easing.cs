using UnityEngine;

/// <summary>
/// Ease-out curves: ratio 0 gives 0 and ratio 1 gives 1, fast at the start and slow at the end.
/// </summary>
public static class Easing
{
	/// <summary>
	/// Step jumps from 0 to 1 at half way. Sine is sin(ratio * PI / 2); the power curves are
	/// 1 - (1 - ratio)^n with n from 2 (Quadratic) to 5 (Quintic). Example: Quadratic at 0.5 gives
	/// 0.75.
	/// </summary>
	public static float EaseOut(float ratio, EasingType type)
	{
		switch (type)
		{
		case EasingType.Step:		return (ratio < 0.5f) ? 0f : 1f;
		case EasingType.Linear:		return ratio;
		case EasingType.Sine:		return Mathf.Sin(ratio * Mathf.PI * 0.5f);
		case EasingType.Quadratic:	return 1f - Mathf.Pow(1f - ratio, 2f);
		case EasingType.Cubic:		return 1f - Mathf.Pow(1f - ratio, 3f);
		case EasingType.Quartic:	return 1f - Mathf.Pow(1f - ratio, 4f);
		case EasingType.Quintic:	return 1f - Mathf.Pow(1f - ratio, 5f);
		}

		return ratio;
	}
}
