public class Player_Enemy : Player
{
    public Player_Enemy()
        : base()
    {
    }

    #region Core

    /// <summary>
    /// Each update clears enemies whose target is below the top priority, lists free slots per
    /// player slot by squared distance, assigns greedily, then gives a nearest top-priority target
    /// to any unit still without one.
    /// </summary>
    public override void LogicUpdate()
    {
        // process the enemy slot system
        // 1st: find out useable slot list first
        //      1-1: get all melee slots in the specific lane
        //      1-2: find out all currently alive and off-slot units to get the nearest order
        // 2nd: order each units by the nearest order
        var plSlotList = m_ObjectManager.PlayerSlotList;
        var plSlotCount = plSlotList.Count;
        var plUnitList = m_ObjectManager.PlayerUnitList;
        // find out the highest priority value
        int maxPriority = 0;
        foreach (var plUnit in plUnitList)
        {
            if (plUnit.IsTargetable == false) continue;

            if (plUnit.Data.TargettingPriority > maxPriority)
            {
                maxPriority = plUnit.Data.TargettingPriority;
            }
        }

        // for candidate units in each slot
        OrderedList<CandidateInfo>[] candidates = new OrderedList<CandidateInfo>[plSlotList.Count];
        for (int i = 0; i < plSlotCount; i++)
        {
            candidates[i] = new OrderedList<CandidateInfo>();
        }

        // fill slot candidates
        for (int objIdx = 0; objIdx < m_ObjectList.Count; objIdx++)
        {
            var enemy = m_ObjectList[objIdx];
            if (enemy.IsOrderable == false || enemy.AI == null) continue;

            // check targetting priority first
            // :after setting the AI target, waiting until the target dies
            if (enemy.AI.TargetLogic != null &&
                maxPriority > enemy.AI.TargetLogic.Data.TargettingPriority)
            {
                // Clearing is only expected to free the slot and target, so the unit can be placed
                // again in this same pass.
                enemy.AI.Clear();
            }

            if (enemy.AI.UseSlot && enemy.AI.Slot == null)
            {
                // update slot order
                for (int i = 0; i < plSlotCount; i++)
                {
                    var candidateSlot = plSlotList[i];
                    if (candidateSlot.IsEnabled == false || !candidateSlot.OwnerLogic.IsTargetable ||
                        candidateSlot.OccupiedLogic != null) continue;

                    // check targetting priority
                    if (candidateSlot.OwnerLogic.Data.TargettingPriority < maxPriority) continue;

                    // insert new candidate
                    float distance = LogicalVector2.CalcSqrDistance(candidateSlot.AbsolutePosition, enemy.Position);
                    candidates[i].Add(distance, new CandidateInfo(enemy, distance));
                }
            }
        }

        // assign slot to each units
        bool uokay = true;
        // Each pass takes the single closest unit-to-slot pair across all slots. This repeats
        // until no free slot has a candidate, so the nearest pairs are always filled first.
        while (uokay)
        {
            uokay = false;
            // This is only a sentinel; squared distances at or above it are never chosen.
            float minDistance = 100000000f;
            MeleeSlot currentSlot = null;
            LogicComponent currentLogic = null;
            for (int plSlotIdx = 0; plSlotIdx < plSlotCount; ++plSlotIdx)
            {
                var plSlot = plSlotList[plSlotIdx];

                if (plSlot.IsEnabled == false || !plSlot.OwnerLogic.IsTargetable ||
                    plSlot.OccupiedLogic != null) continue;

                // find out the best candidate
                LogicComponent candidate = (candidates[plSlotIdx].Count == 0) ? null : candidates[plSlotIdx][0].Logic;
                // Candidates that were already given a slot in an earlier pass are dropped from
                // the front of the list, so one unit never takes two slots.
                while (candidate != null && candidate.AI.Slot != null)
                {
                    candidates[plSlotIdx].RemoveOrderedAt(0);
                    candidate = (candidates[plSlotIdx].Count == 0) ? null : candidates[plSlotIdx][0].Logic;
                }

                if (candidate == null) continue;

                if (minDistance > candidates[plSlotIdx][0].Distance)
                {
                    minDistance = candidates[plSlotIdx][0].Distance;
                    currentSlot = plSlot;
                    currentLogic = candidate;
                }
            } // for plSlotListidx

            if (currentSlot != null)
            {
                // At least one unit arrived to slot
                uokay = true;
                SetSlot(currentSlot, currentLogic);
            }
        } // while


        // pick target for only free-roaming units (targetting unit only)
        foreach (var eneUnit in m_ObjectList)
        {
            if (eneUnit.IsOrderable == false || eneUnit.AI == null || eneUnit.AI.TargetLogic != null) continue;

            float minDistance = 100000000f;
            LogicComponent bestUnit = null;

            foreach (var plUnit in plUnitList)
            {
                if (plUnit.IsTargetable && plUnit.Data.TargettingPriority == maxPriority)
                {
                    float distance = LogicalVector2.CalcSqrDistance(plUnit.Position, eneUnit.Position);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        bestUnit = plUnit;
                    }
                }
            }
            // This is null when no targetable unit has the top priority.
            eneUnit.AI.TargetLogic = bestUnit;
        }
		
    }

    public override void AddObject(LogicComponent lc)
    {
        // The unit is killed but is still added to the list below.
        if (GameConstants.IsEnemyTimeToDie)
        {
            lc.Kill(null, ImpactType.None);
        }

        if (lc.AI != null && lc.AI.UseSlot)
		{
			// check occupied slots
            OrderedList<MeleeSlot> occupiedSlot = new OrderedList<MeleeSlot>();
			var plSlotList = m_ObjectManager.PlayerSlotList;
			foreach (var plSlot in plSlotList)
			{
				if (plSlot.IsEnabled && plSlot.OwnerLogic.IsTargetable && plSlot.OccupiedLogic != null)
				{
					float distance = LogicalVector2.CalcSqrDistance(plSlot.AbsolutePosition, lc.Position);
					occupiedSlot.Add(distance, plSlot);
				}
			}
			
            // cancel order if the new unit got better slot than the currently occupied slot
            for (int i = 0; i < occupiedSlot.Count; i++)
            {
                var meleeSlot = occupiedSlot[i];
                LogicalVector2 currentAttacker = meleeSlot.OccupiedLogic.Position;
                float currentOrder = LogicalVector2.CalcSqrDistance(meleeSlot.AbsolutePosition, currentAttacker);

                // reorder only if the current unit has bigger order than the new unit
                if (currentOrder > occupiedSlot.GetPriority(i))
                {
                    // set new attacker for the current slot
                    SetSlot(meleeSlot, lc);
                    break;
                }
            }
        }
		
        base.AddObject(lc);
    }
	
    public override void RemoveObject(LogicComponent lc)
    {
        // ai must clear its slot before destroy
        // slot can maintain its validation
        if (lc.AI != null && lc.AI.Slot != null)
        {
            lc.AI.Slot.Clear(true);
        }

        base.RemoveObject(lc);
    }

    #endregion

    private void SetSlot(MeleeSlot slot, LogicComponent lc)
    {
        // The slot's previous occupant is cleared before the new unit and the slot are linked both
        // ways.
        slot.Clear(false);
        lc.AI.SetSlot(slot);
        slot.OccupiedLogic = lc;
    }

    public void SetFlee()
    {
        foreach (var logic in this.m_ObjectList)
        {
            var ai = logic.AI;
            if (ai == null) continue;
            // Units that have already been processed as dead are not told to flee.
            if (logic.IsProcessedDead) continue;
            ai.IsFleeing = true;
        }
    }

    #region structures

    private struct CandidateInfo
    {
        public LogicComponent Logic;
        public float Distance;
        public CandidateInfo(LogicComponent lc, float distance)
        {
            Logic = lc;
            Distance = distance;
        }
    }

    #endregion
}
