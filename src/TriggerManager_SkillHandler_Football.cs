/*
 * Football skills. InitSkillHandler_Football registers seven handlers in m_SkillHandlerDelegates
 * and SkillHandler_TeamSpirit in m_MessageSkillHandlerDelegates, which hands it a Message instead
 * of a Target. The shoulder charge is a chain of handlers that hit an Enemy rectangle in front of
 * the caster and push the caster forward with a movement buff, ending in an airborne knockback.
 * TeamSpiritStart buffs the caster, and TeamSpirit turns the damage in a MessageHit into healing
 * for every other player character. ShootSportDrink spawns a drink object, and CollectSportsDrink
 * buffs and heals target.Object.
 */
using System.Collections.Generic;
public partial class TriggerManager : MessageHandler, ILogicalObject
{
    public void InitSkillHandler_Football()
    {
        m_SkillHandlerDelegates[KeyChain.SKILL_ShoulderChargeKnockbackEnemy1] = SkillHandler_ShoulderChargeKnockbackEnemy1;
        m_SkillHandlerDelegates[KeyChain.SKILL_ShoulderChargeKnockbackEnemy2] = SkillHandler_ShoulderChargeKnockbackEnemy2;
        m_SkillHandlerDelegates[KeyChain.SKILL_ShoulderChargeFinish] = SkillHandler_ShoulderChargeFinishDamage;
        m_SkillHandlerDelegates[KeyChain.SKILL_TouchDownFinish] = SkillHandler_TouchDownFinish;
        m_SkillHandlerDelegates[KeyChain.SKILL_TeamSpiritStart] = SkillHandler_TeamSpiritStart;
        m_MessageSkillHandlerDelegates[KeyChain.SKILL_TeamSpirit] = SkillHandler_TeamSpirit;
        m_SkillHandlerDelegates[KeyChain.SKILL_ShootSportDrink] = SkillHandler_ShootSportDrink;
        m_SkillHandlerDelegates[KeyChain.SKILL_CollectSportsDrink] = SkillHandler_CollectSportsDrink;
    }

    public void SkillHandler_TeamSpiritStart(LogicComponent lc, Target target)
    {
        Data_Buff data_teamSpirit = DataDB.FindBuffData(KeyChain.BUFF_TeamSpirit);
        Buff teamSpirit = new Buff(lc, data_teamSpirit);
        lc.AddBuff(teamSpirit);
    }

    public void SkillHandler_TeamSpirit(LogicComponent lc, Message message)
    {
        // The cast throws InvalidCastException for any message that is not a MessageHit, so this
        // handler may only be registered for hit messages. Every PC except lc is healed by the
        // full damage amount in the message.
        MessageHit messageHit = (MessageHit)message;
        foreach (LogicComponent t in m_ObjectManager.PCList)
        {
            if (t != lc)
            {
                t.Regeneration_Health(messageHit.Damage, true);
            }
        }

        // The effect is drawn at lc's screen position shifted by CameraManager.CurrentPosition.
        UnityEngine.Vector3 healPos = lc.Position.ToScreenPosition();
        healPos.x += CameraManager.CurrentPosition;
        m_GUIManager.AddGUIEffectExceptCurrentPC(healPos, KeyChain.EFFECT_TEAMSPIRIT_HEAL);
    }

    public void SkillHandler_ShootSportDrink(LogicComponent lc, Target target)
    {
        // The drink appears at a random on-screen point as an NPC-owned object, independent of the
        // caster's position.
        LogicalVector2 createPoint = GlobalVariables.GetRandomPointOnScreen();
        m_ObjectManager.CreateObject(KeyChain.DROP_SportsDrink, createPoint, OwnerType.NPC, ObjectDirection.Left, 1);
    }

