/// <summary>
/// Runs a hit-and-run enemy. In Idle with no order, it casts the pinch skill on the target. When
/// the cast ends, it picks a retreat point and enters Evade, which moves there and returns to Idle
/// once within 10 units.
/// </summary>
public class AI_Mosquito : AI_EnemyBase
{
    private const int SKILL_INDEX_PINCH = 0;

    public AI_Mosquito(LogicComponent lc) : base(lc)
    {
        m_OnUpdateStateDelegates[(int)State.Idle] = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)State.Evade] = OnUpdateState_Evade;

        SetState(State.Idle);
    }

    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
        {
            return false;
        }

        return true;
    }

    public override void OnBeginCast()
    {

    }

    public override void OnEndCast()
    {
        SetState(State.Evade);
        // The state is set before the point is chosen, so a missing target makes SetTarget switch
        // it back to Idle.
        SetTarget();
    }

    private void OnUpdateState_Idle()
    {
        if (m_TargetLogic == null)
        {
            return;
        }

        if (m_Logic.Order.Type == OrderType.None)
        {
            m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_PINCH, new Target(m_TargetLogic)));
        }
    }

    private void OnUpdateState_Evade()
    {
        float sqrDistance = LogicalVector2.CalcSqrDistance(m_Logic.Position, m_TargetPosition);

        // 100 is 10 units squared.
        if (sqrDistance < 100.0f)
        {
            SetState(State.Idle);
            return;
        }

        m_Logic.IssueOrder(new Order(OrderType.Move, new Target(m_TargetPosition)));
    }

    private void SetTarget()
    {
        if (m_TargetLogic == null)
        {
            SetState(State.Idle);
            return;
        }


        // The point lies away from the target, with the y part scaled by a random -1 to 1 and the
        // length set to 300 to 350. For example, unit (100, 50), target (0, 0), scale 0.5 and
        // length 320 give about (310, 78) before clipping.
        float distance = UnityEngine.Random.Range(300, 350);
        LogicalVector2 normal = m_Logic.Position - m_TargetLogic.Position;
        normal.y *= UnityEngine.Random.Range(-1.0f, 1.0f);
        normal.Normalize();
        normal *= distance;

        m_TargetPosition = GlobalVariables.ClippingPosition(m_Logic, m_TargetLogic.Position + normal);
    }

    private enum State
    {
        Idle,
        Evade,
        Count
    }
}
