/*
 * Runs a boss that rolls among bite, dash and summon based on distance to the target, and follows
 * each rolled dash with two instant dashes. After every cast it either waits briefly or drifts in
 * small random steps before rolling again. Idle spends queued instant dashes before rolling, and
 * Chasing moves until the boss is within m_ChasingDistance. OnEndCast always enters Roaming, whose
 * timers lead back to Idle. m_IsDash and m_IsDashMadnessCount together keep the knockback guard up
 * across the whole dash chain.
 */
using UnityEngine;

public class AI_Nyancat : AI_BossBase
{
    #region Skill index definition
    const int SKILL_INDEX_BITE = 0;
    const int SKILL_INDEX_DASH = 1;
    const int SKILL_INDEX_SUMMON = 2;
    const int SKILL_INDEX_DASH_INSTANT = 3;
    #endregion

    #region SubState definition
    enum State
    {
        Idle,
        Roaming,
        Chasing,
        Count
    }
    #endregion

    #region Distance definition
    /// <summary>
    /// Distance bands are compared squared: 200 and 240 become 40000 and 57600.
    /// </summary>
    const int DISTANCE_NEAR = 200;
    const int SQRDISTANCE_NEAR = DISTANCE_NEAR * DISTANCE_NEAR;
    const int DISTANCE_FAR = 240;
    const int SQRDISTANCE_FAR = DISTANCE_FAR * DISTANCE_FAR;
    #endregion

    #region var
    GameTimer m_RoamingTimer;
    GameTimer m_WaitingTimer;
    bool m_IsDash;
    /// <summary>
    /// Instant dashes still owed after a dash. It is set to 2 when a dash is rolled and lowered
    /// each time Idle issues one.
    /// </summary>
    int m_IsDashMadnessCount;
    float m_ChasingDistance = 195;
    #endregion

