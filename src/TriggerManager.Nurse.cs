/*
 * Skill handlers for the Nurse character: a healing buff on the player character, water traps and
 * the poison they cause, trap detonation, and a charm on nearby enemies. Some handlers run per
 * skill call. Others are buff handlers: they take only the Buff and act on buff.Logic. Water traps
 * link several handlers. SkillHandler_WaterGround creates trap objects, and
 * SkillHandler_IssueOrderWaterTrapExplode later finds every trap in NPCList and destroys it.
 * SkillHandler_WaterIntoxicate stores the caster on each poison buff, and SkillHandler_PoisonWater
 * uses that caster both to compute damage and as the source of the hit.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TriggerManager : MessageHandler
{
	//Player_Nurse
	//=============================================================
	//Skill
	public void InitSkillHandler_Nurse()
	{
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_ShootWaterTrap] = new SkillHandlerDelegate(SkillHandler_ShootWaterTrap) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_IntoxicateWater] = new SkillHandlerDelegate(SkillHandler_WaterIntoxicate) ;
		// Buff handlers get their own table, indexed by SkillHandlerType or buff key, and receive
		// the Buff instead of a caster and target.
		m_BuffSkillHandlerDelegates[(int)SkillHandlerType.PoisonWater] = new BuffSkillHandlerDelegate(SkillHandler_PoisonWater) ;	
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_IssueOrderWaterTrapExplode] = new SkillHandlerDelegate(SkillHandler_IssueOrderWaterTrapExplode) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_SeduceNearby] = new SkillHandlerDelegate(SkillHandler_SeduceNearby) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_WaterGround] = new SkillHandlerDelegate(SkillHandler_WaterGround) ;
		m_SkillHandlerDelegates[(int)KeyChain.SKILL_FirstAid] = new SkillHandlerDelegate(SkillHandler_FirstAid) ;		
		m_BuffSkillHandlerDelegates[(int)KeyChain.BUFF_FirstAidHeal] = new BuffSkillHandlerDelegate(SkillHandler_NurseHealOverTime) ;	
		m_BuffSkillHandlerDelegates[(int)SkillHandlerType.CharmDamageOverTime] = new BuffSkillHandlerDelegate(SkillHandler_CharmDamageOverTime) ;	
	}
	
	public void SkillHandler_FirstAid(LogicComponent lc, Target target)
	{
		if (null != m_ObjectManager.CurrentPC)
		{
			// The first aid buff goes to the current player character, not the caster, and only if
			// that character is alive and the buff data exists.
			Data_Buff buff = DataDB.FindBuffData(KeyChain.BUFF_First_Aid) ;
			if (null == buff || null == m_ObjectManager.CurrentPC || false == m_ObjectManager.CurrentPC.IsAlive)
			{
				return ;
			}
			
			Buff firstAidBuff = new Buff(m_ObjectManager.CurrentPC, buff);
			m_ObjectManager.CurrentPC.AddBuff(firstAidBuff);
		}
	}
	
	public void SkillHandler_CharmDamageOverTime(Buff buff)
	{
		if (null == buff || null == buff.Logic)
		{
			return ;			
		}
		LogicComponent targetLC = buff.Logic ;
		// A charmed target damages itself for 4% of its max HP each tick: 500 max HP gives 20
		// poison damage, never critical.
		float damage = targetLC.MaxHP * 0.04f;
		targetLC.Hit(targetLC, ImpactType.Poison, damage, false) ;
	}
	
	public void SkillHandler_NurseHealOverTime(Buff buff)
	{
		if (null == buff || null == buff.Logic)
		{
			return ;			
		}
		LogicComponent targetLC = buff.Logic ;
		// The heal is 5% of max HP each tick, so a 400 HP target regains 20.
		float damage = targetLC.MaxHP * 0.05f ;
		targetLC.Regeneration_Health(damage, false) ;
	}
	
	public void SkillHandler_ShootWaterTrap(LogicComponent lc, Target target)
	{		
		// The water projectile flies in an arc to the target position.
		LogicComponent_DelivererProjectile.CreateProjectile_Parabolic(KeyChain.DELIVERER_PROJECTILE_Water, lc, target, ProjectileTargetType.Position, 200, 400, 150f, 400f, 0) ; 
	}
	
	public void SkillHandler_WaterIntoxicate(LogicComponent lc, Target target)
	{
		float hx = 45 ;
		float hy = 25 ;
		// The search box is centred on the caster, 90 units wide and 50 tall.
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, lc.Position - new LogicalVector2(hx,hy), lc.Position + new LogicalVector2(hx,hy)) ;
		foreach(LogicComponent lcTarget in list)
		{
			Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_Water_Poison) ;
			Buff buff = new Buff(lcTarget, buffData) ;
			// Storing the caster and copying its stats lets SkillHandler_PoisonWater compute
			// damage from the buff and credit the caster with the hit.
			buff.Caster = lc ;
			buff.DuplicateCreatorStats(lc) ;
			lcTarget.AddBuff(buff) ;
		}		
	}
	
	public void SkillHandler_PoisonWater(Buff buff)
	{
		if (null == buff || null == buff.Logic)
		{
			return ;			
		}
		LogicComponent targetLC = buff.Logic ;
		float damage = CalcSkillDamage(buff, SkillSpecificVariables.Mult_Water) ;
		targetLC.Hit(buff.Caster, ImpactType.Poison, damage, false) ;
	}
	
	public void SkillHandler_IssueOrderWaterTrapExplode(LogicComponent lc, Target target)
	{
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_WaterExplode) ;		
		int explodedCount = 0 ;
		// The table is keyed by ObjectIndex, so an enemy caught by several traps at once is hit
		// only once.
		Dictionary<int, LogicComponent> damageTable = new Dictionary<int, LogicComponent>() ;
		
		foreach(LogicComponent lcTrap in m_ObjectManager.NPCList)
		{
			if (lcTrap.Data.ID == KeyChain.DELIVERER_AREA_Water)
			{
				++explodedCount ;
				AddGlobalEffect(GlobalEffectSide.Front, lcTrap.Position, "EFFECT_WATEREXPLOSION") ;
				List<LogicComponent> list = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, lcTrap.Position, 100)	;
				foreach(LogicComponent lcDamage in list)
				{
					if (false == damageTable.ContainsKey(lcDamage.ObjectIndex))
					{
						damageTable.Add(lcDamage.ObjectIndex, lcDamage) ;
					}
				}
				// Each trap is destroyed as soon as its blast area has been collected.
				lcTrap.Kill(null, ImpactType.None);
			}
		}
		
		foreach(KeyValuePair<int, LogicComponent> kv in damageTable)
		{
			// All hits land after every trap has been processed, each with the full explosion
			// damage.
			kv.Value.Hit(lc,ImpactType.Explosion, damage, lc.IsOnCritical) ;
		}		
		
		// The camera shakes only if at least one trap existed.
		if (explodedCount > 0 )
		{
			m_CameraManager.StartQuake(3,0.1f) ;	
		}
	}
	
	public void SkillHandler_SeduceNearby(LogicComponent lc, Target target)
	{
		// Enemies within 100 units are affected. Each seduceable one gets a charmed AI, the charm
		// buff if it exists, and its collider switched off.
		List<LogicComponent> list = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, lc, 100, true) ;
		AddGlobalEffect(GlobalEffectSide.Front, lc.Position, "EFFECT_CASTINGLURE") ;
		
		Data_Buff buff = DataDB.FindBuffData(KeyChain.BUFF_Charm) ;
		int seduceCount = 0 ;
		foreach(LogicComponent lcTarget in list)
		{			
			if (lcTarget.Data.IsSeduceable == true)
			{
				lcTarget.AI = new AI_Charmed(lcTarget) ;
				
				if (null != buff)
				{
					lcTarget.AddBuff(new Buff(lcTarget, buff)) ;
				}
				
				lcTarget.SetColliderState(false) ;
				++seduceCount ;
			}
		}
		
		// The total is reported even when it is zero.
		MissionManager.AddSeduceCount(seduceCount) ;
	}
	
	public void SkillHandler_WaterGround(LogicComponent lc, Target target)
	{
		// The trap is created at level 1 on the NPC side, with stats copied from the caster, and
		// its loop count starts at zero.
		LogicComponent_Deliverer deliverer = m_ObjectManager.CreateObject(KeyChain.DELIVERER_AREA_Water, lc.Position, OwnerType.NPC, ObjectDirection.Left, 1) as LogicComponent_Deliverer ;
		deliverer.DuplicateCreatorStats(lc) ;
		deliverer.SkillLoopCount = 0 ;
		// The order's target is an invalid position, so the trap acts where it stands.
		deliverer.IssueOrder(new Order(OrderType.Skill, 0, new Target(LogicalVector2.InvalidValue))) ;
	}
}
