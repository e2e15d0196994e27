using UnityEngine;
using System;

/// <summary>
/// A position next to an owner unit that at most one enemy can occupy. Two slots are equal when
/// they share a UniqueID.
/// </summary>
public class MeleeSlot : IEquatable<MeleeSlot>
{
    /// <summary>
    /// Shared by all slots and never reset, so every ID is unique for the whole run.
    /// </summary>
    private static int UniqueIDCursor = 0;

    public int UniqueID;
    public int SlotIndex;
    public bool IsEnabled;
    public LogicComponent OwnerLogic;
    public LogicComponent OccupiedLogic;
    public LogicalVector2 RelativePosition;
    public float Distance;

    /// <summary>
    /// Two neighboring slots. When this slot is freed, an occupant can move in from one of them.
    /// </summary>
    public MeleeSlot[] LinkedSlots;

    public MeleeSlot(LogicComponent ownerLogic, int slotIndex)
    {
        UniqueID = UniqueIDCursor++;
        OwnerLogic = ownerLogic;
        OccupiedLogic = null;
        SlotIndex = slotIndex;
        IsEnabled = true;
        LinkedSlots = new MeleeSlot[2];
    }

    /// <summary>
    /// enableTranslate: when true, the first occupied linked slot hands its occupant over to this
    /// slot, so the gap closes up.
    /// </summary>
    public void Clear(bool enableTranslate = true)
    {
        if (OccupiedLogic != null)
        {
            if (OccupiedLogic.AI != null)
            {
                OccupiedLogic.AI.SetSlot(null);
            }

            if (enableTranslate)
            {
                for (int i = 0; i < 2; ++i)
                {
                    if (LinkedSlots[i] != null && LinkedSlots[i].OccupiedLogic != null)
                    {
                        OccupiedLogic = LinkedSlots[i].OccupiedLogic;
                        // Passes false so the linked slot doesn't refill itself in turn and set
                        // off a chain reaction.
                        LinkedSlots[i].Clear(false);
                        // Assumes the moved occupant has an AI; a unit without one would throw
                        // here. The linked slot's Clear took its slot and target, so both are set.
                        OccupiedLogic.AI.SetSlot(this);
                        return;
                    }
                }
            }
        }

        // Reached only when no occupant was moved in, so the slot ends up empty.
        OccupiedLogic = null;
    }

    /// <summary>
    /// Follows the owner as it moves, since only the offset is stored.
    /// </summary>
    public LogicalVector2 AbsolutePosition { get { return OwnerLogic.Position + RelativePosition; } }

    #region IEquatable Members

    public bool Equals(MeleeSlot other)
    {
        if (other == null)
        {
            return false;
        }

        return this.UniqueID == other.UniqueID;
    }

    #endregion
}
