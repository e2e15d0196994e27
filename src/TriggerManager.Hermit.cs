/*
 * Skill handlers for the Hermit character. InitSkillHandler_Hermit registers them by skill key, or
 * in one case by message handler type. Most of them compute damage once with CalcSkillDamage and
 * collect opponents in a circle or a forward rectangle. Each opponent found takes full damage.
 * Same-side objects in the same area, other than the caster, take 5% of it. SpinCharge works in
 * two steps: SpinChargeStart must reset lc.SkillLoopCount, and each SpinChargeHit call then reads
 * that count to choose the knockback, reach and damage, and raises it by one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class TriggerManager : MessageHandler
{
	//=============================================================
	//Skill
	public void InitSkillHandler_Hermit()
	{
		// Each slot is indexed by the skill key cast to int, so every key used here has to fall
		// inside the delegate array's bounds.
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_HermitCrushLoop] = new SkillHandlerDelegate(SkillHandler_HermitCrushLoop) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_HermitClawsAttack] = new SkillHandlerDelegate(SkillHandler_HermitClawsAttack) ;
		// The second claws skill reuses the first handler, so both deal the same damage over the
		// same area.
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_HermitClawsAttack2] = new SkillHandlerDelegate(SkillHandler_HermitClawsAttack) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_HermitPrickleStart] = new SkillHandlerDelegate(SkillHandler_HermitPrickleStart) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_HermitSpinChargeHit] = new SkillHandlerDelegate(SkillHandler_HermitSpinChargeHit) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_HermitSpinChargeStart] = new SkillHandlerDelegate(SkillHandler_HermitSpinChargeStart) ;
		// This slot sits in the message-handler table, so the prickle buff reacts to messages
		// rather than to a skill trigger.
		m_MessageSkillHandlerDelegates[(int)SkillHandlerType.HermitPrickleBuff] = new MessageSkillHandlerDelegate(SkillHandler_HermitPrickleBuff) ;
	}
	
	public void SkillHandler_HermitCrushLoop(LogicComponent lc, Target target)
	{
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_HermitCrush) ;
		LogicalVector2 center = lc.CalcRelativePositon (ObjectDirection.Front, new LogicalVector2(0,0)) ;
		OwnerType oppo = GameConstants.GetOpponentOwner(lc.Owner) ;
		
		// Both lists use a radius of 85 around the centre just computed; the caster can appear in
		// the same-side list, which the check below filters out.
		List<LogicComponent> enemyList = m_ObjectManager.FindObjectInRange(oppo, center, 85) ;
		List<LogicComponent> allyList = m_ObjectManager.FindObjectInRange(lc.Owner, center, 85) ;
		foreach(LogicComponent lcEnemy in enemyList)
		{
			lcEnemy.Hit(lc, ImpactType.Weapon, damage, lc.IsOnCritical) ;
		}
		foreach(LogicComponent lcAlly in allyList)
		{
			if (lcAlly != lc)
			{
				// Same-side objects caught in the area take 5% of the skill damage, so 200 damage
				// becomes 10.
				lcAlly.Hit(lc, ImpactType.Weapon, damage * 0.05f, lc.IsOnCritical) ;
			}
		}
	}
	
	public void SkillHandler_HermitClawsAttack(LogicComponent lc, Target target)
	{
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_HermitClawsAttack) ;
		OwnerType oppo = GameConstants.GetOpponentOwner(lc.Owner) ;
		LogicalVector2 lt = lc.Position ;
		// The box runs from the caster's position to a point 150 units ahead; the two lines below
		// stretch it 40 units each way on y, making a band 80 units tall.
		LogicalVector2 rb = lc.CalcRelativePositon (ObjectDirection.Front, new LogicalVector2(150,0)) ;
		lt.y -= 40 ;
		rb.y += 40 ;
		
		List<LogicComponent> enemyList = m_ObjectManager.FindObjectInRect(oppo, lt, rb) ;
		List<LogicComponent> allyList = m_ObjectManager.FindObjectInRect(lc.Owner, lt, rb) ;
		if (enemyList.Count > 0)
		{
			foreach(LogicComponent lcEnemy in enemyList)
			{
				lcEnemy.Hit(lc, ImpactType.Weapon, damage, lc.IsOnCritical) ;
			}
		}
		if (allyList.Count > 0)
		{
			foreach(LogicComponent lcAlly in allyList)
			{
				if (lcAlly != lc)
				{
					lcAlly.Hit(lc, ImpactType.Weapon, damage * 0.05f, lc.IsOnCritical) ;
				}
			}
		}
	}
	
	public void SkillHandler_HermitPrickleStart(LogicComponent lc, Target target)
	{
		Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_HermitPrickle) ;
		Buff buff = new Buff(lc, buffData) ;
		lc.AddBuff(buff) ;
	}
	
	public void SkillHandler_HermitPrickleBuff(LogicComponent lc, Message message)
	{
		// The cast assumes this handler only receives hit messages; any other message type would
		// throw here.
		MessageHit hit = (MessageHit)message ;
		if (null == hit.Source)
		{
			return ;
		}
		LogicComponent attacker = hit.Source ;
		// A reservable unit reflects damage back only when it is the current player character;
		// every other attacker type is always hit.
		if (attacker.Type == ObjectType.ReservableUnit && m_ObjectManager.CurrentPC != attacker)
		{
			return ;
		}
		// The reflected hit comes from the buff holder and is never critical. With 120 incoming
		// damage and a multiplier of 0.5, the attacker would take 60.
		attacker.Hit(lc, ImpactType.Weapon, hit.Damage * SkillSpecificVariables.Mult_HermitPrickleReflex, false) ;
	}
	
	public void SkillHandler_HermitSpinChargeStart(LogicComponent lc, Target target)
	{
		// SpinChargeHit depends on this reset, because it counts its calls from zero.
		lc.SkillLoopCount = 0 ;
	}
	
	public void SkillHandler_HermitSpinChargeHit(LogicComponent lc, Target target)
	{
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_HermitSpinCharge) ;
		OwnerType oppo = GameConstants.GetOpponentOwner(lc.Owner) ;
		LogicalVector2 lt = lc.Position ;
		LogicalVector2 rb ;
		
		// Calls 4 through 12 each add a forward knockback buff to the caster, which drives it
		// along while it spins.
		if (lc.SkillLoopCount >= 4 && lc.SkillLoopCount < 13)
		{
			Buff b = new Buff(lc, true, false, true, false,false,false,false, false) ; 
			b.MoveDirection = ObjectDirection.Front ;
			b.ChangeKnockBackData(500, 0.1f, 0) ;
			lc.AddBuff(b) ;
		}
		
		// Calls 0–5 reach 30 units at 70% damage, calls 6–12 reach 140 units, and calls from 13 on
		// reach 100 units; all three use full damage from call 6 on.
		if (lc.SkillLoopCount < 6)
		{
			damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_HermitSpinCharge) * 0.7f ;
			rb = lc.CalcRelativePositon (ObjectDirection.Front, new LogicalVector2(30,0)) ;
		}
		else if (lc.SkillLoopCount < 13)
		{
			rb = lc.CalcRelativePositon (ObjectDirection.Front, new LogicalVector2(140,0)) ;
		}
		else
		{
			rb = lc.CalcRelativePositon (ObjectDirection.Front, new LogicalVector2(100,0)) ;
		}
		lt.y -= 40 ;
		rb.y += 40 ;
		
		List<LogicComponent> enemyList = m_ObjectManager.FindObjectInRect(oppo, lt, rb) ;
		List<LogicComponent> allyList = m_ObjectManager.FindObjectInRect(lc.Owner, lt, rb) ;
		if (enemyList.Count > 0)
		{
			foreach(LogicComponent lcEnemy in enemyList)
			{
				lcEnemy.Hit(lc, ImpactType.Weapon, damage, lc.IsOnCritical) ;
			}
		}
		if (enemyList.Count > 0)
		{
			foreach(LogicComponent lcAlly in allyList)
			{
				if (lcAlly != lc)
				{
					lcAlly.Hit(lc, ImpactType.Weapon, damage * 0.05f, lc.IsOnCritical) ;
				}
			}
		}
		
		// The count rises even when nothing is hit, so the phase moves forward once per call.
		++lc.SkillLoopCount ;
	}
}
