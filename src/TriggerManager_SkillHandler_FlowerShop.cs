/*
 * Flower shop skills. InitSkillHandler_FlowerShop maps seven keys to handlers that fire parabolic
 * missiles, detonate them, plant flowerbeds, root enemies and run a flamethrower.
 * SkillHandler_CallFlowerbed creates NPC-owned flowerbed objects and orders each to cast.
 * SkillHandler_FlowerBedIntoxicate and SkillHandler_MissileExplode both search around lc's own
 * position, so they act wherever their lc stands rather than where the original caster is.
 */
using System.Collections.Generic;

public partial class TriggerManager : MessageHandler, ILogicalObject
{
    public void InitSkillHandler_FlowerShop()
    {
        m_SkillHandlerDelegates[KeyChain.SKILL_ShootFlowerMissile] = SkillHandler_ShootFlowerMissile;
        m_SkillHandlerDelegates[KeyChain.SKILL_MissileExplode] = SkillHandler_MissileExplode;
        m_SkillHandlerDelegates[KeyChain.SKILL_CallFlowerbed] = SkillHandler_CallFlowerbed;
        m_SkillHandlerDelegates[KeyChain.SKILL_FlowerBedIntoxicate] = SkillHandler_FlowerBedIntoxicate;
        m_SkillHandlerDelegates[KeyChain.SKILL_EntanglingRoots] = Skillhandler_EntanglingRoots;
        m_SkillHandlerDelegates[KeyChain.SKILL_FlameThrowHit] = Skillhandler_FlameThrowHit;
        m_SkillHandlerDelegates[KeyChain.SKILL_FlameThrowStart] = Skillhandler_FlameThrowStart;
    }

    public void SkillHandler_ShootFlowerMissile(LogicComponent lc, Target target)
    {
        // Fires an explode-type projectile along a parabola toward the target's position rather
        // than following an object.
        LogicComponent_DelivererProjectile.CreateProjectile_Parabolic(KeyChain.DELIVERER_PROJECTILE_Explode, lc, target, ProjectileTargetType.Position, 200f, 400f, 150f, 400f, 0);
    }


    public void SkillHandler_MissileExplode(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_MissileExplode);
        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        // Finds opponents of lc's owner within 75 units of lc's own position.
        List<LogicComponent> objects = m_ObjectManager.FindObjectInRange(opponent, lc.Position, 75f);

        m_CameraManager.StartQuake(3f, 10f / 100f);
        AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, KeyChain.EFFECT_LEONBOOM);
        

        if (objects.Count > 0)
        {
            // The buff data is looked up once. A fresh BUFF_FlowerShoot buff is created for each
            // target and added before the explosion hit.
            Data_Buff data_Stun = DataDB.FindBuffData(KeyChain.BUFF_FlowerShoot);
            foreach (LogicComponent o in objects)
            {
                Buff shootFlowerBuff = new Buff(o, data_Stun);
                o.AddBuff(shootFlowerBuff);

                o.Hit(lc, ImpactType.Explosion, damage, lc.IsOnCritical);
            }
        }
    }

    public void Skillhandler_EntanglingRoots(LogicComponent lc, Target target)
    {
        // The circle of radius 100 is centered 100 units ahead, so it covers from the caster's
        // position to 200 units forward. The roots apply only a buff, with no damage.
        LogicalVector2 targetPosition = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(100f, 0f));
        List<LogicComponent> targetList = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, targetPosition, 100f);

        foreach (LogicComponent targetObject in targetList)
        {
            Data_Buff data_buff = DataDB.FindBuffData(KeyChain.BUFF_EntanglingRoots);
            Buff buff = new Buff(targetObject, data_buff);
            targetObject.AddBuff(buff);
        }
    }
    public void Skillhandler_FlameThrowStart(LogicComponent lc, Target target)
    {
        // The flame area effect lasts 1.26 seconds. Damage comes from the separately registered
        // SkillHandler_FlameThrowHit.
        AddEffect(lc, KeyChain.AREA_FLAME_CLASSIC, ObjectEffectPart.Origin, ObjectEffectSide.Front, 1260f / 1000f);
    }
    public void Skillhandler_FlameThrowHit(LogicComponent lc, Target target)
    {
        float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FlameThrow);
        OwnerType opponent = GameConstants.GetOpponentOwner(lc.Owner);
        LogicalRect area = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, width: 20, height: 160, margin: 60);
        // With LeftTop.y below RightBottom.y, these lines pull the top and bottom edges 10 units
        // inward each, reducing the vertical reach by 20.
        area.LeftTop.y += 10f;
        area.RightBottom.y -= 10f;

        List<LogicComponent> bomb_targetList = m_ObjectManager.FindObjectInRect(opponent, area);

        foreach (LogicComponent t in bomb_targetList)
        {
            t.Hit(lc, ImpactType.Explosion, damage, lc.IsOnCritical);
        }
    }

    public void SkillHandler_CallFlowerbed(LogicComponent lc, Target target)
    {
        for (int i = 0; i < SkillSpecificVariables.Flowerbed_Count; i++)
        {
            // Each of the Flowerbed_Count flowerbeds lands at its own random on-screen point,
            // unrelated to the caster's position.
            LogicalVector2 createPoint = GlobalVariables.GetRandomPointOnScreen();
            LogicComponent flowerbed = m_ObjectManager.CreateObject(KeyChain.DELIVERER_AREA_FlowerBed, createPoint, OwnerType.NPC, ObjectDirection.Left, 1);
            // The flowerbed is ordered to cast with LogicalVector2.InvalidValue as its target
            // position.
            flowerbed.IssueOrder(new Order(OrderType.Skill, new Target(LogicalVector2.InvalidValue)));
        }
    }

    public void SkillHandler_FlowerBedIntoxicate(LogicComponent lc, Target target)
    {
        // Gives the butterfly buff to every Enemy-owned object within 100 units of lc.
        List<LogicComponent> targetList = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, lc.Position, 100f);

        foreach (LogicComponent targetObject in targetList)
        {
            Data_Buff data_buff = DataDB.FindBuffData(KeyChain.BUFF_Butterfly);
            Buff buff = new Buff(targetObject, data_buff);
            targetObject.AddBuff(buff);
        }
    }
}
