/// <summary>
/// Sent when a chase or knockback move ends, tagged by type.
/// </summary>
public class MessageChaseFinished : Message
{
	public ObjectMoveType ChaseType;
	
	public MessageChaseFinished( ObjectMoveType chaseType )
	{
		ChaseType = chaseType;
	}
}
