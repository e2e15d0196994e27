/*
 * Skill handlers for the Indiana character: a screen-wide bombardment, a plain shot, a backflip
 * that drops a mine, the mine's explosion, and a bullet that explodes near enemies. The
 * bombardment and the bullet each spread across several calls. A start handler resets
 * SkillLoopCount, and a repeated handler reads it to vary its position or to decide when to stop.
 * The bombardment resets the caster's count. The bullet resets the count on the projectile it
 * creates, so later checks run with that projectile as lc.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class TriggerManager : MessageHandler
{
	public void InitSkillHandler_Indiana()
	{
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_IndianaShot] = new SkillHandlerDelegate(SkillHandler_IndianaShot) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_IndianaTumble] = new SkillHandlerDelegate(SkillHandler_IndianaTumble) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_BusterShot] = new SkillHandlerDelegate(SkillHandler_BusterShot) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_IndianaBombardment] = new SkillHandlerDelegate(SkillHandler_IndianaBombardment) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_IndianaBombardmentDamage] = new SkillHandlerDelegate(SkillHandler_BombardmentDamage) ;	
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_BusterShotCheckEnemy] = new SkillHandlerDelegate(SkillHandler_BusterShotCheckNearEnemy) ;	
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_MineBomb] = new SkillHandlerDelegate(SkillHandler_MineBomb) ;	
		
	}	
	
	public void SkillHandler_IndianaBombardment(LogicComponent lc, Target target)
	{
		// The bombardment is placed from the visible stage centre rather than the caster, so it
		// follows the camera.
		LogicalVector2 center = m_CameraManager.GetVisibleStageCenter() ;
		AddGlobalEffect(GlobalEffectSide.Front, center, "AREA_BOMBARDMENT") ;
		// SkillHandler_BombardmentDamage shifts each strike by this counter, so it must start at
		// zero here.
		lc.SkillLoopCount = 0 ;
	}
	
	public void SkillHandler_BombardmentDamage(LogicComponent lc, Target target)
	{
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_IndianaBombardment) ;
		// Each strike covers a third of the logical screen width and its full height.
		float halfRangeX = StageConstants.LogicalScreenSize.x /6 ;
		float halfRangeY = StageConstants.LogicalScreenSize.y * 0.5f ;
		LogicalVector2 center = m_CameraManager.GetVisibleStageCenter() ;
		// Strikes move 120 units right on each call: count 0 lands at −120, count 1 at the centre,
		// count 2 at +120.
		center.x = center.x + (120 * (lc.SkillLoopCount-1)) ;
		LogicalVector2 leftTop = center - new LogicalVector2(halfRangeX, halfRangeY) ;
		LogicalVector2 rightBottom = center + new LogicalVector2(halfRangeX, halfRangeY) ;
		LogicalRect rect = new LogicalRect(leftTop, rightBottom) ;
		// Only enemy-owned objects are searched, and objects on the ordered skill's blacklist are
		// skipped.
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, rect, lc.OrderedSkill.BlackList) ;
		
		if (list.Count > 0)
		{
			KnockBack(lc, list, ImpactType.Blow, damage, 1, 0.1f, true, false, ObjectDirection.Right) ;
		}
		
		++lc.SkillLoopCount ;
		
		// The camera shakes on every strike, even when nothing was hit.
		m_CameraManager.StartQuake(15,0.2f) ;
	}
	
	public void SkillHandler_IndianaShot(LogicComponent lc, Target target)
	{
		// Damage comes from lc.CalcDamage rather than CalcSkillDamage. The hit only lands when the
		// target carries an object; a position-only target does nothing.
		float damage = lc.CalcDamage(SkillSpecificVariables.Mult_IndianaShot) ;
		if (target.Object != null)
		{
			target.Object.Hit(lc, ImpactType.None, damage, lc.IsOnCritical) ;
		}
	}
	
	public void SkillHandler_IndianaTumble(LogicComponent lc, Target target)
	{		
		//backflip
		LogicalVector2 pos = lc.CalcRelativePositon (ObjectDirection.Front, new LogicalVector2(1,0)) ;
		// The mine spawns one unit ahead of the caster, clipped by ClippingPosition, and always
		// belongs to the player side whoever the caster is.
		pos = GlobalVariables.ClippingPosition(lc,pos) ;
		LogicComponent_Deliverer deliver = m_ObjectManager.CreateObject(KeyChain.DELIVERER_AREA_Mine, pos, OwnerType.Player, ObjectDirection.Left, lc.GrowthLevel) as LogicComponent_Deliverer ;
		deliver.DuplicateCreatorStats(lc) ;
		// LastTarget is cleared before the mine receives its skill order.
		m_ObjectManager.LastTarget = null;
		deliver.IssueOrder(new Order(OrderType.Skill, target)) ;
		
		// move
		Buff b = new Buff(lc, true, false, true, false,false,false,false, false) ; 
		// The movement buff pushes the caster opposite to its facing, giving the backward tumble.
		b.MoveDirection = (lc.Direction == ObjectDirection.Left) ? ObjectDirection.Right : ObjectDirection.Left ;
		b.ChangeKnockBackData(400,0.5f,0f) ;
		lc.AddBuff(b) ;
	}
	
	public void SkillHandler_MineBomb(LogicComponent lc, Target target)
	{
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_IndianaMine) ;
		OwnerType oppo = GameConstants.GetOpponentOwner(lc.Owner) ;

		// Opponents within 60 units of the mine itself take explosion damage.
		List<LogicComponent> list = m_ObjectManager.FindObjectInRange(oppo, lc, 60, true)	;
		if (list.Count > 0)
		{
			foreach(LogicComponent lcDamage in list)
			{
				lcDamage.Hit(lc, ImpactType.Explosion, damage, lc.IsOnCritical) ;				
			}
		}
		AddGlobalEffect(GlobalEffectSide.Front, lc.Position, "EFFECT_MINE") ;
		
		m_CameraManager.StartQuake(3,0.2f) ;		
	}
	
	public void SkillHandler_BusterShot(LogicComponent lc, Target target)
	{
		// The bullet flies straight along the caster's facing: x is −1 when facing left and +1
		// otherwise.
		LogicalVector2 dir = new LogicalVector2(lc.Direction == ObjectDirection.Left ? -1 : 1, 0) ;
		LogicComponent_DelivererProjectile p  = LogicComponent_DelivererProjectile.CreateProjectile(KeyChain.DELIVERER_PROJECTILE_BusterBullet, lc, new Target(dir), ProjectileTargetType.Finding, true, false, 0, true, 80) ;
		// SkillHandler_BusterShotCheckNearEnemy counts its checks on this projectile from this
		// zero.
		p.SkillLoopCount = 0 ;
	}
	
	public void SkillHandler_BusterShotCheckNearEnemy(LogicComponent lc, Target target)
	{
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_IndianaBustShot) ;
		// A projectile without an ordered skill does nothing and does not advance its counter.
		if (null == lc.OrderedSkill)
		{
			return ;
		}
		List<LogicComponent> list = m_ObjectManager.FindObjectInRange(GameConstants.GetOpponentOwner(lc.Owner), lc, 40, true)	;
		// The bullet detonates when an opponent is within 40 units, or on its ninth check (count
		// 8) even with nobody near.
		if (list.Count > 0 || lc.SkillLoopCount == 8)
		{
			OwnerType oppo = GameConstants.GetOpponentOwner(lc.Owner) ;
			// The blast rectangle reaches from 20 units behind the bullet to 150 units ahead.
			LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, -20, 150,150) ;		
			List<LogicComponent> targetList = m_ObjectManager.FindObjectInRect(oppo,rect) ;
			foreach (LogicComponent lcDamage in targetList)
			{
				lcDamage.Hit(lc,ImpactType.Blow,damage, lc.IsOnCritical) ;
			}
			lc.Kill(null, ImpactType.None);
			//exp
			LogicalVector2 pos = lc.Position ;
			// The effect is raised by the bullet's altitude so that it appears where the bullet is
			// drawn.
			pos.y -= lc.Data.Altitude ;
			AddGlobalEffect(GlobalEffectSide.Front, pos, "EFFECT_BULLET", lc.Direction) ;
		}
		++lc.SkillLoopCount ;
	}
}
