/// <summary>HP가 0 이하가 되어 사망 상태가 된 경우 보내는 메시지.</summary>
public class MessageDead : Message
{
    /// <summary>
    /// Source is the killer, Target is the unit that died; IsFleeDead marks a death caused by a
    /// wave fleeing.
    /// </summary>
    public LogicComponent Source;

    public LogicComponent Target;

    public ImpactType ImpactType;

    public bool IsFleeDead;

    public MessageDead(LogicComponent source, LogicComponent target, ImpactType impactType, bool isFleeDead)
    {
        this.Source = source;
        this.Target = target;
        this.ImpactType = impactType;
        this.IsFleeDead = isFleeDead;
    }
}
