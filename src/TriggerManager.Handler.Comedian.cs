/*
 * Implements the comedian's skills under ids 42 to 53: kung fu hits, a body slam, a penetration
 * dash and a smooth talk buff. The kung fu hits build a box from the caster's position to a point
 * ahead and widen it in y. They knock back or launch the enemies inside, then nudge the caster
 * forward with a self knockback buff. The penetration dash is split over two calls that share the
 * PenetrationList field: id 50 records the enemies in the path and id 51 later damages that stored
 * list, so 50 must run first. These handlers query OwnerType.Enemy directly rather than the
 * caster's opponent.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TriggerManager : MessageHandler, ILogicalObject
{
    public void InitSkillHandler_Comedian()
    {
        // Ids 42, 43 and 44 all run the first-hit handler, so those three hits share range, damage
        // multiplier and knockback.
        m_SkillHandlerDelegates[42] = SkillHandler_KungFuHit_1;
        m_SkillHandlerDelegates[43] = SkillHandler_KungFuHit_1;
        m_SkillHandlerDelegates[44] = SkillHandler_KungFuHit_1;
        m_SkillHandlerDelegates[45] = SkillHandler_KungFuHit_4;
        m_SkillHandlerDelegates[46] = SkillHandler_KungFuHit_5;
        m_SkillHandlerDelegates[47] = SkillHandler_KungFuHitFinish;
        m_SkillHandlerDelegates[48] = SkillHandler_KungFuSelfMoveBuff;
        m_SkillHandlerDelegates[52] = SkillHandler_BodyslamDamage;
        m_SkillHandlerDelegates[49] = SkillHandler_BodyslamSelfMoveBuff;
        m_SkillHandlerDelegates[50] = SkillHandler_PenetrationSelfMoveBuff;
        m_SkillHandlerDelegates[51] = SkillHandler_PenetrationDamage;
		m_SkillHandlerDelegates[53] = SkillHandler_SmoothTalkBuff;
	}

	public void SkillHandler_SmoothTalkBuff(LogicComponent lc, Target target)
	{
		// Both buffs go to the current player character rather than to lc, and nothing happens
		// when there is none.
		if (m_ObjectManager.CurrentPC != null)
		{
			// The Birth buff is added before the main Smooth Talk buff.
			Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_Smooth_Talk_Birth);
			Buff buff = new Buff(m_ObjectManager.CurrentPC, buffData);
			
			m_ObjectManager.CurrentPC.AddBuff(buff);
			
			buffData = DataDB.FindBuffData(KeyChain.BUFF_Smooth_Talk);
			buff = new Buff(m_ObjectManager.CurrentPC, buffData);
			
			m_ObjectManager.CurrentPC.AddBuff(buff);
		}
	}
	
	public void SkillHandler_PenetrationSelfMoveBuff(LogicComponent lc, Target target)
	{
		Buff buff = new Buff(lc, true, false, true, false, false, false, false, false);
		
		buff.MoveDirection = ObjectDirection.Front;
		// Dash of 800 power over 0.25 s toward the caster's front.
		buff.ChangeKnockBackData(800f, 0.25f, 0f);
		
		lc.AddBuff(buff);
		
		LogicalVector2 leftPos = lc.Position;
		LogicalVector2 rightPos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(200f, 0f));
		
		// Moving the two corners apart in y gives a band 60 units tall from the caster to 200
		// units ahead.
		leftPos.y -= 30;
		rightPos.y += 30;
		
		// The list is only stored here; SkillHandler_PenetrationDamage reads it on a later call,
		// after the dash has moved the caster.
		PenetrationList = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, leftPos, rightPos);
	}
	
	public void SkillHandler_PenetrationDamage(LogicComponent lc, Target target)
	{
		// 데미지
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_Penetration);
		
		if (PenetrationList.Count > 0)
		{
			// Every unit stored at the start of the dash is launched, because the area is not
			// queried again.
			AirBorne(lc, PenetrationList, ImpactType.Blow, damage, 100, 0.5f);
		}
		
		Buff buff = new Buff(lc, true, false, true, false, false, false, false, false);
		
		buff.MoveDirection = ObjectDirection.Front;
		// A short 100-power, 0.2 s push follows the strike.
		buff.ChangeKnockBackData(100, 0.2f, 0f);
		
		lc.AddBuff(buff);
	}
	
	public void SkillHandler_KungFuHit_1(LogicComponent lc, Target target)
	{
		// 데미지
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_KungFuHit_1);
		
		LogicalVector2 leftPos = lc.Position;
		LogicalVector2 rightPos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(80f, 0f));
		
		leftPos.y -= 30;
		rightPos.y += 30;
		
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, leftPos, rightPos);
		
		if (list.Count > 0)
		{
			// Targets are pushed with 80 power while the caster's own push below is only 50.
			KnockBack(lc, list, ImpactType.FastBlow, damage, 80, 0.2f, true, false, ObjectDirection.Right);
		}		
		
		Buff buff = new Buff(lc, true, false, true, false, false, false, false, false);
		
		buff.MoveDirection = ObjectDirection.Front;
		buff.ChangeKnockBackData(50, 0.2f, 0f);
		
		lc.AddBuff(buff);
	}		
	
	public void SkillHandler_KungFuHit_4(LogicComponent lc, Target target)
	{
		// 데미지
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_KungFuHit_4);
		
		LogicalVector2 leftPos = lc.Position;
		LogicalVector2 rightPos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(90f, 0f));
		
		leftPos.y -= 30;
		rightPos.y += 30;
		
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, leftPos, rightPos);
		
		if (list.Count > 0)
		{
			// The fourth hit adds a 100-power, 0.5 s lift to the knockback.
			KnockBack_With_AirBorne(lc, list, ImpactType.FastBlow, damage, 80, 0.5f, 100, 0.5f);
		}		
		
		Buff buff = new Buff(lc, true, false, true, false, false, false, false, false);
		
		buff.MoveDirection = ObjectDirection.Front;
		buff.ChangeKnockBackData(80, 0.2f, 0f);		
		
		lc.AddBuff(buff);
	}		
	
	public void SkillHandler_KungFuHit_5(LogicComponent lc, Target target)
	{
		// 데미지
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_KungFuHit_5);
		
		LogicalVector2 leftPos = lc.Position;
		LogicalVector2 rightPos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(90f, 0f));
		
		leftPos.y -= 30;
		rightPos.y += 30;
		
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, leftPos, rightPos);
		
		if (list.Count > 0)
		{
			KnockBack(lc, list, ImpactType.FastBlow, damage, 50, 0.2f, true, false, ObjectDirection.Right);
		}		
		
		Buff buff = new Buff(lc, true, false, true, false, false, false, false, false);
		
		buff.MoveDirection = ObjectDirection.Front;
		buff.ChangeKnockBackData(80, 0.2f, 0f);
		
		lc.AddBuff(buff);
	}	

	public void SkillHandler_KungFuHitFinish(LogicComponent lc, Target target)
	{
		// 데미지
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_KungFuHitFinish);
		
		LogicalVector2 leftPos = lc.Position;
		LogicalVector2 rightPos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(100f, 0f));
		
		// The finisher reaches 100 ahead in an 80-tall band and, unlike the other hits, adds no
		// self push.
		leftPos.y -= 40;
		rightPos.y += 40;
		
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, leftPos, rightPos);
		
		if (list.Count > 0)
		{
			KnockBack_With_AirBorne(lc, list, ImpactType.Blow, damage, 200, 0.5f, 80, 0.5f);		
		}
	}		
	
	public void SkillHandler_KungFuSelfMoveBuff(LogicComponent lc, Target target)
	{
		SelfBuff(lc, KeyChain.BUFF_SkillKungFuSelfMove, ObjectDirection.Front);

	}		

	public void SkillHandler_BodyslamDamage(LogicComponent lc, Target target)
	{
		// 데미지
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_BodySlam);
		
		// A circle of radius 80 around the caster's position, not a box in front.
		List<LogicComponent> list = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, lc.Position, 80);
		
		if (list.Count > 0)
		{
			KnockBack_With_AirBorne(lc, list, ImpactType.Blow, damage, 200, 0.5f, 70, 0.5f);			
		}
		
		// The quake and floor effect play even when no enemy was in range.
		m_CameraManager.StartQuake(15f, 0.3f);
		AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_QUAKE");
	}		

	public void SkillHandler_BodyslamSelfMoveBuff(LogicComponent lc, Target target)
	{
		SelfBuff(lc, KeyChain.BUFF_SkillBodySlamSelfMove, ObjectDirection.Front);
	}		
	
}
