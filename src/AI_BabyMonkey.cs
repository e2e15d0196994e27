/*
 * Drives an enemy that goes after dropped objects. Each update scans the object manager's drop
 * list and, while no drop is locked, locks onto the nearest one and walks toward it in the Pickup
 * state. When the list is empty it falls back to Idle, where it moves to a random stage point
 * every two seconds. While m_ChaseTarget is non-null the scan is skipped, so a locked drop is kept
 * even if a nearer one appears. OnCollect orders the SKILL_INDEX_PEEVE skill with an invalid
 * target position.
 */
using UnityEngine;
using System;

public class AI_BabyMonkey : AI_EnemyBase
{
    private enum State
    {
        Idle,
        Pickup,
        Count
    }

    /// <summary>
    /// Skill slot index used by the skill order issued in OnCollect.
    /// </summary>
    int SKILL_INDEX_PEEVE;

    /// <summary>
    /// Seconds counted while Idle with no order; reset to zero after each random move.
    /// </summary>
    float m_MoveDelay;

    LogicComponent m_ChaseTarget;

    public AI_BabyMonkey(LogicComponent lc)
        : base(lc)
    {
        m_OnUpdateStateDelegates[(int)State.Idle] = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)State.Pickup] = OnUpdateState_Pickup;

        SetState(State.Idle);
    }

    public override bool SpecificUpdate()
    {
        FindDropObject();
        return true;
    }

    public void FindDropObject()
    {
        if (AI.m_ObjectManager.DropObjectList.Count > 0)
        {
            if (m_ChaseTarget == null)
            {
                // Squared-distance sentinel: any drop nearer than about 31623 units (the square
                // root of 1e9) replaces it.
                float shortDistance = 1000000000.0f;

                LogicComponent chaseTarget = null;
                
                for (int i = 0; i < AI.m_ObjectManager.DropObjectList.Count; ++i)
                {
                    LogicComponent Dropobjectlogic = AI.m_ObjectManager.DropObjectList[i];
                    // Squared distances rank drops the same way real distances do, so no square
                    // root is needed.
                    float distance = LogicalVector2.CalcSqrDistance(m_Logic.Position, Dropobjectlogic.Position);

                    if (distance < shortDistance)
                    {
                        shortDistance = distance;
                        chaseTarget = Dropobjectlogic;
                    }
                }

                m_ChaseTarget = chaseTarget;

                // Only switches when not already in Pickup, so the state is not re-entered on
                // every scan.
                if (m_State != (int)State.Pickup)
                    SetState(State.Pickup);
            }
            else
            {
                // A drop is already locked, so the earlier choice stands.
                return;
            }
        }
        else
        {
            if (m_State != (int)State.Idle)
                SetState(State.Idle);
        }
    }

    public override void OnCollect()
    {
        m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_PEEVE, new Target(LogicalVector2.InvalidValue)));
    }

    public override void OnEndCast()
    {
    }

    public void OnUpdateState_Idle()
    {
        if (m_Logic.Order.Type == OrderType.None)
        {
            // Time.deltaTime is the frame time, so the two-second wait is measured in real time.
            m_MoveDelay += UnityEngine.Time.deltaTime;

            if (m_MoveDelay > 2.0f)
            {
                LogicalVector2 RandomPos;
                // The x value lies between StageLimit.x and StageLimit.z, and the y value between
                // StageLimit.y and StageLimit.w.
                RandomPos = new LogicalVector2(UnityEngine.Random.Range(GlobalVariables.StageLimit.x, GlobalVariables.StageLimit.z), UnityEngine.Random.Range(GlobalVariables.StageLimit.y, GlobalVariables.StageLimit.w));

                m_Logic.IssueOrder(new Order(OrderType.Move, new Target(RandomPos)));

                m_MoveDelay = 0.0f;
            }
        }
    }

    public void OnUpdateState_Pickup()
    {
        if (m_ChaseTarget != null)
        {
            // A new move is issued only after the previous order has ended, so a move in progress
            // is not replaced every frame.
            if (m_Logic.Order.Type == OrderType.None)
            {
                LogicalVector2 bouncePosition = GlobalVariables.BouncePosition(m_Logic, m_ChaseTarget.Position);

                m_Logic.IssueOrder(new Order(OrderType.Move, new Target(bouncePosition)));
            }
        }   
    }
}
