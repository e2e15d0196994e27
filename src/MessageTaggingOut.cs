/// <summary>
/// 태그아웃 명령
/// </summary>
public class MessageTaggingOut : Message
{
    /// <summary>
    /// Carries no data; the message type alone asks for a tag out.
    /// </summary>
    public MessageTaggingOut()
    {
    }
}
