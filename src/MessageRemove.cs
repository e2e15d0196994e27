/// <summary>
/// 유닛 삭제
/// </summary>
public class MessageRemove : Message
{
    /// <summary>
    /// Carries no data; the message type alone asks for the unit to be removed.
    /// </summary>
    public MessageRemove()
    {
    }	
}
