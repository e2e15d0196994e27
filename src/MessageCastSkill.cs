/// <summary>스킬 발동 메시지 입니다.</summary>
/// <remarks>상대방을 클릭하여 공격할 경우 추가 정보(isCritical)를 UI에 보내야 하기 때문에 추가하였습니다.</remarks>
public class MessageCastSkill : Message
{
    /// <summary>
    /// Carries the crit flag so the UI can react to click attacks.
    /// </summary>
    public Skill Skill;
    public bool IsCritical;

    public MessageCastSkill(Skill skill, bool isCritical)
    {
        Skill = skill;
        IsCritical = isCritical;
    }
}
