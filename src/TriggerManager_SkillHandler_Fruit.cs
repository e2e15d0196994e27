/*
 * Fruit man skills. InitSkillHandler_FruitMan registers handlers for throwing, scattering and
 * exploding fruit, a stomp and tomato effects. SkillHandler_TomatoPoison goes into
 * m_BuffSkillHandlerDelegates, so it is driven by a Buff instead of a caster and target. The area
 * handlers find opponents of lc.Owner around lc and damage, knock back or buff them. Scatter works
 * in two steps: FruitScatterStart starts a movement and resets lc.SkillLoopCount, then each
 * FruitScatter call fires one random fruit and uses that count to alternate sides.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class TriggerManager : MessageHandler, ILogicalObject
{
    public void InitSkillHandler_FruitMan()
    {
        m_SkillHandlerDelegates[KeyChain.SKILL_FRUITMAN_FruitThrow] = SkillHandler_FruitThrow;
        m_SkillHandlerDelegates[KeyChain.SKILL_FRUITMAN_FruitScatterStart] = SkillHandler_FruitScatterStart;
        m_SkillHandlerDelegates[KeyChain.SKILL_FRUITMAN_FruitScatter] = SkillHandler_FruitScatter;
        m_SkillHandlerDelegates[KeyChain.SKILL_FRUITMAN_FruitBomb] = SkillHandler_FruitBomb;
        m_SkillHandlerDelegates[KeyChain.SKILL_FRUITMAN_FruitBombStart] = SkillHandler_FruitBombStart;
        m_SkillHandlerDelegates[KeyChain.SKILL_FruitStomp] = SkillHandler_FruitStomp;
        m_SkillHandlerDelegates[KeyChain.SKILL_TomatoMakesSlow] = SkillHandler_TomatoMakesSlow;
        m_BuffSkillHandlerDelegates[KeyChain.SKILL_TomatoPoison] = SkillHandler_TomatoPoison;
        m_SkillHandlerDelegates[KeyChain.SKILL_FruitExplosion_Apple] = SkillHandler_FruitExplosionApple;
        m_SkillHandlerDelegates[KeyChain.SKILL_FruitExplosion_Mango] = SkillHandler_FruitExplosionMango;
        m_SkillHandlerDelegates[KeyChain.SKILL_FruitExplosion_Orange] = SkillHandler_FruitExplosionOrange;
        m_SkillHandlerDelegates[KeyChain.SKILL_FruitExplosion_Kiwi] = SkillHandler_FruitExplosionKiwi;
        m_SkillHandlerDelegates[KeyChain.SKILL_FruitAssistExplosion_Apple] = SkillHandler_FruitAssistExplosionApple;
        m_SkillHandlerDelegates[KeyChain.SKILL_FruitAssistExplosion_Mango] = SkillHandler_FruitAssistExplosionMango;
        m_SkillHandlerDelegates[KeyChain.SKILL_FruitAssistExplosion_Orange] = SkillHandler_FruitAssistExplosionOrange;
        m_SkillHandlerDelegates[KeyChain.SKILL_FruitAssistExplosion_Kiwi] = SkillHandler_FruitAssistExplosionKiwi;
    }

    private void SkillHandler_TomatoPoison(Buff buff)
    {
        // A missing buff, or a buff without a Logic object, yields no damage. Otherwise damage is
        // computed from the buff and dealt with buff.Caster as the source, never as a critical.
        if(buff == null || buff.Logic == null)
        {
            return;
        }

        float damage = CalcSkillDamage(buff, SkillSpecificVariables.Mult_FruitManTomatoPoison);
        buff.Logic.Hit(buff.Caster, ImpactType.Poison, damage, false);
    }

    private void SkillHandler_FruitThrow(LogicComponent lc, Target target)
    {
        // Fires a tomato projectile that targets an object rather than a position.
        LogicComponent_DelivererProjectile projectile = LogicComponent_DelivererProjectile.CreateProjectile(
            KeyChain.DELIVERER_PROJECTILE_Tomato,
            lc,
            target,
            ProjectileTargetType.Object,
            true,
            true,
             0,
             true,
             55f);
    }

    private void SkillHandler_TomatoMakesSlow(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FruitManTomato);
        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        // Every opponent within 85 units gets the slow buff, but only the object matching
        // target.Object also takes immediate Poison damage.
        List<LogicComponent> objects = m_ObjectManager.FindObjectInRange(opponent, lc.Position, 85f);

        if (objects != null)
        {
            Data_Buff data_Dot = DataDB.FindBuffData(KeyChain.BUFF_TOMATO_Slow);
            foreach (LogicComponent o in objects)
            {
                Buff damageOverTimeBuff = new Buff(o, data_Dot);
                // Setting Caster and copying creator stats ties the buff to lc. Buff-driven
                // handlers such as SkillHandler_TomatoPoison use buff.Caster as the hit source.
                damageOverTimeBuff.Caster = lc;
                damageOverTimeBuff.DuplicateCreatorStats(lc);
                o.AddBuff(damageOverTimeBuff);

                if (target.Object == o)
                {
                    o.Hit(lc, ImpactType.Poison, damage, lc.IsOnCritical);
                }
            }
        }
    }

    private void SkillHandler_FruitStomp(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FruitManStomp);
        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        // This FindObjectInRange overload takes the caster itself and a radius of 120 rather than
        // a position.
        List<LogicComponent> objects = m_ObjectManager.FindObjectInRange(opponent, lc, 120, true);

        if (objects.Count > 0)
        {
            KnockBack_With_AirBorne(lc, objects, ImpactType.Blow, damage, 200f, 500f / 1000f, 100f, 500f / 1000f);
        }

        m_CameraManager.StartQuake(15f, 30f / 100f);
        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, KeyChain.AREA_SHOCKWAVE);
        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, KeyChain.EFFECT_QUAKE);
    }

    private void SkillHandler_FruitScatterStart(LogicComponent lc, Target target)
    {
        Buff movement = new Buff(lc, true, false, true, false, false, false, false, false);
        // Moves along lc.Direction rather than ObjectDirection.Front, at speed 200 for 1 second.
        movement.MoveDirection = lc.Direction;
        movement.ChangeKnockBackData(200f, 1000f / 1000f);
        lc.AddBuff(movement);
        lc.SkillLoopCount = 0;
    }

    private void SkillHandler_FruitScatter(LogicComponent lc, Target target)
    {
        // UnityEngine.Random.Range with int arguments excludes the upper bound, so the index stays
        // within FruitProjectileList. The list must not be empty.
        int index = UnityEngine.Random.Range(0, SkillSpecificVariables.FruitProjectileList.Length);

        // Even loop counts aim to one side and odd counts to the other. Counts 0, 1 and 2 give y
        // offsets of -60, +60 and -60, with no forward offset.
        if (lc.SkillLoopCount % 2 == 0)
        {
            target.Position = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(0f, -60f));
        }
        else
        {
            target.Position = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(0f, 60f));
        }

        LogicComponent_DelivererProjectile projectile = LogicComponent_DelivererProjectile.CreateProjectile_Parabolic(
            SkillSpecificVariables.FruitProjectileList[index],
            lc,
            target,
            ProjectileTargetType.Position,
             200f,
             400f,
             150f,
             400f, 0);

        // Incremented after firing so the next call aims at the opposite side.
        lc.SkillLoopCount++;
    }

    private void SkillHandler_FruitExplosionApple(LogicComponent lc, Target target)
    {
        // Damages every opponent within 75 units of lc using the Mult_FruitManExplosion
        // multiplier. Only the effect key differs from the mango version.
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FruitManExplosion);
        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        List<LogicComponent> objects = m_ObjectManager.FindObjectInRange(opponent, lc.Position, 75f);

        if (objects.Count > 0)
        {
            foreach (LogicComponent o in objects)
            {
                o.Hit(lc, ImpactType.Explosion, damage, lc.IsOnCritical);
            }
        }
        m_CameraManager.StartQuake(3f, 10f / 100f);
        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, KeyChain.EFFECT_FRUIT_APPLE);
    }

    private void SkillHandler_FruitExplosionMango(LogicComponent lc, Target target)
    {
        // Identical to the apple explosion apart from the EFFECT_FRUIT_MANGO effect.
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FruitManExplosion);
        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        List<LogicComponent> objects = m_ObjectManager.FindObjectInRange(opponent, lc.Position, 75f);

        if (objects.Count > 0)
        {
            foreach (LogicComponent o in objects)
            {
                o.Hit(lc, ImpactType.Explosion, damage, lc.IsOnCritical);
            }
        }
        m_CameraManager.StartQuake(3f, 10f / 100f);
        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, KeyChain.EFFECT_FRUIT_MANGO);
    }
}