    public void SkillHandler_TouchDownFinish(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_TouchDown);
        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        LogicalVector2 centerSkillPoint = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(80f, 0f));
        float radius = 90f;

        // Targets are opponents within radius 90 of a point 80 units ahead, so the reach extends
        // 170 units forward and 10 units behind the caster.
        List<LogicComponent> stunTarget = m_ObjectManager.FindObjectInRange(opponent, centerSkillPoint, radius);

        if (stunTarget.Count > 0)
        {
            Data_Buff data_Stun = DataDB.FindBuffData(KeyChain.BUFF_Stun);
            foreach (LogicComponent t in stunTarget)
            {
                // The stun lasts 2 seconds and is applied before the hit.
                Buff stun = new Buff(t, data_Stun, 2f);
                t.AddBuff(stun);

                t.Hit(lc, ImpactType.Blow, damage, lc.IsOnCritical);
            }
        }

        m_CameraManager.StartQuake(15f, 30f / 100f);
        AddGlobalEffect(GlobalEffectSide.Floor, centerSkillPoint, KeyChain.EFFECT_QUAKE);
    }

    public void SkillHandler_ShoulderChargeKnockbackEnemy1(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_ShoulderCharge1);
        // The caster moves at 75 for 0.25 seconds while hit enemies are pushed at 90 for the same
        // time. They travel 22.5 units against the caster's 18.75, so they end up slightly ahead
        // of it.
        float movementSpeed = 75f;
        float movementDuration = 250f / 1000f;
        
        float rectX = 50f;
        float rectY = 35f;
        LogicalVector2 skillPoint = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(50f, 0f));

        // The hit box is 100 by 70, centered 50 units ahead, spanning from the caster to 100 units
        // forward.
        LogicalVector2 point1 = skillPoint - new LogicalVector2(rectX, rectY);
        LogicalVector2 point2 = skillPoint + new LogicalVector2(rectX, rectY);

        List<LogicComponent> targetList = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, point1, point2);

        if (targetList.Count > 0)
        {
            KnockBack(lc, targetList, ImpactType.Blow, damage, movementSpeed + 15f, movementDuration, true);
        }

        Buff movement = new Buff(lc, true, false, true, false, false, false, false, false);
        movement.MoveDirection = ObjectDirection.Front;
        movement.ChangeKnockBackData(movementSpeed, movementDuration);
        lc.AddBuff(movement);

        // The spark effect faces opposite to the caster's direction. Any direction other than Left
        // or Right keeps the default Left.
        ObjectDirection particleDirectionToPlace = ObjectDirection.Left;
        switch (lc.Direction)
        {
            case ObjectDirection.Left: particleDirectionToPlace = ObjectDirection.Right; break;
            case ObjectDirection.Right: particleDirectionToPlace = ObjectDirection.Left; break;
        }

        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, KeyChain.EFFECT_SPARK, particleDirectionToPlace);
    }

    public void SkillHandler_ShoulderChargeKnockbackEnemy2(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_ShoulderCharge2);
        // The second charge uses speed 350 with enemies pushed at 365. The caster keeps moving
        // 0.15 seconds longer than the enemies' 0.25 seconds, 0.4 seconds in total.
        float movementSpeed = 350f;
        float movementDuration = 250f / 1000f;
        float rectX = 50f;
        float rectY = 35f;
        LogicalVector2 skillPoint = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(50f, 0f));

        LogicalVector2 point1 = skillPoint - new LogicalVector2(rectX, rectY);
        LogicalVector2 point2 = skillPoint + new LogicalVector2(rectX, rectY);

        List<LogicComponent> targetList = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, point1, point2);

        if (targetList.Count > 0)
        {
            KnockBack(lc, targetList, ImpactType.Blow, damage, movementSpeed + 15f, movementDuration, true);
        }

        Buff movement = new Buff(lc, true, false, true, false, false, false, false, false);
        movement.MoveDirection = ObjectDirection.Front;
        movement.ChangeKnockBackData(movementSpeed, movementDuration + (150f / 1000f));
        lc.AddBuff(movement);

        ObjectDirection particleDirectionToPlace = ObjectDirection.Left;
        switch (lc.Direction)
        {
            case ObjectDirection.Left: particleDirectionToPlace = ObjectDirection.Right; break;
            case ObjectDirection.Right: particleDirectionToPlace = ObjectDirection.Left; break;
        }

        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, KeyChain.EFFECT_SPARK, particleDirectionToPlace);
    }

    public void SkillHandler_ShoulderChargeFinishDamage(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_ShoulderChargeFinish);

        // The finishing box is 80 by 70, centered 40 units ahead. Targets are knocked back and
        // launched airborne, each for 0.8 seconds.
        float rectX = 40f;
        float rectY = 35f;
        LogicalVector2 skillPoint = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(40f, 0f));

        LogicalVector2 point1 = skillPoint - new LogicalVector2(rectX, rectY);
        LogicalVector2 point2 = skillPoint + new LogicalVector2(rectX, rectY);

        List<LogicComponent> targetList = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, point1, point2);

        if (targetList.Count > 0)
        {
            KnockBack_With_AirBorne(lc, targetList, ImpactType.Blow, damage, 450f, 800f / 1000f, 200f, 800f / 1000f);
        }
    }

    public void SkillHandler_CollectSportsDrink(LogicComponent lc, Target target)
    {
        // Returns without effect when the target carries no object, so a position-only target gets
        // no buff or heal.
        if (target.Object == null)
        {
            return;
        }
        LogicComponent targetPC = target.Object;

        Data_Buff data_sportsDrink = DataDB.FindBuffData(KeyChain.BUFF_CollectSportsDrink);
        Buff sportsDrink = new Buff(targetPC, data_sportsDrink);
        targetPC.AddBuff(sportsDrink);

        // Heals a fixed fraction of the target's MaxHP, so the amount does not depend on how hurt
        // the target is.
        float healValue = targetPC.MaxHP * SkillSpecificVariables.Mult_SportsDrinkHealRatio;
        targetPC.Regeneration_Health(healValue);
    }
}
