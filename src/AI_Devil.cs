/*
 * Controls a thrower that closes in horizontally, throws, shifts up or down, then throws again,
 * and flees after its third throw. SpecificUpdate records only the x gap to the target each tick.
 * Idle and PositionChase switch to Fire once that gap is 160 or less, choosing a vertical margin
 * first. OnEndCast turns that margin into a new spot, and VerticalShiftChase walks there and fires
 * again once it is within 15 units.
 */
using UnityEngine;

public class AI_Devil : AI_EnemyBase
{
    public enum Status
    {
        Idle,
        PositionChase,
        Fire,
        VerticalShiftChase,
        Count
    }

    private const int SKILL_THROW = 0;
    private const float DISTANCE_THROW = 160.0f;

    /// <summary>
    /// Horizontal gap only, refreshed in SpecificUpdate, so vertical offset never affects the throw
    /// range.
    /// </summary>
    private float m_Distance;
    private int m_FireCount = 3;
    private float m_MarginY;

    public AI_Devil(LogicComponent lc) : base(lc)
    {
        m_OnUpdateStateDelegates[(int)Status.Idle] = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)Status.PositionChase] = OnUpdateState_PositionChase;
        m_OnUpdateStateDelegates[(int)Status.Fire] = OnUpdateState_Fire;
        m_OnUpdateStateDelegates[(int)Status.VerticalShiftChase] = OnUpdateState_VerticalShiftChase;

        SetState(Status.Idle);
    }

    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
        {
            return false;
        }

        m_Distance = Mathf.Abs(m_TargetLogic.Position.x - m_Logic.Position.x);

        return true;
    }

    public override void OnBeginCast()
    {
    }

    public override void OnEndCast()
    {

        // Both parts start as m_MarginY. The roll then mirrors x (above 0.66), zeroes x (above
        // 0.33) or keeps it, giving one of two diagonal shifts or a purely vertical one.
        LogicalVector2 margin = new LogicalVector2(m_MarginY, m_MarginY);

        float rand = UnityEngine.Random.Range(0.0f, 1.0f);

        if (rand > 0.66f)
        {
            margin.x *= -1.0f;
        }

        else if(rand > 0.33f)
        {
            margin.x *= 0.0f;
        }

        margin += m_Logic.Position;

        m_TargetPosition = GlobalVariables.ClippingPosition(m_Logic, margin);

        // With the starting value 3, successive casts leave 2, then 1, then 0, and the last of
        // these sets IsFleeing instead of shifting.
        if((--m_FireCount) <= 0)
        {
            IsFleeing = true;
        }

        else
        {
            SetState(Status.VerticalShiftChase);
        }
    }

    #region UpdateState

    private void OnUpdateState_Idle()
    {
        if (m_Distance <= DISTANCE_THROW)
        {
            SetMarginY();
            SetState(Status.Fire);
            return;
        }
        SetState(Status.PositionChase);
    }

    private void OnUpdateState_PositionChase()
    {
        if (m_Distance <= DISTANCE_THROW)
        {
            SetMarginY();
            SetState(Status.Fire);
            return;
        }

        if (m_Logic.Order.Type == OrderType.None)
        {
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(m_TargetLogic)));
        }
    }

    private void OnUpdateState_Fire()
    {
        if (m_Logic.Order.Type != OrderType.Skill)
        {
            m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_THROW, new Target(m_TargetLogic)));
        }
    }

    private void OnUpdateState_VerticalShiftChase()
    {
        float sqrDistance = LogicalVector2.CalcSqrDistance(m_Logic.Position, m_TargetPosition);

        if (sqrDistance < 15.0f * 15.0f)
        {
            SetState(Status.Fire);
            return;
        }

        if (m_Logic.Order.Type == OrderType.None)
        {
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(m_TargetPosition)));
        }
    }
    #endregion

    #region Utility
    private void SetMarginY()
    {
        // The centre is the midpoint of the y and w stage limits, and the margin's sign points
        // toward it. For example, limits 0 and 400 give centre 200, so a unit at y 250 gets a
        // margin between -60 and -90.
        float center = (GlobalVariables.StageLimit.y + GlobalVariables.StageLimit.w) / 2.0f;
        float margin = UnityEngine.Random.Range(60.0f, 90.0f);
        if (m_Logic.Position.y > center)
        {
            m_MarginY = -margin;
        }
        else
        {
            m_MarginY = margin;

        }
    }
    #endregion

}
