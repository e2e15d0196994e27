/// <summary>
/// Whenever the unit has no order, casts skill 0 with an invalid target, first setting creator
/// strength to 10000 if it is still zero. The constructor's cast throws unless the component is a
/// LogicComponent_Deliverer.
/// </summary>
public class AI_Elephant : AI_Flee
{
    private LogicComponent_Deliverer m_DelivererLogic;

    public AI_Elephant(LogicComponent lc) : base(lc)
    {
        if (m_Logic.Skills.Count > 0)
        {
            m_Logic.Skills[0].ChainSkill = -1;
        }

        m_DelivererLogic = (LogicComponent_Deliverer)lc;
    }

    public override void SpecificUpdate()
    {
        if (m_Logic.Order.Type == OrderType.None)
        {
            if (m_DelivererLogic.CreatorStrength == 0.0f)
            {
                m_DelivererLogic.CreatorStrength = 10000.0f;
            }

            m_Logic.IssueOrder(new Order(OrderType.Skill, 0, new Target(LogicalVector2.InvalidValue)));
        }
    }
}
