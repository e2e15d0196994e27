/*
 * Runs a boss that cycles between three states. Idle rolls one random number against thresholds
 * set by the target's distance, then either casts one of four skills or starts chasing. Chasing
 * walks toward the target until it is within m_ChasingDistance and then returns to Idle. After a
 * cast, OnEndCast sends the boss to Idle or to Roaming, which makes short random hops until its
 * timer runs out. m_StompAvailable is shared by Idle and both enter hooks so that stomp cannot
 * fire twice in a row.
 */
using UnityEngine;
using System;

public class AI_Bull : AI_BossBase
{
    private enum State
    {
        Idle = 0,
        Roaming,
        Chasing,
        Count
    }

    /// <summary>
    /// Skill slot numbers passed as the skill argument of each skill Order.
    /// </summary>
    private const int SKILL_INDEX_STOMP = 0;
    private const int SKILL_INDEX_HEAD_BUTT = 1;
    private const int SKILL_INDEX_HEAD_THROW = 2;
    private const int SKILL_INDEX_STEAK = 3;

    /// <summary>
    /// The squared constants are compared with CalcSqrDistance results, so no square root is taken.
    /// They split the target's distance into bands: under 90, 90 to 150, 150 to 220, and beyond
    /// 220.
    /// </summary>
    private const int DISTANCE_VERYNEAR = 90;
    private const int SQRDISTANCE_VERYNEAR = DISTANCE_VERYNEAR * DISTANCE_VERYNEAR;

    // 해당거리 이내일때만 달려들어 패턴을 발동함
    private const int DISTANCE_NEAR = 150;
    private const int SQRDISTANCE_NEAR = DISTANCE_NEAR * DISTANCE_NEAR;

    // 해당 거리 내에서 사방을 지그재그로 움직이다가 근접 패턴을 발동함
    private const int DISTANCE_FAR = 220;
    private const int SQRDISTANCE_FAR = DISTANCE_FAR * DISTANCE_FAR;

    private GameTimer m_RoamingTimer = null;
    private GameTimer m_WaitingTimer = null;

    // 처음 추적 시작 ~ 추적 해제 거리
    private float m_ChasingDistance = DISTANCE_FAR - 5.0f;

    // 스톰프가 연속으로 나가지 않도록 하는 플래그
    private bool m_StompAvailable = true;

