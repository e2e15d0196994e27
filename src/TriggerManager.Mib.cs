/*
 * Skill handlers for the Mib character: a knockback shotgun, an area stun, two summons placed at
 * random screen points, charming of a single target, and the summoned alien girl's explosion and
 * removal. Each handler acts only on the call it receives. Damage-dealing handlers compute damage
 * with CalcSkillDamage, and every search here looks for enemy-owned objects, not for the caster's
 * opponent. Summons are created on the player side at the caster's growth level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class TriggerManager : MessageHandler
{
	//=============================================================
	//Skill
	public void InitSkillHandler_Mib()
	{
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_MibShotGun] = new SkillHandlerDelegate(SkillHandler_MibShotGun) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_MemoryEraser] = new SkillHandlerDelegate(SkillHandler_MibMemoryEraser) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_CallBackUp] = new SkillHandlerDelegate(SkillHandler_MibCallBackUp) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_BackUpSeduce] = new SkillHandlerDelegate(SkillHandler_MibBackUpSeduce) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_Reaver] = new SkillHandlerDelegate(SkillHandler_MibReaverDrop) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_ExplosionAlienGirl] = new SkillHandlerDelegate(SkillHandler_MibAlienGirlExplosion) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_DisappearAlienGirl] = new SkillHandlerDelegate(SkillHandler_MibAlienGirlDisappear) ;
	}
	
	public void SkillHandler_MibShotGun(LogicComponent lc, Target target)
	{
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_MibShotgun) ;
		// The box is centred 140 units ahead with half-extents of 140 by 40, so it spans from the
		// caster to 280 units ahead and is 80 units tall.
		LogicalVector2 pos = lc.CalcRelativePositon (ObjectDirection.Front, new LogicalVector2(140,0)) ;
		float hx = 140 ;
		float hy = 40 ;
		LogicalVector2 lt = pos - new LogicalVector2(hx,hy) ;
		LogicalVector2 rb = pos + new LogicalVector2(hx,hy) ;	
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, lt, rb)	;
		if (list.Count > 0)
		{
			foreach(LogicComponent lcDamage in list)
			{				
				Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_LightningGun) ;
				Buff buff = new Buff(lcDamage, buffData) ;
				// The push direction depends only on x: targets to the right are pushed right, and
				// all others, including those at the same x, are pushed left.
				if (lc.Position.x < lcDamage.Position.x)
				{
					buff.MoveDirection = ObjectDirection.Right ;
				}
				else
				{
					buff.MoveDirection = ObjectDirection.Left ;
				}
				// The buff is attached before the hit lands.
				lcDamage.AddBuff(buff) ;
				lcDamage.Hit(lc, ImpactType.Blow, damage, lc.IsOnCritical) ;
			}
		}
	}
	
	public void SkillHandler_MibMemoryEraser(LogicComponent lc, Target target)
	{
		// Every enemy within 220 units is stunned for MemoryEraserTime; if the stun buff data is
		// missing, nobody is affected.
		List<LogicComponent> list = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, lc, 220, true) ;
		Data_Buff buff = DataDB.FindBuffData(KeyChain.BUFF_Stun) ;
		foreach(LogicComponent lcTarget in list)
		{
			if (null != buff)
			{
				lcTarget.AddBuff(new Buff(lcTarget, buff, SkillSpecificVariables.MemoryEraserTime)) ;
			}
		}
	}
	
	public void SkillHandler_MibCallBackUp(LogicComponent lc, Target target)
	{
		LogicalVector2 randomPos = GlobalVariables.GetRandomPointOnScreen() ;	
		// The backup appears at a random point on screen, faces the same way as the caster, and
		// shares its growth level.
		m_ObjectManager.CreateObject(KeyChain.SUMMONEE_John, randomPos, OwnerType.Player, lc.Direction, lc.GrowthLevel) ;
	}
	
	public void SkillHandler_MibBackUpSeduce(LogicComponent lc, Target target)
	{		
		if (null == target.Object)
		{
			return ;	
		}
		Data_Buff buff = DataDB.FindBuffData(KeyChain.BUFF_Charm) ;
		// Only targets whose data allows seducing are converted. Their AI is replaced with a
		// charmed AI, the charm buff is added if it exists, and the mission seduce count goes up
		// by one.
		if (target.Object.Data.IsSeduceable == true)
		{
			target.Object.AI = new AI_Charmed(target.Object) ;
			
			if (null != buff)
			{
				target.Object.AddBuff(new Buff(target.Object, buff)) ;
			}			
			MissionManager.AddSeduceCount(1) ;
		}
	}
	
	public void SkillHandler_MibReaverDrop(LogicComponent lc, Target target)
	{
		LogicalVector2 randomPos = GlobalVariables.GetRandomPointOnScreen() ;	
		// This summon always faces left, whatever the caster's facing.
		m_ObjectManager.CreateObject(KeyChain.SUMMONEE_AlienGirl, randomPos, OwnerType.Player, ObjectDirection.Left, lc.GrowthLevel) ;		
	}
	
	public void SkillHandler_MibAlienGirlExplosion(LogicComponent lc, Target target)
	{
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_AlienGirlExplosion) ;
		AddGlobalEffect(GlobalEffectSide.Front, lc.Position, "EFFECT_EXPLOSION") ;
		AddGlobalEffect(GlobalEffectSide.Front, lc.Position, "EFFECT_WATEREXPLOSION") ; 
		// Enemies within 100 units of the alien girl take explosion damage.
		List<LogicComponent> list = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, lc.Position, 100)	;
		foreach(LogicComponent lcDamage in list)
		{
			lcDamage.Hit(lc, ImpactType.Explosion, damage, lc.IsOnCritical) ;				
		}
	}
	
	public void SkillHandler_MibAlienGirlDisappear(LogicComponent lc, Target target)
	{
		// The alien girl removes herself, so lc must be the summoned object and not its creator.
		m_ObjectManager.RemoveObject(lc) ;			
	}
}
