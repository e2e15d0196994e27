/*
 * Skill handlers for the Noodle character: several melee sweeps built from rectangles around the
 * caster, and a spit that launches projectiles. Each handler computes damage with lc.CalcDamage
 * and collects opponents with FindObjectInRect. It then either hits them directly or passes them
 * to KnockBack with a speed, duration and direction. The two body attacks differ mainly in which
 * side of the caster they search and in the knockback direction.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TriggerManager : MessageHandler
{
	//Player_Noodle
	//=============================================================
	//Skill
	public void InitSkillHandler_Noodle()
	{
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_NoodleWhipHit] = new SkillHandlerDelegate(SkillHandler_NoodleWhipHit) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_NoodleWhipShotHit] = new SkillHandlerDelegate(SkillHandler_NoodleWhipShotHit) ;
		// The head-attack key is routed to the back-body handler, which strikes behind the caster.
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_NoodleHeadAttack] = new SkillHandlerDelegate(SkillHandler_NoodleBackBodyAttack) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_NoodleBodyAttack] = new SkillHandlerDelegate(SkillHandler_NoodleBodyAttack) ;
		
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_ChopsticHit] = new SkillHandlerDelegate(SkillHandler_NoodleChopsticHit) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_NoodleSpliting] = new SkillHandlerDelegate(SkillHandler_NoodleSpliting) ;
	}
	
	public void SkillHandler_NoodleWhipShotHit(LogicComponent lc, Target target)
	{
		float damage = lc.CalcDamage(SkillSpecificVariables.Mult_NoodleWhipShot) ;
		OwnerType oppo = GameConstants.GetOpponentOwner(lc.Owner) ;
		
		// This rectangle matches the chopstick one; the two skills differ only in damage
		// multiplier and in knockback strength, 20 here against 1.
		LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 10, 230,60) ;		
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(oppo,rect) ;
		KnockBack(lc, list, ImpactType.Blow, damage, 20, 0.01f, true, false, ObjectDirection.Right) ;		
	}
	
	public void SkillHandler_NoodleChopsticHit(LogicComponent lc, Target target)
	{
		float damage = lc.CalcDamage(SkillSpecificVariables.Mult_NoodleChopstic) ;
		OwnerType oppo = GameConstants.GetOpponentOwner(lc.Owner) ;
		
		LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 10, 230,60) ;		
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(oppo,rect) ;
		KnockBack(lc, list, ImpactType.Blow, damage, 1, 0.01f, true, false, ObjectDirection.Right) ;		
	}
	
	public void SkillHandler_NoodleWhipHit(LogicComponent lc, Target target)
	{
		float damage = lc.CalcDamage(SkillSpecificVariables.Mult_NoodleWhip) ;
		OwnerType oppo = GameConstants.GetOpponentOwner(lc.Owner) ;
						
		// The plain whip reaches 250 units instead of 230, and it hits without knockback.
		LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 10, 250,60) ;		
		
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(oppo, rect) ;
		foreach(LogicComponent lcDamage in list)
		{
			lcDamage.Hit(lc, ImpactType.Blow, damage, lc.IsOnCritical) ; 
		}				
	}
	
	public void SkillHandler_NoodleBackBodyAttack(LogicComponent lc, Target target)
	{
		float damage = lc.CalcDamage(SkillSpecificVariables.Mult_NoodleBackBodyAttack) ;
		OwnerType oppo = GameConstants.GetOpponentOwner(lc.Owner) ;

		// The rectangle is placed behind the caster.
		LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Back, 0, 200,60) ;		
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(oppo, rect) ;
		if (list.Count > 0)
		{
			// The knockback direction is the opposite of the caster's facing, so targets behind
			// are pushed further back.
			ObjectDirection curDir = (lc.Direction == ObjectDirection.Left) ? ObjectDirection.Right : ObjectDirection.Left ;
			KnockBack(lc, list, ImpactType.Blow, damage, 600, 0.3f, true, true, curDir) ;
		}	
	}
	
	public void SkillHandler_NoodleBodyAttack(LogicComponent lc, Target target)
	{
		float damage = lc.CalcDamage(SkillSpecificVariables.Mult_NoodleBodyAttack) ;
		OwnerType oppo = GameConstants.GetOpponentOwner(lc.Owner) ;
		
		LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 0, 200,60) ;		
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(oppo, rect) ;
		if (list.Count > 0)
		{
			// Unlike the back attack, this pushes targets in the caster's own facing direction
			// with the same speed of 600 and duration of 0.3.
			KnockBack(lc, list, ImpactType.Blow, damage, 600, 0.3f, true, true, lc.Direction) ;
		}
	}
	
	public void SkillHandler_NoodleSpliting(LogicComponent lc, Target target)
	{
		// Three poison projectiles are fired, each with its own random target point on screen, so
		// they can land in three different places.
		LogicComponent_DelivererProjectile.CreateProjectile_Parabolic(KeyChain.DELIVERER_PROJECTILE_Poison, lc, new Target(GlobalVariables.GetRandomPointOnScreen()), ProjectileTargetType.Position, 400f, 800f, 150f, 400f, 0); 
		LogicComponent_DelivererProjectile.CreateProjectile_Parabolic(KeyChain.DELIVERER_PROJECTILE_Poison, lc, new Target(GlobalVariables.GetRandomPointOnScreen()), ProjectileTargetType.Position, 400f, 800f, 150f, 400f, 0); 
		LogicComponent_DelivererProjectile.CreateProjectile_Parabolic(KeyChain.DELIVERER_PROJECTILE_Poison, lc, new Target(GlobalVariables.GetRandomPointOnScreen()), ProjectileTargetType.Position, 400f, 800f, 150f, 400f, 0); 
	}
}
