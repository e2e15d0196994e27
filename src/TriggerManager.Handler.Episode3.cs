/*
 * Implements episode 3 enemy skills: an umbrella knock-up, the Dolharubang jump and crush, lion
 * mask fireworks and the fireworks projectile's damage. Jump and crush pair up. Jump raises
 * TargettingAvoidCount and InterruptAvoidCount from 0 to 1, and crush lowers them from 1 back to
 * 0, so crush must follow jump for the counts to return. Lion mask fire keeps a two-step cycle in
 * SkillLoopCount.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TriggerManager : MessageHandler, ILogicalObject
{
    public void InitSkillHandler_Enemy_Episode3()
    {
        m_SkillHandlerDelegates[171] = SkillHandler_UmbrellaUnfold;
        m_SkillHandlerDelegates[172] = SkillHandler_DolharubangJump;
        m_SkillHandlerDelegates[173] = SkillHandler_DolharubangCrush;
        m_SkillHandlerDelegates[175] = SkillHandler_LionmaskFire;
        m_SkillHandlerDelegates[176] = SkillHandler_FireworksDamage;
        m_SkillHandlerDelegates[174] = SkillHandler_WontonExplosion;
    }

    public void SkillHandler_UmbrellaUnfold(LogicComponent lc, Target target)
    {
        // 데미지
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_UmbrellaUnfold);        
        
        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        // The box uses an offset of -35 and is checked against opponents only.
        LogicalRect rect = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, -35, 110, 75);        
        List<LogicComponent> list = m_ObjectManager.FindObjectInRect(opponent, rect);
        
        if (list.Count > 0)
        {
            // Targets get a 400-power, 0.25 s knockback together with a 180-power, 0.25 s lift.
            KnockBack_With_AirBorne(lc, list, ImpactType.Blow, damage, 400, 0.25f, 180, 0.25f);
        }
    }

    public void SkillHandler_DolharubangJump(LogicComponent lc, Target target)
    {
        // The count is raised only from 0, so a second jump without a crush leaves it at 1.
        if (lc.TargettingAvoidCount == 0)
        {
            lc.TargettingAvoidCount++;
        }
        
        if (lc.InterruptAvoidCount == 0)
        {
            lc.InterruptAvoidCount++;
        }
    }

    public void SkillHandler_DolharubangCrush(LogicComponent lc, Target target)
    {
        // The count is lowered only when it is exactly 1, and any other value is left as it is.
        if (lc.TargettingAvoidCount == 1)
        {
            lc.TargettingAvoidCount--;
        }
        
        if (lc.InterruptAvoidCount == 1)
        {
            lc.InterruptAvoidCount--;
        }
        
        // 데미지
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_HarubangSlam);
        
        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);        
        // Opponents within 50 of the caster are hit; the quake and floor effect below play even
        // when none are.
        List<LogicComponent> list = m_ObjectManager.FindObjectInRange(opponent, lc, 50f, true);
        
        if (list.Count > 0)
        {
            foreach (LogicComponent item in list)
            {
                item.Hit(lc, ImpactType.Blow, damage, lc.IsOnCritical);
            }
        }
        
		m_CameraManager.StartQuake(15f, 0.3f);
        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_QUAKE");
    }
    
    public void SkillHandler_LionmaskFire(LogicComponent lc, Target target)
    {              
        LogicalVector2 dir = new LogicalVector2(lc.Direction == ObjectDirection.Left ? -1 : 1, 0);
        
        // A fireworks projectile is fired on every call, whatever the loop count.
        LogicComponent_DelivererProjectile.CreateProjectile(KeyChain.DELIVERER_PROJECTILE_Fireworks, lc, new Target(dir), ProjectileTargetType.Finding, true, false, 0);
        
        lc.SkillLoopCount++;
        
        // The count cycles: the first call makes it 1 and adds the effect, the second makes it 2
        // and resets it to 0, and the third adds the effect again, so the effect plays on every
        // other shot.
        if (lc.SkillLoopCount == 1)
        {
            AddEffect(lc, "EFFECT_FIREWORKS", ObjectEffectPart.Origin, ObjectEffectSide.Front, 0.9f);
        }
        else if (lc.SkillLoopCount >= 2)
        {
            lc.SkillLoopCount = 0;
        }
    }
    
    public void SkillHandler_FireworksDamage(LogicComponent lc, Target target)
    {       
        // 데미지
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_Fireworks);
        
        // Here lc is the projectile; damage is computed first, but without an ordered skill there
        // is no BlackList, so the call returns before querying.
        if (lc.OrderedSkill == null)
            return;
        
        List<LogicComponent> list = m_ObjectManager.FindObjectInRange(GameConstants.GetOpponentOwner(lc.Owner), lc, 35f, lc.OrderedSkill.BlackList, true);
        
        if (list.Count > 0)
        {
            foreach (LogicComponent item in list)
            {
                item.Hit(lc, ImpactType.Blow, damage, lc.IsOnCritical);
            }
            
            // Every unit in range is hit before the projectile is killed, and it is killed only
            // when at least one unit was found.
            lc.Kill(null, ImpactType.None);
        }
    }
}
