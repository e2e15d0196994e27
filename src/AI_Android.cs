/*
 * Runs a boss that picks one of four targeted skills based on its distance to the target, closes
 * in when none is picked, and backs off for a while after each cast. The constructor registers the
 * state delegates. Idle rolls the skill, and Chasing moves until the boss is within
 * m_ChasingDistance. OnEndCast usually sends the boss to Roaming, where it is pushed away from a
 * close target until a two-second timer returns it to Idle. m_LastSkill and m_Head carry one
 * cast's outcome into the next Idle roll.
 */
using UnityEngine;


public class AI_Android : AI_BossBase
{
    #region Skill index definition
    const int SKILL_INDEX_HEAD = 0;
    const int SKILL_INDEX_TWITTER = 1;
    const int SKILL_INDEX_EVERNOTE = 2;
    const int SKILL_INDEX_DROPBOX = 3;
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

    #region var
    /// <summary>
    /// Distances are compared squared to avoid square roots: 70, 125 and 200 become 4900, 15625 and
    /// 40000.
    /// </summary>
    const int DISTANCE_VERYNEAR = 70;
    const int SQRDISTANCE_VERYNEAR = DISTANCE_VERYNEAR * DISTANCE_VERYNEAR;
    const int DISTANCE_NEAR = 125;
    const int SQRDISTANCE_NEAR = DISTANCE_NEAR * DISTANCE_NEAR;
    const int DISTANCE_FAR = 200;
    const int SQRDISTANCE_FAR = DISTANCE_FAR * DISTANCE_FAR;
    GameTimer m_RoamingTimer;
    /// <summary>
    /// Set when a non-head cast ends with the target closer than 70 units. It forces the head skill
    /// on the next Idle roll unless the near band overwrites firstProb.
    /// </summary>
    bool m_Head = false;
    float m_ChasingDistance = 120f;
    int m_LastSkill = -1;
    #endregion

    public AI_Android(LogicComponent lc)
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
    }

    public override void OnEndCast()
    {
        --m_Logic.InterruptAvoidCount;

        // After any skill but the head, a target already inside 70 units skips Roaming and goes
        // straight back to Idle with m_Head set.
        if (m_LastSkill != SKILL_INDEX_HEAD && m_TargetLogic != null)
        {
            float distance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);
            if (distance < SQRDISTANCE_VERYNEAR)
            {
                m_Head = true;
                SetState((int)State.Idle);
                return;
            }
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
            float firstProb = 0f;
            float secondProb = 0f;
            float thirdProb = 0f;
            float fourthProb = 0f;

            if (m_Head)
                firstProb = 1f;

            float distance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);
            // Thresholds are cumulative. In the near band the odds are 60, 10, 15 and 15 percent,
            // so a roll of 0.72 passes 0.6 and 0.7 and lands on the evernote skill.
            if (distance < SQRDISTANCE_NEAR)
            {
                firstProb = 0.6f;
                secondProb = 0.7f;
                thirdProb = 0.85f;
                fourthProb = 1f;
            }
            else if (distance < SQRDISTANCE_FAR)
            {
                secondProb = 0.35f;
                thirdProb = 0.75f;
                fourthProb = 1f;
                m_ChasingDistance = 120;
            }
            else
            {
                m_ChasingDistance = 195;
            }

            float prob = UnityEngine.Random.Range(0f, 1f);
            if (prob < firstProb)
            {
                m_Head = false;
                m_LastSkill = SKILL_INDEX_HEAD;
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_HEAD, new Target(m_TargetLogic)));
            }
            else if (prob < secondProb)
            {
                m_LastSkill = SKILL_INDEX_TWITTER;
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_TWITTER, new Target(m_TargetLogic)));
            }
            else if (prob < thirdProb)
            {
                m_LastSkill = SKILL_INDEX_EVERNOTE;
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_EVERNOTE, new Target(m_TargetLogic)));
            }
            else if (prob < fourthProb)
            {
                m_LastSkill = SKILL_INDEX_DROPBOX;
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_DROPBOX, new Target(m_TargetLogic)));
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
        if (m_RoamingTimer.Update(GameConstants.FixedTimeStep) || m_RoamingTimer.Enabled == false)
        {
            SetState((int)State.Idle);
            return;
        }

        float distance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);
        var order = m_Logic.Order;
        switch (order.Type)
        {
            case OrderType.None:
                if (distance < SQRDISTANCE_NEAR)
                {
                    // Pushes the boss 200 units straight away from the target, with each axis then
                    // scaled by 0.8 to 1.2.
                    LogicalVector2 bounceDirection = m_Logic.Position - m_TargetLogic.Position;
                    bounceDirection.Normalize();
                    bounceDirection *= 200f;
                    bounceDirection.x = bounceDirection.x * UnityEngine.Random.Range(0.8f, 1.2f);
                    bounceDirection.y = bounceDirection.y * UnityEngine.Random.Range(0.8f, 1.2f);
                    // When y is below x / 5 it is multiplied by 1.5 to 3; a push of (200, 20)
                    // passes the check because 20 < 40, and y becomes 30 to 60.
                    if (bounceDirection.y < bounceDirection.x / 5f)
                        bounceDirection.y *= UnityEngine.Random.Range(1.5f, 3f);

                    LogicalVector2 wantMovingPosition = m_Logic.Position + bounceDirection;
                    // The wanted spot is passed through GlobalVariables.BouncePosition, and the
                    // move goes to the point it returns.
                    LogicalVector2 clippedPosition = GlobalVariables.BouncePosition(m_Logic, wantMovingPosition);
                    m_Logic.IssueOrder(new Order(OrderType.Move, new Target(clippedPosition)));
                }

                break;
        }
    }

    void OnEnterState_Roaming()
    {
        // A fresh two-second timer is built on every entry, so roaming time never carries over
        // between casts.
        m_RoamingTimer = new GameTimer(2f);
    }
}
