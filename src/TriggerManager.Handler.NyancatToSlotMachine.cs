/*
 * Holds the skill handlers for one partial of TriggerManager, grouped by caster: nyancat,
 * scientist, scorpion, shamonkey and slot machine. Each InitSkillHandler_ method stores handlers
 * in m_SkillHandlerDelegates, or in m_BuffSkillHandlerDelegates for the one that takes a Buff,
 * under fixed integer keys; the tables must exist before these are called. Most handlers work the
 * same way: compute damage from the caster, find objects by owner in a circle or rectangle, then
 * apply Hit or KnockBack, sometimes with a quake and a floor effect. Multi-step skills keep
 * progress in lc.SkillLoopCount. The mahjong skill also keeps its centre in the shared field
 * m_SkillInitialPosition.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TriggerManager : MessageHandler, ILogicalObject
{
    //nyancat
    //summon mahjong
    public void SkillHandler_NyancatSummon(LogicComponent lc, Target target)
    {
        // Case 0 leaves rel_pos at zero, so the first tile of each cycle lands exactly on the
        // stored centre.
        int obj_code = 0;
        LogicalVector2 rel_pos = new LogicalVector2(0, 0);

        // The centre is captured only on the first step, so all five tiles of one cycle are placed
        // around the same point even if the camera moves between calls. Any later call that starts
        // with a count of 0 overwrites the shared field.
        if (lc.SkillLoopCount == 0)
        {
            m_SkillInitialPosition = m_CameraManager.GetVisibleStageCenter();
        }

        // Offsets trace a cross around the centre: step 1 is +150 x, step 2 is +80 y, step 3 is
        // -150 x and step 4 is -80 y. Steps 2 and 3 spawn Mahjong3 and then Mahjong2, in that
        // order.
        switch (lc.SkillLoopCount)
        {
            case 0:
                obj_code = KeyChain.DELIVERER_AREA_Mahjong0;
                break;
            case 1:
                obj_code = KeyChain.DELIVERER_AREA_Mahjong1;
                rel_pos.x = 150f;
                rel_pos.y = 0f;
                break;
            case 2:
                obj_code = KeyChain.DELIVERER_AREA_Mahjong3;
                rel_pos.x = 0f;
                rel_pos.y = 80f;
                break;
            case 3:
                obj_code = KeyChain.DELIVERER_AREA_Mahjong2;
                rel_pos.x = -150f;
                rel_pos.y = 0f;
                break;
            case 4:
                obj_code = KeyChain.DELIVERER_AREA_Mahjong4;
                rel_pos.x = 0f;
                rel_pos.y = -80f;
                break;

            // An out-of-range count is reset here, after the centre check has already been
            // skipped. For example, a count of 7 spawns Mahjong0 at the old centre with zero
            // offset, and the count then becomes 1.
            default:
                lc.SkillLoopCount = 0;
                obj_code = KeyChain.DELIVERER_AREA_Mahjong0;
                break;
        }

        // The tile is enemy-owned, faces right and uses lc's growth level. It copies lc's stats so
        // its own damage is based on the caster. It then receives a Skill order against the same
        // target.
        LogicComponent_Deliverer deliverer = m_ObjectManager.CreateObject(obj_code, m_SkillInitialPosition + rel_pos, OwnerType.Enemy, ObjectDirection.Right, lc.GrowthLevel) as LogicComponent_Deliverer;
        deliverer.DuplicateCreatorStats(lc);
        deliverer.IssueOrder(new Order(OrderType.Skill, target));

        // The counter wraps at 5, so calls cycle through steps 0 to 4. For example, at count 4
        // Mahjong4 spawns, the count becomes 5 and is reset to 0.
        lc.SkillLoopCount++;
        if (lc.SkillLoopCount >= 5)
        {
            lc.SkillLoopCount = 0;
        }
    }

    // hit damage
    public void SkillHandler_MahjongDrop(LogicComponent lc, Target target)
    {
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_NyanCatMahjong);

        // Only Player-owned objects within 50 of the tile are searched.
        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRange(OwnerType.Player, lc, 50f, true);
        if (target_list.Count > 0)
        {
            // The break after the first Hit means only the first object returned by the search
            // takes damage, whatever the list length.
            foreach (LogicComponent hit_target in target_list)
            {
                hit_target.Hit(lc, ImpactType.Blow, total_damage, lc.IsOnCritical);
                break;
            }
        }

        // The quake and effect play even when nothing was hit.
        m_CameraManager.StartQuake(15f, 0.3f);
        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_QUAKE");
    }

    // scientist
    // lightning gun

    public void InitSkillHandler_Scientist()
    {
        // Keys 260 and 259 hold the first hit and the follow-up hit of the lightning gun.
        m_SkillHandlerDelegates[12] = this.SkillHandler_LightningGun;
        m_SkillHandlerDelegates[260] = this.SkillHandler_LightningGunFirstTarget;
        m_SkillHandlerDelegates[259] = this.SkillHandler_ProjectileHitDamage;
        m_SkillHandlerDelegates[14] = this.SkillHandler_SummonHelperEffect;
        m_SkillHandlerDelegates[15] = this.SkillHandler_ScienceAddHelperBuff;

        m_SkillHandlerDelegates[16] = this.SkillHandler_BeamFromSpace;
        // SingleBeamDamage takes a Buff rather than a LogicComponent, so it goes into the buff
        // handler table under its own key.
        m_BuffSkillHandlerDelegates[17] = this.SkillHandler_SingleBeamDamage;

        m_SkillHandlerDelegates[18] = this.SkillHandler_ScientistStealth;
    }

    public void SkillHandler_BeamFromSpace(LogicComponent lc, Target target)
    {
        // The buff is built before the null check but is only attached when a target object
        // exists. Caster and stats are copied onto it because SingleBeamDamage later computes
        // damage and picks sides from them.
        Data_Buff data = DataDB.FindBuffData(KeyChain.BUFF_SingleBeam);
        Buff buff_beam = new Buff(target.Object, data);
        buff_beam.Caster = lc;
        buff_beam.DuplicateCreatorStats(lc);

        if (target.Object != null)
            target.Object.AddBuff(buff_beam);
    }

    public void SkillHandler_SingleBeamDamage(Buff buff)
    {
        // Damage is split: 30% goes to every opponent within 50 of the buff holder and 70% to the
        // holder. For a total of 100, each nearby foe takes 30 and the holder takes 70. If the
        // range search returns the holder itself, it receives both parts.
        float total_damage = CalcSkillDamage(buff, SkillSpecificVariables.Mult_ScienceBeam);

        if (buff == null || buff.Logic == null)
            return;

        // The side is derived from the caster's owner, so a beam cast by either side damages the
        // other side.
        OwnerType target = GameConstants.GetOpponentOwner(buff.Caster.Owner);
        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRange(target, buff.Logic, 50f, true);

        if (target_list.Count > 0)
        {
            foreach (LogicComponent hit_target in target_list)
            {
                hit_target.Hit(buff.Caster, ImpactType.Electric, total_damage * 0.3f, buff.IsOnCritical);
            }
        }

        buff.Logic.Hit(buff.Caster, ImpactType.Electric, total_damage * 0.7f, buff.IsOnCritical);

        m_CameraManager.StartQuake(3f, 0.1f);
    }

    public void SkillHandler_SummonHelperEffect(LogicComponent lc, Target target)
    {        
        // The effect sits 100 in front of lc, the same offset ScienceAddHelperBuff uses for its
        // turret. This position is not clipped.
        LogicalVector2 aura_pos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(100f, 0f));
        AddGlobalEffect(GlobalEffectSide.Floor, aura_pos, "EFFECT_SUMMON");
    }

    public void SkillHandler_ScienceAddHelperBuff(LogicComponent lc, Target target)
    {
        LogicalVector2 pos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(100f, 0f));
        // Only the turret position is passed through ClippingPosition. The turret is always
        // Player-owned and faces Left, whatever the caster's side.
        pos = GlobalVariables.ClippingPosition(lc, pos);
        LogicComponent turret = m_ObjectManager.CreateObject(KeyChain.SUMMONEE_Turret, pos, OwnerType.Player, ObjectDirection.Left, lc.GrowthLevel);
    }

    public void SkillHandler_LightningGun(LogicComponent lc, Target target)
    {
        LogicComponent_DelivererProjectile.CreateProjectile(KeyChain.DELIVERER_PROJECTILE_Lightning, lc, target, ProjectileTargetType.Object, true, true, 0, false, 0f);
    }

    public void SkillHandler_ProjectileHitDamage(LogicComponent lc, Target target)
    {
        // This runs when a chained or primary lightning projectile lands. Damage uses the
        // finishing multiplier, not the first-hit one.
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_LightningGunFinish);

        if (target.Object != null)
        {
            Data_Buff data = DataDB.FindBuffData(KeyChain.BUFF_LightningGun);
            Buff ani = new Buff(target.Object, data);
            // The animation buff's direction compares the target with CurPC, not with lc. For
            // example, with CurPC at x 100 and the target at x 250 it moves Right. Equal x values
            // fall to Left.
            if (CurPC.Position.x < target.Object.Position.x)
            {
                ani.MoveDirection = ObjectDirection.Right;
            }
            else
            {
                ani.MoveDirection = ObjectDirection.Left;
            }
            target.Object.AddBuff(ani);

            target.Object.Hit(lc, ImpactType.Electric, total_damage, lc.IsOnCritical);
		}
    }

    public void SkillHandler_LightningGunFirstTarget(LogicComponent lc, Target target)
    {
        // The primary target is hit directly here. Up to two other enemies then each get a
        // projectile whose landing runs ProjectileHitDamage.
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_LightningGunFirst);

        // Cap on the number of extra projectiles in the chain.
        int ai_attack_count = 2;

        if (target.Object != null)
        {
            Data_Buff data = DataDB.FindBuffData(KeyChain.BUFF_LightningGun);
            Buff ani = new Buff(target.Object, data);
            if (CurPC.Position.x < target.Object.Position.x)
            {
                ani.MoveDirection = ObjectDirection.Right;
            }
            else
            {
                ani.MoveDirection = ObjectDirection.Left;
            }
            target.Object.AddBuff(ani);

            target.Object.Hit(lc, ImpactType.Electric, total_damage, lc.IsOnCritical);
        }

        // Enemy-owned objects within 90 of lc are considered. The primary target is skipped before
        // the counter is decremented, so skipping it does not use up one of the two chain slots.
        OrderedList<LogicComponent> target_list = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, lc.Position, 90f);

        // Height offset from the primary target's ProjectileHitY, converted with WU2Pixel, or 0
        // when there is no primary target. The same value is passed to every chained projectile.
        float y_offset = (target.Object != null) ? target.Object.Data.ProjectileHitY * GameConstants.WU2Pixel : 0f;

        foreach (LogicComponent logic in target_list)
        {
            if (logic == target.Object)
                continue;

            // The chain still runs when target.Object is null; then only the direct hit above is
            // skipped.
            LogicComponent_DelivererProjectile.CreateProjectile(KeyChain.DELIVERER_PROJECTILE_Lightning, lc, new Target(logic), ProjectileTargetType.Object, false, true, 1, true, y_offset);

            ai_attack_count--;
            if (ai_attack_count <= 0)
            {
                break;
            }

        }
    }

    public void SkillHandler_ScientistStealth(LogicComponent lc, Target target)
    {
        Data_Buff data = DataDB.FindBuffData(KeyChain.BUFF_Stealth);
        // Does nothing if the stealth buff data is missing or there is no current PC. The buff
        // goes on the current PC, not on lc.
        if (data == null || m_ObjectManager.CurrentPC == null)
            return;

        LogicComponent pc = m_ObjectManager.CurrentPC;

        Buff effect = new Buff(pc, data);
        pc.AddBuff(effect);
    }

    // scorpion
    // sting dist damage
    // sting swing damage
    // rage jump

    public void InitSkillHandler_Scorpion()
    {
        // Keys 134 and 135 share RagePoison. The handlers under keys 126 and 127 have empty
        // bodies, so those keys do nothing.
        m_SkillHandlerDelegates[124] = this.SkillHandler_ScorpionLayBabyFinish;
        m_SkillHandlerDelegates[138] = this.SkillHandler_BabyScorpionStingFinish;

        m_SkillHandlerDelegates[125] = this.SkillHandler_ScorpionSting;
        m_SkillHandlerDelegates[126] = this.SkillHandler_ScorpionStingBackstep;
        m_SkillHandlerDelegates[127] = this.SkillHandler_ScorpionStingSelfmove;

        m_SkillHandlerDelegates[128] = this.SkillHandler_ScorpionRageJump;
        m_SkillHandlerDelegates[129] = this.SkillHandler_ScorpionRageDashDamage;
        m_SkillHandlerDelegates[130] = this.SkillHandler_ScorpionRageSting;
        m_SkillHandlerDelegates[131] = this.SkillHandler_ScorpionRagePunch1;
        m_SkillHandlerDelegates[132] = this.SkillHandler_ScorpionRagePunch2;
        m_SkillHandlerDelegates[133] = this.SkillHandler_ScorpionRageFinish;

        m_SkillHandlerDelegates[134] = this.SkillHandler_ScorpionRagePoison;
        m_SkillHandlerDelegates[135] = this.SkillHandler_ScorpionRagePoison;
        m_SkillHandlerDelegates[136] = this.SkillHandler_PoisonGround;
        m_SkillHandlerDelegates[137] = this.SkillHandler_PoisonIntoxicate;
    }

    public void SkillHandler_BabyScorpionStingFinish(LogicComponent lc, Target target)
    {
        // bash
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_BabyScorpionSting);

        OwnerType enemy_type = GameConstants.GetOpponentOwner(lc.Owner);
        // Hits every opponent of lc within 30 of the target's available position, not of lc's own
        // position.
        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRange(enemy_type, target.AvailablePosition, 30f);
        if (target_list.Count > 0)
        {
            foreach (LogicComponent hit_target in target_list)
            {
                hit_target.Hit(lc, ImpactType.Metalic, total_damage, lc.IsOnCritical);
            }
        }
    }

    // scorpion family
    public void SkillHandler_ScorpionLayBabyFinish(LogicComponent lc, Target target)
    {
        // Counts the baby scorpions already in EnemyList and lays only enough to bring the total
        // to 5. With 2 alive, 3 are laid. With 5 or more, the loop body never runs.
        int total_baby_count = 0;

        foreach (LogicComponent enemy in m_ObjectManager.EnemyList)
        {
            if (enemy.Data.ID == KeyChain.CYCLOID_Baby_Scorpion)
            {
                total_baby_count++;
            }
        }

        // Every baby spawns at the same point, 40 behind the parent.
        LogicalVector2 lay_pos = lc.CalcRelativePositon(ObjectDirection.Back, new LogicalVector2(40f, 0f));

        for (int i = 0; i < 5 - total_baby_count; i++)
        {
            LogicComponent logic = m_ObjectManager.CreateObject(KeyChain.CYCLOID_Baby_Scorpion, lay_pos, OwnerType.Enemy, lc.Direction, lc.GrowthLevel);

            // Each baby gets a knockback buff toward its back with the first two knockback values
            // drawn at random from 300–550 and 0.2–0.45. Babies sharing one spawn point therefore
            // spread out instead of stacking.
            Buff buff = new Buff(logic, true, true, true, false, false, false, false, false);
            buff.MoveDirection = ObjectDirection.Back;
            buff.ChangeKnockBackData(Random.Range(300f, 550f), Random.Range(0.2f, 0.45f), 0f);
            logic.AddBuff(buff);
        }
    }

    public void SkillHandler_ScorpionSting(LogicComponent lc, Target target)
    {
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_ScorpionSting);

        OwnerType enemy_type = GameConstants.GetOpponentOwner(lc.Owner);
        // A single front rectangle is searched twice, once for opponents and once for lc's own
        // side. Allies other than lc take 5% splash damage: with a total of 200, each ally takes
        // 10.
        LogicalRect skill_collides = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 5f, 230f, 60f);
        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRect(enemy_type, skill_collides);
        List<LogicComponent> collide_list = m_ObjectManager.FindObjectInRect(lc.Owner, skill_collides);

        if (target_list.Count > 0)
        {
            foreach (LogicComponent hit_target in target_list)
            {
                hit_target.Hit(lc, ImpactType.Metalic, total_damage, lc.IsOnCritical);
            }
        }

        if (collide_list.Count > 0)
        {
            foreach (LogicComponent hit_target in collide_list)
            {
                if (hit_target == lc)
                    continue;
                hit_target.Hit(lc, ImpactType.Metalic, total_damage * 0.05f, lc.IsOnCritical);
            }
        }
    }

    public void SkillHandler_ScorpionStingBackstep(LogicComponent lc, Target target)
    {
    }

    public void SkillHandler_ScorpionStingSelfmove(LogicComponent lc, Target target)
    {
    }

    public void SkillHandler_ScorpionRageJump(LogicComponent lc, Target target)
    {
        // The knockback buff goes on the caster itself, moving it forward to make the jump.
        Buff buff = new Buff(lc, true, true, true, false, false, false, false, false);
        buff.MoveDirection = ObjectDirection.Front;
        buff.ChangeKnockBackData(1000f, 0.208f, 0f);
        lc.AddBuff(buff);
    }

    public void SkillHandler_ScorpionRageDashDamage(LogicComponent lc, Target target)
    {
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_ScorpionRageDash);

        // The hitbox is centred 40 ahead with half-sizes 40 and 30+5, giving an 80 by 70 box that
        // starts at lc's position.
        LogicalVector2 pos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(40f, 0f));
        float wid = 40f;
        float hei = 35f;
        LogicalVector2 hitbox_leftlow = pos - new LogicalVector2(wid, hei);
        LogicalVector2 hitbox_rightup = pos + new LogicalVector2(wid, hei);

        // Targets are fixed to Player here, while the splash search uses lc.Owner. Same-side
        // objects take 5% with the same push values.
        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRect(OwnerType.Player, hitbox_leftlow, hitbox_rightup);
        List<LogicComponent> collide_list = m_ObjectManager.FindObjectInRect(lc.Owner, hitbox_leftlow, hitbox_rightup);

        if (target_list.Count > 0)
        {
            KnockBack(lc, target_list, ImpactType.Metalic, total_damage, 1100f, 0.05f, false, false, ObjectDirection.Right);
        }

        if (collide_list.Count > 0)
        {
            KnockBack(lc, collide_list, ImpactType.Metalic, total_damage * 0.05f, 1100f, 0.05f, false, false, ObjectDirection.Right);
        }
    }

    public void SkillHandler_ScorpionRageSting(LogicComponent lc, Target target)
    {
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_ScorpionRageSting);

        // The circle of radius 60 is centred 70 in front of lc. The splash side is fixed to Enemy.
        LogicalVector2 pos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(70f, 0f));

        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRange(OwnerType.Player, pos, 60f);
        List<LogicComponent> collide_list = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, pos, 60f);

        if (target_list.Count > 0)
        {
            foreach (LogicComponent hit_target in target_list)
            {
                hit_target.Hit(lc, ImpactType.Metalic, total_damage, lc.IsOnCritical);
            }
        }

        if (collide_list.Count > 0)
        {
            foreach (LogicComponent hit_target in collide_list)
            {
                // The caster can be inside its own search circle, so it is skipped to avoid
                // damaging itself.
                if (hit_target == lc)
                    continue;
                hit_target.Hit(lc, ImpactType.Metalic, total_damage * 0.05f, lc.IsOnCritical);
            }
        }
    }

    public void SkillHandler_ScorpionRagePunch1(LogicComponent lc, Target target)
    {
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_ScorpionRagePunch);

        // The centre is 75 ahead with a half-width of 75, so the 150 by 60 box reaches from lc's
        // position to 150 in front.
        LogicalVector2 pos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(75f, 0f));

        float wid = 75f;
        float hei = 30f;

        LogicalVector2 hitbox_leftlow = pos - new LogicalVector2(wid, hei);
        LogicalVector2 hitbox_rightup = pos + new LogicalVector2(wid, hei);

        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRect(OwnerType.Player, hitbox_leftlow, hitbox_rightup);
        List<LogicComponent> collide_list = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, hitbox_leftlow, hitbox_rightup);

        if (target_list.Count > 0)
        {
            KnockBack(lc, target_list, ImpactType.Metalic, total_damage, 100f, 0.3f, false, false, ObjectDirection.Right);
        }

        if (collide_list.Count > 0)
        {
            KnockBack(lc, collide_list, ImpactType.Metalic, total_damage * 0.05f, 100f, 0.3f, false, false, ObjectDirection.Right);
        }
    }

    public void SkillHandler_ScorpionRagePunch2(LogicComponent lc, Target target)
    {
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_ScorpionRagePunch);

        LogicalVector2 pos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(75f, 0f));

        // Same reach as Punch1 but 80 tall instead of 60.
        float wid = 75f;
        float hei = 40f;

        LogicalVector2 hitbox_leftlow = pos - new LogicalVector2(wid, hei);
        LogicalVector2 hitbox_rightup = pos + new LogicalVector2(wid, hei);

        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRect(OwnerType.Player, hitbox_leftlow, hitbox_rightup);
        List<LogicComponent> collide_list = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, hitbox_leftlow, hitbox_rightup);

        if (target_list.Count > 0)
        {
            KnockBack(lc, target_list, ImpactType.Metalic, total_damage, 100f, 0.3f, false, false, ObjectDirection.Right);
        }

        if (collide_list.Count > 0)
        {
            KnockBack(lc, collide_list, ImpactType.Metalic, total_damage * 0.05f, 100f, 0.3f, false, false, ObjectDirection.Right);
        }

    }

    public void SkillHandler_ScorpionRageFinish(LogicComponent lc, Target target)
    {
        // Uses the same multiplier as the punches. The box is larger: centred 85 ahead, 170 by 80.
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_ScorpionRagePunch);

        LogicalVector2 pos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(85f, 0f));

        float wid = 85f;
        float hei = 40f;

        LogicalVector2 hitbox_leftlow = pos - new LogicalVector2(wid, hei);
        LogicalVector2 hitbox_rightup = pos + new LogicalVector2(wid, hei);

        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRect(OwnerType.Player, hitbox_leftlow, hitbox_rightup);
        List<LogicComponent> collide_list = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, hitbox_leftlow, hitbox_rightup);

        if (target_list.Count > 0)
        {
            KnockBack(lc, target_list, ImpactType.Metalic, total_damage, 100f, 0.3f, false, false, ObjectDirection.Right);
        }

        if (collide_list.Count > 0)
        {
            KnockBack(lc, collide_list, ImpactType.Metalic, total_damage * 0.05f, 100f, 0.3f, false, false, ObjectDirection.Right);
        }
    }

    public void SkillHandler_ScorpionRagePoison(LogicComponent lc, Target target)
    {
        float random_pos_x = 100f;
        float random_pos_y = 30f;
        // Picks a random landing point within ±100 x and ±30 y of the target. For a target at
        // (500, 200), x falls in 400..600 and y in 170..230.
        LogicalVector2 random_pos = new LogicalVector2(target.AvailablePosition.x + Random.Range(-random_pos_x, random_pos_x), target.AvailablePosition.y + Random.Range(-random_pos_y, random_pos_y));

        LogicComponent_DelivererProjectile.CreateProjectile_Parabolic(KeyChain.DELIVERER_PROJECTILE_Poison, lc, new Target(random_pos), ProjectileTargetType.Position, 400f, 800f, 150f, 400f, 0);
    }

    public void SkillHandler_PoisonGround(LogicComponent lc, Target target)
    {
        // The poison area is NPC-owned at level 1, not the caster's level. It copies the caster's
        // stats for damage and gets a Skill order with an invalid position target.
        LogicComponent_Deliverer area = m_ObjectManager.CreateObject(KeyChain.DELIVERER_AREA_Poison, lc.Position, OwnerType.NPC, ObjectDirection.Left, 1) as LogicComponent_Deliverer;
        area.SkillLoopCount = 0;
        area.DuplicateCreatorStats(lc);
        area.IssueOrder(new Order(OrderType.Skill, 0, new Target(LogicalVector2.InvalidValue)));
    }

    public void SkillHandler_PoisonIntoxicate(LogicComponent lc, Target target)
    {
        LogicalVector2 lc_pos = lc.Position;

        float dist_wid = 45f;
        float dist_hei = 25f;

        // The box is 90 by 50 around the area's position. Only Player-owned objects inside receive
        // a fresh poison buff.
        LogicalVector2 hitbox_leftlow = lc_pos - new LogicalVector2(dist_wid, dist_hei);
        LogicalVector2 hitbox_rightup = lc_pos + new LogicalVector2(dist_wid, dist_hei);

        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRect(OwnerType.Player, hitbox_leftlow, hitbox_rightup);

        foreach (LogicComponent target_lc in target_list)
        {
            // The buff data is looked up once per target inside the loop. Caster and stats are
            // copied so the poison's damage is based on the area.
            Data_Buff poison_water_data = DataDB.FindBuffData(KeyChain.BUFF_Water_Poison);
            Buff buff_poison = new Buff(target_lc, poison_water_data);
            buff_poison.Caster = lc;
            buff_poison.DuplicateCreatorStats(lc);

            target_lc.AddBuff(buff_poison);
        }
    }

    // shamonkey

    public void InitSkillHandler_ShaMonkey()
    {
        m_SkillHandlerDelegates[222] = this.SkillHandler_RockDamage;
        m_SkillHandlerDelegates[223] = this.SkillHandler_RockDisappear;
        m_SkillHandlerDelegates[224] = this.SkillHandler_RockRush;

        
        // Key 227 drops the rock projectile. Keys 222 to 224 are the rock's own damage, removal
        // and movement steps.
        m_SkillHandlerDelegates[227] = this.SkillHandler_ShaMonkeyRock;
        m_SkillHandlerDelegates[225] = this.SkillHandler_ShaMonkeyStomp;

        m_SkillHandlerDelegates[228] = this.SkillHandler_ShaMonkeySummonStart;
        m_SkillHandlerDelegates[229] = this.SkillHandler_ShaMonkeySummon;
        m_SkillHandlerDelegates[226] = this.SkillHandler_ShaMonkeyThunder;
        m_SkillHandlerDelegates[230] = this.SkillHandler_ThunderHit;
    }

    public void SkillHandler_RockDamage(LogicComponent lc, Target target)
    {
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_RockDamage);

        OwnerType enemy_type = GameConstants.GetOpponentOwner(lc.Owner);

        // The rectangle starts 70 behind the front reference, so the rock also hits objects near
        // and behind its centre.
        LogicalRect skill_collides = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, -70f, 140f, 100f);
        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRect(enemy_type, skill_collides);

        if (target_list.Count > 0)
        {
            foreach (LogicComponent hit_target in target_list)
            {
                hit_target.Hit(lc, ImpactType.Blow, total_damage, lc.IsOnCritical);
            }
        }

    }

    public void SkillHandler_RockDisappear(LogicComponent lc, Target target)
    {
        // The rock removes itself through Kill with no killer and no impact type.
        lc.Kill(null, ImpactType.None);
    }

    public void SkillHandler_RockRush(LogicComponent lc, Target target)
    {
        Buff buff = new Buff(lc, true, false, true, false, false, false, false, false);
        // Rush direction is fixed to Left, not relative to facing, with knockback values 300 and
        // 10.
        buff.MoveDirection = ObjectDirection.Left;
        buff.ChangeKnockBackData(300f, 10f, 0f);
        lc.AddBuff(buff);
    }

    public void SkillHandler_ShaMonkeyRock(LogicComponent lc, Target target)
    {
        LogicalVector2 pos = GlobalVariables.GetRandomPointOnScreen();
        // The random y is kept, but x is forced to the right edge of the visible screen: the stage
        // centre plus half the logical screen width.
        pos.x = m_CameraManager.GetVisibleStageCenter().x + StageConstants.LogicalScreenSize.x / 2f;

        LogicComponent_DelivererProjectile projectile = m_ObjectManager.CreateObject(KeyChain.DELIVERER_PROJECTILE_Rock, pos, lc.Owner, ObjectDirection.Left, 1) as LogicComponent_DelivererProjectile;
        projectile.DuplicateCreatorStats(lc);
        projectile.IssueOrder(new Order(OrderType.Skill, Target.None));
    }

    public void SkillHandler_ShaMonkeyStomp(LogicComponent lc, Target target)
    {
        // Damage comes from lc.CalcDamage directly rather than CalcSkillDamage.
        float total_damage = lc.CalcDamage(SkillSpecificVariables.Mult_ShaMonkeyStomp);

        OwnerType enemy_type = GameConstants.GetOpponentOwner(lc.Owner);

        LogicalRect skill_collides = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 0f, 100f, 90f);
        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRect(enemy_type, skill_collides);

        if (target_list.Count > 0)
        {
            // Stun data is looked up once. Each target is stunned for 1.5 before taking the hit.
            Data_Buff stun_data = DataDB.FindBuffData(KeyChain.BUFF_Stun);

            foreach (LogicComponent hit_target in target_list)
            {
                Buff stun = new Buff(hit_target, stun_data, 1.5f);
                hit_target.AddBuff(stun);

                hit_target.Hit(lc, ImpactType.Blow, total_damage, lc.IsOnCritical);
            }
        }

        m_CameraManager.StartQuake(15f, 0.3f);
        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_QUAKE");
    }

    public void SkillHandler_ShaMonkeySummonStart(LogicComponent lc, Target target)
    {
        // Adds the damage-avoid buff to the boss for the summon phase.
        Data_Buff avoid_data = DataDB.FindBuffData(KeyChain.BUFF_ShaMonkey_Avoid_Damage);
        Buff avoid = new Buff(lc, avoid_data);
        lc.AddBuff(avoid);

        // Resets the index that ShaMonkeySummon uses, so SummonStart must run before the summon
        // steps.
        lc.SkillLoopCount = 0;
    }

    public void SkillHandler_ShaMonkeySummon(LogicComponent lc, Target target)
    {
        LogicalVector2 summon_pos = GlobalVariables.GetRandomPointOnScreen();
        summon_pos = GlobalVariables.ClippingPosition(lc, summon_pos);
        
        m_CameraManager.StartQuake(10f, 0.2f);
        
        // Each call uses the current count as an index into ShaMonkeySummoneeList and then
        // increments it. The list needs an entry for every Summon call after the reset.
        m_ObjectManager.CreateObject(SkillSpecificVariables.ShaMonkeySummoneeList[lc.SkillLoopCount], summon_pos, OwnerType.Enemy, lc.Direction, 1);
        lc.SkillLoopCount++;

        AddGlobalEffect(GlobalEffectSide.Floor, summon_pos, "AREA_SUMMON_BOSS");
    }

    public void SkillHandler_ShaMonkeyThunder(LogicComponent lc, Target target)
    {
        // Uses the position of lc's AI target, passed through ClippingPosition, so
        // lc.AI.TargetLogic must be set.
        LogicalVector2 summon_pos = GlobalVariables.ClippingPosition(lc.AI.TargetLogic.Position);

        LogicComponent_Deliverer area = m_ObjectManager.CreateObject(KeyChain.DELIVERER_AREA_Thunder, summon_pos, OwnerType.Enemy, ObjectDirection.Left, lc.GrowthLevel) as LogicComponent_Deliverer;
        area.DuplicateCreatorStats(lc);
        area.IssueOrder(new Order(OrderType.Skill, target));
    }

    public void SkillHandler_ThunderHit(LogicComponent lc, Target target)
    {
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_ShaMonkeyThunder);

        OwnerType target_type = GameConstants.GetOpponentOwner(lc.Owner);

        // Hits opponents within 50 of the thunder area with a very small push value of 1.
        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRange(target_type, lc, 50f, true);

        if (target_list.Count > 0)
        {
            KnockBack(lc, target_list, ImpactType.Electric, total_damage, 1f, 0.1f, true, false, ObjectDirection.Right);
        }
    }


    //Slotmachine
    public void InitSkillHandler_Slotmachine()
    {
        m_SkillHandlerDelegates[150] = this.SkillHandler_SlotMachineBoomFinish;
        m_SkillHandlerDelegates[151] = this.SkillHandler_SlotSelfHeal;
        m_SkillHandlerDelegates[152] = this.SkillHandler_SlotWindmill;
        m_SkillHandlerDelegates[153] = this.SkillHandler_SlotLaserBeam;
        m_SkillHandlerDelegates[155] = this.SkillHandler_SlotCallBomber;
        m_SkillHandlerDelegates[154] = this.SkillHandler_SlotLaserBeamStart;

        m_SkillHandlerDelegates[156] = this.SkillHandler_BomberExplosion;
    }

    public void SkillHandler_SlotMachineBoomFinish(LogicComponent lc, Target target)
    {
        // Radius 80 around lc. Opponents take full damage with airborne knockback, and lc's own
        // side takes 5% with the same knockback.
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_SlotBoom);

        OwnerType enemy_type = GameConstants.GetOpponentOwner(lc.Owner);
        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRange(enemy_type, lc, 80f, true);
        List<LogicComponent> collide_list = m_ObjectManager.FindObjectInRange(lc.Owner, lc, 80f, true);

        if (target_list.Count > 0)
        {
            KnockBack_With_AirBorne(lc, target_list, ImpactType.Blow, total_damage, 200f, 0.5f, 70f, 0.5f);
        }

        if (collide_list.Count > 0)
        {
            KnockBack_With_AirBorne(lc, collide_list, ImpactType.Blow, total_damage * 0.05f, 200f, 0.5f, 70f, 0.5f);
        }

        m_CameraManager.StartQuake(15f, 0.3f);
        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_TOUCHDOWN");
    }

    public void SkillHandler_BomberExplosion(LogicComponent lc, Target target)
    {
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_BombExplosion);

        // Only Player-owned objects within 75 are hit. The effect and quake play first, whether or
        // not anything is in range.
        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRange(OwnerType.Player, lc.Position, 75f);

        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_EXPLOSION");
        m_CameraManager.StartQuake(15f, 0.3f);

        if (target_list.Count > 0)
        {
            foreach (LogicComponent hit_target in target_list)
            {
                hit_target.Hit(lc, ImpactType.Explosion, total_damage, lc.IsOnCritical);
            }
        }

        // self kill
        lc.Send(new MessageDead(null, lc, ImpactType.None, false));
        // The bomber sends itself a death message and then removes itself, so each bomber explodes
        // exactly once.
        m_ObjectManager.RemoveObject(lc);
    }

    public void SkillHandler_SlotSelfHeal(LogicComponent lc, Target target)
    {
        Data_Buff data = DataDB.FindBuffData(KeyChain.BUFF_SlotMachineSelfHeal);
        Buff buff = new Buff(lc, data);
        lc.AddBuff(buff);

        // The heal is a fixed fraction of MaxHP, applied at once alongside the buff. If the ratio
        // were 0.1, a 1000 MaxHP machine would regain 100.
        float healing = lc.MaxHP * SkillSpecificVariables.Mult_SlotSelfHealRatio;
        lc.Regeneration_Health(healing, false);


    }

    public void SkillHandler_SlotWindmill(LogicComponent lc, Target target)
    {
        // Hits an 80 by 80 front area. Same-side objects take 5%.
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_SlotWindmill);

        OwnerType enemy_type = GameConstants.GetOpponentOwner(lc.Owner);

        LogicalRect skill_collides = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 0f, 80f, 80f);
        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRect(enemy_type, skill_collides);
        List<LogicComponent> collide_list = m_ObjectManager.FindObjectInRect(lc.Owner, skill_collides);

        if (target_list.Count > 0)
        {
            KnockBack(lc, target_list, ImpactType.Metalic, total_damage, 500f, 0.1f, true, false, ObjectDirection.Right);
        }

        if (collide_list.Count > 0)
        {
            KnockBack(lc, collide_list, ImpactType.Metalic, total_damage * 0.05f, 500f, 0.1f, true, false, ObjectDirection.Right);
        }

        // After the hit, a knockback buff pushes the caster itself forward with the same values,
        // 500 and 0.1, that it applied to its targets.
        Buff suicide_buff = new Buff(lc, true, false, true, false, false, false, false, false);
        suicide_buff.MoveDirection = ObjectDirection.Front;
        suicide_buff.ChangeKnockBackData(500f, 0.1f, 0f);
        lc.AddBuff(suicide_buff);
    }

    public void SkillHandler_SlotLaserBeam(LogicComponent lc, Target target)
    {
        // Uses the same damage multiplier as SlotWindmill.
        float total_damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_SlotWindmill);

        LogicalVector2 leftlow = lc.Position;
        // The beam box runs from lc to 1000 ahead, widened to 50 below and 20 above. For lc at
        // (300, 100) facing the +x side, it covers x 300..1300 and y 50..120.
        LogicalVector2 rightup = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(1000f, 0f));

        leftlow.y -= 50f;
        rightup.y += 20f;

        List<LogicComponent> target_list = m_ObjectManager.FindObjectInRect(OwnerType.Player, leftlow, rightup);
        List<LogicComponent> collide_list = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, leftlow, rightup);

        if (target_list.Count > 0)
        {
            foreach (LogicComponent hit_target in target_list)
                hit_target.Hit(lc, ImpactType.None, total_damage, lc.IsOnCritical);
        }

        if (collide_list.Count > 0)
        {
            foreach (LogicComponent hit_target in collide_list)
            {
                // The caster lies on the box edge, so it is skipped when splashing its own side.
                if (hit_target == lc)
                    continue;
                hit_target.Hit(lc, ImpactType.None, total_damage * 0.05f, lc.IsOnCritical);
            }
        }

    }
}
