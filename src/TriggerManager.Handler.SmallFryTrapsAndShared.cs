/*
 * Registers and runs skill handlers for small enemies and traps, and provides shared damage,
 * knockback and airborne helpers used by handlers across TriggerManager. InitSkillHandler
 * allocates three 263-slot delegate tables and fills them through per-group Init methods, so it
 * must run before ExecuteSkillHandler. A later Init that writes an index already set replaces the
 * earlier delegate. At run time ExecuteSkillHandler picks one table by whether a buff or message
 * is supplied and calls the delegate at the skill type's index. Most attack handlers compute
 * damage with CalcSkillDamage, collect opponents of the caster's owner by range or rectangle, then
 * call Hit on each.
 */
using UnityEngine;
using System.Collections.Generic;


public partial class TriggerManager : MessageHandler, ILogicalObject
{
	/// <summary>
	/// Attaches the slot-laser effect to the caster for one second; target is not used.
	/// </summary>
	public void SkillHandler_SlotLaserBeamStart( LogicComponent lc, Target target )
	{	
		AddEffect(lc, "EFFECT_LASER_SLOT", ObjectEffectPart.Origin, ObjectEffectSide.Front, 1f );
	}
	public void SkillHandler_SlotCallBomber( LogicComponent lc, Target target )
	{	
		LogicalVector2 spawnPosition = GlobalVariables.GetRandomPointOnScreen();
		
		// Spawns an enemy bomber at a random screen point with the caster's growth level, then
		// raises its InterruptAvoidCount by one.
		LogicComponent newbomber = m_ObjectManager.CreateObject(
			KeyChain.CYCLOID_Bomber, spawnPosition, OwnerType.Enemy, ObjectDirection.Left, lc.GrowthLevel );
		++newbomber.InterruptAvoidCount;
	}
	//Episode 1

	public void InitSkillHandler_SmallFryEnemy()
	{
		// Indices are skill handler types; 111 goes into the message table, so it runs only when
		// ExecuteSkillHandler is given a message and no buff.
		m_SkillHandlerDelegates[114] = new SkillHandlerDelegate(SkillHandler_RootSting);
		m_SkillHandlerDelegates[110] = new SkillHandlerDelegate(SkillHandler_BasicBonk);
		m_SkillHandlerDelegates[169] = new SkillHandlerDelegate(SkillHandler_MunchShoot);
		m_SkillHandlerDelegates[170] = new SkillHandlerDelegate(SkillHandler_MunchProjectileExplode);
		m_MessageSkillHandlerDelegates[111] = new MessageSkillHandlerDelegate(SkillHandler_BasicGoldOnHit);
		m_SkillHandlerDelegates[113] = new SkillHandlerDelegate(SkillHandler_MoqBite);
		m_SkillHandlerDelegates[112] = new SkillHandlerDelegate(SkillHandler_MoqMove);
		m_SkillHandlerDelegates[139] = new SkillHandlerDelegate(SkillHandler_CuckooPunch);
		m_SkillHandlerDelegates[231] = new SkillHandlerDelegate( SkillHandler_PreWarp );
		m_SkillHandlerDelegates[232] = new SkillHandlerDelegate( SkillHandler_Warp );
	}
	
	public void SkillHandler_RootSting( LogicComponent lc, Target target )
	{
		// Hits every opponent within 30 units of the target position with blow damage; an empty
		// result does nothing.
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_RootSting );
		OwnerType oppositeOwner = GameConstants.GetOpponentOwner( lc.Owner );
		
		List<LogicComponent> foundObjects = m_ObjectManager.FindObjectInRange( oppositeOwner, target.AvailablePosition, 30.0f );
		
