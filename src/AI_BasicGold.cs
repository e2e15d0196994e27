/*
 * Runs a skittish enemy that moves relative to a "base position" stored in m_BasePosition. A base
 * is set when the target comes within 125 units, when a hit lands, or every two seconds in Idle.
 * Idle steps 70 units directly away from the base, switches to EscapeCorner when BouncePosition
 * alters that step's x, and then pauses in Waiting for half a second before returning to Idle.
 * SpecificUpdate drops the base once the enemy is more than m_Gap from it. After a proximity or
 * hit base is set, m_ChangeDelay blocks another one of those for three seconds.
 */
using System;
using UnityEngine;

public class AI_BasicGold : AI_EnemyBase
{
    private enum Status
    {
        Idle,
        EscapeCorner,
        Waiting,

        Count,
    }

    private float m_ChangeDelay = 0f;
    /// <summary>
    /// Last squared distance to the target computed by SpecificUpdate.
    /// </summary>
    private float m_Distance   = 0f;
    /// <summary>
    /// Distance from the base beyond which the base is dropped: Idle sets it to 60 and EscapeCorner
    /// sets it to 200.
    /// </summary>
    private float m_Gap        = 60f;

    /// <summary>
    /// Horizontal escape sign, either -1 or 1, set in Idle when the step's x is changed by
    /// BouncePosition.
    /// </summary>
    private float m_EscapeFactorX = 0f;
    /// <summary>
    /// Vertical escape factor of +0.3 or -0.3. It is chosen only while zero and is never set back
    /// to zero in this class, so later corner escapes reuse the first vertical direction.
    /// </summary>
    private float m_EscapeFactorY = 0f;

    private float m_RandomDelay = 0f;

    private GameTimer m_WaitTimer = null;

    /// <summary>
    /// InvalidValue means no base is set.
    /// </summary>
    private LogicalVector2 m_BasePosition= LogicalVector2.InvalidValue;

