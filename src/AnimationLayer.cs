/// <summary>
/// Animation layers above the base layer (0) of Idle and Move; a higher layer wins.
/// </summary>
public enum AnimationLayer
{
	Priority_01 = 1,
	Priority_02,
	Priority_03,
}