    /// <summary>
    /// Idle has no enter hook. Roaming's enter hook rebuilds its timers, and both enter hooks
    /// re-arm stomp.
    /// </summary>
    public AI_Bull(LogicComponent lc) : base(lc)
    {
        m_OnUpdateStateDelegates[(int)State.Idle] = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)State.Roaming] = OnUpdateState_Roaming;
        m_OnUpdateStateDelegates[(int)State.Chasing] = OnUpdateState_Chasing;

        m_OnEnterStateDelegates[(int)State.Roaming] = OnEnterState_Roaming;
        m_OnEnterStateDelegates[(int)State.Chasing] = OnEnterState_Chasing;

        SetState((int)AI_Bull.State.Idle);
    }

    public override void OnBeginCast()
    {
        // 넉백 방지
        ++m_Logic.InterruptAvoidCount;
    }

    public override void OnEndCast()
    {
        // Undoes the increment made in OnBeginCast. The two calls must stay paired or the count
        // drifts.
        --m_Logic.InterruptAvoidCount;
        
        // A target that cannot currently be cast on sends the boss straight back to Idle;
        // otherwise it wanders first.
        if(!m_TargetLogic.IsCastable)
        {
            SetState((int)State.Idle);
        }
        else
        {
            SetState((int)State.Roaming);
        }
    }
    
    /// <summary>
    /// Returns true only while a targetable target is held.
    /// </summary>
    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
        {
            return false;
        }

        return true;
    }

    private void OnUpdateState_Idle()
    {
        // 스킬 캐스팅 등, 명령이 실행중일때는 멈춰있어야 함
        if (m_Logic.Order.Type == OrderType.None)
        {
            // Every threshold starts at zero, so a band that does not set one disables that skill.
            float stomp = 0.0f;
            float headButt = 0.0f;
            float headThrow = 0.0f;
            float steak = 0.0f;

            float sqrTargetDistance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);

            // The thresholds are cumulative upper bounds on one roll. In this band a roll of 0.5
            // stomps if stomp is armed and throws the head otherwise, and a roll of 0.9 picks
            // steak.
            if ( sqrTargetDistance < SQRDISTANCE_VERYNEAR)
            {                
                stomp = 0.6f;
                headButt = 0.0f;
                headThrow = 0.8f - 0.0f;
                steak = 1.0f;
            }
            else if ( sqrTargetDistance < SQRDISTANCE_NEAR )
            {
                stomp = 0.4f;
                headButt = 0.0f;
                headThrow = 0.7f - 0.0f;
                steak = 1.0f;
            }
            else if ( sqrTargetDistance < SQRDISTANCE_FAR )
            {
                // In this band a roll of 0 to 0.35 head-butts, 0.35 to 0.7 throws the head, and
                // anything higher chases. The chase release distance tightens to 145 here.
                stomp = 0.0f;
                headButt = 0.35f;
                headThrow = 0.7f;
                
                m_ChasingDistance = ( DISTANCE_FAR - 75.0f );
            }
            else
            {
                // Every threshold is zero in this band, so the boss always chases and is released
                // at 215. The two nearer bands leave m_ChasingDistance at whatever was last set.
                m_ChasingDistance = ( DISTANCE_FAR - 5.0f );
            }

            float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);

            // When stomp is disarmed, a low roll falls through to the later thresholds instead.
            if ( randomValue < stomp && m_StompAvailable )
            {
                m_Logic.IssueOrder( new Order( OrderType.Skill, SKILL_INDEX_STOMP, new Target( m_TargetLogic ) ) );
                // Stays false until Roaming or Chasing is entered again.
                m_StompAvailable = false;
            }
            else if ( randomValue < headButt )
            {
                m_Logic.IssueOrder( new Order( OrderType.Skill, SKILL_INDEX_HEAD_BUTT, new Target( m_TargetLogic ) ) );
            }
            else if ( randomValue < headThrow )
            {
                m_Logic.IssueOrder( new Order( OrderType.Skill, SKILL_INDEX_HEAD_THROW, new Target( m_TargetLogic ) ) );
            }
            else if ( randomValue < steak )
            {
                m_Logic.IssueOrder( new Order( OrderType.Skill, SKILL_INDEX_STEAK, new Target( m_TargetLogic ) ) );
            }
            else
            {
                SetState((int)State.Chasing);
            }
        }
    }

    private void OnUpdateState_Chasing()
    {
        // The release distance is the value last chosen by Idle's band check.
        float sqrChasingDistance = m_ChasingDistance * m_ChasingDistance;

        if ( LogicalVector2.CalcSqrDistance( m_Logic.Position, m_TargetLogic.Position ) < sqrChasingDistance )
        {
            // Note: Roaming이나 idle에서 context-sensitive하게 4개중 한놈을 쓰고 이곳으로 돌아와 Chase를 함
            // 그럼 여기선 그걸 풀어줌.
            m_Logic.IssueOrder(Order.None);
            SetState((int)State.Idle);
        }
        else
        {
            // The move order is reissued on every tick while the target is still out of range.
            m_Logic.IssueOrder( new Order( OrderType.Move, new Target( m_TargetLogic ) ) );
        }
    }

    private void OnUpdateState_Roaming()
    {
        // Ends roaming after the 2 to 3 second timer reports done.
        if ( m_RoamingTimer.Update( GameConstants.FixedTimeStep ) || m_RoamingTimer.Enabled == false )
        {
            SetState((int)State.Idle);
            return;
        }

        // New hops are considered only once the wait timer reports done.
        if ( m_WaitingTimer.Update( GameConstants.FixedTimeStep ) || m_WaitingTimer.Enabled == false )
        {
            if ( m_TargetPosition.IsInvalid() == false )
            {
                float sqrDistanceToTarget = LogicalVector2.CalcSqrDistance( m_TargetPosition, m_Logic.Position );

                // 이미 목표지점 도착 => 잠시 멈추기
                if ( sqrDistanceToTarget < ( 10.0f * 10.0f ) )
                {
                    // On arriving within 10 units, the boss pauses for 0.5 to 1 second and clears
                    // the spot so that a fresh one is picked next time.
                    m_WaitingTimer = new GameTimer( UnityEngine.Random.Range( 0.5f, 1.0f ) );
                    m_TargetPosition = LogicalVector2.InvalidValue;
                    return;
                }
            }


            float sqrTargetDistance = LogicalVector2.CalcSqrDistance( m_TargetLogic.Position, m_Logic.Position );

            // No new hop is picked while a previous order is still running.
            if ( m_Logic.Order.Type == OrderType.None )
            {
                LogicalVector2 positionDistance = LogicalVector2.InvalidValue;
                // Near the target the hop takes a random direction; farther away it leans toward
                // the target.
                if ( sqrTargetDistance < ( 150.0f * 150.0f ) )
                {
                    positionDistance = new LogicalVector2( UnityEngine.Random.Range( -1.0f, 1.0f ), UnityEngine.Random.Range( -1.0f, 1.0f ) );
                }
                else
                {
                    LogicalVector2 relativeDistance = m_TargetLogic.Position - m_Logic.Position;
                    positionDistance = new LogicalVector2
                    (
                        relativeDistance.x * UnityEngine.Random.Range( 0.2f, 1.0f ),
                        relativeDistance.y * UnityEngine.Random.Range( 0.2f, 1.0f )
                    );
                }

                // Example: a relative offset of (200, 0) scales to between (40, 0) and (200, 0),
                // normalizes to (1, 0), becomes (90, 0) at length 90, and becomes (99, 0) after a
                // 1.1 jitter.
                positionDistance.Normalize();
                positionDistance = positionDistance * UnityEngine.Random.Range( 80.0f, 100.0f );

                LogicalVector2 oppositeDistance = new LogicalVector2
                (
                    positionDistance.x * UnityEngine.Random.Range( 0.8f, 1.2f ),
                    positionDistance.y * UnityEngine.Random.Range( 0.8f, 1.2f )
                );

                // The destination is clipped through ClippingPosition before the move order is
                // issued.
                m_TargetPosition = GlobalVariables.ClippingPosition(m_Logic, m_Logic.Position + oppositeDistance );
                m_Logic.IssueOrder( new Order( OrderType.Move, new Target( m_TargetPosition ) ) );
            }
        }
    }

    private void OnEnterState_Roaming()
    {
        // Each roam lasts 2 to 3 seconds, and the first hop waits 0.75 to 1 second.
        m_RoamingTimer = new GameTimer( UnityEngine.Random.Range( 2.0f, 3.0f ) );
        m_WaitingTimer = new GameTimer( UnityEngine.Random.Range( 0.75f, 1.0f ) );

        m_StompAvailable = true;
    }

    private void OnEnterState_Chasing()
    {
        m_StompAvailable = true;
    }

}
