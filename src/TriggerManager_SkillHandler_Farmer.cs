/*
 * Farmer player skills. InitSkillHandler_Farmer registers twelve keys, with FarmerSwing1 and
 * FarmerSwing2 sharing one handler. The melee handlers build an axis-aligned rectangle around a
 * point near the caster, collect Enemy-owned objects inside it and apply a plain hit, a knockback
 * or an airborne knockback. Summons work in steps: CallScareCrowCreate spawns a Player-owned
 * scarecrow and orders it to cast. CallHerd resets lc.SkillLoopCount, so each following HerdDamage
 * call on that component moves its hit box 50 units further along the visible stage.
 */
using System.Collections.Generic;
public partial class TriggerManager : MessageHandler, ILogicalObject
{
    public void InitSkillHandler_Farmer()
    {
        m_SkillHandlerDelegates[KeyChain.SKILL_FarmerSwingMovement] = SkillHandler_FarmerSwingMovement;
        m_SkillHandlerDelegates[KeyChain.SKILL_FarmerSwing1] = SkillHandler_FarmerSwing1;
        // Swing2 reuses the Swing1 handler, so any change to SkillHandler_FarmerSwing1 alters both
        // swings.
        m_SkillHandlerDelegates[KeyChain.SKILL_FarmerSwing2] = SkillHandler_FarmerSwing1;
        m_SkillHandlerDelegates[KeyChain.SKILL_FarmerSwing3] = SkillHandler_FarmerSwing3;
        m_SkillHandlerDelegates[KeyChain.SKILL_FarmerSwing4] = SkillHandler_FarmerSwing4;
        m_SkillHandlerDelegates[KeyChain.SKILL_StickrollMinor] = SkillHandler_StickrollMinorDamage;
        m_SkillHandlerDelegates[KeyChain.SKILL_StickrollFinish] = SkillHandler_StickrollFinishDamage;
        m_SkillHandlerDelegates[KeyChain.SKILL_CallScareCrow] = SkillHandler_CallScareCrowCreate;
        m_SkillHandlerDelegates[KeyChain.SKILL_ScareCrowIntimidate] = SkillHandler_ScareCrowIntimidate;
        m_SkillHandlerDelegates[KeyChain.SKILL_ScareCrowDisappear] = SkillHandler_ScareCrowDisappear;
        m_SkillHandlerDelegates[KeyChain.SKILL_CallHerd] = SkillHandler_CallHerd;
        m_SkillHandlerDelegates[KeyChain.SKILL_HerdDamage] = SkillHandler_HerdDamage;
    }


    public void SkillHandler_CallHerd(LogicComponent lc, Target target)
    {
        // Places the herd effect at the left edge of the visible screen. With a visible center x
        // of 600 and a logical screen width of 1280, the effect sits at x = -40.
        LogicalVector2 areaPosition = m_CameraManager.GetVisibleStageCenter();
        areaPosition.x = areaPosition.x - (StageConstants.LogicalScreenSize.x * 0.5f);
        AddGlobalEffect(GlobalEffectSide.Front, areaPosition, KeyChain.AREA_HERD_CLASSIC);
        // Resets the counter that SkillHandler_HerdDamage uses to step its hit box, when that
        // handler runs on the same component.
        lc.SkillLoopCount = 0;
    }

    public void SkillHandler_HerdDamage(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_HerdDamage);
        // The rectangle is one fifth of the screen wide (half-width x/10) and the full screen tall
        // (half-height y/2), centered on the visible stage.
        float rectX = StageConstants.LogicalScreenSize.x / 10f;
        float rectY = StageConstants.LogicalScreenSize.y * 0.5f;

        LogicalVector2 stageCenter = m_CameraManager.GetVisibleStageCenter();
        // Each loop moves the box 50 units. A loop count of 0 places it 150 units left of center,
        // 3 centers it, and 5 puts it 100 units to the right.
        stageCenter.x = stageCenter.x + (50 * (lc.SkillLoopCount - 3));

        LogicalVector2 point1 = stageCenter - new LogicalVector2(rectX, rectY);
        LogicalVector2 point2 = stageCenter + new LogicalVector2(rectX, rectY);
        LogicalRect skillRect = new LogicalRect(point1, point2);

