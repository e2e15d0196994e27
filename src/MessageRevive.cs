/// <summary>
/// Flags whether a revive also resets skill cooldowns; off by default.
/// </summary>
public class MessageRevive : Message
{
    public bool m_IsSkillUsable;

    public MessageRevive(bool isSkillUsable = false)
    {
        m_IsSkillUsable = isSkillUsable;
    }
}
