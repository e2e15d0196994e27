/// <summary>
/// Message carrying the buff that was just removed.
/// </summary>
public class MessageRemoveBuff : Message
{
	public Buff RemovedBuff;
	
	public MessageRemoveBuff( Buff buff )
	{
		RemovedBuff = buff;
	}
}
