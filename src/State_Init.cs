/*
 * Builds an object from its data on entry: collider, stats, state table, skills, AI, visual
 * component and growth perks, then a transition to Life. Nothing happens if Data is null. The
 * steps share the LogicComponent as state, and their order matters: InitPerk adds to the stat
 * bonuses and regeneration that InitStat resets and sets, and edits the skills InitSkill creates,
 * so it must run after both. Update and Exit do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class State_Init : IObjectState
{
	public State_Init( LogicComponent logic )
	{
		m_Logic = logic;
		m_IsTargetable = false;
	}
	
	public override	void	Enter()
	{
		// With no data, Enter returns before the Transition, so the object stays in Init.
		if ( m_Logic.Data == null )
			return;
		
		InitCollider();
		InitStat();
		InitState();
		InitSkill();
		InitAI();
		InitVisualComponent( m_Logic.Data );
		InitAudioComponent( m_Logic.Data );
		InitPerk();
		
		// The Transition runs last, so the next state starts with stats, skills and AI already in
		// place.
		m_Logic.Transition( ObjectState.Life );
	}
	
	public override	void	Update()
	{
	}
	
	public override	void	Exit()
	{
	}
	
	public 	void	InitCollider()
	{
		// Colliders go to player-owned reservable units and to plain units not owned by the
		// player; every other combination gets none.
		if( ( m_Logic.Owner == OwnerType.Player && m_Logic.Type == ObjectType.ReservableUnit ) || ( m_Logic.Owner != OwnerType.Player && m_Logic.Type == ObjectType.Unit ) )
		{
			BoxCollider colliderComponent = m_Logic.gameObject.AddComponent<BoxCollider>();
			// The cast expects these objects to carry Data_Unit data.
			Data_Unit tempData = (Data_Unit)m_Logic.Data;
			// The box is 1.2 times the input size in pixels, with 0.1 depth; e.g. InputSize.x of 2
			// gives a width of 2.4 × WU2Pixel.
			colliderComponent.size = new Vector3( tempData.InputSize.x * GameConstants.WU2Pixel * 1.2f, tempData.InputSize.y * GameConstants.WU2Pixel * 1.2f, 0.1f );
			colliderComponent.center = new Vector3( tempData.InputCenter.x * GameConstants.WU2Pixel, tempData.InputCenter.y * GameConstants.WU2Pixel, 0 );
		}
	}
	
	public	void	InitStat()
	{
		
		if( m_Logic.Type == ObjectType.ReservableUnit )
		{
			if( m_Logic.Profile != null )
			{
				// Growth level is the held count of the profile's linked item, raised to at least
				// 1: a count of 0 yields level 1, and 5 yields 5.
				int linkedItemCount = UserStatus.GetGameItemCount( m_Logic.Profile.GrowthLinkedItemID );
				if( linkedItemCount < 1 )
					linkedItemCount = 1;
				m_Logic.GrowthLevel = linkedItemCount;
			}
		}
		else if( m_Logic.Type == ObjectType.Unit && m_Logic.Owner == OwnerType.Enemy )
		{
			// Enemy units take the shared enemy level; anything else keeps its existing
			// GrowthLevel.
			m_Logic.GrowthLevel = GlobalVariables.EnemyLevel;
		}
		
		// Multipliers reset to 1 and bonuses to 0, so the formulas start neutral before InitPerk
		// adds its bonuses.
		for ( int i=0 ; i<( int )ObjectStat.Count ; i++ )
		{
			m_Logic.StatMultiplier[i] = 1.0f;
		}
		
		for ( int i=0 ; i<( int )ObjectCalculatedStat.Count ; i++ )
		{
			m_Logic.CalculatedStatBonus[i] = 0.0f;
		}
		
		m_Logic.MoveSpeed = m_Logic.CalcMoveSpeed();
		// MaxHP is floored at 1; a computed 0.4 becomes 1.
		m_Logic.MaxHP     = m_Logic.CalcHealth() < 1 ? 1 : m_Logic.CalcHealth();
		
		// Expects ObjectType values from Unit upward to use Data_Unit data; regeneration is
		// written only when enabled, otherwise the existing rate stands.
		if( m_Logic.Data.Type >= ObjectType.Unit )
		{
			Data_Unit tempData = m_Logic.Data as Data_Unit;
			if( tempData.IsHealthRegenerationEnabled )
				m_Logic.HealthRegenerationRate = tempData.HealthRegenerationRate;
		}
	}
	
	public	void	InitState()
	{
		// Each ObjectType fills its own table mapping ObjectState slots to state objects; slots a
		// type does not fill are not assigned here, and types without a case get no entries.
		switch( m_Logic.Type )
		{
		case ObjectType.Decoration:
			// Decorations get only life, field, alive, idle and removal states, with no order or
			// combat states.
			m_Logic.StateList[( int )ObjectState.Life]    = new State_Life( m_Logic );
			m_Logic.StateList[( int )ObjectState.InField] = new State_InField( m_Logic );
			m_Logic.StateList[( int )ObjectState.Alive]   = new State_Alive( m_Logic );
			m_Logic.StateList[( int )ObjectState.Idle]    = new State_Idle( m_Logic );
			m_Logic.StateList[( int )ObjectState.Removing]    = new State_Removing( m_Logic );
			break;
			
		case ObjectType.DropObject:
			// Drop objects use their own Life, InField and Idle variants, plus creation and
			// collection cinematics.
			m_Logic.StateList[( int )ObjectState.Life] = new State_LifeDropObject( m_Logic );
			m_Logic.StateList[( int )ObjectState.CreationCinematic] = new State_CreationCinematic( m_Logic );
			m_Logic.StateList[( int )ObjectState.CollectionCinematic] = new State_CollectionCinematic( m_Logic );
			m_Logic.StateList[( int )ObjectState.InField] = new State_InFieldDropObject( m_Logic );
			m_Logic.StateList[( int )ObjectState.Idle] = new State_IdleDropObject( m_Logic );
			m_Logic.StateList[( int )ObjectState.Removing] = new State_Removing( m_Logic );
			break;
		
		case ObjectType.DelivererArea:
			// Areas have no InField or chase states; State_AliveArea moves them straight to Action
			// on skill orders.
			m_Logic.StateList[( int )ObjectState.Life]   = new State_LifeArea( m_Logic );
			m_Logic.StateList[( int )ObjectState.Alive]  = new State_AliveArea( m_Logic );
			m_Logic.StateList[( int )ObjectState.Idle]   = new State_IdleArea( m_Logic );
			m_Logic.StateList[( int )ObjectState.Action] = new State_ActionDeliverer( m_Logic );
			m_Logic.StateList[( int )ObjectState.Dying]  = new State_DyingDeliverer( m_Logic );
			m_Logic.StateList[( int )ObjectState.Removing]    = new State_Removing( m_Logic );
			break;
			
		case ObjectType.DelivererProjectile:
			m_Logic.StateList[( int )ObjectState.Life]   = new State_Life( m_Logic );
			m_Logic.StateList[( int )ObjectState.InField]= new State_InField(m_Logic);
			m_Logic.StateList[( int )ObjectState.Alive]  = new State_Alive( m_Logic );
			m_Logic.StateList[( int )ObjectState.Idle]   = new State_Idle( m_Logic );
			m_Logic.StateList[( int )ObjectState.Order]  = new State_Order( m_Logic );
			// Projectiles mirror the unit chain but chase through State_ChaseProjectile, act
			// without critical rolls, and use GarbageFollowUp with no Corpse state.
			m_Logic.StateList[( int )ObjectState.Chase]  = new State_ChaseProjectile( m_Logic );
			m_Logic.StateList[( int )ObjectState.Cast]   = new State_Cast( m_Logic );
			m_Logic.StateList[( int )ObjectState.Waiting]= new State_Waiting( m_Logic );
			m_Logic.StateList[( int )ObjectState.PreAction]= new State_PreAction( m_Logic );
			m_Logic.StateList[( int )ObjectState.Action] = new State_ActionDeliverer( m_Logic );
			m_Logic.StateList[( int )ObjectState.PostAction]      = new State_PostActionProjectile( m_Logic );
			m_Logic.StateList[( int )ObjectState.GarbageFollowUp] = new State_GarbageFollowUp( m_Logic );
			m_Logic.StateList[( int )ObjectState.Dying]  = new State_DyingDeliverer( m_Logic );
			m_Logic.StateList[( int )ObjectState.Removing]    = new State_Removing( m_Logic );
			break;
		
		case ObjectType.Unit:
			// Plain units get the full order, chase, cast and action chain, plus a Corpse state,
			// which for non-reservable types moves straight on to Removing.
			m_Logic.StateList[( int )ObjectState.Life]   = new State_Life( m_Logic );
			m_Logic.StateList[( int )ObjectState.InField]= new State_InField(m_Logic);
			m_Logic.StateList[( int )ObjectState.Alive]  = new State_Alive( m_Logic );
			m_Logic.StateList[( int )ObjectState.Idle]   = new State_Idle( m_Logic );
			m_Logic.StateList[( int )ObjectState.Order]  = new State_Order( m_Logic );
			m_Logic.StateList[( int )ObjectState.Chase]  = new State_Chase( m_Logic );
			m_Logic.StateList[( int )ObjectState.Cast]   = new State_Cast( m_Logic );
			m_Logic.StateList[( int )ObjectState.Waiting]= new State_Waiting( m_Logic );
			m_Logic.StateList[( int )ObjectState.PreAction]= new State_PreAction( m_Logic );
			m_Logic.StateList[( int )ObjectState.Action] = new State_Action( m_Logic );
			m_Logic.StateList[( int )ObjectState.PostAction]    = new State_PostAction( m_Logic );
			m_Logic.StateList[( int )ObjectState.Dying]  = new State_Dying( m_Logic );
			m_Logic.StateList[( int )ObjectState.Corpse] = new State_Corpse( m_Logic );
			m_Logic.StateList[( int )ObjectState.Removing]    = new State_Removing( m_Logic );
			break;
		
		case ObjectType.ReservableUnit:
			// Reservable units add tagging, assisting and reserved variants on top of the unit
			// chain, plus CorpseReserved.
			m_Logic.StateList[( int )ObjectState.Life]     = new State_Life( m_Logic );
			m_Logic.StateList[( int )ObjectState.InField] = new State_InField( m_Logic );
			m_Logic.StateList[( int )ObjectState.Alive]    = new State_Alive( m_Logic );
			m_Logic.StateList[( int )ObjectState.Idle]     = new State_Idle( m_Logic );
			m_Logic.StateList[( int )ObjectState.Order]    = new State_Order( m_Logic );
			m_Logic.StateList[( int )ObjectState.Chase]    = new State_Chase( m_Logic );
			m_Logic.StateList[( int )ObjectState.Cast]     = new State_Cast( m_Logic );
			m_Logic.StateList[( int )ObjectState.Waiting]  = new State_Waiting( m_Logic );
			m_Logic.StateList[( int )ObjectState.PreAction]= new State_PreAction( m_Logic );
			m_Logic.StateList[( int )ObjectState.Action]   = new State_Action( m_Logic );
			m_Logic.StateList[( int )ObjectState.PostAction]      = new State_PostAction( m_Logic );
			m_Logic.StateList[( int )ObjectState.TaggingOut]    = new State_TaggingOut( m_Logic );
			m_Logic.StateList[( int )ObjectState.TaggingIn]   = new State_TaggingIn( m_Logic );
			m_Logic.StateList[( int )ObjectState.Assisting]= new State_Assisting( m_Logic );
			m_Logic.StateList[( int )ObjectState.ReservedState] = new State_Reserved( m_Logic );
			m_Logic.StateList[( int )ObjectState.AliveReserved] = new State_AliveReserved( m_Logic );
			m_Logic.StateList[( int )ObjectState.Dying]    = new State_Dying( m_Logic );
			m_Logic.StateList[( int )ObjectState.Corpse]   = new State_Corpse( m_Logic );
			m_Logic.StateList[( int )ObjectState.CorpseReserved]   = new State_CorpseReserved( m_Logic );
			m_Logic.StateList[( int )ObjectState.Removing]    = new State_Removing( m_Logic );
			break;
		}
	}
	
	public	void	InitSkill()
	{
		// Skills are visited in data order; non-assist ones are appended, with Order set to their
		// index in Skills before the Add.
		foreach ( Data_Skill skillInfo in m_Logic.Data.Skills )
		{
			bool isDefault = ( m_Logic.Data.DefaultSkill == skillInfo.ID );
			if ( !skillInfo.IsAssist )
			{
				Skill skill = new Skill( m_Logic, skillInfo, isDefault );
				skill.Order = m_Logic.Skills.Count;
				m_Logic.Skills.Add( skill );
				
				// DefaultSkill is set when the skill's ID matches the data's default ID; with no
				// match it is not set here.
				if( isDefault )
					m_Logic.DefaultSkill = skill;
			}
			else
			{
				// Assist skills are kept apart from Skills; if several exist, the last one wins.
				m_Logic.AssistSkill = new Skill ( m_Logic, skillInfo, isDefault );
			}
			
		}
	}
	
	public	void	InitAI()
	{
		// Player and any unlisted type leave AI unassigned; State_Alive and State_Action check AI
		// for null before using it.
		switch ( m_Logic.Data.AIType )
		{
		case ObjectAIType.Player: 
			break;
		case ObjectAIType.Bull:
			m_Logic.AI = new AI_Bull( m_Logic );
			break;
		case ObjectAIType.JakoMelee:
			m_Logic.AI = new AI_JakoMelee( m_Logic );
			break;
		case ObjectAIType.LightningHelper:
			m_Logic.AI = new AI_LightningHelper(m_Logic);
			break;
		case ObjectAIType.JakoRange:
			m_Logic.AI = new AI_JakoRange( m_Logic );
			break;
		case ObjectAIType.Mosquito:
			m_Logic.AI = new AI_Mosquito( m_Logic );
			break;
		case ObjectAIType.Golem:
			m_Logic.AI = new AI_Golem( m_Logic );
			break;
		case ObjectAIType.Civilian:
			m_Logic.AI = new AI_Civilian( m_Logic );
			break;
		case ObjectAIType.Tako:
			m_Logic.AI = new AI_Tako( m_Logic );
			break;
		case ObjectAIType.SlotMachine:
			m_Logic.AI = new AI_SlotMachine( m_Logic );
			break;
		case ObjectAIType.Fox:
			m_Logic.AI = new AI_Fox( m_Logic );
			break;
		case ObjectAIType.Devil:
			m_Logic.AI = new AI_Devil( m_Logic );
			break;
		case ObjectAIType.Like:
			m_Logic.AI = new AI_Like( m_Logic ); 
			break;
		case ObjectAIType.Scorpion:
			m_Logic.AI = new AI_Scorpion( m_Logic );
			break;
		case ObjectAIType.Destructible:
			m_Logic.AI = new AI_Destructible( m_Logic );
			break;
		case ObjectAIType.Elephant:
			m_Logic.AI = new AI_Elephant( m_Logic );
			break;
		case ObjectAIType.Hermit:
        	m_Logic.AI = new AI_Hermit( m_Logic );
            break;  
		case ObjectAIType.Android:
			m_Logic.AI = new AI_Android( m_Logic );
			break;
		case ObjectAIType.John:
			m_Logic.AI = new AI_John( m_Logic );
			break;
		case ObjectAIType.AlienGirl:
			m_Logic.AI = new AI_AlienGirl( m_Logic );
			break;
		case ObjectAIType.Bus:
            m_Logic.AI = new AI_Bus( m_Logic );
            break;
		case ObjectAIType.Harubang:
            m_Logic.AI = new AI_Harubang( m_Logic );
            break;
		case ObjectAIType.HarubangBonus:
            m_Logic.AI = new AI_HarubangBonus( m_Logic );
            break;
		case ObjectAIType.Nyancat:
            m_Logic.AI = new AI_Nyancat( m_Logic );
            break;
		case ObjectAIType.Gangshi:
			m_Logic.AI = new AI_Gangshi( m_Logic );
			break;
		case ObjectAIType.BasicGold:
            m_Logic.AI = new AI_BasicGold( m_Logic );
            break;
		case ObjectAIType.CuckooBonus:
            m_Logic.AI = new AI_CuckooBonus( m_Logic );
            break;
		case ObjectAIType.GeneralKim:
            m_Logic.AI = new AI_GeneralKim( m_Logic );
            break;
		case ObjectAIType.HealFrog:
            m_Logic.AI = new AI_HealFrog( m_Logic ); 
            break;
		case ObjectAIType.BabyMonkey:
            m_Logic.AI = new AI_BabyMonkey( m_Logic );
            break;
		case ObjectAIType.Giant:
            m_Logic.AI = new AI_Giant( m_Logic );
            break;
		case ObjectAIType.Giant_Punch:
            m_Logic.AI = new AI_Giant_Punch( m_Logic );
            break;
		case ObjectAIType.UseAndDie:
            m_Logic.AI = new AI_UseAndDie( m_Logic );
            break;
		case ObjectAIType.Noodle:
            m_Logic.AI = new AI_Noodle( m_Logic );
            break;
		case ObjectAIType.ShaMonkey:
            m_Logic.AI = new AI_ShaMonkey( m_Logic );
            break;
		case ObjectAIType.BabyMonkeyBonus:
			// BabyMonkeyBonus reuses the AI_BabyMonkey class.
			m_Logic.AI = new AI_BabyMonkey( m_Logic );
			break;
		}
	}
	
	public	void	InitVisualComponent( Data_Object data )
	{
		// Drop objects get a dedicated visual component and all other types the generic one; both
		// are registered with the logic after being added to the GameObject.
		if ( m_Logic.Type == ObjectType.DropObject )
		{
			VisualComponent_DropObject visualComponent = m_Logic.gameObject.AddComponent<VisualComponent_DropObject>();
			m_Logic.Register( visualComponent );
		}
		else
		{
			VisualComponent visualComponent = m_Logic.gameObject.AddComponent<VisualComponent>();
			m_Logic.Register( visualComponent );
		}
	}
	
	public	void	InitAudioComponent( Data_Object data )
	{
	}
	
	public	void	InitPerk()
	{
		// Perks apply to reservable units only.
		if( m_Logic.Type != ObjectType.ReservableUnit )
			return;
		
		// The third skill (index 2) starts disabled and is re-enabled only by an unlocked perk
		// with EnableSecondSkill.
		if( m_Logic.Skills.Count > 2 && m_Logic.Skills[2] != null )
			m_Logic.Skills[2].IsEnabled = false;
		
		Data_ReservableUnit data = (Data_ReservableUnit)m_Logic.Data;
		
		// Each perk's key is the growth level that unlocks it; every perk at or below GrowthLevel
		// applies, and effects stack, so two interrupt-guard perks raise InterruptAvoidCount by 2.
		foreach( KeyValuePair<int, Data_Perk> iter in data.Perks )
		{
			Data_Perk perk = iter.Value;
			
			if( m_Logic.GrowthLevel >= iter.Key )
			{
				if( perk.EnableSecondSkill && m_Logic.Skills.Count > 2 && m_Logic.Skills[2] != null )
					m_Logic.Skills[2].IsEnabled = true;
				
				if( perk.EnableInterruptGuard )
					m_Logic.InterruptAvoidCount++;
				
				if( perk.BonusCriticalRate != 0 )
					m_Logic.CalculatedStatBonus[( int )ObjectCalculatedStat.CriticalRate] += perk.BonusCriticalRate;
				
				if( perk.BonusCriticalMultiplier != 0 )
					m_Logic.CalculatedStatBonus[( int )ObjectCalculatedStat.CriticalMultiplier] += perk.BonusCriticalMultiplier;
				
				if( perk.BonusHealthReplenish != 0 )
					m_Logic.HealthRegenerationRate += perk.BonusHealthReplenish;
				
				foreach( Skill skill in m_Logic.Skills )
				{
					// Default skills are left out of skill cooltime reduction.
					if( skill.IsDefault )
						continue;
					
					if( perk.CooltimeReductionSkill != 0 )
						skill.Cooltime.TimeScale = skill.Cooltime.TimeScale / ( 1 - perk.CooltimeReductionSkill );
				}
				if( m_Logic.AssistSkill != null )
				{
					// The assist cooltime uses its own reduction value, with the same division.
					if( perk.CooltimeReductionAssist != 0 )
						m_Logic.AssistSkill.Cooltime.TimeScale = m_Logic.AssistSkill.Cooltime.TimeScale / ( 1 - perk.CooltimeReductionAssist );
				}
			}
		}
		
	}
}
