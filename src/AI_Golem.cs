/// <summary>
/// Runs a melee boss that, whenever it has no order, picks an attack from its distance band and a
/// random roll, chases if the target is too far, and roams briefly after each cast. OnBeginCast and
/// OnEndCast bracket a cast with the interrupt avoid counter, and the end of a cast switches to
/// Roaming. Entering Roaming starts a 1.5 to 2.3 second timer. When that timer fires, the order is
/// cleared and Idle chooses again. Chasing stops inside m_ChasingDistance, which Idle sets for the
/// band the chase began in.
/// </summary>
public class AI_Golem : AI_BossBase
{
    private const float AREA1_DISTANCE = 90.0f;
    private const float AREA1_SQRDISTANCE = AREA1_DISTANCE * AREA1_DISTANCE;
    private const float AREA2_DISTANCE = 150.0f;
    private const float AREA2_SQRDISTANCE = AREA2_DISTANCE * AREA2_DISTANCE;
    private const int SKILL_INDEX_WINDMILL = 0;
    private const int SKILL_INDEX_SLAM = 1;
    private const int SKILL_INDEX_SWING = 2;

    private GameTimer m_RoamingTimer;
    private GameTimer m_ChasingTimer;
    /// <summary>
    /// Stop distance for Chasing, kept 5 under the band edge being aimed for: 85 to get inside 90,
    /// or 145 to get inside 150.
    /// </summary>
    private float m_ChasingDistance = 85.0f;

    public AI_Golem(LogicComponent lc) : base(lc)
    {
        m_OnUpdateStateDelegates[(int)State.Idle] = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)State.Roaming] = OnUpdateState_Roaming;
        m_OnUpdateStateDelegates[(int)State.Chasing] = OnUpdateState_Chasing;
        m_OnEnterStateDelegates[(int)State.Roaming] = OnEnterState_Roaming;
        SetState(State.Idle);
    }

    public override void OnBeginCast()
    {
        m_Logic.InterruptAvoidCount++;
    }

    public override void OnEndCast()
    {
        m_Logic.InterruptAvoidCount--;
        SetState(State.Roaming);
    }

    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
        {
            return false;
        }
        return true;
    }

    #region UpdateState
    private void OnUpdateState_Idle()
    {
        if (m_Logic.Order.Type == OrderType.None)
        {
            // The bands compare squared distances. Under 90 units the split is windmill 50%, slam
            // 25% and swing 25%. From 90 to 150 it is slam 40%, swing 30% and chase 30%. Beyond
            // 150 the boss always chases.
            float rand = UnityEngine.Random.Range(0.0f, 1.0f);
            float sqrDistance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);
                if (sqrDistance < AREA1_SQRDISTANCE)
                {
                    if (rand < 0.5f)
                    {
                        m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_WINDMILL, new Target(m_TargetLogic)));
                    }
                    else if (rand < 0.75f)
                    {
                        m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_SLAM, new Target(m_TargetLogic)));
                    }
                    else
                    {
                        m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_SWING, new Target(m_TargetLogic)));
                    }
                }
                else if (sqrDistance < AREA2_SQRDISTANCE)
                {
                    m_ChasingDistance = AREA1_DISTANCE - 5.0f;
                    if (rand < 0.4f)
                    {
                        m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_SLAM, new Target(m_TargetLogic)));
                    }
                    else if (rand < 0.7f)
                    {
                        m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_SWING, new Target(m_TargetLogic)));
                    }
                    else
                    {
                        SetState(State.Chasing);
                    }
                }
                else
                {
                    m_ChasingDistance = AREA2_DISTANCE - 5.0f;
                    SetState(State.Chasing);
                }
        }
    }

    private void OnUpdateState_Chasing()
    {
        // The threshold is squared so it can be compared with CalcSqrDistance directly. A move
        // order is reissued every tick until the boss is inside; then the order is cleared so Idle
        // sees None and rolls again.
        float dist = m_ChasingDistance * m_ChasingDistance;
        if (LogicalVector2.CalcSqrDistance(m_Logic.Position, m_TargetLogic.Position) < dist)
        {
            m_Logic.IssueOrder(Order.None);
            SetState(State.Idle);
        }

        else
        {
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(m_TargetLogic)));
        }
    }

    private void OnUpdateState_Roaming()
    {
        // Idle is also resumed if the timer is no longer running.
        if (m_RoamingTimer.Update(GameConstants.FixedTimeStep) || !m_RoamingTimer.Enabled)
        {
            m_Logic.IssueOrder(Order.None);
            SetState(State.Idle);
            return;
        }

    }

    private void OnEnterState_Roaming()
    {
        m_RoamingTimer = new GameTimer(UnityEngine.Random.Range(1.5f, 2.3f));
        m_RoamingTimer.Start();
    }
    #endregion

    private enum State
    {
        Idle,
        Roaming,
        Chasing,
        Count
    }
}
