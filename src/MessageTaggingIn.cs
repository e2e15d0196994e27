/// <summary>
/// 태그인 명령
/// </summary>
public class MessageTaggingIn : Message
{
    public LogicalVector2 Position;

    /// <summary>
    /// The position is where the tagged unit enters, in logical coordinates.
    /// </summary>
    public MessageTaggingIn(LogicalVector2 position)
    {
        Position = position;
    }
}
