/*
 * Implements the skill callbacks that the TriggerManager runs when a skill event fires. Each
 * handler receives the acting LogicComponent and its Target, and each Init method here stores
 * handlers into m_SkillHandlerDelegates at fixed slot indices. Most handlers work out damage from
 * a multiplier, collect opponents in a circle or in a rectangle set relative to the caster's
 * facing, and apply Hit, KnockBack or AirBorne to them, often with a camera quake and a floor or
 * front effect. Multi-step skills spawn deliverer objects that copy the creator's stats and are
 * ordered to cast a follow-up skill. State carried between calls lives in lc.SkillLoopCount, in
 * the shared SkillSpecificVariables.FruitAssistPos, and in the PenetrationList field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class TriggerManager : MessageHandler, ILogicalObject
{
	//---------------------------------------------------
	void SkillHandler_FruitExplosionOrange(LogicComponent lc, Target target)
	{
		// Orange explosion: every opponent within 75 units of the caster takes the same explosion
		// damage, then the camera shakes and an orange effect is drawn on the floor at the
		// caster's position.
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FruitManExplosion);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		// The search is centred on lc.Position, so the blast follows the exploding object and not
		// the target argument, which this handler ignores.
		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(Opponent, lc.Position, 75);

		if (FoundObjects.Count > 0)
		{
			foreach (LogicComponent item in FoundObjects)
			{
				item.Hit(lc, ImpactType.Explosion, FinalDamage, lc.IsOnCritical);
			}
		}

		m_CameraManager.StartQuake(3f, 0.1f);
		AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_FRUIT_ORANGE");
	}
	void SkillHandler_FruitExplosionKiwi(LogicComponent lc, Target target)
	{
		// This is the same circle explosion as the orange variant, with the same multiplier and
		// radius 75. Only the floor effect key differs.
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FruitManExplosion);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(Opponent, lc.Position, 75);

		if (FoundObjects.Count > 0)
		{
			foreach (LogicComponent item in FoundObjects)
			{
				item.Hit(lc, ImpactType.Explosion, FinalDamage, lc.IsOnCritical);
			}
		}

		m_CameraManager.StartQuake(3f, 0.1f);
		AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_FRUIT_KIWI");
	}
	void SkillHandler_FruitBombStart(LogicComponent lc, Target target)
	{
		// Resets the loop counter and records where the fruit shower will land.
		// SkillHandler_FruitBomb reads FruitAssistPos, so this start handler must run before it.
		lc.SkillLoopCount = 0;

		// The anchor is 120 units in front of the current player character, and it is stored in a
		// static shared field. This requires CurrentPC to be non-null, and a later start call
		// overwrites the anchor used by every later bomb.
		SkillSpecificVariables.FruitAssistPos = m_ObjectManager.CurrentPC.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(120, 0));
	}

	void SkillHandler_FruitBomb(LogicComponent lc, Target target)
	{
		// The int overload of Random.Range excludes its maximum, so index always falls within
		// FruitAreaList. The list must hold at least one entry, because an empty array makes index
		// 0 out of range.
		int index = UnityEngine.Random.Range(0, SkillSpecificVariables.FruitAreaList.Length);
		LogicalVector2 pos = SkillSpecificVariables.FruitAssistPos;
		// Scatters each bomb inside a square of ±45 units around the anchor. For example, an
		// anchor of (500, 200) can yield any point from (455, 155) to (545, 245).
		pos.y += UnityEngine.Random.Range(-45f, 45f);
		pos.x += UnityEngine.Random.Range(-45f, 45f);

		// The fruit area spawns as an NPC at level 1, with a direction of 0 or 1 chosen by the
		// exclusive upper bound. The as-cast result is used directly, so the key must produce a
		// LogicComponent_Deliverer.
		LogicComponent_Deliverer logic = m_ObjectManager.CreateObject(SkillSpecificVariables.FruitAreaList[index], pos, OwnerType.NPC, (ObjectDirection)UnityEngine.Random.Range(0, 2), 1) as LogicComponent_Deliverer;
		
		// Copies the caster's stats first, so the area's own explosion damage is scaled from the
		// caster. The order then carries an invalid target position, leaving the area to act where
		// it stands.
		logic.DuplicateCreatorStats(lc);		
		logic.IssueOrder(new Order(OrderType.Skill, new Target(LogicalVector2.InvalidValue)));		

		// A target-range marker is drawn where the bomb will land. The extra 0.5f is passed to
		// AddGlobalEffect as it stands.
		AddGlobalEffect(GlobalEffectSide.Floor, logic.Position, "AREA_TARGETRANGE", 0.5f );
	}
	void SkillHandler_FruitAssistExplosionApple(LogicComponent lc, Target target)
	{
		// Assist explosions use Mult_FruitManAssistExplosion instead of Mult_FruitManExplosion.
		// Otherwise they match the main fruit explosions: radius 75, explosion impact, quake and a
		// fruit floor effect.
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FruitManAssistExplosion);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(Opponent, lc.Position, 75);
		if (FoundObjects.Count > 0)
		{
			foreach (LogicComponent item in FoundObjects)
			{
				item.Hit(lc, ImpactType.Explosion, FinalDamage, lc.IsOnCritical);
			}
		}

		m_CameraManager.StartQuake(3f, 0.1f);
		AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_FRUIT_APPLE");
	}
	void SkillHandler_FruitAssistExplosionMango(LogicComponent lc, Target target)
	{
		// Mango assist explosion: same circle, same multiplier and same quake as the apple assist.
		// Only the effect key differs.
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FruitManAssistExplosion);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(Opponent, lc.Position, 75);
		if (FoundObjects.Count > 0)
		{
			foreach (LogicComponent item in FoundObjects)
			{
				item.Hit(lc, ImpactType.Explosion, FinalDamage, lc.IsOnCritical);
			}
		}

		m_CameraManager.StartQuake(3f, 0.1f);
		AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_FRUIT_MANGO");
	}
	void SkillHandler_FruitAssistExplosionOrange(LogicComponent lc, Target target)
	{
		// The orange assist reuses the orange floor effect of the main explosion but deals the
		// assist multiplier's damage.
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FruitManAssistExplosion);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(Opponent, lc.Position, 75);
		if (FoundObjects.Count > 0)
		{
			foreach (LogicComponent item in FoundObjects)
			{
				item.Hit(lc, ImpactType.Explosion, FinalDamage, lc.IsOnCritical);
			}
		}

		m_CameraManager.StartQuake(3f, 0.1f);
		AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_FRUIT_ORANGE");
	}
	void SkillHandler_FruitAssistExplosionKiwi(LogicComponent lc, Target target)
	{
		// The kiwi assist reuses the kiwi floor effect of the main explosion with the assist
		// multiplier.
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FruitManAssistExplosion);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(Opponent, lc.Position, 75);
		if (FoundObjects.Count > 0)
		{
			foreach (LogicComponent item in FoundObjects)
			{
				item.Hit(lc, ImpactType.Explosion, FinalDamage, lc.IsOnCritical);
			}
		}

		m_CameraManager.StartQuake(3f, 0.1f);
		AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_FRUIT_KIWI");
	}

	//---------------------------------------------------
	public void InitSkillHandler_Gangshi()
	{
		// Each array slot ties one skill id to its handler. Assigning a used index again replaces
		// the earlier handler, so these indices must not overlap those of other Init methods.
		m_SkillHandlerDelegates[183] /* Gangshi_Claw */ = new SkillHandlerDelegate(SkillHandler_GangshiClaw);
		m_SkillHandlerDelegates[185] /* Gangshi_Throw_Charm_Base */ = new SkillHandlerDelegate(SkillHandler_GangshiThrowCharmBase);
		m_SkillHandlerDelegates[184] /* Gangshi_Throw_Charm */ = new SkillHandlerDelegate(SkillHandler_GangshiThrowCharm);
		m_SkillHandlerDelegates[186] /* Gangshi_Charm_Damage */ = new SkillHandlerDelegate(SkillHandler_GangshiCharmDamage);
		m_SkillHandlerDelegates[187] /* Gangshi_Slam */ = new SkillHandlerDelegate(SkillHandler_GangshiSlam);
		m_SkillHandlerDelegates[188] /* Gangshi_Summon_Circle */ = new SkillHandlerDelegate(SkillHandler_GangshiSummonCircle);
		m_SkillHandlerDelegates[189] /* Gangshi_Explosion */ = new SkillHandlerDelegate(SkillHandler_GangshiExplosion);
	}
	public void SkillHandler_GangshiClaw(LogicComponent lc, Target target)
	{
		// Claw: a single melee hit on every opponent inside a rectangle in front of the caster.
		// CreateSkillRectArea receives the offsets -20, 120 and 60 as they stand.
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_GangshiClaw);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		LogicalRect area = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, -20f, 120f, 60f);

		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRect(Opponent, area);

		foreach (LogicComponent item in FoundObjects)
		{
			item.Hit(lc, ImpactType.Blow, FinalDamage, lc.IsOnCritical);
		}
	}

	public void SkillHandler_GangshiThrowCharmBase(LogicComponent lc, Target target)
	{
		// The charm base is placed along the caster's current facing, at GameConstants.WU2Logical
		// times 2.5 from the caster.
		LogicalVector2 Position = lc.CalcRelativePositon(lc.Direction, new LogicalVector2(GameConstants.WU2Logical * 2.5f, 0f));

		// The base spawns as an Enemy at the global enemy level. It gets the caster's stats and a
		// zeroed loop counter before its skill order, so any looping it does starts from 0.
		LogicComponent_Deliverer area = m_ObjectManager.CreateObject(KeyChain.DELIVERER_AREA_Charmbase, Position, OwnerType.Enemy, lc.Direction, GlobalVariables.EnemyLevel) as LogicComponent_Deliverer;

		area.DuplicateCreatorStats(lc);
		area.SkillLoopCount = 0;
		area.IssueOrder(new Order(OrderType.Skill, target));
	}

	public void SkillHandler_GangshiThrowCharm(LogicComponent lc, Target target)
	{        
		// Picks one of two charm projectiles. A uniform value above 0.5 selects Charm2, which
		// gives about an even split.
		int index = KeyChain.DELIVERER_PROJECTILE_Charm1;

		float value = UnityEngine.Random.Range(0f, 1f);
		if (value > 0.5f)
		{
			index = KeyChain.DELIVERER_PROJECTILE_Charm2;
		}

		// The int overload of Random.Range returns -2, -1, 0 or 1 here, so the throw angle is
		// -20°, -10°, 0° or 10°.
		int angle = UnityEngine.Random.Range(-2, 2);
		// Builds a unit direction from the angle and mirrors x when the caster faces Left. For
		// example, angle -1 facing Left gives (-cos10°, sin(-10°)), about (-0.985, -0.174).
		LogicalVector2 directionalVector = new LogicalVector2(UnityEngine.Mathf.Cos(UnityEngine.Mathf.Deg2Rad * 10 * angle) * (lc.Direction == ObjectDirection.Left ? -1 : 1),
													 UnityEngine.Mathf.Sin(UnityEngine.Mathf.Deg2Rad * 10 * angle));

		// The projectile is launched toward the direction vector with
		// ProjectileTargetType.Finding. The remaining flags and zeros are passed as they stand.
		LogicComponent_DelivererProjectile.CreateProjectile( index, lc, new Target(directionalVector), ProjectileTargetType.Finding, true, true, 0, false, 0);
	}

	public void SkillHandler_GangshiCharmDamage(LogicComponent lc, Target target)
	{
		// Charm hit: it searches only Player-owned objects within 35 units, skipping anything on
		// the ordered skill's BlackList.
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_GangshiCharm);
		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(OwnerType.Player, lc, 35, lc.OrderedSkill.BlackList, true);

		if (FoundObjects.Count > 0)
		{
			foreach (LogicComponent item in FoundObjects)
			{
				item.Hit(lc, ImpactType.Electric, FinalDamage, lc.IsOnCritical);
				// The break ends the loop after the first object found, so each charm damages at
				// most one target per call.
				break;
			}
		}
	}

	public void SkillHandler_GangshiSlam(LogicComponent lc, Target target)
	{
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_GangshiSlam);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		// Slam: every opponent within 100 units is stunned for 1.5 seconds and then hit. The stun
		// buff data is looked up once, and a new Buff is built for each target.
		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(Opponent, lc, 100, true);

		if (FoundObjects.Count > 0)
		{
			Data_Buff buffData = DataDB.FindBuffData( KeyChain.BUFF_Stun );

			foreach (LogicComponent item in FoundObjects)
			{
				// The stun is added before Hit, so it is already on the target when the damage is
				// applied.
				Buff b = new Buff(item, buffData, 1.5f);
				item.AddBuff(b);
				item.Hit(lc, ImpactType.Blow, FinalDamage, lc.IsOnCritical);
			}
		}

		m_CameraManager.StartQuake(15f, 0.2f);
		AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_QUAKE");        
	}

	public void SkillHandler_GangshiSummonCircle(LogicComponent lc, Target target)
	{
		// The summon circle is placed on the current player character, so without one the handler
		// does nothing.
		if (m_ObjectManager.CurrentPC == null)
			return;

		// The explosion area spawns at the player's position, facing Right, at the enemy level. It
		// copies the caster's stats, and its explosion is handled by
		// SkillHandler_GangshiExplosion.
		LogicComponent_Deliverer area = m_ObjectManager.CreateObject(KeyChain.StringKeyToIntKey("DELIVERER_AREA_GANGSHI_EXPLODE"),
															m_ObjectManager.CurrentPC.Position, OwnerType.Enemy, ObjectDirection.Right, GlobalVariables.EnemyLevel) as LogicComponent_Deliverer;
		area.DuplicateCreatorStats(lc);
		area.IssueOrder(new Order(OrderType.Skill, 0, target));
	}

	public void SkillHandler_GangshiExplosion(LogicComponent lc, Target target)
	{
		// Every opponent within 100 units of the exploding area takes blow damage. A quake and a
		// front-layer effect follow.
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_GangshiExplode);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(Opponent, lc.Position, 100);

		if (FoundObjects.Count > 0)
		{
			foreach (LogicComponent item in FoundObjects)
			{
				item.Hit(lc, ImpactType.Blow, FinalDamage, lc.IsOnCritical);
			}
		}

		m_CameraManager.StartQuake(5f, 0.1f);
		AddGlobalEffect(GlobalEffectSide.Front, lc.Position, "EFFECT_LEONBOOM");
	}
	//---------------------------------------------------
	public void InitSkillHandler_GeneralKim()
	{
		// Registers the General's handlers. Start, area and explode steps have their own slots, so
		// a skill sequence can chain through them.
		m_SkillHandlerDelegates[190] /*General_March_Start*/ = new SkillHandlerDelegate(SkillHandler_GeneralParadeStart);
		m_SkillHandlerDelegates[197] /*General_March_Damage*/ = new SkillHandlerDelegate(SkillHandler_GeneralParadeDamage);
		m_SkillHandlerDelegates[191] /*General_Nuke*/ = new SkillHandlerDelegate(SkillHandler_GeneralNuke);
		m_SkillHandlerDelegates[192] /*General_Nuke_Area*/ = new SkillHandlerDelegate(SkillHandler_GeneralNukeArea);
		m_SkillHandlerDelegates[193] /*General_Nuke_Explode*/ = new SkillHandlerDelegate(SkillHandler_GeneralNukeExplode);
		m_SkillHandlerDelegates[194] /*General_Fire*/ = new SkillHandlerDelegate(SkillHandler_GeneralFire);
		m_SkillHandlerDelegates[195] /*General_FireHit*/ = new SkillHandlerDelegate(Skillhandler_GeneralFireHit);
		m_SkillHandlerDelegates[196] /*General_Warp_Move*/ = new SkillHandlerDelegate(SkillHandler_GeneralWarpMove);
		m_SkillHandlerDelegates[198] /*General_Warp_Damage*/ = new SkillHandlerDelegate(SkillHandler_GeneralWarpDamage);
	}
	public void SkillHandler_GeneralParadeStart(LogicComponent lc, Target target)
	{
		// The march effect is centred on the visible part of the stage and not on the caster, so
		// it always plays on screen.
		LogicalVector2 visibleStagePos = ((LogicalVector2)m_CameraManager.GetVisibleStageCenter());

		AddGlobalEffect(GlobalEffectSide.Front, visibleStagePos, "EFFECT_MARCH_BOSS");   

		// Zeroes the counter that SkillHandler_GeneralParadeDamage uses to sweep its damage strip
		// across the screen.
		lc.SkillLoopCount = 0;

		if (m_ObjectManager.CurrentPC != null)
		{
			Data_Buff buffData = DataDB.FindBuffData( KeyChain.BUFF_Stun );

			// Stuns the current player for 3.2 seconds when the march begins. It is skipped when
			// there is no player character.
			Buff b = new Buff(m_ObjectManager.CurrentPC, buffData, 3.2f);
			m_ObjectManager.CurrentPC.AddBuff(b);
		}
	}

	public void SkillHandler_GeneralParadeDamage(LogicComponent lc, Target target)
	{
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_GeneralKimParade);

		// The damage strip is 2a wide, a thirteenth of the logical screen width on each side of
		// its centre, and spans the full screen height.
		float a = StageConstants.LogicalScreenSize.x / 13;
		
		LogicalVector2 center = (LogicalVector2)this.m_CameraManager.GetVisibleStageCenter();


		// Shifts the strip 40 units per tick, starting 240 units left of the screen centre. For
		// example, SkillLoopCount 0 gives -240, 6 gives 0 and 11 gives +200.
		center.x += ( 40 * (lc.SkillLoopCount - 6) );

		LogicalVector2 start = center -  new LogicalVector2(a, StageConstants.LogicalScreenSize.y * 0.5f);
		LogicalVector2 end = center + new LogicalVector2(a, StageConstants.LogicalScreenSize.y * 0.5f);
		LogicalRect area = new LogicalRect(start, end);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		// Uses the ordered skill's BlackList, so targets already recorded there are skipped.
		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRect(Opponent, area, lc.OrderedSkill.BlackList);

		if (FoundObjects.Count > 0)
		{
			// Found opponents are knocked back toward ObjectDirection.Right with the caster's
			// damage. The power and time arguments are 1 and 0.1.
			KnockBack(lc, FoundObjects, ImpactType.Blow, FinalDamage, 1f, 0.1f, true, false, ObjectDirection.Right);
		}

		lc.SkillLoopCount++;

		// After 12 ticks the counter wraps to 0, so a longer march sweeps the strip from the left
		// edge again.
		if (lc.SkillLoopCount >= 12)
			lc.SkillLoopCount = 0;

	}

	public void SkillHandler_GeneralNuke(LogicComponent lc, Target target)
	{
		// Keeps the counter at 0 or 1 for non-negative values. A negative count would reach the
		// default branch, which returns without spawning.
		if (lc.SkillLoopCount >= 2)
		{
			lc.SkillLoopCount = 0;
		}

		LogicalVector2 position = target.AvailablePosition;
		ObjectDirection direction = lc.Direction;

		switch (lc.SkillLoopCount)
		{
			// The first point is placed 180 units left of the target position, with -30 in y, and
			// faces Right. The second is its mirror on the other side, facing Left, so two calls
			// bracket the target.
			case 0:
				{
					position.x -= 180;
					position.y -= 30;

					direction = ObjectDirection.Right;
				} break;
			case 1:
				{
					position.x += 180;
					position.y += 30;

					direction = ObjectDirection.Left;
				} break;
			default:
				{
					return;
				}
		}

		// Keeps the point at least 30 units inside every stage edge. For example, a target at x =
		// 100 gives x = -80 for case 0, which is clamped to 30.
		position.x = UnityEngine.Mathf.Clamp(position.x, 30, GlobalVariables.StageWidth - 30);
		position.y = UnityEngine.Mathf.Clamp(position.y, 30, GlobalVariables.StageHeight - 30);

		// The nuke point gets the caster's stats and a zeroed loop counter. The original target is
		// passed through to its order.
		LogicComponent_Deliverer delivererLogic = m_ObjectManager.CreateObject(KeyChain.StringKeyToIntKey("DELIVERER_AREA_NUKE_POINT"), position, OwnerType.Enemy, direction, GlobalVariables.EnemyLevel) as LogicComponent_Deliverer;
		delivererLogic.DuplicateCreatorStats(lc);
		delivererLogic.SkillLoopCount = 0;
		delivererLogic.IssueOrder(new Order(OrderType.Skill, target));

		// Advances and wraps the counter so the next call uses the opposite side.
		lc.SkillLoopCount++;
		if (lc.SkillLoopCount >= 2)
		{
			lc.SkillLoopCount = 0;
		}
	}

	public void SkillHandler_GeneralNukeArea(LogicComponent lc, Target target)
	{
		// Places each area SkillLoopCount × 75 units ahead along the facing, giving 0, 75, 150 and
		// so on. The count is not reset here; deliverers made by SkillHandler_GeneralNuke start it
		// at 0.
		LogicalVector2 position = lc.CalcRelativePositon(lc.Direction, new LogicalVector2(lc.SkillLoopCount * 75f, 0));

		LogicComponent_Deliverer delivererLogic = m_ObjectManager.CreateObject(KeyChain.DELIVERER_AREA_Nuke, position, OwnerType.Enemy, lc.Direction, GlobalVariables.EnemyLevel) as LogicComponent_Deliverer;
		delivererLogic.DuplicateCreatorStats(lc);
		delivererLogic.IssueOrder(new Order(OrderType.Skill, target));

		// The increment after spawning makes each later call place its area one step farther
		// forward.
		lc.SkillLoopCount++;
	}

	public void SkillHandler_GeneralNukeExplode(LogicComponent lc, Target target)
	{
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_GeneralKimNuke);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		// Searches within 45 units of the caster for opponents.
		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(Opponent, lc, 45, true);

		if (FoundObjects.Count > 0)
		{
			foreach (LogicComponent item in FoundObjects)
			{
				item.Hit(lc, ImpactType.Blow, FinalDamage, lc.IsOnCritical);
				// The break ends the loop after the first object found, so each nuke explosion
				// damages at most one target.
				break;

			}
		}

		m_CameraManager.StartQuake(3f, 0.1f);
	}

	public void SkillHandler_GeneralFire(LogicComponent lc, Target target)
	{
		// Only the flame visual is attached here. The damage is dealt separately by
		// Skillhandler_GeneralFireHit.
		AddEffect(lc, "AREA_FLAME_BOSS", ObjectEffectPart.Origin, ObjectEffectSide.Front, 1.26f);

	}
	public void Skillhandler_GeneralFireHit(LogicComponent lc, Target target)
	{
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_FlameThrow);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		// The flame hits a rectangle in front of the caster. Its y edges are then moved 10 inward
		// each, trimming 20 from the height when LeftTop has the smaller y.
		LogicalRect area = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 20, 160, 60);
		area.LeftTop.y += 10;
		area.RightBottom.y -= 10;

		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRect(Opponent, area);

		foreach (LogicComponent item in FoundObjects)
		{
			item.Hit(lc, ImpactType.Explosion, FinalDamage, lc.IsOnCritical);
		}
	}

	public void SkillHandler_GeneralWarpMove(LogicComponent lc, Target target)
	{
		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		// Targets are collected once in a rectangle ahead of the caster, before the caster moves.
		// The list is stored in the shared PenetrationList field.
		LogicalRect area = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 0, 250, 80);

		PenetrationList = m_ObjectManager.FindObjectInRect(Opponent, area);

		// Builds a buff on the caster itself with its move direction set to Front. The knock-back
		// data is set before AddBuff, so the buff is complete when it is attached.
		Buff buff = new Buff(lc, true, false, true, false, false, false, false, false);
		buff.MoveDirection = ObjectDirection.Front;
		buff.ChangeKnockBackData(2500, 0.1f, 0);
		lc.AddBuff(buff);

	}

	public void SkillHandler_GeneralWarpDamage(LogicComponent lc, Target target)
	{
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_GeneralKimWarp);
		// Damage goes to the objects captured by SkillHandler_GeneralWarpMove, not to whatever is
		// near now. The move must therefore run before this handler, and the list stays as
		// captured until the next move replaces it.
		if (PenetrationList.Count > 0)
		{
			AirBorne(lc, PenetrationList, ImpactType.Blow, FinalDamage, 10, 0.1f);
		}
	}

	//---------------------------------------------------
	public void InitSkillHandler_Giant()
	{
		// Registers the Giant handlers. Several skills come as a start slot, which resets the
		// counter or shows a marker, followed by a hit slot.
		m_SkillHandlerDelegates[214] /*Giant_Breath*/ = new SkillHandlerDelegate(SkillHandler_GiantBreath);
		m_SkillHandlerDelegates[215] /*Giant_Breath_Shoot*/ = new SkillHandlerDelegate(SkillHandler_GiantBreathShoot);
		m_SkillHandlerDelegates[212] /*Giant_Punch*/ = new SkillHandlerDelegate(SkillHandler_GiantPunch);
		m_SkillHandlerDelegates[221] /*Giant_Punch_Hit_Start*/ = new SkillHandlerDelegate(SkillHandler_GiantPunchHitStart);
		m_SkillHandlerDelegates[213] /*Giant_Punch_Hit*/ = new SkillHandlerDelegate(SkillHandler_GiantPunchHit);
		m_SkillHandlerDelegates[216] /*Giant_Foot_Press_Start*/ = new SkillHandlerDelegate(SkillHandler_GiantFootPressStart);
		m_SkillHandlerDelegates[209] /*Giant_Foot_Press*/ = new SkillHandlerDelegate(SkillHandler_GiantFootPress);
		m_SkillHandlerDelegates[217] /*Giant_Meteor_Start*/ = new SkillHandlerDelegate(SkillHandler_GiantMeteorStart);
		m_SkillHandlerDelegates[218] /*Giant_Meteor*/ = new SkillHandlerDelegate(SkillHandler_GiantMeteor);
		m_SkillHandlerDelegates[219] /*Giant_Meteor_Explosion_Start*/ = new SkillHandlerDelegate(SkillHandler_MeteorExplosionStart);
		m_SkillHandlerDelegates[220] /*Giant_Meteor_Explosion*/ = new SkillHandlerDelegate(SkillHandler_MeteorExplosion);
		m_SkillHandlerDelegates[210] /*Giant_Soccerkick_Hit*/ = new SkillHandlerDelegate(SkillHandler_GiantSoccerKickHit);
		m_SkillHandlerDelegates[211] /*Giant_Soccerkick_Start*/ = new SkillHandlerDelegate(SkillHandler_GiantSoccerKickStart);
	}

	public void SkillHandler_GiantMeteorStart(LogicComponent lc, Target target)
	{
		// Resets the counter so that the first meteor after this call lands on the target.
		lc.SkillLoopCount = 0;
	}
	public void SkillHandler_GiantMeteor(LogicComponent lc, Target target)
	{
		LogicalVector2 position;

		// The first meteor falls on the target's position, and every later one falls on a random
		// point on screen.
		if (lc.SkillLoopCount == 0)
		{
			position = target.AvailablePosition;
		}
		else
		{
			position = GlobalVariables.GetRandomPointOnScreen();
		}

		// The meteor area spawns at level 1 facing Left. It copies the caster's stats, and its
		// explosion is handled by SkillHandler_MeteorExplosion.
		LogicComponent_Deliverer delivererLogic = m_ObjectManager.CreateObject(KeyChain.DELIVERER_AREA_Meteor, position, OwnerType.Enemy, ObjectDirection.Left, 1) as LogicComponent_Deliverer;
		delivererLogic.DuplicateCreatorStats(lc);
		delivererLogic.IssueOrder(new Order(OrderType.Skill, new Target(LogicalVector2.InvalidValue)));

		lc.SkillLoopCount++;

	}
	public void SkillHandler_MeteorExplosionStart(LogicComponent lc, Target target)
	{
		// Shows the landing marker before SkillHandler_MeteorExplosion deals the damage.
		AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "AREA_TARGETRANGE", 0.7f);

	}
	public void SkillHandler_MeteorExplosion(LogicComponent lc, Target target)
	{
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_GiantMeteor);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		// The meteor blast radius is 73, slightly smaller than the 75 used by the fruit
		// explosions.
		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(Opponent, lc.Position, 73);

		if (FoundObjects.Count > 0)
		{
			foreach (LogicComponent item in FoundObjects)
			{
				item.Hit(lc, ImpactType.Explosion, FinalDamage, lc.IsOnCritical);
			}

		}

		m_CameraManager.StartQuake(3f, 0.1f);
		AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_QUAKE");
	}
	
	public void SkillHandler_GiantBreath(LogicComponent lc, Target target)
	{
		// The Giant's head is summoned at the centre of the visible stage, at the Giant's own
		// growth level, and is ordered to cast with no target.
		LogicalVector2 linePos = m_CameraManager.GetVisibleStageCenter();

		LogicComponent newMonster = m_ObjectManager.CreateObject(KeyChain.SUMMONEE_Giant_Head, linePos, OwnerType.Enemy, lc.Direction, lc.GrowthLevel);
		newMonster.IssueOrder(new Order(OrderType.Skill, Target.None));
		// Raises the head's TargettingAvoidCount by one after the order is issued.
		newMonster.TargettingAvoidCount += 1;
	}

	public void SkillHandler_GiantBreathShoot(LogicComponent lc, Target target)
	{
		// Damage uses lc.CalcDamage directly instead of CalcSkillDamage.
		float FinalDamage = lc.CalcDamage(SkillSpecificVariables.Mult_GiantBreathShoot);

		LogicalVector2 BreathPosition = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(0, 0));

		// The shockwave searches only Player-owned objects within 300 units of the breath's
		// origin. Each one is stunned for GiantStunTime and then hit.
		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(OwnerType.Player, BreathPosition, 300);

		if (FoundObjects.Count > 0)
		{
			Data_Buff buffData = DataDB.FindBuffData( KeyChain.BUFF_Stun );

			foreach (LogicComponent item in FoundObjects)
			{
				Buff b = new Buff(item, buffData, SkillSpecificVariables.GiantStunTime);
				item.AddBuff(b);
				item.Hit(lc, ImpactType.Blow, FinalDamage, lc.IsOnCritical);
			}
		}

		// The shockwave effect is drawn 150 units off the breath origin on the y axis.
		LogicalVector2 effectPos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(0, -150));

		AddGlobalEffect(GlobalEffectSide.Front, effectPos, "EFFECT_SHOCKWAVE");
	}

	public void SkillHandler_GiantFootPressStart(LogicComponent lc, Target target)
	{
		// The marker is drawn 150 units in front of the Giant, before SkillHandler_GiantFootPress
		// lands.
		LogicalVector2 position = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(150, 0));

		AddGlobalEffect(GlobalEffectSide.Floor, position, "AREA_TARGETRANGE");
	}
	public void SkillHandler_GiantFootPress(LogicComponent lc, Target target)
	{
		float FinalDamage = lc.CalcDamage(SkillSpecificVariables.Mult_GiantFootPress);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		// The press hits opponents inside a front rectangle. A heavier quake (20) and a larger 1.5
		// effect follow.
		LogicalRect area = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 20, 240, 100);
		
		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRect(Opponent, area);

		if (FoundObjects.Count > 0)
		{
			foreach (LogicComponent item in FoundObjects)
			{
				item.Hit(lc, ImpactType.Blow, FinalDamage, lc.IsOnCritical);
			}
		}

		m_CameraManager.StartQuake(20, 0.2f);
		AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_QUAKE", 1.5f);
	}

	public void SkillHandler_GiantPunch(LogicComponent lc, Target target)
	{
		// Spawns the punch at the AI target's position after ClippingPosition. This requires
		// lc.AI.TargetLogic to be set.
		LogicalVector2 linePos = GlobalVariables.ClippingPosition(lc.AI.TargetLogic.Position);

		// The spawned punch is not kept or ordered here. Its hit is handled later by
		// SkillHandler_GiantPunchHit.
		LogicComponent newMonster = m_ObjectManager.CreateObject(KeyChain.SUMMONEE_Giant_Punch, linePos, OwnerType.Enemy, ObjectDirection.Left, lc.GrowthLevel);
	}

	public void SkillHandler_GiantPunchHitStart(LogicComponent lc, Target target)
	{
		AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "AREA_TARGETRANGE", 0.7f);
	}

	public void SkillHandler_GiantPunchHit(LogicComponent lc, Target target)
	{
		float FinalDamage = lc.CalcDamage(SkillSpecificVariables.Mult_GiantPunchHit);

		// The punch lands 33 units in front of the punch object and hits Player-owned objects
		// within 70 units.
		LogicalVector2 BreathPosition = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(33, 0));

		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(OwnerType.Player, BreathPosition, 70);

		foreach (LogicComponent item in FoundObjects)
		{
			item.Hit(lc, ImpactType.Blow, FinalDamage, lc.IsOnCritical);
		}

		m_CameraManager.StartQuake(20, 0.2f);
		AddGlobalEffect(GlobalEffectSide.Floor, lc.Position, "EFFECT_QUAKE", 1.5f);
	}

	public void SkillHandler_GiantSoccerKickHit(LogicComponent lc, Target target)
	{
		float FinalDamage = lc.CalcDamage(SkillSpecificVariables.Mult_GiantSoccerKickHit);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		// The kick rectangle moves 100 units per tick, with its first offset at -140 + 100 ×
		// SkillLoopCount. For example, counts 0, 1 and 2 give -140, -40 and 60.
		LogicalRect area = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, -140 + lc.SkillLoopCount * 100, -40, 120, 150);

		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRect(Opponent, area);

		// The same rectangle is also searched for the Giant's own side. Allies are knocked back
		// with 10% of the damage using the same force.
		List<LogicComponent> FoundAlliances = m_ObjectManager.FindObjectInRect(lc.Owner, area);

		KnockBack(lc, FoundObjects, ImpactType.Blow, FinalDamage, 600f, 0.5f, true, false, ObjectDirection.Right);
		KnockBack(lc, FoundAlliances, ImpactType.Blow, FinalDamage * 0.1f, 600f, 0.5f, true, false, ObjectDirection.Right);
		
		// Advances the kick so the next tick's rectangle moves forward.
		// SkillHandler_GiantSoccerKickStart resets it.
		lc.SkillLoopCount++;
	}
	public void SkillHandler_GiantSoccerKickStart(LogicComponent lc, Target target)
	{
		lc.SkillLoopCount = 0;
	}

	//---------------------------------------------------
	public void InitSkillHandler_Golem()
	{
		// Registers the Golem's four handlers.
		m_SkillHandlerDelegates[120] /*Golem_WindMill_Loop*/ = new SkillHandlerDelegate(SkillHandler_GolemWindmillLoop);
		m_SkillHandlerDelegates[121] /*Golem_Slam*/ = new SkillHandlerDelegate(SkillHandler_GolemSlam);
		m_SkillHandlerDelegates[122] /*Golem_Swing*/ = new SkillHandlerDelegate(SkillHandler_GolemSwing);
		m_SkillHandlerDelegates[123] /*Golem_Swing_Loop*/ = new SkillHandlerDelegate(SkillHandler_GolemSwingLoop);
	}

	public void SkillHandler_GolemWindmillLoop(LogicComponent lc, Target target)
	{
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_GolemWindMill);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		// Each windmill tick hits every opponent in a rectangle that reaches 55 behind the Golem's
		// front offset, with metallic impact.
		LogicalRect area = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, -55f, 130f, 90);

		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRect(Opponent, area);

		foreach (LogicComponent item in FoundObjects)
		{
			item.Hit(lc, ImpactType.Metalic, FinalDamage, lc.IsOnCritical);
		}
	}

	public void SkillHandler_GolemSlam(LogicComponent lc, Target target)
	{
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_GolemSlam);
		// Launch values shared by both knock-back calls below: power 100, time 1, height 300,
		// gravity 1.
		float Power = 100;
		float time = 1;
		float height = 300;
		float gravity = 1;

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		LogicalVector2 slamPos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(110, 0));
		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(Opponent, slamPos, 75);
		// Collects Enemy-owned objects around the slam point. This uses the fixed Enemy owner, not
		// lc.Owner as the swing does.
		List<LogicComponent> FoundAlliance = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, slamPos, 75);

		// Enemy-owned objects in the radius are launched with 10% of the damage, before opponents
		// are handled.
		if (FoundAlliance.Count > 0)
			KnockBack_With_AirBorne(lc, FoundAlliance, ImpactType.Metalic, FinalDamage * 0.1f, Power, time, height, gravity);

		if (FoundObjects.Count > 0)
			KnockBack_With_AirBorne(lc, FoundObjects, ImpactType.Metalic, FinalDamage, Power, time, height, gravity);

		AddGlobalEffect(GlobalEffectSide.Floor, slamPos, "EFFECT_QUAKE");
		m_CameraManager.StartQuake(20f, 0.2f);
	}

	public void SkillHandler_GolemSwing(LogicComponent lc, Target target)
	{
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_GolemSwing);
		// The swing uses a stronger, shorter knock-back than the slam, with power 400 and time
		// 0.5.
		float Power = 400;
		float time = 0.5f;

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		LogicalVector2 SwingPos = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(110, 0));
		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRange(Opponent, SwingPos, 75);
		List<LogicComponent> FoundAlliances = m_ObjectManager.FindObjectInRange(lc.Owner, SwingPos, 75);

		// The Golem's own side takes only 5% of the damage but the same knock-back as opponents.
		if (FoundAlliances.Count > 0)
			KnockBack(lc, FoundAlliances, ImpactType.Metalic, FinalDamage * 0.05f, Power, time, true, false, ObjectDirection.Right);
		
		if (FoundObjects.Count > 0)
		{
			KnockBack(lc, FoundObjects, ImpactType.Metalic, FinalDamage, Power, time, true, false, ObjectDirection.Right);
		}

	}

	public void SkillHandler_GolemSwingLoop(LogicComponent lc, Target target)
	{
		float FinalDamage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_GolemSwingLoop);

		OwnerType Opponent = GameConstants.GetOpponentOwner(lc.Owner);

		// Each swing-loop tick hits opponents in a front rectangle that starts 80 behind the front
		// offset.
		LogicalRect area = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, -80f, 130f, 70);

		List<LogicComponent> FoundObjects = m_ObjectManager.FindObjectInRect(Opponent, area);

		if (FoundObjects.Count > 0)
		{
			foreach (LogicComponent item in FoundObjects)
			{
				item.Hit(lc, ImpactType.Metalic, FinalDamage, lc.IsOnCritical);
			}
		}
	}
}
