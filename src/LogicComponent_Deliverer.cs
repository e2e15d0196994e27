/// <summary>
/// Logic for objects that deal damage for a creator. DuplicateCreatorStats stores the creator's
/// damage at multiplier 1 and its critical flag, and CalcDamage scales that stored number; for
/// example, 40 times 1.5 gives 60.
/// </summary>
public class LogicComponent_Deliverer : LogicComponent
{
    protected float m_CreatorStrength;

    public float CreatorStrength { get { return m_CreatorStrength; } set { m_CreatorStrength = value; } }

    public void DuplicateCreatorStats(LogicComponent creator)
    {
        m_CreatorStrength = creator.CalcDamage(1);
        m_IsOnCritical = creator.IsOnCritical;
    }

    public override float CalcDamage(float SkillMultiplier)
    {
        return m_CreatorStrength * SkillMultiplier;
    }

    public override float CalcMoveSpeed()
    {
        return Formula.CalcMoveSpeed(m_Data, m_GrowthLevel, m_StatMultiplier[(int)StatType.Speed]);
    }
}
