/*
 * Moves a melee minion that attacks from a slot next to its target. Idle picks an offset beside
 * the target or follows an assigned slot. Chase walks to the target's position plus
 * RelativePosition. Arriving there leads to Fire if a slot is held, and to Waiting if not. Any
 * change of slot, loss of target, or drift from the spot sends it back to Idle.
 */
using UnityEngine;

// 몬스터 쫄. (알로스 : 엑수니 바인, 잼가드 : 잼민, 낙슈아트 : 에블)이라 근접의 경우.  근접 해도, 고스트 주인마냥, 엄청나게 먼 거리에서 달려오는 경우도 있음
public class AI_JakoMelee : AI_EnemyBase
{
    public enum JakoStatus
    {
        Idle = 0,
        Chase = 1,
        Waiting = 2,
        Fire = 3,

        Count,
    }

    private GameTimer m_WaitingTimer = null;

    /// <summary>
    /// Counts down on each Chase entry. The first two entries skip the start delay (2 and then 1
    /// pass the check), and later entries wait.
    /// </summary>
    private int m_IsFirstTime = 2;
    
    
    public AI_JakoMelee(LogicComponent lc) : base(lc)
    {
        // Guarded so that a unit with no skills does not index an empty list.
        if (m_Logic.Skills.Count > 0)
        {
            m_Logic.Skills[0].ChainSkill = -1;
        }

        m_OnUpdateStateDelegates[(int)JakoStatus.Idle]  = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)JakoStatus.Chase] = OnUpdateState_Chase;
        m_OnUpdateStateDelegates[(int)JakoStatus.Fire]  = OnUpdateState_Fire;
        m_OnUpdateStateDelegates[(int)JakoStatus.Waiting]  = OnUpdateState_Waiting;
        
        m_OnEnterStateDelegates[(int)JakoStatus.Chase] = OnEnterState_Chase;

        m_UseSlot = true;
        SetState((int)JakoStatus.Idle);
    }

    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
        {
            return false;
        }
            
        // Random.Range with int arguments excludes the upper bound, so only a 0 out of {0, 1, 2}
        // passes.
        if (Random.Range(0, 3) != 0) // 약 33%확률로만 AI 사용
        {
            return false;
        }

        return true;
    }

    public void OnEnterState_Chase()
    {
        // Gives a 0.2 to 0.3 second pause before moving, unless the first-time countdown removes
        // it.
        m_WaitingTimer = new GameTimer( Random.Range( 0.2f, 0.3f ) );
        if(m_IsFirstTime-- > 0)
            m_WaitingTimer = null;
    }

    public void OnUpdateState_Idle()
    {
        // An assigned slot takes priority over picking an offset of its own.
        if (m_Slot != null)
        {
            SetState((int)JakoStatus.Chase);
            return;
        }

        if (m_TargetLogic == null)
        {
            return;
        }

        float objectDistanceSqr = AI.m_ObjectManager.GetObjectDistance(m_Logic.ObjectIndex, m_TargetLogic.ObjectIndex);
        // A new offset is picked only when the distance is outside the band between the slot
        // distance and the farthest roaming distance. Inside that band Idle simply waits.
        if (objectDistanceSqr > GameConstants.AI_FarthestRoamingDistanceSqr || 
            objectDistanceSqr < GameConstants.AI_SlotDistanceSqr)
        {
            // The angle spreads around 0 degrees, which is the +x side. Adding 180 when the minion
            // is left of the target keeps the offset on the side it already occupies.
            float forwardDegree = GameConstants.AI_RoamingDegree * Random.Range(-0.5f, 0.5f);
            if (m_Logic.Position.x < m_TargetLogic.Position.x)
            {
                forwardDegree = forwardDegree + 180.0f;
            }

            forwardDegree = forwardDegree * Mathf.Deg2Rad;
            LogicalVector2 relativeFrontPosition = new LogicalVector2(Mathf.Cos(forwardDegree), Mathf.Sin(forwardDegree));

            float length = Random.Range(GameConstants.AI_NearestRoamingDistance,
                            GameConstants.AI_FarthestRoamingDistance);
            // The offset length lies between the nearest and farthest roaming distances.
            m_RelativePosition = new LogicalVector2(relativeFrontPosition.x * length,
                                                    relativeFrontPosition.y * length);

            SetState((int)JakoStatus.Chase);
        }
    }
    public void OnUpdateState_Chase()
    {
        // While the start delay is counting down, nothing else is checked.
        if (m_WaitingTimer != null && m_WaitingTimer.Enabled == true && 
            m_WaitingTimer.Update(GameConstants.FixedTimeStep) == false)
        {
            return;
        }
            
        // Recording the new slot before going Idle stops the same change from triggering again.
        if (m_Slot != m_LastSlot)
        {
            m_LastSlot = m_Slot;
            SetState((int)JakoStatus.Idle);
            return;
        }

        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
        {
            SetState((int)JakoStatus.Idle);
            return;
        }

        if (m_Slot != null && m_Slot.IsEnabled == false)
        {
            SetState((int)JakoStatus.Idle);
            return;
        }
        
        LogicalVector2 targetPosition = m_TargetLogic.Position + RelativePosition;

        float sqrDistanceToTarget = LogicalVector2.CalcSqrDistance(targetPosition, m_Logic.Position);
        // Counts as arrived within 5 units (25 squared).
        if (sqrDistanceToTarget < 25.0f)
        {
            // 슬롯에 도착한 경우에만 불을 뿜는다
            if (m_Slot != null)
            {
                SetState((int)JakoStatus.Fire);
            }
            else
            {
                SetState((int)JakoStatus.Waiting);
            }
        }
        else
        {
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(targetPosition)));
        }
    }

    public void OnUpdateState_Fire()
    {
        if (m_Slot != m_LastSlot)
        {
            m_LastSlot = m_Slot;
            SetState((int)JakoStatus.Idle);
            return;
        }

        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
        {
            SetState((int)JakoStatus.Idle);
            return;
        }
        
        // A running skill is left alone. Between casts the minion must still be within 10 units of
        // its spot, or it goes back to Idle.
        if (m_Logic.Order.Type != OrderType.Skill)
        {
            LogicalVector2 targetPosition = m_TargetLogic.Position + RelativePosition;
            float sqrDistanceToTarget = LogicalVector2.CalcSqrDistance(targetPosition, m_Logic.Position);
            if (sqrDistanceToTarget > 100.0f)
            {
                SetState((int)JakoStatus.Idle);
                return;
            }
            m_Logic.IssueOrder(new Order(OrderType.Skill, new Target(m_TargetLogic)));
        }
    }
    


    public void OnUpdateState_Waiting()
    {
        // A slot becoming available also ends Waiting, because Idle then hands the minion to
        // Chase.
        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false || m_Slot != null)
        {
            SetState((int)JakoStatus.Idle);
            return;
        }

        float objectDistanceSqr = AI.m_ObjectManager.GetObjectDistance(m_Logic.ObjectIndex, m_TargetLogic.ObjectIndex);
        // Waiting holds only while the distance stays inside the roaming band.
        if (objectDistanceSqr > GameConstants.AI_FarthestRoamingDistanceSqr || 
            objectDistanceSqr < GameConstants.AI_SlotDistanceSqr)
        {
            SetState((int)JakoStatus.Idle);
        }
    }
}