		if ( foundObjects.Count > 0 )
		{
			foreach ( LogicComponent lcVar in foundObjects )
			{
				lcVar.Hit( lc, ImpactType.Blow, damage, lc.IsOnCritical );
			}
		}
	}
	
	public void SkillHandler_BasicBonk( LogicComponent lc, Target target )
	{
		// Same 30-unit blow attack as RootSting, scaled by its own multiplier.
		float damage = CalcSkillDamage(lc, SkillSpecificVariables.Mult_BasicBonk );
		OwnerType oppositeOwner = GameConstants.GetOpponentOwner( lc.Owner );
		
		List<LogicComponent> foundObjects = m_ObjectManager.FindObjectInRange( oppositeOwner, target.AvailablePosition, 30.0f );
		
		if ( foundObjects.Count > 0 )
		{
			foreach ( LogicComponent lcVar in foundObjects )
			{
				lcVar.Hit( lc, ImpactType.Blow, damage, lc.IsOnCritical );
			}
		}
	}
	
	public void SkillHandler_BasicGoldOnHit( LogicComponent lc, Message message )
	{
		// While SkillLoopCount is at most GoldBasicMaxCount, each hit drops one cash object graded
		// by the current enemy level and raises the count by one; past that no cash drops, but the
		// AI is still told about the hit.
		if (lc.SkillLoopCount > SkillSpecificVariables.GoldBasicMaxCount)
		{
			
		}
		else
		{
			LogicComponent_DropObject newObject = m_ObjectManager.CreateObject( KeyChain.DROP_Cash, lc.Position, OwnerType.NPC, ObjectDirection.Left, 1 ) as LogicComponent_DropObject ;
			newObject.Grade = GlobalVariables.EnemyLevel;
			lc.SkillLoopCount += 1;
		}
		
		AI_BasicGold aiForThis = (AI_BasicGold)lc.AI;
		
		if (aiForThis != null)
			aiForThis.Hit( lc, lc.Position );
	}
	
	public void SkillHandler_MunchShoot( LogicComponent lc, Target target )
	{
		LogicComponent_DelivererProjectile.CreateProjectile_Parabolic( KeyChain.DELIVERER_PROJECTILE_Munch, lc, target, ProjectileTargetType.Position, 300, 500, 150, 400 );		
	}
		
	public void SkillHandler_MunchProjectileExplode( LogicComponent lc, Target target )
	{
		// Explodes at the projectile's own position with a 60-unit radius, twice the melee
		// handlers' 30; the floor effect shows even when nothing is hit.
		float damage = CalcSkillDamage( lc, SkillSpecificVariables.Mult_MunchExplode );
		OwnerType oppositeOwner = GameConstants.GetOpponentOwner( lc.Owner );
		
		List<LogicComponent> foundObjects = m_ObjectManager.FindObjectInRange( oppositeOwner, lc.Position, 60.0f );
	
		//Effect..
		this.AddGlobalEffect( GlobalEffectSide.Floor, lc.Position, "EFFECT_LEONBOOM" );
		
		if ( foundObjects.Count > 0 )
		{
			foreach ( LogicComponent lcVar in foundObjects )
			{
				lcVar.Hit( lc, ImpactType.Explosion, damage, lc.IsOnCritical );
			}
		}
		

	}
	
	public void SkillHandler_MoqMove( LogicComponent lc, Target target )
	{
		// Moves the caster forward through knockback data on a buff applied to itself: amount 200
		// over 0.2 seconds.
		Buff movingbuff = new Buff( lc, true, false, true, false, false, false, false, false );
		movingbuff.MoveDirection = ObjectDirection.Front;
		movingbuff.ChangeKnockBackData( 200, 0.2f, 0 );
		
		lc.AddBuff( movingbuff );
	}
	
	public void SkillHandler_MoqBite( LogicComponent lc, Target target )
	{
		float damage = CalcSkillDamage( lc, SkillSpecificVariables.Mult_MoqBite );
		OwnerType oppositeOwner = GameConstants.GetOpponentOwner( lc.Owner );
		
		List<LogicComponent> foundObjects = m_ObjectManager.FindObjectInRange( oppositeOwner, target.AvailablePosition, 30.0f );
		// Heals 20% of the total damage dealt: damage 50 on two targets makes recoverHealth 100
		// and restores 20 health. The acceleration buff is added even when nothing was hit.
		float recoverHealth = 0;
		
		if ( foundObjects.Count > 0 )
		{
			foreach ( LogicComponent lcVar in foundObjects )
			{
				lcVar.Hit( lc, ImpactType.Blow, damage, lc.IsOnCritical );
				recoverHealth += damage;
			}
		}
		
		lc.Regeneration_Health( recoverHealth * 0.2f );
		
		Data_Buff acceleratingData = DataDB.FindBuffData( KeyChain.BUFF_Moq_Acceleration );
		Buff accelerating = new Buff( lc, acceleratingData );
		lc.AddBuff( accelerating );
	}
	public void SkillHandler_CuckooPunch( LogicComponent lc, Target target )
	{
		float damage = CalcSkillDamage( lc, SkillSpecificVariables.Mult_CuckooPunch );
		
		// The search box runs from the caster's position to 100 units ahead in its facing
		// direction, widened by 30 on each side in y, so it is 60 units tall.
		LogicalVector2 leftTop = lc.Position;
		LogicalVector2 rightBottom = lc.CalcRelativePositon( ObjectDirection.Front, new LogicalVector2(100.0f, 0) );
		leftTop.y -= 30;
		rightBottom.y += 30;
		
		OwnerType oppositeOwner = GameConstants.GetOpponentOwner( lc.Owner );
		List<LogicComponent> enemyList = m_ObjectManager.FindObjectInRect( oppositeOwner, leftTop, rightBottom );

		if ( enemyList.Count > 0 )
		{
			// Targets take damage plus knockback 400 and airborne 140, both over 0.4 seconds.
			KnockBack_With_AirBorne( lc, enemyList, ImpactType.Blow, damage, 400, 0.4f, 140, 0.4f );
		}
	}
	
	public void SkillHandler_PreWarp( LogicComponent lc, Target target )
	{
		
		// Adds the warp invisibility buff to the caster; the move itself is done by
		// SkillHandler_Warp.
		Data_Buff _buff = DataDB.FindBuffData( KeyChain.BUFF_Warp_Invisible );
		lc.AddBuff( new Buff( lc, _buff ) );
		
	}
	
	
	public void SkillHandler_Warp( LogicComponent lc, Target target )
	{
		LogicalVector2 position = new LogicalVector2();
		
		int minDistance = 40;
		int maxDistance = 220;
		// Random.Range with int bounds excludes the max, so the jump is 40 to 219 units along y
		// only; x is kept.
		float distance = Random.Range( minDistance, maxDistance );
		
		position.x = lc.Position.x;
		
		// Below y 40 it always jumps up, above 180 always down, otherwise either way with even
		// odds; y 30 with distance 100 gives 130 before clipping.
		if ( lc.Position.y < minDistance )
			position.y = lc.Position.y + distance;
		else if ( lc.Position.y > 180f )
			position.y = lc.Position.y - distance;
		else if ( Random.Range( 0f, 1f ) > 0.5f )
			position.y = lc.Position.y + distance;
		else
			position.y = lc.Position.y - distance;
		
		// The point is passed through ClippingPosition for this object before it is applied and a
		// casting move message is sent.
		position = GlobalVariables.ClippingPosition( lc, position );
		
		lc.Position = position;
		lc.Send( new MessageMove( lc.Position, new LogicalVector2( 50f, 50f ), ObjectMoveType.Casting ) );
	}
	
	public void InitSkillHandler_Traps()
	{
		// 246 to 254 build spike grids from 1X1 to 3X3 (width by height); 255 is
		// SkillHandler_SpikeDamage.
		m_SkillHandlerDelegates[ 246 ] = new SkillHandlerDelegate( SkillHandler_TrapSpike_1X1 );
		m_SkillHandlerDelegates[ 247 ] = new SkillHandlerDelegate( SkillHandler_TrapSpike_1X2 );
		m_SkillHandlerDelegates[ 248 ] = new SkillHandlerDelegate( SkillHandler_TrapSpike_1X3 );
		m_SkillHandlerDelegates[ 249 ] = new SkillHandlerDelegate( SkillHandler_TrapSpike_2X1 );
		m_SkillHandlerDelegates[ 250 ] = new SkillHandlerDelegate( SkillHandler_TrapSpike_2X2 );
		m_SkillHandlerDelegates[ 251 ] = new SkillHandlerDelegate( SkillHandler_TrapSpike_2X3 );
		m_SkillHandlerDelegates[ 252 ] = new SkillHandlerDelegate( SkillHandler_TrapSpike_3X1 );
		m_SkillHandlerDelegates[ 253 ] = new SkillHandlerDelegate( SkillHandler_TrapSpike_3X2 );
		m_SkillHandlerDelegates[ 254 ] = new SkillHandlerDelegate( SkillHandler_TrapSpike_3X3 );
		m_SkillHandlerDelegates[ 255 ] = new SkillHandlerDelegate( SkillHandler_SpikeDamage );
	}
	public void SkillHandler_TrapSpike_1X1( LogicComponent lc, Target target )
	{
		// Builds an _x by _y grid of area spikes 20 units apart, starting at the trap's position
		// and growing toward +x and +y; here that is a single spike on the trap.
		int _x = 1;
		int _y = 1;
		
		LogicalVector2 pos = lc.Position;
		LogicalVector2 areaSpikePos = new LogicalVector2( 0, 0 );
		
		for ( int i = 0; i < _x; ++i )
		{
			for ( int j = 0; j < _y; ++j )
			{
				areaSpikePos.x = i * 20f;
				areaSpikePos.y = j * 20f;
				
				
				LogicComponent_Deliverer newSpike = m_ObjectManager.CreateObject( 
					KeyChain.StringKeyToIntKey("DELIVERER_AREA_SPIKE"), pos+areaSpikePos, OwnerType.Enemy, 
				                                                 ObjectDirection.Right, 1) as LogicComponent_Deliverer;
				// Each spike gets a fixed strength of 10, not the trap's, and is ordered to use
				// its skill 0 aimed at the trap's position.
				newSpike.CreatorStrength = 10f;
				newSpike.IssueOrder( new Order( OrderType.Skill, 0, new Target( lc.Position ) ) );
			}
		}
	}

	public void SkillHandler_TrapSpike_1X2( LogicComponent lc, Target target )
	{
		// Two spikes, at y offsets 0 and 20.
		int _x = 1;
		int _y = 2;
		
		LogicalVector2 pos = lc.Position;
		LogicalVector2 areaSpikePos = new LogicalVector2( 0, 0 );
		
		for ( int i = 0; i < _x; ++i )
		{
			for ( int j = 0; j < _y; ++j )
			{
				areaSpikePos.x = i * 20f;
				areaSpikePos.y = j * 20f;
				
				
				LogicComponent_Deliverer newSpike = m_ObjectManager.CreateObject( 
					KeyChain.StringKeyToIntKey("DELIVERER_AREA_SPIKE"), pos+areaSpikePos, OwnerType.Enemy, 
				                                                 ObjectDirection.Right, 1) as LogicComponent_Deliverer;
				newSpike.CreatorStrength = 10f;
				newSpike.IssueOrder( new Order( OrderType.Skill, 0, new Target( lc.Position ) ) );
			}
		}
	}
	public void SkillHandler_TrapSpike_1X3( LogicComponent lc, Target target )
	{
		// Three spikes, at y offsets 0, 20 and 40.
		int _x = 1;
		int _y = 3;
		
		LogicalVector2 pos = lc.Position;
		LogicalVector2 areaSpikePos = new LogicalVector2( 0, 0 );
		
		for ( int i = 0; i < _x; ++i )
		{
			for ( int j = 0; j < _y; ++j )
			{
				areaSpikePos.x = i * 20f;
				areaSpikePos.y = j * 20f;
				
				
				LogicComponent_Deliverer newSpike = m_ObjectManager.CreateObject( 
					KeyChain.StringKeyToIntKey("DELIVERER_AREA_SPIKE"), pos+areaSpikePos, OwnerType.Enemy, 
				                                                 ObjectDirection.Right, 1) as LogicComponent_Deliverer;
				newSpike.CreatorStrength = 10f;
				newSpike.IssueOrder( new Order( OrderType.Skill, 0, new Target( lc.Position ) ) );
			}
		}
	}
	public void SkillHandler_TrapSpike_2X1( LogicComponent lc, Target target )
	{
		
		// Two spikes, at x offsets 0 and 20.
		int _x = 2;
		int _y = 1;
		
		LogicalVector2 pos = lc.Position;
		LogicalVector2 areaSpikePos = new LogicalVector2( 0, 0 );
		
		for ( int i = 0; i < _x; ++i )
		{
			for ( int j = 0; j < _y; ++j )
			{
				areaSpikePos.x = i * 20f;
				areaSpikePos.y = j * 20f;
				
				
				LogicComponent_Deliverer newSpike = m_ObjectManager.CreateObject( 
					KeyChain.StringKeyToIntKey("DELIVERER_AREA_SPIKE"), pos+areaSpikePos, OwnerType.Enemy, 
				                                                 ObjectDirection.Right, 1) as LogicComponent_Deliverer;
				newSpike.CreatorStrength = 10f;
				newSpike.IssueOrder( new Order( OrderType.Skill, 0, new Target( lc.Position ) ) );
			}
		}
	}
	public void SkillHandler_TrapSpike_2X2( LogicComponent lc, Target target )
	{
		// Four spikes at offsets (0,0), (0,20), (20,0) and (20,20).
		int _x = 2;
		int _y = 2;
		
		LogicalVector2 pos = lc.Position;
		LogicalVector2 areaSpikePos = new LogicalVector2( 0, 0 );
		
		for ( int i = 0; i < _x; ++i )
		{
			for ( int j = 0; j < _y; ++j )
			{
				areaSpikePos.x = i * 20f;
				areaSpikePos.y = j * 20f;
				
				
				LogicComponent_Deliverer newSpike = m_ObjectManager.CreateObject( 
					KeyChain.StringKeyToIntKey("DELIVERER_AREA_SPIKE"), pos+areaSpikePos, OwnerType.Enemy, 
				                                                 ObjectDirection.Right, 1) as LogicComponent_Deliverer;
				newSpike.CreatorStrength = 10f;
				newSpike.IssueOrder( new Order( OrderType.Skill, 0, new Target( lc.Position ) ) );
			}
		}
	}
	public void SkillHandler_TrapSpike_2X3( LogicComponent lc, Target target )
	{
		// Six spikes: x offsets 0 and 20, each with y offsets 0, 20 and 40.
		int _x = 2;
		int _y = 3;
		
		LogicalVector2 pos = lc.Position;
		LogicalVector2 areaSpikePos = new LogicalVector2( 0, 0 );
		
		for ( int i = 0; i < _x; ++i )
		{
			for ( int j = 0; j < _y; ++j )
			{
				areaSpikePos.x = i * 20f;
				areaSpikePos.y = j * 20f;
				
				
				LogicComponent_Deliverer newSpike = m_ObjectManager.CreateObject( 
					KeyChain.StringKeyToIntKey("DELIVERER_AREA_SPIKE"), pos+areaSpikePos, OwnerType.Enemy, 
				                                                 ObjectDirection.Right, 1) as LogicComponent_Deliverer;
				newSpike.CreatorStrength = 10f;
				newSpike.IssueOrder( new Order( OrderType.Skill, 0, new Target( lc.Position ) ) );
			}
		}
	}
	public void SkillHandler_TrapSpike_3X1( LogicComponent lc, Target target )
	{
		// Three spikes, at x offsets 0, 20 and 40.
		int _x = 3;
		int _y = 1;
		
		LogicalVector2 pos = lc.Position;
		LogicalVector2 areaSpikePos = new LogicalVector2( 0, 0 );
		
		for ( int i = 0; i < _x; ++i )
		{
			for ( int j = 0; j < _y; ++j )
			{
				areaSpikePos.x = i * 20f;
				areaSpikePos.y = j * 20f;
				
				
				LogicComponent_Deliverer newSpike = m_ObjectManager.CreateObject( 
					KeyChain.StringKeyToIntKey("DELIVERER_AREA_SPIKE"), pos+areaSpikePos, OwnerType.Enemy, 
				                                                 ObjectDirection.Right, 1) as LogicComponent_Deliverer;
				newSpike.CreatorStrength = 10f;
				newSpike.IssueOrder( new Order( OrderType.Skill, 0, new Target( lc.Position ) ) );
			}
		}
	}

	public void SkillHandler_TrapSpike_3X2( LogicComponent lc, Target target )
	{
		// Six spikes: x offsets 0, 20 and 40, each with y offsets 0 and 20.
		int _x = 3;
		int _y = 2;
		
		LogicalVector2 pos = lc.Position;
		LogicalVector2 areaSpikePos = new LogicalVector2( 0, 0 );
		
		for ( int i = 0; i < _x; ++i )
		{
			for ( int j = 0; j < _y; ++j )
			{
				areaSpikePos.x = i * 20f;
				areaSpikePos.y = j * 20f;
				
				
				LogicComponent_Deliverer newSpike = m_ObjectManager.CreateObject( 
					KeyChain.StringKeyToIntKey("DELIVERER_AREA_SPIKE"), pos+areaSpikePos, OwnerType.Enemy, 
				                                                 ObjectDirection.Right, 1) as LogicComponent_Deliverer;
				newSpike.CreatorStrength = 10f;
				newSpike.IssueOrder( new Order( OrderType.Skill, 0, new Target( lc.Position ) ) );
			}
		}
	}
	public void SkillHandler_TrapSpike_3X3( LogicComponent lc, Target target )
	{
		// Nine spikes covering offsets 0, 20 and 40 on both axes.
		int _x = 3;
		int _y = 3;
		
		LogicalVector2 pos = lc.Position;
		LogicalVector2 areaSpikePos = new LogicalVector2( 0, 0 );
		
		for ( int i = 0; i < _x; ++i )
		{
			for ( int j = 0; j < _y; ++j )
			{
				areaSpikePos.x = i * 20f;
				areaSpikePos.y = j * 20f;
				
				
				LogicComponent_Deliverer newSpike = m_ObjectManager.CreateObject( 
					KeyChain.StringKeyToIntKey("DELIVERER_AREA_SPIKE"), pos+areaSpikePos, OwnerType.Enemy, 
				                                                 ObjectDirection.Right, 1) as LogicComponent_Deliverer;
				newSpike.CreatorStrength = 10f;
				newSpike.IssueOrder( new Order( OrderType.Skill, 0, new Target( lc.Position ) ) );
			}
		}
	}
	
	public void SkillHandler_SpikeDamage( LogicComponent lc, Target target )
	{
		float damage = CalcSkillDamage( lc, SkillSpecificVariables.Mult_TrapSpike );
		// Targets are always Player-owned objects within 30 units of the spike, whatever the
		// spike's own owner; the impact is metallic.
		OwnerType oppositeOwner = OwnerType.Player;
		
		List<LogicComponent> foundObjects = m_ObjectManager.FindObjectInRange( oppositeOwner, lc.Position, 
		                                                                    30.0f );
		
		if ( foundObjects.Count > 0 )
		{
			foreach ( LogicComponent lcVar in foundObjects )
			{
				lcVar.Hit( lc, ImpactType.Metalic, damage, lc.IsOnCritical );
			}
		}
	}
	
	
	public void InitSkillHandler()
	{
		// 최대 스킬 개수 예약
		m_SkillHandlerDelegates = new SkillHandlerDelegate[263];
		// Each table has 263 slots, indices 0 to 262; the highest index set in this file is 255.
		m_MessageSkillHandlerDelegates = new MessageSkillHandlerDelegate[263];
		m_BuffSkillHandlerDelegates = new BuffSkillHandlerDelegate[263];
	
		// Player character groups register first, then enemies, bosses, drop objects and traps;
		// where two groups share an index, the later call wins.
		InitSkillHandler_Farmer();
		InitSkillHandler_Scientist();
		InitSkillHandler_Comedian();
		InitSkillHandler_Football();
		InitSkillHandler_FlowerShop();
		InitSkillHandler_Nurse();
		InitSkillHandler_Bladegirl();
		InitSkillHandler_Mib();
		InitSkillHandler_Indiana();
		InitSkillHandler_FruitMan();
		
		InitSkillHandler_SmallFryEnemy();
		InitSkillHandler_Enemy_Episode2();
		InitSkillHandler_Enemy_Episode3();
		InitSkillHandler_Enemy_Episode4();
		InitSkillHandler_Golem();
		InitSkillHandler_Scorpion();
		InitSkillHandler_Hermit();
		InitSkillHandler_BullBoss();
		InitSkillHandler_Slotmachine();
		InitSkillHandler_Andro();
		InitSkillHandler_Gangshi();
		InitSkillHandler_Nyancat();
		InitSkillHandler_GeneralKim();
		InitSkillHandler_Giant();
		InitSkillHandler_Noodle();
		InitSkillHandler_ShaMonkey();
		InitSkillHandler_DropObject();
		InitSkillHandler_Traps();
	}
		
	public void ExecuteSkillHandler( LogicComponent lc, SkillHandlerType type, Target target, Message message, Buff buff )
	{
		// Priority is buff, then message, then plain; only one table is looked at per call, and an
		// empty slot makes the skill do nothing.
		if ( buff != null ){
			if ( m_BuffSkillHandlerDelegates[(int) type] != null )
				m_BuffSkillHandlerDelegates[(int) type]( buff );
		}
		else if ( message != null ){
			if ( m_MessageSkillHandlerDelegates[(int) type] != null )
				m_MessageSkillHandlerDelegates[(int) type]( lc, message );
		}
		else {
			if ( m_SkillHandlerDelegates[(int) type] != null )
				m_SkillHandlerDelegates[(int) type]( lc, target );
		}
	}
	
	public void AddEffect( LogicComponent effectOwner, string effectID, ObjectEffectPart effectPart, ObjectEffectSide effectSide, float durationTime )
	{
		// Wraps the effect ID in a timed buff on effectOwner so it lasts durationTime.
		Buff effectBuff = new Buff( effectOwner, effectID,
		                           ObjectEffectPart.Origin, ObjectEffectSide.Front, durationTime );
		effectOwner.AddBuff( effectBuff );
	}
	
	public void SelfBuff( LogicComponent lc, int buff_Id, ObjectDirection direction )
	{
		// Looks up buff data by ID, sets its push direction and applies it to lc itself.
		Data_Buff buffData = DataDB.FindBuffData( buff_Id );
		Buff buff = new Buff( lc, buffData );
		buff.MoveDirection = direction;
		lc.AddBuff( buff );
	}
	
	
	
	
	public void KnockBack( LogicComponent lc, List<LogicComponent> enemyList,			
	                      ImpactType impactType, float damage, float amount, float time, 
	                      bool isProhibit = true, bool isForceDirection = false, 
	                      ObjectDirection forcedDirection = ObjectDirection.Right )
	{
		foreach ( LogicComponent enemy in enemyList )
		{
			// The caster is skipped if it appears in its own target list.
			if ( enemy != lc )
			{
				// isProhibit sets three of the buff's flags together. For time 1.0 against a
				// default duration of 0.6, the duration becomes 1.5.
				Buff knockbackBuff = new Buff( enemy, true, false, false, isProhibit, isProhibit, isProhibit, false, false );
				
				if ( time > knockbackBuff.Data.Duration ) // 넉백 타임 보다 buff의 지속시간이 짧으면 넉백시간을 해당 buff 지속시간으로 정함.
				{
					knockbackBuff.ChangeDuration( time + 0.5f ); // 조금 더 길게 한다.
				}
				
				// Knockback amount is scaled by distance from the caster: amount 400 stays 400 at
				// distance 25 and becomes 1200 at distance 5.
				if ( amount != 0 || time != 0 )
					knockbackBuff.ChangeKnockBackData( amount * DistanseToAmount(LogicalVector2.CalcDistance( lc.Position, enemy.Position )), time, 0 );
				
				if ( damage > 0 )
					enemy.Hit( lc, impactType, damage, lc.IsOnCritical );
				
				
				// Without a forced direction, targets are pushed away from the caster along x; a
				// target at the same x goes Left.
				if ( isForceDirection )
					knockbackBuff.MoveDirection = forcedDirection;
				else
				{
					if ( enemy.Position.x > lc.Position.x )
						knockbackBuff.MoveDirection = ObjectDirection.Right;
					else
						knockbackBuff.MoveDirection = ObjectDirection.Left;
				}
				
				enemy.AddBuff( knockbackBuff );
			}
		}
	}
	
	/// <summary>
	/// Each band's lower bound is inclusive, so a distance of exactly 10 gives 2.0, and 50 or more
	/// gives 1.0.
	/// </summary>
	public float DistanseToAmount(float Distanse)
	{
		// 거리, 배율
		// 0	3.0
		// 10	2.0
		// 20	1.0
		// 30	0.7
		// 40	0.5
		// 50  1.0
		
		if (Distanse < 10)
			return 3.0f;
		else if (Distanse < 20)
			return 2.0f;
		else if (Distanse < 30)
			return 1.0f;
		else if (Distanse < 40)
			return 0.7f;
		else if (Distanse < 50)
			return 0.5f;
		else 
			return 1.0f;
	}
	
	/// <summary>
	/// Unlike KnockBack, the caster is not skipped and the duration is raised to exactly time, with
	/// no extra margin.
	/// </summary>
	public void AirBorne( LogicComponent lc, List<LogicComponent> enemyList, 
	                     ImpactType impactType, float damage, float amount, float time )
	{
		foreach ( LogicComponent enemy in enemyList )
		{
			Buff airborneBuff = new Buff( enemy, false, true, false, true, true, true, false, false );
			
			if ( time > airborneBuff.Data.Duration )
			{
				airborneBuff.ChangeDuration( time );
			}
			
			if ( amount != 0 || time != 0 )
				airborneBuff.ChangeAirBorneData( amount, time, 0, true );
			
			if ( damage > 0 )
				enemy.Hit( lc, impactType, damage, lc.IsOnCritical );
			
			if ( enemy.Position.x > lc.Position.x )
				airborneBuff.MoveDirection = ObjectDirection.Right;
			else
				airborneBuff.MoveDirection = ObjectDirection.Left;
			
			enemy.AddBuff( airborneBuff );
		}
	}

	/// <summary>
	/// One buff carries both motions. When the longer of the two times exceeds the buff's default
	/// duration, the duration becomes that time: kb 0.4 and air 0.6 give 0.6.
	/// </summary>
	public void KnockBack_With_AirBorne( LogicComponent lc, List<LogicComponent> enemyList,
	                                    ImpactType impactType, float damage, 
	                                    float kb_amount, float kb_time, 
	                                    float air_amount, float air_time )
	{
		foreach ( LogicComponent enemy in enemyList )
		{
			Buff airborneBuff = new Buff( enemy, true, true, false, true, true, true, false, false );
			
			float new_duration = (kb_time > air_time ? kb_time : air_time);
			if ( new_duration > airborneBuff.Data.Duration )
			{
				airborneBuff.ChangeDuration( new_duration );
			}
			
			if ( air_amount != 0 || air_time != 0 )
				airborneBuff.ChangeAirBorneData( air_amount, air_time, 0, true );
			
			if ( kb_amount != 0 || kb_time != 0 )
				airborneBuff.ChangeKnockBackData( kb_amount, kb_time, 0 );
			
			if ( damage > 0 )
				enemy.Hit( lc, impactType, damage, lc.IsOnCritical );
			
			if ( enemy.Position.x > lc.Position.x )
				airborneBuff.MoveDirection = ObjectDirection.Right;
			else
				airborneBuff.MoveDirection = ObjectDirection.Left;
			
			enemy.AddBuff( airborneBuff );
		}
	}
	
	/// <summary>
	/// A critical doubles the caster's computed damage: a CalcDamage result of 30 becomes 60 while
	/// IsOnCritical is set.
	/// </summary>
	public float CalcSkillDamage( LogicComponent lc, float Multiplier )
	{
		float critical = 1.0f;
		if ( lc.IsOnCritical )
			critical = 2.0f;
		
		return lc.CalcDamage( Multiplier ) * critical;
	}
	
	/// <summary>
	/// The buff variant uses CreatorStrength times Multiplier directly: strength 10, multiplier 1.5
	/// and a critical give 30.
	/// </summary>
	public float CalcSkillDamage( Buff buff, float Multiplier )
	{
		float critical = 1.0f;
		if ( buff.IsOnCritical )
			critical = 2.0f;
		
		return buff.CreatorStrength * Multiplier * critical;
	}

	/// <summary>
	/// Empty handler; a slot given this delegate makes that skill do nothing.
	/// </summary>
	public void SkillHandler_NotImplemented( LogicComponent lc, Target target ){}
	
}
