/*
 * Controls an enemy that waits for its target to come within watch range, rises with skill 0,
 * walks to a stored spot and comes down there with skill 1. Idle checks the range, and entering Up
 * casts skill 0 on itself. OnEndCast then switches to Moving, which walks to m_OldPosition.
 * Entering Down casts skill 1 at that spot, and the end of that cast returns the enemy to Idle. If
 * the target is lost, reported through OnTargetMissing or seen while Moving, the enemy goes to
 * Down.
 */
using UnityEngine;

public class AI_Harubang : AI_EnemyBase
{
    public enum HarubangStatus
    {
        Idle,
        Up,
        Moving,
        Down,
        Count,
    }

    /// <summary>
    /// Walking destination, and the landing point for skill 1.
    /// </summary>
    LogicalVector2 m_OldPosition = new LogicalVector2();

    float m_WatchRange;
    float m_WatchSqrRange;

    public AI_Harubang(LogicComponent lc)
        : base(lc)
    {
        // ChainSkill is written only when at least one skill exists, so an empty skill list is
        // left untouched.
        if(m_Logic.Skills.Count > 0)
            m_Logic.Skills[0].ChainSkill = -1;

        m_OnUpdateStateDelegates[(int)HarubangStatus.Idle] = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)HarubangStatus.Up] = OnUpdateState_Up;
        m_OnUpdateStateDelegates[(int)HarubangStatus.Moving] = OnUpdateState_Moving;
        m_OnEnterStateDelegates[(int)HarubangStatus.Up] = OnEnterState_Up;
        m_OnEnterStateDelegates[(int)HarubangStatus.Down] = OnEnterState_Down;
        SetState((int)HarubangStatus.Idle);

        var data = m_Logic.Data as Data_Unit;
        m_WatchRange = data.WatchRange;
        m_WatchSqrRange = m_WatchRange * m_WatchRange;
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
                    SetState((int)HarubangStatus.Moving);
                    // The spot worked out on entering Up is replaced here by the player's current
                    // position.
                    m_OldPosition = AI.m_ObjectManager.CurrentPC.Position;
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

    public override void OnTargetMissing()
    {
        SetState((int)HarubangStatus.Down);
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

    public void OnUpdateState_Up()
    {
        if (m_TargetLogic == null || m_Logic.Order.Type == OrderType.None)
        {
            // If the skill order is gone while still in Up, the enemy falls back to Idle and waits
            // for the target again.
            SetState((int)HarubangStatus.Idle);
            return;
        }
    }

    public void OnEnterState_Up()
    {
        m_OldPosition = m_TargetLogic.Position;

        // This is the travel time at MoveSpeed. With speed 100 and the target 80 units away it is
        // 0.8, so the spot is pushed 200 units past the target along the same line.
        float time = LogicalVector2.CalcDistance(m_Logic.Position, m_OldPosition) / m_Logic.MoveSpeed;
        if (time < 1f)
        {
            LogicalVector2 dir = m_OldPosition - m_Logic.Position;
            dir.Normalize();

            //PC which doing NormalAttack can be catched because BugFix
            if (dir.x == 0f && dir.y == 0f)
            {
                // A zero vector after Normalize means the target stands on the unit, so +x becomes
                // the push direction.
                dir.x = 1;
            }
            

            dir.Scale(m_Logic.MoveSpeed * 2f);
            m_OldPosition += dir;
        }
        m_Logic.IssueOrder(new Order(OrderType.Skill, 0, new Target(m_Logic)));

    }

    public void OnEnterState_Down()
    {
        m_Logic.IssueOrder(new Order(OrderType.Skill, 1, new Target(m_OldPosition)));
    }

    public void OnUpdateState_Moving()
    {
        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
        {
            SetState((int)HarubangStatus.Down);
            return;
        }

        float distanceSqr = LogicalVector2.CalcSqrDistance(m_OldPosition, m_Logic.Position);

        // 40 is a squared distance, so the walk ends within about 6.3 units of the spot.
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
