/*
 * Runs a boss that answers the target's skills with a defend skill. Otherwise it rolls among
 * crush, melee and dash based on distance, chases when nothing is rolled, and rests for one second
 * after each cast. SpecificUpdate issues the defend order. Idle does the roll, and Chasing moves
 * until the boss is within m_ChasingDistance. OnEndCast always enters Roaming, whose timer leads
 * back to Idle.
 */
using UnityEngine;


public class AI_Hermit : AI_BossBase
{
    #region Skill index definition
    const int SKILL_INDEX_CRUSH = 0;
    const int SKILL_INDEX_MELEE = 1;
    const int SKILL_INDEX_DASH = 2;
    const int SKILL_INDEX_DEFEND = 3;
    #endregion

    #region SubState definition
    enum State
    {
        Idle,
        Chasing,
        Roaming,

        Count
    }
    #endregion

    #region Distance definition
    /// <summary>
    /// Distance bands are compared squared: 150 and 220 become 22500 and 48400.
    /// </summary>
    const int DISTANCE_NEAR = 150;
    const int SQRDISTANCE_NEAR = DISTANCE_NEAR * DISTANCE_NEAR;
    const int DISTANCE_FAR = 220;
    const int SQRDISTANCE_FAR = DISTANCE_FAR * DISTANCE_FAR;
    #endregion

    #region var
    const float MOVE_MAX_TIME = 1f;
    GameTimer m_WaitTimer;
    float m_MoveTime;
    float m_ChasingDistance = 145;
    /// <summary>
    /// The last skill rolled in Idle. After a crush, the next near-range roll leaves crush out. It
    /// is reset to -1 when the boss starts chasing.
    /// </summary>
    int m_LastSkill = -1;
    #endregion

    public AI_Hermit(LogicComponent lc)
        : base(lc)
    {
        m_WaitTimer = new GameTimer(MOVE_MAX_TIME);
        m_OnUpdateStateDelegates[(int)State.Idle] = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)State.Chasing] = OnUpdateState_Chasing;
        m_OnUpdateStateDelegates[(int)State.Roaming] = OnUpdateState_Roaming;
        m_OnEnterStateDelegates[(int)State.Roaming] = OnEnterState_Roaming;
        SetState((int)State.Idle);
    }

    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
            return false;

        // The target's order index is checked against this boss's SKILL_INDEX_CRUSH value, 0. Any
        // other skill the target casts while the boss is not casting orders defend and returns
        // false.
        if (m_Logic.Order.Type != OrderType.Skill && m_TargetLogic != null)
        {
            if (m_TargetLogic.Order.Type == OrderType.Skill)
            {
                if (m_TargetLogic.Order.Index != SKILL_INDEX_CRUSH)
                {
                    m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_DEFEND, new Target(m_TargetLogic)));
                    return false;
                }
            }
        }

        return true;
    }

    public override void OnBeginCast()
    {
        // Raised for each cast and lowered in OnEndCast, so the two calls must stay paired.
        ++m_Logic.InterruptAvoidCount;
    }

    public override void OnEndCast()
    {
        --m_Logic.InterruptAvoidCount;
        SetState((int)State.Roaming);
    }

    void OnUpdateState_Idle()
    {
        // Idle also rolls while a move order is still active, not only when the order is empty.
        if (m_Logic.Order.Type == OrderType.None || m_Logic.Order.Type == OrderType.Move)
        {
            float firstProb = 0f;
            float secondProb = 0f;
            float thirdProb = 0f;
            float fourthProb = 0f;
            float distance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);
            if (distance < SQRDISTANCE_NEAR)
            {
                // Near odds: after a crush, melee and dash get 50 percent each; otherwise crush
                // gets 40, melee 40 and dash 20 percent.
                if(m_LastSkill == SKILL_INDEX_CRUSH)
                {
                    secondProb = 0.5f;
                    thirdProb = 1f;
                }
                else
                {
                    firstProb = 0.4f;
                    secondProb = 0.8f;
                    thirdProb = 1f;
                }
            }
            else if (distance < SQRDISTANCE_FAR)
            {
                // Middle band odds: melee 30 and dash 40 percent, and the remaining 30 percent
                // chase until within 145 units.
                secondProb = 0.3f;
                thirdProb = 0.7f;
                m_ChasingDistance = 145;
            }
            else
            {
                // Beyond 220 units all thresholds are 0, so the roll always chases, stopping at
                // 215 units.
                m_ChasingDistance = 215;
            }

            // fourthProb is never raised above 0, so defend is ordered only from SpecificUpdate.
            float prob = UnityEngine.Random.Range(0f, 1f);
            if (prob < firstProb)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_CRUSH, new Target(m_TargetLogic)));
                m_LastSkill = SKILL_INDEX_CRUSH;
            }
            else if (prob < secondProb)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_MELEE, new Target(m_TargetLogic)));
                m_LastSkill = SKILL_INDEX_MELEE;
            }
            else if (prob < thirdProb)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_DASH, new Target(m_TargetLogic)));
                m_LastSkill = SKILL_INDEX_DASH;
            }
            else if (prob < fourthProb)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_DEFEND, new Target(m_TargetLogic)));
                m_LastSkill = SKILL_INDEX_DEFEND;
            }
            else
            {
                SetState((int)State.Chasing);
                m_LastSkill = -1;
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

    void OnUpdateState_Roaming()
    {
        if (m_WaitTimer.Update(GameConstants.FixedTimeStep) || m_WaitTimer.Enabled == false)
        {
            SetState((int)State.Idle);
            return;
        }
    }

    void OnEnterState_Roaming()
    {
        // Restarting the shared timer gives each rest the full MOVE_MAX_TIME of one second.
        m_WaitTimer.Start();
        m_MoveTime = 0f;
    }
}
