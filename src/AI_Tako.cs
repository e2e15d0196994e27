/// <summary>
/// Runs a ranged enemy that fires its first skill whenever it is usable and otherwise backs away
/// from a target within 250 units. Idle steps 50 units straight away from the target. If that step
/// would be pushed back sideways, Idle switches to EscapeCorner, which moves diagonally until the
/// target is at least 200 units off and then returns to Idle.
/// </summary>
public class AI_Tako : AI_EnemyBase
{
    private enum Status
    {
        Idle,
        EscapeCorner,
        Count
    }

    private Skill m_FireSkill;
    /// <summary>
    /// This holds a squared distance, so the 62500 and 40000 checks mean 250 and 200 units.
    /// </summary>
    private float m_Distance;
    /// <summary>
    /// Per-axis signs for the escape move. The y sign is picked only while it is still 0.
    /// </summary>
    private float m_EscapeFactorX;
    private float m_EscapeFactorY;

    public AI_Tako(LogicComponent lc) : base(lc)
    {
        m_FireSkill = lc.Skills[0];

        m_OnUpdateStateDelegates[(int)Status.Idle] = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)Status.EscapeCorner] = OnUpdateState_EscapeCorner;

        SetState(Status.Idle);
    }

    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
        {
            return false;
        }

        m_Distance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);

        if (m_FireSkill.Usable)
        {
            if (m_Logic.Order.Type != OrderType.Skill)
            {
                // The cast is not reissued while a skill order is running. Returning false gives
                // the same result as having no target.
                m_Logic.IssueOrder(new Order(OrderType.Skill, 0, new Target(m_TargetLogic)));
            }
            return false;
        }

        return true;
    }

    private void OnUpdateState_Idle()
    {
        if (m_Logic.Order.Type == OrderType.None && m_Distance < 62500.0f)
        {
            LogicalVector2 dest = m_Logic.Position - m_TargetLogic.Position;
            dest.Normalize();
            dest *= 50.0f;

            LogicalVector2 target = m_Logic.Position + dest;
            LogicalVector2 clipped = GlobalVariables.BouncePosition(m_Logic, target);

            // A changed x means the step would leave the stage sideways, so the x sign points back
            // toward the clipped side. For example, a target x of 520 clipped to 500 gives -1.
            if (target.x != clipped.x)
            {
                if (target.x > clipped.x)
                {
                    m_EscapeFactorX = -1.0f;
                }
                else if (target.x < clipped.x)
                {
                    m_EscapeFactorX = 1.0f;
                }
                SetState(Status.EscapeCorner);
                return;
            }

            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(target)));
        }
    }

    private void OnUpdateState_EscapeCorner()
    {
        if (m_Logic.Order.Type == OrderType.None)
        {
            if (m_EscapeFactorY == 0.0f)
            {
                if (m_TargetLogic.Position.y != m_Logic.Position.y)
                {
                    // The y sign follows the target's side only when the target lies beyond
                    // StageLimit.y plus two body radii (upward) or below StageLimit.w minus two
                    // (downward). Otherwise the fallback below heads for the half of the stage the
                    // target is not in.
                    bool top = m_TargetLogic.Position.y > m_Logic.Position.y;

                    if (top)
                    {
                        if (m_TargetLogic.Position.y > GlobalVariables.StageLimit.y + m_Logic.BodyRadius * 2)
                        {
                            m_EscapeFactorY = 1.0f;
                        }
                    }

                    if (!top)
                    {
                        if (m_TargetLogic.Position.y < GlobalVariables.StageLimit.w - m_Logic.BodyRadius * 2)
                        {
                            m_EscapeFactorY = -1.0f;
                        }
                    }
                }


                if (m_EscapeFactorY == 0.0f)
                {
                    float center = (GlobalVariables.StageLimit.y + GlobalVariables.StageLimit.w) / 2.0f;
                    if (m_TargetLogic.Position.y > center)
                    {
                        m_EscapeFactorY = -1.0f;
                    }
                    else
                    {
                        m_EscapeFactorY = 1.0f;
                    }
                }
            }


            LogicalVector2 diff = new LogicalVector2(m_EscapeFactorX, m_EscapeFactorY);
            diff *= 50.0f;
            LogicalVector2 dest = GlobalVariables.ClippingPosition(m_Logic, m_Logic.Position + diff);
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(dest)));


            // The diagonal move is issued before this check, so the move that ends the escape is
            // still carried out.
            if (m_Distance >= 40000.0f)
            {
                SetState(Status.Idle);
                return;
            }
        }
    }
}