    public AI_Nyancat(LogicComponent lc)
        : base(lc)
    {
        m_OnUpdateStateDelegates[(int)State.Idle] = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)State.Roaming] = OnUpdateState_Roaming;
        m_OnUpdateStateDelegates[(int)State.Chasing] = OnUpdateState_Chasing;
        m_OnEnterStateDelegates[(int)State.Roaming] = OnEnterState_Roaming;
        SetState((int)State.Idle);
    }

    public override void OnBeginCast()
    {
        ++m_Logic.InterruptAvoidCount;
        // Only the rolled dash raises the knockback guard; the instant dash uses another index.
        if (m_Logic.Order.Index == SKILL_INDEX_DASH)
        {
            m_IsDash = true;
            ++m_Logic.KnockbackAvoidCount;
        }
    }

    public override void OnEndCast()
    {
        --m_Logic.InterruptAvoidCount;
        // Trace: a dash is rolled, the count is 2 and the guard is raised, and the dash's end
        // keeps the guard. Idle then issues an instant dash and the count drops to 1, then to 0 on
        // the second. Only that last cast's end finds the count at 0 and lowers the guard once.
        if (m_IsDash && m_IsDashMadnessCount == 0)
        {
            m_IsDash = false;
            --m_Logic.KnockbackAvoidCount;
        }

        SetState((int)State.Roaming);
    }

    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
            return false;

        return true;
    }

    void OnUpdateState_Idle()
    {
        if (m_Logic.Order.Type == OrderType.None)
        {
            if (m_IsDashMadnessCount > 0)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_DASH_INSTANT, new Target(m_TargetLogic)));
                --m_IsDashMadnessCount;
                return;
            }

            float firstProb = 0f;
            float secondProb = 0f;
            float thirdProb = 0f;
            float distance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);
            // Near odds: bite 50, dash 30 and summon 20 percent, using <= comparisons.
            if (distance < SQRDISTANCE_NEAR)
            {
                firstProb = 0.5f;
                secondProb = 0.8f;
                thirdProb = 1f;
            }
            else if (distance < SQRDISTANCE_FAR)
            {
                // Middle band odds: dash 60 and summon 30 percent, and the last 10 percent chase
                // until within 195 units.
                firstProb = 0f;
                secondProb = 0.6f;
                thirdProb = 0.9f;
                m_ChasingDistance = 195;
            }
            else
            {
                // Beyond 240 units the thresholds stay 0, so unless the roll is exactly 0 the boss
                // chases until within 235 units.
                m_ChasingDistance = 235;
            }

            float prob = UnityEngine.Random.Range(0f, 1f);
            if (prob <= firstProb)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_BITE, new Target(m_TargetLogic)));
            }
            else if (prob <= secondProb)
            {
                m_IsDashMadnessCount = 2;
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_DASH, new Target(m_TargetLogic)));
            }
            else if (prob <= thirdProb)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_SUMMON, new Target(m_TargetLogic)));
            }
            else
            {
                SetState((int)State.Chasing);
            }
        }

    }

    void OnUpdateState_Chasing()
    {
        float sharedValue = m_ChasingDistance * m_ChasingDistance;
        if (LogicalVector2.CalcSqrDistance(m_Logic.Position, m_TargetLogic.Position) < sharedValue)
        {
            m_Logic.IssueOrder(Order.None);
            SetState((int)State.Idle);
        }
        else
        {
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(m_TargetLogic)));
        }
    }

    //ai가 스킬사용중 밀리는 경우에 대해서 체크하지 않는다. 
    void OnUpdateState_Roaming()
    {
        // A null roaming timer means the boss entered Roaming close to or far from the target, so
        // it only waits on m_WaitingTimer before Idle.
        if (m_RoamingTimer != null)
        {
            if (m_RoamingTimer.Update(GameConstants.FixedTimeStep) || m_RoamingTimer.Enabled == false)
            {
                SetState((int)State.Idle);
                return;
            }
        }
        else
        {
            if (m_WaitingTimer.Update(GameConstants.FixedTimeStep) || m_WaitingTimer.Enabled == false)
            {
                SetState((int)State.Idle);
                return;
            }
        }

        //Wait while a few second.
        if (m_WaitingTimer.Update(GameConstants.FixedTimeStep) == false && m_WaitingTimer.Enabled)
            return;

        //if targetPosition is arrived, start wait
        if (m_TargetPosition.IsInvalid() == false)
        {
            // m_TargetPosition is the last random step's destination. Within 10 units (100
            // squared) the boss pauses 0.2 to 0.4 seconds and clears it, so the next step is
            // chosen after the pause.
            float distanceSqr = LogicalVector2.CalcSqrDistance(m_TargetPosition, m_Logic.Position);
            if(distanceSqr < 100)
            {
                m_WaitingTimer = new GameTimer(UnityEngine.Random.Range(0.2f, 0.4f));
                m_TargetPosition = LogicalVector2.InvalidValue;
                return;
            }
 
        }

        if (m_Logic.Order.Type == OrderType.None)
        {
            LogicalVector2 moveDir = LogicalVector2.InvalidValue;
            // The step is a random direction of length 30 to 50 with each axis jittered by 0.8 to
            // 1.2, clipped by GlobalVariables.ClippingPosition before the move.
            moveDir = new LogicalVector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
            moveDir.Normalize();
            moveDir *= UnityEngine.Random.Range(30f, 50f);
            LogicalVector2 disturbance = new LogicalVector2(moveDir.x * UnityEngine.Random.Range(0.8f, 1.2f), moveDir.y * UnityEngine.Random.Range(0.8f, 1.2f));
            
            m_TargetPosition = GlobalVariables.ClippingPosition(m_Logic, m_Logic.Position + disturbance);
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(m_TargetPosition)));
        }
    }

    void OnEnterState_Roaming()
    {
        // With instant dashes still owed, Idle is requested so the chained dashes come next.
        if (m_IsDashMadnessCount > 0)
            SetState((int)State.Idle);

        float distance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);
        // Inside 200 or beyond 240 units there is only a 0.2 to 0.5 second wait. In the band
        // between, the boss roams for 1 to 2 seconds with pauses of 0.2 to 0.4 seconds.
        if (distance < SQRDISTANCE_NEAR || distance > SQRDISTANCE_FAR)
        {
            m_RoamingTimer = null;
            m_WaitingTimer = new GameTimer(UnityEngine.Random.Range(0.2f, 0.5f));
        }
        else
        {
            m_RoamingTimer = new GameTimer(UnityEngine.Random.Range(1f, 2f));
            m_WaitingTimer = new GameTimer(UnityEngine.Random.Range(0.2f, 0.4f));
        }
    }
}