        List<LogicComponent> targetList = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, skillRect, lc.OrderedSkill.BlackList);
        if (targetList.Count > 0)
        {
            KnockBack(lc, targetList, ImpactType.Blow, damage, 1f, 100f / 1000f,  true);
        }
        // Incremented after the hit so the next call's box moves 50 units to the right.
        lc.SkillLoopCount++;
        m_CameraManager.StartQuake(15f, 20f / 100f);
    }

    public void SkillHandler_CallScareCrowCreate(LogicComponent lc, Target target)
    {
        m_CameraManager.StartQuake(3f, 20f / 100f);

        // Because of the break, only the first existing scarecrow found in PlayerUnitList is
        // killed, so a recast replaces at most one earlier scarecrow before creating the new one.
        foreach (LogicComponent c in m_ObjectManager.PlayerUnitList)
        {
            if (c.Data.ID == KeyChain.SUMMONEE_Scarecrow)
            {
                c.Kill(null, ImpactType.None);
                break;
            }
        }

        // The spawn point is 150 units in front of the caster, passed through
        // GlobalVariables.ClippingPosition. The scarecrow always faces Left and takes the caster's
        // GrowthLevel.
        LogicalVector2 createPoint = GlobalVariables.ClippingPosition(lc, lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(150f, 0f)));
        LogicComponent scarecrow = m_ObjectManager.CreateObject(KeyChain.SUMMONEE_Scarecrow, createPoint, OwnerType.Player, ObjectDirection.Left, lc.GrowthLevel);
        // The new scarecrow gets InterruptAvoidCount raised by one and is immediately ordered to
        // cast its skill at the caster's target.
        scarecrow.InterruptAvoidCount++;
        scarecrow.IssueOrder(new Order(OrderType.Skill, target));
    }

    public void SkillHandler_ScareCrowDisappear(LogicComponent lc, Target target)
    {
        lc.Kill(null, ImpactType.None);
    }

    public void SkillHandler_ScareCrowIntimidate(LogicComponent lc, Target target)
    {

    }

    public void SkillHandler_FarmerSwingMovement(LogicComponent lc, Target target)
    {
        // Moves the farmer forward at speed 100 for 0.878 seconds, the same duration used for
        // Swing3's knockback.
        Buff movement = new Buff(lc, true, false, true, false, false, false, false, false);
        movement.MoveDirection = ObjectDirection.Front;
        movement.ChangeKnockBackData(100f, 878f / 1000f, 0f);
        lc.AddBuff(movement);
    }

    public void SkillHandler_FarmerSwing1(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FarmerSwing1);

        // The hit box is 140 by 80, centered 70 units ahead, so it starts at the caster's own
        // position and reaches 140 units forward.
        LogicalVector2 skillPoint = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(70f, 0f));
        float rectX = 70f;
        float rectY = 40f;

        LogicalVector2 point1 = skillPoint - new LogicalVector2(rectX, rectY);
        LogicalVector2 point2 = skillPoint + new LogicalVector2(rectX, rectY);

        List<LogicComponent> targetList2 = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, point1, point2);

        if (targetList2.Count > 0)
        {
            KnockBack(lc, targetList2, ImpactType.Thrust, damage, 50f, 150f / 1000f, true);
        }
    }

    public void SkillHandler_FarmerSwing3(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FarmerSwing3);

        // Same 140 by 80 box as Swing1, but targets are launched airborne as well as knocked back.
        LogicalVector2 skillPoint = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(70f, 0f));
        float rectX = 70f;
        float rectY = 40f;

        LogicalVector2 point1 = skillPoint - new LogicalVector2(rectX, rectY);
        LogicalVector2 point2 = skillPoint + new LogicalVector2(rectX, rectY);

        List<LogicComponent> targetList3 = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, point1, point2);

        if (targetList3.Count > 0)
        {
            KnockBack_With_AirBorne(lc, targetList3, ImpactType.Weapon, damage, 80f, 878f / 1000f, 300f, 1000f / 1000f);
        }
    }

    public void SkillHandler_FarmerSwing4(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FarmerSwing4);

        // A slightly wider box, 150 by 80 centered 75 ahead, again running from the caster to 150
        // units forward.
        LogicalVector2 skillPoint = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(75f, 0f));
        float rectX = 75f;
        float rectY = 40f;

        LogicalVector2 point1 = skillPoint - new LogicalVector2(rectX, rectY);
        LogicalVector2 point2 = skillPoint + new LogicalVector2(rectX, rectY);

        List<LogicComponent> targetList4 = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, point1, point2);

        if (targetList4.Count > 0)
        {
            KnockBack_With_AirBorne(lc, targetList4, ImpactType.Weapon, damage, 50f, 550f / 1000f, 30f, 550f / 1000f);
        }

        AddGlobalEffect(GlobalEffectSide.Floor, skillPoint, KeyChain.EFFECT_QUAKE);
        
        m_CameraManager.StartQuake(3f, 0.2f);
    }

    public void SkillHandler_StickrollMinorDamage(LogicComponent lc, Target target)
    {
        float baseDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_StickrollMinor);

        // Unlike the swings, this 150 by 90 box is centered on the caster itself, so it also
        // reaches enemies behind the farmer. Every target takes a plain Blow hit with no
        // knockback.
        LogicalVector2 skillPoint = lc.Position;
        float rectX = 75f;
        float rectY = 45f;

        LogicalVector2 point1 = skillPoint - new LogicalVector2(rectX, rectY);
        LogicalVector2 point2 = skillPoint + new LogicalVector2(rectX, rectY);

        List<LogicComponent> targetList1 = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, point1, point2);

        foreach (LogicComponent t in targetList1)
        {
            t.Hit(lc, ImpactType.Blow, baseDamage, lc.IsOnCritical);
        }
    }

    public void SkillHandler_StickrollFinishDamage(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_StickrollFinish);

        // The box is 140 by 90, centered 70 units ahead. Targets are launched airborne and the
        // camera shakes.
        LogicalVector2 skillPoint = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(70f, 0f));
        float rectX = 70f;
        float rectY = 45f;

        LogicalVector2 point1 = skillPoint - new LogicalVector2(rectX, rectY);
        LogicalVector2 point2 = skillPoint + new LogicalVector2(rectX, rectY);

        List<LogicComponent> targetList5 = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, point1, point2);

        if (targetList5.Count > 0)
        {
            KnockBack_With_AirBorne(lc, targetList5, ImpactType.Weapon, damage, 200f, 500f / 1000f, 100f, 500f / 1000f);
        }

        m_CameraManager.StartQuake(15f, 30f / 100f);
        AddGlobalEffect(GlobalEffectSide.Floor, skillPoint, KeyChain.EFFECT_QUAKE);
    }
}
