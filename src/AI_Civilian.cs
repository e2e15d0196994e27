/// <summary>
/// Drives a civilian unit that only flees: while the player's target unit can be targeted, each
/// logic tick runs Idle, which waits for an empty order and then flees toward a point 100 units
/// inside the stage's x limit, keeping the unit's current y.
/// </summary>
public class AI_Civilian : AI
{
    public enum CivilianStatus
    {
        Idle,
        Count
    }
    private CivilianStatus m_Status;
    public AI_Civilian(LogicComponent lc) : base(lc)
    {
        // The Count check stops a unit with no skills from indexing an empty list when ChainSkill
        // is set to -1.
        if (m_Logic.Skills.Count > 0)
        {
            m_Logic.Skills[0].ChainSkill = -1;
        }

        m_UseSlot = false;
        m_IsFleeing = true;
        m_Status = CivilianStatus.Idle;
    }

    public CivilianStatus Status{get {return m_Status;}}

    public override void LogicUpdate()
    {
        if (m_ObjectManager.TargetPCUnit.IsTargetable == false)
        {
            return;
        }

        switch (m_Status)
        {
            case CivilianStatus.Idle:
                Idle();
                break;
        }
    }

    private void SetStatus(CivilianStatus status)
    {
        m_Status = status;
    }
    
    private void Idle()
    {
        if (m_Logic.Order.Type == OrderType.None)
        {
            LogicalVector2 destination = m_Logic.Position;
            destination.x = GlobalVariables.StageLimit.x - 100;
            
            m_Logic.IssueOrder( new Order(OrderType.Flee, new Target(destination)));
        }
    }
    public override void Clear()
    {
        m_Status = CivilianStatus.Idle;
    }
}
