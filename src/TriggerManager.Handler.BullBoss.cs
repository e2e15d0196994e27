/*
 * Implements the bull boss's skill hits, which InitSkillHandler_BullBoss registers in
 * m_SkillHandlerDelegates under ids 102 to 109. Most hit handlers follow one pattern. They compute
 * damage with CalcSkillDamage, query both the caster's opponents and its own side in one area, and
 * give opponents full damage while same-side units get 5% of it. The head throw keeps state in
 * lc.SkillLoopCount: id 107 resets it, and each id 108 hit reads it and then raises it, so the
 * start has to fire before the hits.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TriggerManager : MessageHandler, ILogicalObject
{
    public void InitSkillHandler_BullBoss()
    {
        // Each id is a table slot, and assigning a slot again replaces whatever another
        // InitSkillHandler_ method put there.
        m_SkillHandlerDelegates[109] = SkillHandler_BullStomp;
        m_SkillHandlerDelegates[102] = SkillHandler_BullChargeSelfMove;
        m_SkillHandlerDelegates[103] = SkillHandler_BullChargeKnockBack;
        m_SkillHandlerDelegates[104] = SkillHandler_BullChargeFinish;
        m_SkillHandlerDelegates[105] = SkillHandler_BullCutSteakForked;
        m_SkillHandlerDelegates[106] = SkillHandler_BullCutSteakKnife;
        m_SkillHandlerDelegates[107] = SkillHandler_BullHeadThrowStart;
        m_SkillHandlerDelegates[108] = SkillHandler_BullHeadThrowHit;
    }
    
    public void SkillHandler_BullStomp(LogicComponent lc, Target target)
    {
        // 데미지
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_BullStomp);
        
        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        // The same 90 radius is queried for the caster's own side, so the stomp also catches the
        // boss's allies; list2 can contain the caster itself, which the second loop skips.
        List<LogicComponent> list1 = m_ObjectManager.FindObjectInRange(opponent, lc, 90, true);
        List<LogicComponent> list2 = m_ObjectManager.FindObjectInRange(lc.Owner, lc, 90, true);

        if (list1.Count > 0)
        {
            // The stun data is looked up once per list, and each unit gets its own 2.5 s Buff
            // built from it before it is hit.
            Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_Stun);

            foreach (LogicComponent item in list1)
            {
                Buff buff = new Buff(item, buffData, 2.5f);
                item.AddBuff(buff);
                item.Hit(lc, ImpactType.Blow, damage, lc.IsOnCritical);
            }
        }

        if (list2.Count > 0)
        {
            Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_Stun);

            foreach (LogicComponent item in list2)
            {
                if (item == lc)
                    continue;

                // Same-side units get the same 2.5 s stun as opponents.
                Buff buff = new Buff(item, buffData, 2.5f);
                item.AddBuff(buff);
                // Same-side units take 5% of the stomp damage, so 400 becomes 20.
                item.Hit(lc, ImpactType.Blow, damage * 0.05f, lc.IsOnCritical);
            }
        }

		// The quake and floor effect play whether or not anything was in range.
		m_CameraManager.StartQuake(15f, 0.3f);
        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_QUAKE");
    }
    
    /// <summary>
    /// Id 102 is mapped to this empty handler, so that trigger has no effect here.
    /// </summary>
    public void SkillHandler_BullChargeSelfMove(LogicComponent lc, Target target)
    {
    }
    
    public void SkillHandler_BullChargeKnockBack(LogicComponent lc, Target target)
    {
        // 데미지
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_BullCharge);
        
        // 넉백 파워
        float kbPower = 600f;

        // 넉백 시간
        float kbTime = 0.15f;
        
        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        // Opponents and the caster's side are looked up separately in the same box in front of the
        // caster.
        LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 0f, 80f, 80f);
        List<LogicComponent> list1 = m_ObjectManager.FindObjectInRect(opponent, rect);
        List<LogicComponent> list2 = m_ObjectManager.FindObjectInRect(lc.Owner, rect);
        
        if (list1.Count > 0)
        {
            KnockBack(lc, list1, ImpactType.Blow, damage, kbPower, kbTime, true, false, ObjectDirection.Right);
        }
        
        if (list2.Count > 0)
        {
            // Same-side units are knocked back with the same power and time but take only 5% of
            // the damage. The caster is in this list too, but KnockBack passes it over.
            KnockBack(lc, list2, ImpactType.Blow, damage * 0.05f, kbPower, kbTime, true, false, ObjectDirection.Right);
        }
        
        // 넉백 버프 부여
        Buff buff_1 = new Buff(lc, true, false, true, false, false, false, false, false);
        // The caster gets a knockback buff toward its front with the same 600 power and 0.15 s as
        // the targets, which moves the boss forward along with the units it shoves.
        buff_1.MoveDirection = ObjectDirection.Front;
        buff_1.ChangeKnockBackData(kbPower, kbTime, 0f);
        lc.AddBuff(buff_1);
    }
    
    public void SkillHandler_BullChargeFinish(LogicComponent lc, Target target)
    {
        // 데미지
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_BullChargeFinish);
        
        // 넉백 파워
        float kbPower = 600f;

        // 넉백 시간
        float kbTime = 0.3f;

        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        // Same call as the charge hit but with 100 in place of the first 80, Thrust impact and a
        // 0.3 s knockback, and no self buff is added afterwards.
        LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 0f, 100f, 80f);
        List<LogicComponent> list1 = m_ObjectManager.FindObjectInRect(opponent, rect);
        List<LogicComponent> list2 = m_ObjectManager.FindObjectInRect(lc.Owner, rect);
        
        if (list1.Count > 0)
        {
            KnockBack(lc, list1, ImpactType.Thrust, damage, kbPower, kbTime, true, false, ObjectDirection.Right);
        }
        
        if (list2.Count > 0)
        {
            KnockBack(lc, list2, ImpactType.Thrust, damage * 0.05f, kbPower, kbTime, true, false, ObjectDirection.Right);
        }
    }
    
    public void SkillHandler_BullCutSteakForked(LogicComponent lc, Target target)
    {
        // 데미지
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_BullSteakForked);

        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        // The hit area is a 50-unit circle centered 130 units ahead of the caster, not around the
        // caster.
        LogicalVector2 pos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(130f, 0f));
        List<LogicComponent> list1 = m_ObjectManager.FindObjectInRange(opponent, pos, 50f);
        List<LogicComponent> list2 = m_ObjectManager.FindObjectInRange(lc.Owner, pos, 50f);
        
        if (list1.Count > 0)
        {
            // The quake plays only when at least one opponent is struck.
            m_CameraManager.StartQuake(10f, 0.2f);

            Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_Stun);

            foreach (LogicComponent item in list1)
            {
                // The stun here lasts 1.5 s, shorter than the stomp's 2.5 s.
                Buff buff = new Buff(item, buffData, 1.5f);
                item.AddBuff(buff);
                item.Hit(lc, ImpactType.Weapon, damage, lc.IsOnCritical);
            }
        }
        
        if (list2.Count > 0)
        {
            Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_Stun);

            foreach (LogicComponent item in list2)
            {
                // The caster is passed over so the fork never stuns or damages the boss itself.
                if (item == lc)
                    continue;

                Buff buff = new Buff(item, buffData, 1.5f);
                item.AddBuff(buff);
                item.Hit(lc, ImpactType.Weapon, damage * 0.05f, lc.IsOnCritical);
            }
        }
    }
    
    public void SkillHandler_BullCutSteakKnife(LogicComponent lc, Target target)
    {
        // 데미지
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_BullSteakKnife);
        
        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        // An offset of 50 instead of 0 shifts the box; this hit deals damage only, with no stun or
        // knockback.
        LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 50f, 110f, 80f);
        List<LogicComponent> list1 = m_ObjectManager.FindObjectInRect(opponent, rect);
        List<LogicComponent> list2 = m_ObjectManager.FindObjectInRect(lc.Owner, rect);
        
        if (list1.Count > 0)
        {
            foreach (LogicComponent item in list1)
            {
                item.Hit(lc, ImpactType.Weapon, damage, lc.IsOnCritical);
            }
        }
        
        if (list2.Count > 0)
        {
            foreach (LogicComponent item in list2)
            {
                if (item == lc)
                    continue;
                
                // Same-side units take 5% of the knife damage.
                item.Hit(lc, ImpactType.Weapon, damage * 0.05f, lc.IsOnCritical);
            }
        }
    }
    
    public void SkillHandler_BullHeadThrowHit(LogicComponent lc, Target target)
    {
        // 데미지
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_BullHeadThrowHit);
        
        // 넉백 파워
        float kbPower = 600f;

        // 넉백 시간
        float kbTime = 0.1f;

        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        // The offset grows by 30 per hit: with SkillLoopCount 0, 1 and 2 the box starts 0, 30 and
        // 60 units out, so each hit lands further ahead.
        LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, (30f) * lc.SkillLoopCount, 60f, 80f);
        List<LogicComponent> list1 = m_ObjectManager.FindObjectInRect(opponent, rect);
        List<LogicComponent> list2 = m_ObjectManager.FindObjectInRect(lc.Owner, rect);
        
		// The small quake plays on every hit, even when nothing is in the box.
		m_CameraManager.StartQuake(3f, 0.1f);

        if (list1.Count > 0)
        {
            KnockBack(lc, list1, ImpactType.Blow, damage, kbPower, kbTime, true, false, ObjectDirection.Right);
        }
        
        if (list2.Count > 0)
        {
            KnockBack(lc, list2, ImpactType.Blow, damage * 0.05f, kbPower, kbTime, true, false, ObjectDirection.Right);
        }

        // Raised after the query, so the first hit after a start uses offset 0.
        lc.SkillLoopCount++;
    }
    
    public void SkillHandler_BullHeadThrowStart(LogicComponent lc, Target target)
    {
        // Resetting here makes each new throw start at offset 0 instead of continuing from the
        // previous throw's count.
        lc.SkillLoopCount = 0;
    }
}
