/// <summary>
/// Describes an airborne launch: height, duration, starting progress and whether randomness is
/// allowed.
/// </summary>
public class MessageAirborne : Message
{
	public float Height;
	public float Duration;
	public float StartProgress;
	public bool AllowRandom;
	
	public MessageAirborne( float height, float duration, float startProgress = 0, bool allowRandom = true )
	{
		Height = height;
		Duration = duration;
		StartProgress = startProgress;
		AllowRandom = allowRandom;
	}
}
