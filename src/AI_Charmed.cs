/*
 * Makes a unit fight on the player's side. The constructor gives ownership of the unit to Player.
 * Each update, if the unit has no targetable target, it takes the first enemy that
 * FindObjectInRange returns within 100 units, then issues a Skill order on it while the unit is
 * orderable and idle.
 */
using UnityEngine;

public class AI_Charmed : AI_Flee
{
    #region Enums
    public enum State 
    {
        Idle,
        Attacking,
        Count,
    }
    #endregion

    private LogicComponent m_Target;
    public AI_Charmed(LogicComponent lc)
        : base(lc)
    {
        AI.m_ObjectManager.ChangeObjectOwner(lc, OwnerType.Player);
    }

    public override void SpecificUpdate()
    {
        if (m_Target == null || !m_Target.IsTargetable)
        {
            m_Target = null;

            OrderedList<LogicComponent> targettedList = AI.m_ObjectManager.FindObjectInRange(OwnerType.Enemy, m_Logic, 100f, true);
            if (targettedList.Count > 0)
            {
                m_Target = targettedList[0];
            }
        }

        if (m_Target != null)
        {
            if (m_Logic.IsOrderable)
            {
                // Only an order of type None is replaced, so an order that is running is never cut
                // short.
                if (m_Logic.Order.Type == OrderType.None)
                {
                    m_Logic.IssueOrder(new Order(OrderType.Skill, 0, new Target(m_Target)));
                }
            }
        }
    }

    public override void Clear()
    {
    }
}
