/// <summary>
/// SpecificUpdate reports false without a targetable target, and the end of any cast kills the unit
/// itself.
/// </summary>
public class AI_UseAndDie : AI_EnemyBase
{
    public AI_UseAndDie(LogicComponent lc) : base(lc) {}
    
    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || !m_TargetLogic.IsTargetable)
            return false;
        
        return true;
    }
    
    public override void OnBeginCast() {}

    public override void OnEndCast()
    {
        m_Logic.Kill(null, ImpactType.None);
    }
}
