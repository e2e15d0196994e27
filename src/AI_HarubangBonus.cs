/*
 * Runs a variant of the rising enemy above: after rising, it walks to either a random screen point
 * or the player's position and comes down there. Idle waits for the target inside watch range, and
 * entering Up casts skill 0 at the enemy's own position. OnEndCast picks the destination and
 * switches to Moving, which walks until close. Entering Down casts skill 1 at the destination, and
 * the end of that cast returns to Idle. This class registers no update for Up, and Moving does not
 * check the target.
 */
using UnityEngine;

public class AI_HarubangBonus : AI_EnemyBase
{
    public enum HarubangStatus
    {
        Idle,
        Up,
        Moving,
        Down,
        Count,
    }

    LogicalVector2 m_OldPosition = new LogicalVector2();

    float m_WatchRange;
    float m_WatchSqrRange;

    public AI_HarubangBonus(LogicComponent lc)
        : base(lc)
    {
        if (m_Logic.Skills.Count > 0)
            m_Logic.Skills[0].ChainSkill = -1;

        m_OnUpdateStateDelegates[(int)HarubangStatus.Idle] = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)HarubangStatus.Moving] = OnUpdateState_Moving;
        m_OnEnterStateDelegates[(int)HarubangStatus.Up] = OnEnterState_Up;
        m_OnEnterStateDelegates[(int)HarubangStatus.Down] = OnEnterState_Down;
        SetState((int)HarubangStatus.Idle);

        var data = m_Logic.Data as Data_Unit;
        m_WatchRange = data.WatchRange;
        m_WatchSqrRange = m_WatchRange * m_WatchRange;

        // The targetting and interrupt avoid counts are raised by 2 once here and not lowered
        // anywhere in this class.
        m_Logic.TargettingAvoidCount += 2;
        m_Logic.InterruptAvoidCount += 2;
    }


    public override void OnBeginCast()
    {
    }

    public override void OnEndCast()
    {
        HarubangStatus state = (HarubangStatus)m_State;
        switch (state)
        {
            case HarubangStatus.Up:
                if (m_Logic.IsCastable)
                {
                    // A roll above 0.4, about 60 percent of the time, picks a random screen point;
                    // otherwise the player's position is used.
                    float prob = UnityEngine.Random.Range(0f, 1f);
                    if (prob > 0.4f)
                    {
                        m_OldPosition = GlobalVariables.GetRandomPointOnScreen();
                    }
                    else
                    {
                        m_OldPosition = AI.m_ObjectManager.CurrentPC.Position;
                    }
                    // An x of exactly 0 is rerolled as a random screen point.
                    if (m_OldPosition.x == 0f)
                    {
                        m_OldPosition = GlobalVariables.GetRandomPointOnScreen();
                    }
                    SetState((int)HarubangStatus.Moving);
                }
                else
                {
                    SetState((int)HarubangStatus.Idle);
                }
                break;
            case HarubangStatus.Down:
                SetState((int)HarubangStatus.Idle);
                break;
        }
    }

    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
            return false;

        return true;
    }

    #region AI Update
    public void OnUpdateState_Idle()
    {
        if (m_TargetLogic == null)
            return;

        float SqrDistance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);

        if (SqrDistance < m_WatchSqrRange)
        {
            //Only Up at first
            SetState((int)HarubangStatus.Up);
        }
    }

    public void OnEnterState_Up()
    {
        // The pushed spot worked out here is overwritten in OnEndCast before Moving uses it.
        m_OldPosition = m_TargetLogic.Position;

        // With MoveSpeed 100 and the target 50 units away the time is 0.5, so the spot moves 200
        // units past the target along the same line.
        float time = LogicalVector2.CalcDistance(m_Logic.Position, m_OldPosition) / m_Logic.MoveSpeed;
        if (time < 1f)
        {
            LogicalVector2 dir = m_OldPosition - m_Logic.Position;
            dir.Normalize();

            //PC which doing NormalAttack can be catched because BugFix
            if (dir.x == 0f && dir.y == 0f)
            {
                // A zero vector after Normalize falls back to +x.
                dir.x = 1;
            }
         

            dir.Scale(m_Logic.MoveSpeed * 2f);
            m_OldPosition += dir;
        }
        m_Logic.IssueOrder(new Order(OrderType.Skill, 0, new Target(m_Logic.Position)));

    }

    public void OnEnterState_Down()
    {
        m_Logic.IssueOrder(new Order(OrderType.Skill, 1, new Target(m_OldPosition)));
    }

    public void OnUpdateState_Moving()
    {

        float distanceSqr = LogicalVector2.CalcSqrDistance(m_OldPosition, m_Logic.Position);

        // 40 is squared, so arrival means within about 6.3 units.
        if (distanceSqr < 40f)
        {
            SetState((int)HarubangStatus.Down);
        }
        else
        {
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(m_OldPosition)));
        }

    }

    #endregion
}
