/*
 * Skill handlers for fourth-episode enemies. InitSkillHandler_Enemy_Episode4 maps four skill keys
 * into m_SkillHandlerDelegates, and each handler receives the casting LogicComponent and its
 * Target. Most handlers follow one pattern: compute damage from CalcSkillDamage with a per-skill
 * multiplier, query m_ObjectManager for objects in a circle or rectangle, then hit, heal or buff
 * each result and add screen effects or camera quake. WontonExplosion also destroys its own
 * caster.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public partial class TriggerManager : MessageHandler, ILogicalObject
{
    /// <summary>
    /// Hits every Player-owned object within 75 units of the caster, then kills and removes the
    /// caster. The hits are dealt before MessageDead and RemoveObject, while lc is still the hit
    /// source.
    /// </summary>
    public void SkillHandler_WontonExplosion(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_BombExplosion);
        List<LogicComponent> objects = m_ObjectManager.FindObjectInRange(OwnerType.Player, lc.Position, 75f);

        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, KeyChain.EFFECT_EXPLOSION);
        m_CameraManager.StartQuake(15f, 30f / 100f);

        if (objects.Count > 0)
        {
            foreach (LogicComponent o in objects)
            {
                o.Hit(lc, ImpactType.Explosion, damage, lc.IsOnCritical);
            }
        }

        lc.Send(new MessageDead(null, lc, ImpactType.None, false));
        m_ObjectManager.RemoveObject(lc);
    }

    public void InitSkillHandler_Enemy_Episode4()
    {
        m_SkillHandlerDelegates[KeyChain.SKILL_HealFrog] = SkillHandler_HealFrogHeal;
        m_SkillHandlerDelegates[KeyChain.SKILL_Cobra_01] = SkillHandler_CobraShoot;
		m_SkillHandlerDelegates[KeyChain.SKILL_Croc] = SkillHandler_CrocBite;
        m_SkillHandlerDelegates[KeyChain.SKILL_MonkeyCaptain_01] = SkillHandler_BigMonkeySmash;
    }

    public void SkillHandler_HealFrogHeal(LogicComponent lc, Target target)
    {
        List<LogicComponent> targetList = m_ObjectManager.FindObjectInRange(lc.Owner, lc.Position, 90f);

        foreach (LogicComponent c in targetList)
        {
            // Each heal is a fraction of that ally's own CalcHealth() value, so units in the
            // 90-unit circle heal by different amounts. The search uses lc.Owner, so it finds the
            // caster's own side.
            float healValue = c.CalcHealth() * SkillSpecificVariables.Mult_FrogHealRatio; ;
            c.Regeneration_Health(healValue);
            AddEffect(c, KeyChain.EFFECT_HEAL, ObjectEffectPart.Head, ObjectEffectSide.Front, 0.9f);
        }
        AddGlobalEffect(GlobalEffectSide.Front, lc.Position, KeyChain.EFFECT_GAS);
    }

    public void SkillHandler_CobraShoot(LogicComponent lc, Target target)
    {
        LogicComponent_DelivererProjectile.CreateProjectile_Parabolic(KeyChain.DELIVERER_PROJECTILE_Poison, lc, target, ProjectileTargetType.Position, 300f, 500f, 150f, 400f, 0);
    }

	public void SkillHandler_CrocBite(LogicComponent lc, Target target)
	{
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_CrocBite);
		// The hit box runs from the caster to 120 units ahead and 30 units each way vertically.
		// For a caster at (0,0) whose front is +x, the corners are (0,-30) and (120,30).
		LogicalVector2 p1 = lc.Position;
		LogicalVector2 p2 = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(120f, 0f));
		p1.y -= 30;
		p2.y += 30;

		OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
		List<LogicComponent> targets = m_ObjectManager.FindObjectInRect(opponent, p1, p2);
		if (0 < targets.Count)
		{
			foreach (LogicComponent t in targets)
			{
				t.Hit(lc, ImpactType.Blow, damage, lc.IsOnCritical);
			}
		}

		// After the bite the croc lunges forward at speed 400 for 0.2 seconds.
		Buff movement = new Buff(lc, true, false, true, false, false, false, false, false);
		movement.MoveDirection = ObjectDirection.Front;
		movement.ChangeKnockBackData(400f, 200f / 1000f, 0f);
		lc.AddBuff(movement);
	}

    public void SkillHandler_BigMonkeySmash(LogicComponent lc, Target target)
    {
        float baseDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_BigMonkeySmash);
        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);

        LogicalVector2 skillPoint = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(65f, 0f));
        List<LogicComponent> targets = m_ObjectManager.FindObjectInRange(opponent, skillPoint, 55f);

        if (targets.Count > 0)
        {
            foreach (LogicComponent t in targets)
            {
                Data_Buff data_stun = DataDB.FindBuffData(KeyChain.BUFF_Stun);
                // The circle of radius 55 is centered 65 units ahead of the caster, and each
                // target is stunned for 0.3 seconds before the hit lands.
                Buff stun = new Buff(t, data_stun, 300f / 1000f);
                t.AddBuff(stun);
                t.Hit(lc, ImpactType.Blow, baseDamage, lc.IsOnCritical);
            }
        }

        AddGlobalEffect(GlobalEffectSide.Floor, skillPoint, KeyChain.EFFECT_QUAKE);
        m_CameraManager.StartQuake(10f, 15f / 100f);
    }
}
