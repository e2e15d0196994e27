/*
 * Skill handlers for the Nyancat character: a short bite, a summon, and a dash that runs across
 * several calls. SkillHandler_NyancatDashBegin must run first. It stores the start position in the
 * shared m_SkillInitialPosition, pushes the caster forward with a buff, and resets SkillLoopCount.
 * Each SkillHandler_NyancatDash call then uses that count to size its hit box.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TriggerManager : MessageHandler
{
	//Player_Nyancat
	//=============================================================
	//Skill
	public void InitSkillHandler_Nyancat()
	{
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_NyancatBite] = new SkillHandlerDelegate(SkillHandler_NyancatBite) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_NyancatDash] = new SkillHandlerDelegate(SkillHandler_NyancatDash) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_NyancatDashBegin] = new SkillHandlerDelegate(SkillHandler_NyancatDashBegin) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_NyancatSummon] = new SkillHandlerDelegate(SkillHandler_NyancatSummon) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_MahjongDrop] = new SkillHandlerDelegate(SkillHandler_MahjongDrop) ;	
	}
	
	public void SkillHandler_NyancatBite(LogicComponent lc, Target target)
	{
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_NyanCatBite) ;
		OwnerType oppo = GameConstants.GetOpponentOwner(lc.Owner) ;
		
		// The bite covers a box from the caster to 90 units ahead.
		LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 0, 90,80) ;		
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(oppo,rect) ;
		if (list.Count > 0)
		{
			foreach(LogicComponent lcDamage in list)
			{
				lcDamage.Hit(lc, ImpactType.Blow, damage, lc.IsOnCritical) ; 
			}
		}		
	}
	
	public void SkillHandler_NyancatDashBegin(LogicComponent lc, Target target)
	{
		m_SkillInitialPosition = lc.Position ;		
		
		Buff b = new Buff(lc, true, false, true, false,false,false,false, false) ; 
		b.MoveDirection = ObjectDirection.Front ;
		b.ChangeKnockBackData(1200, 0.5f, 0) ;		
		lc.AddBuff(b) ;
		
		lc.SkillLoopCount = 0 ;
	}
	
	public void SkillHandler_NyancatDash(LogicComponent lc, Target target)
	{
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_NyanCatDash) ;
		float speed= 90 ;
		float time = 0.15f ;
		OwnerType oppo = GameConstants.GetOpponentOwner(lc.Owner) ;
		
		List<LogicComponent> list = new List<LogicComponent>() ;
		// The first three calls widen the box by 132 units on each side: count 0 spans −50 to 100,
		// count 1 spans −182 to 232, and count 2 spans −314 to 364. These calls skip blacklisted
		// objects.
		if (lc.SkillLoopCount < 3)
		{
			float left = -50 - 132 * lc.SkillLoopCount ;
			float right = 100 + 132 * lc.SkillLoopCount ;
			LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, left, right,70) ;		
			list = m_ObjectManager.FindObjectInRect(oppo,rect, lc.OrderedSkill.BlackList) ;
		}
		else
		{
			// From the fourth call on, a small fixed box without the blacklist is used.
			LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, -25, 80,70) ;		
			list = m_ObjectManager.FindObjectInRect(oppo,rect) ;
		}
		
		if (list.Count > 0)
		{
			// Knockback speed is 90 + 15 = 105, lasting 0.15.
			KnockBack(lc, list, ImpactType.Blow, damage, speed + 15, time, true, false, ObjectDirection.Right) ;
		}	
		
		++lc.SkillLoopCount ;
		// The count wraps back to 0 after eight calls, so the widening hit boxes appear again on
		// the ninth.
		if (lc.SkillLoopCount >= 8)
		{
			lc.SkillLoopCount = 0 ;
		}
	}
}