    public AI_BasicGold(LogicComponent lc)
        : base(lc)
    {
        m_OnUpdateStateDelegates[(int)Status.Idle]         = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)Status.EscapeCorner] = OnUpdateState_EscapeCorner;
        m_OnUpdateStateDelegates[(int)Status.Waiting]      = OnUpdateState_Waiting;

        m_OnEnterStateDelegates[(int)Status.Waiting]       = OnEnterState_Waiting;

        // Attaches the on-hit buff defined in the data under KeyChain.BUFF_BasicGoldOnHit.
        Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_BasicGoldOnHit);
        Buff onHit         = new Buff(m_Logic, buffData);
        m_Logic.AddBuff(onHit);

        // Replaced by a new timer each time Waiting is entered.
        m_WaitTimer = new GameTimer(0.5f);

        SetState(Status.Idle);
    }

    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null) { return false; }

        m_ChangeDelay -= Time.deltaTime;

        if (m_BasePosition.IsInvalid() == false)
        {
            float distance = LogicalVector2.CalcSqrDistance(m_BasePosition, m_Logic.Position);

            // Compares squared values. For example, with m_Gap at 60 the base is dropped once the
            // squared distance exceeds 3600. The delays are zeroed so a new base can be picked in
            // this same call.
            if (distance > m_Gap * m_Gap)
            {
                m_BasePosition = LogicalVector2.InvalidValue;
                m_ChangeDelay  = 0f;
                m_RandomDelay  = 0f;

                SetState(Status.Idle);
            }
        }

        if ((m_BasePosition.IsInvalid() == true) && (m_ChangeDelay <= 0f))
        {
            m_Distance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);

            // With the base on the target's position, the Idle step then heads directly away from
            // the target.
            if (m_Distance < 15625)//125 * 125
            {
                m_BasePosition = m_TargetLogic.Position;

                // Blocks both this proximity check and Hit from moving the base for three seconds.
                m_ChangeDelay = 3.0f;
            }
        }

        return true;
    }
    void OnUpdateState_Idle()
    {
        if (m_BasePosition.IsInvalid() == true)
        {
            // With no base, a base is set every two seconds via SetChaseBasePosition.
            m_RandomDelay += Time.deltaTime;

            if(m_RandomDelay > 2.0f)
            {
                SetChaseBasePosition();

                m_RandomDelay = 0.0f;
            }
        }

        if ((m_Logic.Order.Type == OrderType.None) && (m_BasePosition.IsInvalid() == false))
        {
            LogicalVector2 direction = m_Logic.Position - m_BasePosition;
            // The direction is normalized and then scaled, so every normal step is exactly 70
            // units long.
            direction.Normalize();

            direction *= 70f;
            m_Gap = 60f;

            LogicalVector2 position = m_Logic.Position + direction;
            LogicalVector2 bounce   = GlobalVariables.BouncePosition(m_Logic, position);

            // A changed x means the step would cross a horizontal stage limit. The escape then
            // pushes the other way: for example, if the position's x is greater than the bounced
            // x, the factor is -1.
            if(position.x != bounce.x)
            {
                m_EscapeFactorX = (position.x > bounce.x) ? -1 : 1;

                SetState(Status.EscapeCorner);
            }
            else
            {
                m_Logic.IssueOrder(new Order(OrderType.Move, new Target(position)));

                SetState(Status.Waiting);
            }
        }
    }

    void OnUpdateState_EscapeCorner()
    {
        if ((m_Logic.Order.Type == OrderType.None) && (m_BasePosition.IsInvalid() == false))
        {
            // The vertical factor is picked only once; see m_EscapeFactorY.
            if(m_EscapeFactorY == 0f)
            {
                if(m_BasePosition.y != m_Logic.Position.y)
                {
                    bool isUp = (m_BasePosition.y > m_Logic.Position.y);

                    // Takes +0.3 when the base is above this enemy and more than two body radii
                    // inside StageLimit.y. The mirror case against StageLimit.w takes -0.3.
                    if((isUp == true) && (m_BasePosition.y > GlobalVariables.StageLimit.y + (m_Logic.BodyRadius * 2f)))
                    {
                        m_EscapeFactorY = 0.3f;
                    }
                    else if((isUp == false) && (m_BasePosition.y < GlobalVariables.StageLimit.w - (m_Logic.BodyRadius * 2f)))
                    {
                        m_EscapeFactorY = -0.3f;
                    }
                }

                // Fallback when neither limit test passed: move toward the vertical middle of the
                // stage.
                if(m_EscapeFactorY == 0f)
                {
                    float middle = (GlobalVariables.StageLimit.y + GlobalVariables.StageLimit.w) / 2f;

                    if(m_BasePosition.y > middle)
                    {
                        m_EscapeFactorY = -0.3f;
                    }
                    else
                    {
                        m_EscapeFactorY = 0.3f;
                    }
                }
            }

            LogicalVector2 direction = new LogicalVector2(m_EscapeFactorX, m_EscapeFactorY);

            // For example, factors (-1, 0.3) give an offset of (-300, 90), which is then clipped
            // to the stage. m_Gap widens to 200 for this longer move.
            direction *= 300f;
            m_Gap = 200f;

            LogicalVector2 position = GlobalVariables.ClippingPosition(m_Logic, m_Logic.Position + direction);

            m_Logic.IssueOrder(new Order(OrderType.Move, new Target (position)));

            SetState(Status.Waiting);
        }
    }

    public void OnEnterState_Waiting()
    {
        // A fresh half-second timer is created on each entry, so every wait lasts the full 0.5
        // seconds.
        m_WaitTimer = new GameTimer(0.5f);
        m_WaitTimer.Start();
    }

    public void OnUpdateState_Waiting()
    {
        if (m_Logic.Order.Type == OrderType.None)
        {
            // The timer only advances once the move order has ended. Waiting ends when the timer
            // fires or is no longer enabled.
            if(m_WaitTimer.Update(GameConstants.FixedTimeStep) || (m_WaitTimer.Enabled == false))
            {
                SetState(Status.Idle);
                return;
            }
        }
    }

    public void Hit(LogicComponent hitLogic, LogicalVector2 hitPosition)
    {
        // Hits during m_ChangeDelay are ignored, so for three seconds after a base is set a hit
        // cannot move it.
        if ((hitPosition.IsInvalid() == true) || (m_ChangeDelay > 0f) || (hitLogic == null)) { return; }

        m_BasePosition = hitPosition;

        // A hit exactly at this enemy's position would give a zero flee direction. The base is
        // moved one unit toward the hitter, so Idle then flees away from the hitter.
        if(LogicalVector2.CalcSqrDistance(m_BasePosition, m_Logic.Position) == 0f)
        {
            LogicalVector2 normal = m_Logic.Position - hitLogic.Position;
            normal.Normalize();

            m_BasePosition -= normal;
        }

        m_ChangeDelay = 3f;
    }

    void SetChaseBasePosition()
    {
        // Places the base one unit on the side away from the target. Idle's "away from base" step
        // therefore moves 70 units toward the target.
        m_BasePosition = m_Logic.Position;

        LogicalVector2 normal = m_TargetLogic.Position - m_Logic.Position;
        normal.Normalize();

        m_BasePosition -= normal;
    }
}
