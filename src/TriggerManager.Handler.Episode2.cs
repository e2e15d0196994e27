/*
 * Implements episode 2 enemy skills: a fox dash hit, a devil spear projectile, a tako fire
 * projectile and a hammer slam. The projectile skills are split in two. The fire handler calls
 * LogicComponent_DelivererProjectile.CreateProjectile, and the damage handler later runs with the
 * projectile as lc and hits what it reaches. The tako shot is aimed at the given target object,
 * while the spear is launched along the caster's facing.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TriggerManager : MessageHandler, ILogicalObject
{
    public void InitSkillHandler_Enemy_Episode2()
    {
        m_SkillHandlerDelegates[115] = SkillHandler_FoxBonk;
        m_SkillHandlerDelegates[116] = SkillHandler_DevilSpear;
        m_SkillHandlerDelegates[119] = SkillHandler_SpearDamage;
        
        m_SkillHandlerDelegates[141] = SkillHandler_ShootTakoFire;
        m_SkillHandlerDelegates[142] = SkillHandler_ShootTakoDamage;
        
        m_SkillHandlerDelegates[140] = SkillHandler_LikeHammer;
    }

    
    public void SkillHandler_ShootTakoFire(LogicComponent lc, Target target)
    {              
        // ProjectileTargetType.Object makes the shot use the target as passed in.
        LogicComponent_DelivererProjectile.CreateProjectile(KeyChain.DELIVERER_PROJECTILE_Fire, lc, target, ProjectileTargetType.Object, true, true, 0);
    }
    
    public void SkillHandler_ShootTakoDamage(LogicComponent lc, Target target)
    {       
        // 데미지
        float damage =  CalcSkillDamage(lc, SkillSpecificVariables.Mult_TakoFire);

        if (target.Object != null)
        {
            // Only the target object is hit, with Explosion impact, and nothing happens when it is
            // null.
            target.Object.Hit(lc, ImpactType.Explosion, damage, lc.IsOnCritical); 
        }
    }

    public void SkillHandler_DevilSpear(LogicComponent lc, Target target)
    {        
        // The direction is (-1, 0) when the caster faces left and (1, 0) otherwise.
        LogicalVector2 dir = new LogicalVector2(lc.Direction == ObjectDirection.Left ? -1 : 1, 0);
        
        LogicComponent_DelivererProjectile.CreateProjectile(KeyChain.DELIVERER_PROJECTILE_Spear, lc, new Target(dir), ProjectileTargetType.Finding, true, false, 0);
    }
    
    public void SkillHandler_SpearMove(LogicComponent lc, Target target)
    {   
    }
    
    public void SkillHandler_SpearDisappear(LogicComponent lc, Target target)
    {
    }

    public void SkillHandler_SpearDamage(LogicComponent lc, Target target)
    {       
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_DevilSpear);

        // Here lc is the spear, and units in its ordered skill's BlackList are excluded from the
        // search.
        List<LogicComponent> list = m_ObjectManager.FindObjectInRange(OwnerType.Player, lc, 35f, lc.OrderedSkill.BlackList, true);
        
        if (list.Count > 0)
        {
            foreach (LogicComponent item in list)
            {
                // Only the first unit found is hit, then the spear is killed and the loop ends, so
                // one spear damages one unit.
                item.Hit(lc, ImpactType.Blow, damage, lc.IsOnCritical);
                lc.Kill(null, ImpactType.None);
                break;
            }
        }
    }
    
    public void SkillHandler_FoxBonk(LogicComponent lc, Target target)
    {
		// 데미지
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FoxBonk);

		LogicalVector2 leftPos = lc.Position;
		LogicalVector2 rightPos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(180f, 0f));

		// The box runs from the caster to 180 units ahead and is 60 units tall.
		leftPos.y -= 30;
		rightPos.y += 30;

		OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(opponent, leftPos, rightPos);

		if (list.Count > 0)
		{
			foreach (LogicComponent item in list)
			{				
				item.Hit(lc, ImpactType.Blow, damage, lc.IsOnCritical);
			}
		}		

		// The hit is resolved first, then the caster dashes forward with 800 power for 0.25 s.
		Buff buff = new Buff(lc, true, false, true, false, false, false, false, false);

		buff.MoveDirection = ObjectDirection.Front;
		buff.ChangeKnockBackData(800, 0.25f, 0f);

		lc.AddBuff(buff);
    }
    
    public void SkillHandler_LikeHammer(LogicComponent lc, Target target)
    {
        // 데미지
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_LikeHammer);
        
        LogicalVector2 relativePos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(75f, 0f));
        
        float rectWidth = 75f;
        float rectHeight = 35f;
        
        // Half sizes of 75 and 35 around a point 75 ahead make a 150 by 70 box.
        LogicalVector2 leftPos = relativePos - new LogicalVector2(rectWidth, rectHeight);
        LogicalVector2 rightPos = relativePos + new LogicalVector2(rectWidth, rectHeight);

        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        
        List<LogicComponent> list = m_ObjectManager.FindObjectInRect(opponent, leftPos, rightPos);
        
        if (list.Count > 0)
        {
            // The quake plays only when something is in the box.
            m_CameraManager.StartQuake(10f, 0.2f);
            
            foreach (LogicComponent item in list)
            {
                Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_Stun);
                // Each target gets a 0.3 s stun before the damage is applied.
                Buff buff = new Buff(item, buffData, 0.3f);

                item.AddBuff(buff);

                item.Hit(lc, ImpactType.Blow, damage, lc.IsOnCritical);
            }
        }
    }
}
