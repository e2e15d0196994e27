/// <summary>
/// Message carrying the buff that was just added.
/// </summary>
public class MessageAddBuff : Message
{
	public Buff AddedBuff;
	
	public MessageAddBuff( Buff buff )
	{
		AddedBuff = buff;
	}
}
