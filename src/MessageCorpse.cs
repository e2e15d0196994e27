/// <summary>
/// Sent on corpse entry for reservable units, carrying their logic.
/// </summary>
public class MessageCorpse : Message
{
	public	LogicComponent	Logic;
	
	public MessageCorpse( LogicComponent logic )
	{
		Logic = logic;
	}
}
