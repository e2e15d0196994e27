/*
 * Keeps melee slots around player-side targets and drives the current PC's auto attack. AddObject
 * places six slots around each qualifying object at jittered angles, and RemoveObject frees them
 * and drops them from PlayerSlotList. Each LogicUpdate first recomputes whether every slot is
 * usable and clears slots whose occupant must leave. Then, when auto attack is on and the PC is
 * idle, it issues the reserved order or, once the wait allows, a Skill order on the last target or
 * on the first targetable enemy in watch range.
 */
using UnityEngine;

public class Player_PC : Player
{
    public static readonly int MeleeSlotCount = 6;
    /// <summary>
    /// Degrees from the +x axis: three slots on the right (335, 0, 25) and three on the left (155,
    /// 180, 205). The list needs at least MeleeSlotCount entries.
    /// </summary>
    public static readonly float[] SlotAngleList = { 0f, 25f, 155f, 180f, 205f, 335f };

    /// <summary>
    /// Null means no wait is running; it is reset whenever the PC has an order or an auto attack is
    /// issued.
    /// </summary>
    private GameTimer m_WaitingTimer;
    private bool m_UseAutoAttack = true;

    /// <summary>
    /// Write-only; LogicUpdate reads the backing field.
    /// </summary>
    public bool UseAutoAttack
    {
        set { m_UseAutoAttack = value; }
    }

    public override void LogicUpdate()
    {
        foreach (MeleeSlot meleeSlot in m_ObjectManager.PlayerSlotList)
        {
            // Enabled is rebuilt each tick: set to true, then turned off when the owner can't be
            // targeted or the slot's world spot, the same sum as AbsolutePosition, isn't
            // available.
            meleeSlot.IsEnabled = true;

            if (!meleeSlot.OwnerLogic.IsTargetable)
            {
                meleeSlot.IsEnabled = false;
            }
            else
            {
                LogicalVector2 pos = meleeSlot.OwnerLogic.Position + meleeSlot.RelativePosition;
                if (!GlobalVariables.IsAvailablePosition(pos))
                {
                    meleeSlot.IsEnabled = false;
                }
            }


            if (meleeSlot.OccupiedLogic != null)
            {
                // With its default argument, Clear may refill this slot from a linked slot's
                // occupant instead of leaving it empty.
                if (!meleeSlot.IsEnabled ||
                    (meleeSlot.OccupiedLogic.AI != null && meleeSlot.OccupiedLogic.AI.Slot == null))
                {
                    meleeSlot.Clear();
                }
            }
        }

        // Slot upkeep above runs even when auto attack is off.
        if (!m_UseAutoAttack)
        {
            return;
        }

        // A PC that isn't a LogicComponent_ReservableUnit gives null here and skips auto attack.
        LogicComponent_ReservableUnit pcLogic = m_ObjectManager.CurrentPC as LogicComponent_ReservableUnit;

        if (pcLogic == null || !pcLogic.IsOrderable)
        {
            return;
        }

        if (pcLogic.Order.Type == OrderType.None)
        {
            // A reserved order comes first and is used only once.
            if (pcLogic.ReservedOrder.Type != OrderType.None)
            {
                pcLogic.IssueOrder(pcLogic.ReservedOrder);
                pcLogic.ReservedOrder = Order.None;
            }
            else
            {
                if (m_WaitingTimer == null)
                    m_WaitingTimer = new GameTimer(0.5f);

                // Update is called first, so the timer advances on every idle tick. A Skill as the
                // last order bypasses the wait, and so does a timer that is no longer enabled.
                if (m_WaitingTimer.Update(GameConstants.FixedTimeStep) || !m_WaitingTimer.Enabled || pcLogic.LastOrder.Type == OrderType.Skill)
                {
                    LogicComponent lastTarget = m_ObjectManager.LastTarget;
                    // The search runs only when no last target is stored; the first targetable
                    // entry of the list wins.
                    if (lastTarget == null)
                    {
                        Data_ReservableUnit pcData = (Data_ReservableUnit)pcLogic.Data;
                        OrderedList<LogicComponent> enemyList = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, pcLogic, pcData.WatchRange, true);
                        foreach (LogicComponent lc in enemyList)
                        {
                            if (lc.IsTargetable)
                            {
                                lastTarget = lc;
                                break;
                            }
                        }
                    }

                    if (lastTarget != null && lastTarget.IsTargetable)
                    {
                        m_ObjectManager.LastTarget = lastTarget;
                        pcLogic.IssueOrder(new Order(OrderType.Skill, new Target(lastTarget)));
                        m_WaitingTimer = null;
                    }
                }
            }
        }
        else
        {
            m_WaitingTimer = null;
        }
    }

    public override void AddObject(LogicComponent lc)
    {
        base.AddObject(lc);

        // Depends on enum order: Unit and every later ObjectType qualify, and so does any object
        // with a positive TargettingPriority.
        if (lc.Type >= ObjectType.Unit ||
            lc.Data.TargettingPriority > 0)
        {

            for (int i = 0; i < MeleeSlotCount; ++i)
            {
                MeleeSlot meleeSlot = new MeleeSlot(lc, i);
                // Example: slot 1 has a base of 25°, and jitter of up to ±5° gives 20° to 30°
                // before conversion to radians.
                float angle = (SlotAngleList[i] + 5f * UnityEngine.Random.Range(-1f, 1f)) * Mathf.Deg2Rad;

                // Example: a BodyRadius of 20 gives 20 × 1.5 + 40 = 70.
                float distance = lc.BodyRadius * 1.5f + 40f;
                meleeSlot.RelativePosition = new LogicalVector2(distance * Mathf.Cos(angle), distance * Mathf.Sin(angle));
                meleeSlot.Distance = distance;

                m_ObjectManager.PlayerSlotList.Add(meleeSlot);
            }

        }
    }

    public override void RemoveObject(LogicComponent lc)
    {
        if (lc.Type >= ObjectType.Unit ||
            lc.Data.TargettingPriority > 0)
        {
            // Uses the same test as AddObject. Slots are gathered first and removed after the
            // loop, because removing from the list while enumerating it would break the foreach.
            int sCount = 0;
            MeleeSlot[] removeList = new MeleeSlot[MeleeSlotCount];
            foreach (MeleeSlot meleeSlot in m_ObjectManager.PlayerSlotList)
            {
                if (meleeSlot.OwnerLogic == lc)
                {
                    removeList[sCount++] = meleeSlot;
                    // False releases the occupant without pulling in occupants from linked slots.
                    meleeSlot.Clear(false);
                }
            }

            foreach (MeleeSlot meleeSlot in removeList)
            {
                m_ObjectManager.PlayerSlotList.Remove(meleeSlot);
            }
        }

        base.RemoveObject(lc);
    }
}
