/// <summary>
/// Runs a boss that, when it has no order, rolls among four skills. The cumulative thresholds
/// depend on the distance band and on how many baby scorpions are in the enemy list, and a roll
/// past every threshold chases. Each cast raises the interrupt avoid counter and ends in Roaming.
/// Outside the 200 to 240 band, Roaming only waits; inside it, the boss wanders in short random
/// hops for 1 to 2 seconds before Idle rolls again. Chasing walks toward the target until it is
/// inside m_ChasingDistance.
/// </summary>
public class AI_Scorpion : AI_BossBase
{
    private const int SKILL_INDEX_LAY = 0;
    private const int SKILL_INDEX_TAIL = 1;
    private const int SKILL_INDEX_TONG = 2;
    private const int SKILL_INDEX_POISON = 3;

    private const int DISTANCE_NEAR = 200;
    private const int SQRDISTANCE_NEAR = DISTANCE_NEAR * DISTANCE_NEAR;
    private const int DISTANCE_FAR = 240;
    private const int SQRDISTANCE_FAR = DISTANCE_FAR * DISTANCE_FAR;

    private GameTimer m_RoamingTimer;

    private GameTimer m_WaitingTimer;

    /// <summary>
    /// Chase stop distance, 5 below the band edge being chased toward: 195 when chasing from the
    /// middle band, 235 when chasing from beyond 240.
    /// </summary>
    private float m_ChasingDistance = DISTANCE_NEAR -5;
    public AI_Scorpion(LogicComponent lc) : base(lc)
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
        // Babies are counted on every tick, even while an order is running.
        int babyCount = 0;
        foreach (LogicComponent unit in m_ObjectManager.EnemyList)
        {
            if (unit.Data.ID == KeyChain.CYCLOID_Baby_Scorpion)
            {
                ++babyCount;
            }
        }

        if (m_Logic.Order.Type == OrderType.None)
        {
            //상태 별 Use 범위
            float laydownRange = 0.0f;
            float tailRange = 0.0f;
            float tongRange = 0.0f;
            float poisonRange = 0.0f;

            float sqrDistance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);
            // Thresholds are cumulative upper bounds tested with <=. Poison at 1.0 catches every
            // roll, so this band never chases. With fewer than 5 babies the split is lay 20%, tail
            // 60%, tong 10% and poison 10%. With 5 or more it is tail 50%, tong 25% and poison
            // 25%.
            if (sqrDistance < SQRDISTANCE_NEAR)
            {
                if(babyCount < 5)
                {
                    laydownRange = 0.2f;
                    tailRange = 0.8f;
                    tongRange = 0.9f;
                    poisonRange = 1.0f;
                }

                else
                {
                    laydownRange = 0.0f;
                    tailRange = 0.5f;
                    tongRange = 0.75f;
                    poisonRange = 1.0f;
                }
            }

            else if (sqrDistance < SQRDISTANCE_FAR)
            {
                // A zero tail bound adds nothing here. Under 2 babies the split is lay 40% and
                // chase 60%. With 2 to 4 it is lay 40%, tong 30% and poison 30%. With 5 or more it
                // is tong 30% and poison 70%.
                if(babyCount < 2)
                {
                    laydownRange = 0.4f;
                }

                else if (babyCount < 5)
                {
                    laydownRange = 0.4f;
                    tongRange = 0.7f;
                    poisonRange = 1.0f;
                }

                else
                {
                    tongRange = 0.3f;
                    poisonRange = 1.0f;
                }
                m_ChasingDistance = DISTANCE_NEAR - 5;
            }

            else
            {
                // Every bound stays 0 beyond 240, so any roll above exactly 0 chases.
                m_ChasingDistance = DISTANCE_FAR - 5;
            }

            //State 결정
            float rand = UnityEngine.Random.Range(0.0f, 1.0f);
            if(rand <= laydownRange)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_LAY, new Target(m_TargetLogic)));
            }

            else if (rand <= tailRange)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_TAIL, new Target(m_TargetLogic)));
            }

            else if(rand <= tongRange)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_TONG, new Target(m_TargetLogic)));
            }

            else if(rand <= poisonRange)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_POISON, new Target(m_TargetLogic)));
            }

            else
            {
                SetState(State.Chasing);
            }
        }
    }

    private void OnUpdateState_Chasing()
    {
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
        // A null roaming timer marks an entry from outside the band; in that case the waiting
        // timer alone ends Roaming.
        if (m_RoamingTimer != null)
        {
            if (m_RoamingTimer.Update(GameConstants.FixedTimeStep) || !m_RoamingTimer.Enabled)
            {
                SetState(State.Idle);
                return;
            }
        }

        else
        {
            if (m_WaitingTimer.Update(GameConstants.FixedTimeStep) || !m_WaitingTimer.Enabled)
            {
                SetState(State.Idle);
                return;
            }
        }

        // The boss holds still until the waiting timer fires before any hop logic runs.
        if(!m_WaitingTimer.Update(GameConstants.FixedTimeStep) && m_WaitingTimer.Enabled)
        {
            return;
        }

        if (m_TargetPosition.IsInvalid() == false)
        {
            float sqrDistance = LogicalVector2.CalcSqrDistance(m_TargetPosition, m_Logic.Position);
            // Arriving within 10 units of the hop point starts a new 0.2 to 0.4 second pause and
            // clears the point, so the next hop is chosen fresh.
            if (sqrDistance < 10.0f * 10.0f)
            {
                m_WaitingTimer = new GameTimer(UnityEngine.Random.Range(0.2f, 0.4f));
                m_TargetPosition = LogicalVector2.InvalidValue;
                return;
            }
        }
            
        if( m_Logic.Order.Type == OrderType.None)
        {
            LogicalVector2 direction = LogicalVector2.InvalidValue;
            // The direction is random, scaled to 30 to 50 units, and then each axis is jittered by
            // 0.8 to 1.2. For example, (0.6, 0.8) × 40 gives (24, 32), which becomes (26.4, 28.8)
            // with factors 1.1 and 0.9 before ClippingPosition.
            direction = new LogicalVector2(UnityEngine.Random.Range(-1.0f, 1.0f) , UnityEngine.Random.Range(-1.0f, 1.0f));
            direction.Normalize();
            direction *= UnityEngine.Random.Range(30.0f, 50.0f);

            LogicalVector2 variation = new LogicalVector2(direction.x * UnityEngine.Random.Range(0.8f, 1.2f),
                direction.y * UnityEngine.Random.Range(0.8f, 1.2f));

            m_TargetPosition = GlobalVariables.ClippingPosition(m_Logic, m_Logic.Position + variation);

            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(m_TargetPosition)));
        }
    }

    private void OnEnterState_Roaming()
    {
        float sqrDistance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);
        // The band is measured once on entry and decides the timers for the whole Roaming stay.
        if ( sqrDistance < SQRDISTANCE_NEAR || sqrDistance > SQRDISTANCE_FAR)
        {
            m_RoamingTimer = null;
            m_WaitingTimer = new GameTimer(UnityEngine.Random.Range(0.2f, 0.5f));
        }

        else
        {
            m_RoamingTimer = new GameTimer(UnityEngine.Random.Range(1.0f, 2.0f));
            m_WaitingTimer = new GameTimer(UnityEngine.Random.Range(0.2f, 0.4f));
        }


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
