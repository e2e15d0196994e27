/*
 * Hosts the battle scene's game loop and acts as its central message hub. Init builds a Stage
 * object, adds the object, camera, game and input managers, loads the battle UI and maps each
 * message type to a Process_ handler. Update turns frame time into fixed LogicUpdate ticks, and
 * each tick steps the managers and then drains queued messages. Player input comes in through
 * IssueOrder, IssueAssistOrder and ChangePC, which forward orders to party members and record them
 * for replay. Skill handlers are stored in delegate arrays indexed by SkillHandlerType, and many
 * of them spawn effects through AddGlobalEffect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class TriggerManager : MessageHandler, ILogicalObject
{
	/// <summary>
	/// Counts logic ticks, but only ticks that run after the game manager reports IsInitialized;
	/// Init resets it to zero.
	/// </summary>
	public static int TickCount = 0;
	/// <summary>
	/// Static handles to this object and to the managers it creates, all assigned in Init, so they
	/// stay null until Start has run.
	/// </summary>
	public static TriggerManager Instance;
	public static GameManager GameManagerInstance;
	public static CameraManager CameraManagerInstance;
	public static ObjectManager ObjectManagerInstance;
	public static GUIManager GUIManagerInstance;
	public static InputManager InputManagerInstance;
	
	protected GameObject m_StageObject;
    protected GameManager m_GameManager;
	protected CameraManager m_CameraManager;
	protected InputManager m_InputManager;
	protected ObjectManager m_ObjectManager;
	protected GUIManager m_GUIManager;
	public GameObject Stage { get { return m_StageObject; } }
	
	/// <summary>
	/// Units that sent MessageTaggingOut wait here until a MessageTaggingIn places them in the UI's
	/// reserved slots. Being a stack, the most recently tagged-out unit is placed first.
	/// </summary>
	Stack<LogicComponent> m_ReservedTaggingUnits;
	public LogicComponent CurPC
	{
		get { return m_ObjectManager.CurrentPC; }
	}
	
	/// <summary>
	/// Each array is indexed by (int)SkillHandlerType, as the InitSkillHandler_* methods show, so a
	/// handler type with no assigned slot holds null.
	/// </summary>
	SkillHandlerDelegate[] m_SkillHandlerDelegates;
	MessageSkillHandlerDelegate[] m_MessageSkillHandlerDelegates;
	BuffSkillHandlerDelegate[] m_BuffSkillHandlerDelegates;
	
	public TriggerManager() : base()
	{
		PenetrationList = new List<LogicComponent>();
		m_ReservedTaggingUnits = new Stack<LogicComponent>();
	}
	
	/// <summary>
	/// Init is virtual, so a subclass that overrides it changes the whole setup that Start triggers
	/// here.
	/// </summary>
	void Start()
	{
		Init();
	}

	/// <summary>
	/// Frame time not yet used up by fixed logic ticks; Update carries the remainder over to the
	/// next frame.
	/// </summary>
	float m_AccumulatedTime = 0f;
	List<LogicComponent> PenetrationList;
    LogicalVector2 m_SkillInitialPosition;
    
    protected virtual void Init()
    {
		//Init Random
		int seed = (int)(DateTime.Now.Ticks);
		// The same seed goes to the replay recorder so a replay can reproduce the random calls.
		// Casting the tick count to int keeps its low 32 bits.
		UnityEngine.Random.seed = seed;
		ReplayRecorder.SetRandomSeed(seed);
		
		Application.targetFrameRate = 30;
		
        Instance = this;
		TickCount = 0;
		// The Stage is parented to this object's parent, so this component needs a parent
		// transform. Effects and managed objects hang under the Stage.
		m_StageObject = new GameObject("Stage");
		m_StageObject.transform.parent = transform.parent.transform;
		m_ObjectManager = ObjectManagerInstance = gameObject.AddComponent<ObjectManager>();
		m_ObjectManager.Stage = m_StageObject;
		m_CameraManager = CameraManagerInstance = gameObject.AddComponent<CameraManager>();
		// The camera manager starts disabled here, so it stays inactive until other code turns it
		// on.
		m_CameraManager.enabled = false;

		// The GUI manager lives on the instantiated UI_BattleUI prefab rather than on this object,
		// and it is initialised before the game manager exists; its gameManager link is assigned a
		// few lines later.
		GameObject battleUIPrefab = ResourceManager.CreateObjectByPrefabName("UI_BattleUI");
		m_GUIManager = GUIManagerInstance = battleUIPrefab.GetComponent<GUIManager>();
		m_GUIManager.Init();
		
		m_GameManager = GameManagerInstance = gameObject.AddComponent<GameManager>();
		m_GameManager.Stage = m_StageObject;
		
		m_GUIManager.gameManager = m_GameManager;
		m_InputManager = InputManagerInstance = gameObject.AddComponent<InputManager>();
		m_GameManager.InputManager = m_InputManager;


        // Handlers must be in place before any MessageSkillHandler is processed, since
        // Process_MessageSkillHandler dispatches through them.
        InitSkillHandler();

        // Each registration maps a concrete message type to a Process_ method. ProcessMessage,
        // called at the end of every logic tick, uses this table.
        RegisterProcessor(typeof(MessageRemove), new MessageProcessDelegate(Process_MessageRemove));
		RegisterProcessor(typeof(MessageSkillHandler), new MessageProcessDelegate(Process_MessageSkillHandler));
		RegisterProcessor(typeof(MessageDead), new MessageProcessDelegate(Process_MessageDead));
		RegisterProcessor(typeof(MessageCorpse), new MessageProcessDelegate(Process_MessageCorpse));
		
		RegisterProcessor(typeof(MessageTaggingIn), new MessageProcessDelegate(Process_MessageTaggingIn));
		RegisterProcessor(typeof(MessageTaggingOut), new MessageProcessDelegate(Process_MessageTaggingOut));
		
		RegisterProcessor(typeof(MessageCollect), new MessageProcessDelegate(Process_MessageCollect));
		
		RegisterProcessor(typeof(MessageRevive), new MessageProcessDelegate(Process_MessageRevive));
    }

	/// <summary>
	/// Issues a location order only when the chosen skill's targeting pattern listens for a
	/// location; otherwise the tap is ignored. Skills[index] must exist.
	/// </summary>
	public void IssueOrder(OrderType type, int index, LogicalVector2 pos)
	{
		LogicComponent_ReservableUnit pc = (LogicComponent_ReservableUnit)m_ObjectManager.CurrentPC;
		if (pc != null)
		{
			if (pc.Skills[index].TargettingPattern.ListenLocation)
				IssueOrder(type, index, new Target(pos));
		}
	}
	
	public void IssueOrder(OrderType type, Target target)
	{
		IssueOrder(type, 0, target);
    }
	
	public void IssueOrder(OrderType type, int index, Target target)
	{
		if (m_ObjectManager == null) return;
		
		// Only a targetable enemy object is remembered as LastTarget, which the index-only
		// IssueOrder overload reuses for UseLastTarget skills.
		if (target.Object != null && target.Object.Owner == OwnerType.Enemy && target.Object.IsTargetable)
			m_ObjectManager.LastTarget = target.Object;
			
		LogicComponent_ReservableUnit pc = (LogicComponent_ReservableUnit)m_ObjectManager.CurrentPC;
		if (pc == null) return;
		
		// The order reaches the current party member and is also added to the replay record.
		Order order = new Order(type, index, target);
		pc.IssueOrder(order);
		ReplayRecorder.Add(order);
    }
    
	/// <summary>
	/// Forwards a prebuilt order to the current party member without adding it to the replay record
	/// or updating LastTarget.
	/// </summary>
	public void IssueOrder(Order order)
	{
		if (m_ObjectManager == null) return;
		LogicComponent_ReservableUnit pc = (LogicComponent_ReservableUnit)m_ObjectManager.CurrentPC;
		if (pc == null) return;
		pc.IssueOrder(order);
	}
	
	public void IssueOrder(OrderType type, int index)
	{
		if (m_ObjectManager == null) return;
		LogicComponent_ReservableUnit pc = (LogicComponent_ReservableUnit)m_ObjectManager.CurrentPC;
		if (pc == null) return;
		// UseLastTarget skills fire at the remembered enemy only if it is still targetable; other
		// skills get an invalid-position target.
		if (pc.Skills[index].TargettingPattern.UseLastTarget)
		{
			LogicComponent lastTarget = m_ObjectManager.LastTarget;
			if (lastTarget != null && lastTarget.IsTargetable)
				IssueOrder(type, index, new Target(m_ObjectManager.LastTarget));
		}
		else
			IssueOrder(type, index, new Target(LogicalVector2.InvalidValue));
		
		if (pc.Skills[index] != null)
			MissionManager.AddSkillUseCount(pc.Skills[index].Data.ID, 1);
		
	}
	
	public void IssueAssistOrder(int pcIndex)
	{
		if (m_ObjectManager == null) return;
		// Only the upper bound is checked, so pcIndex must not be negative.
		if (pcIndex >= m_ObjectManager.PCList.Count) return;
		LogicComponent_ReservableUnit assisted = (LogicComponent_ReservableUnit)m_ObjectManager.PCList[pcIndex];
		if (assisted == null) return;
		// The assist order targets the current party member, so the assisting member acts on the
		// one being controlled.
		Order order = new Order(OrderType.Assist, new Target(m_ObjectManager.CurrentPC));
		assisted.IssueOrder(order);
		ReplayRecorder.Add(order);
		
		if (assisted.AssistSkill != null)
			MissionManager.AddSkillUseCount(assisted.AssistSkill.Data.ID, 1);
		
		MissionManager.AddAssistUseCount(1);
	}
	
	/// <summary>
	/// Returns whatever the object manager's ChangePC reports. Only on success are the tag counted,
	/// a tag effect played at the new member and a tag-invincibility buff applied to it.
	/// </summary>
	public bool ChangePC(int charIndex)
	{
		if (m_ObjectManager.ChangePC(charIndex)) {
			MissionManager.AddTagUseCount(1);
			AddGlobalEffect(GlobalEffectSide.Front, m_ObjectManager.CurrentPC.Position, "EFFECT_TAG");
			if (m_ObjectManager.CurrentPC != null) {
				Data_Buff tagInvincibleData = DataDB.FindBuffData(KeyChain.BUFF_Tag_Invincible);
				Buff tagInvincibleBuff = new Buff(m_ObjectManager.CurrentPC, tagInvincibleData);
				m_ObjectManager.CurrentPC.AddBuff(tagInvincibleBuff);
			}
			return true;
		} else {
			return false;
		}
	}
	
	public void Process_MessageRemove(Message message)
	{
		// The sender is removed from the object manager; a sender that is not a LogicComponent
		// makes the cast throw.
		LogicComponent lc = (LogicComponent)message.Sender;
		m_ObjectManager.RemoveObject(lc);
	}
	
	public void Process_MessageSkillHandler(Message message)
	{
		MessageSkillHandler mes = (MessageSkillHandler)message;
		LogicComponent lc = (LogicComponent)mes.Sender;
		// Unpacks the message and runs the handler for its HandlerType against the sending object.
		ExecuteSkillHandler(lc, mes.HandlerType, mes.Target, mes.InformationMessage, mes.Buff);
	}
	
	public void Process_MessageDead(Message message)
	{
		MessageDead msgDead = (MessageDead)message;
		LogicComponent lc = (LogicComponent)msgDead.Sender;
		
		// IsProcessedDead makes the handling run once per object, so duplicate death messages are
		// dropped.
		if (!lc.IsProcessedDead)
		{	
			// Drops, score, kill count and mission kill credit go only to enemy units that did not
			// die by fleeing; a dead party member (ReservableUnit) raises the death counters
			// instead.
			if (lc.Owner == OwnerType.Enemy && lc.Type == ObjectType.Unit)
			{
				if (!msgDead.IsFleeDead)
				{
					m_GameManager.CheckDrop(lc);
					m_GameManager.SetScoreFromEnemy(lc);
					m_GameManager.KillCount++;
					MissionManager.AddKillCount(lc.Data.ID, 1);
				}
				
			}
			else if (lc.Type == ObjectType.ReservableUnit)
			{
				m_GameManager.PCDeathCount++;
				MissionManager.AddDeathCount(1);
			}
			
			// The death message is passed on through Send before the flag is set.
			Send(message);
	        lc.IsProcessedDead = true;
        }
	}

	public void Process_MessageCollect(Message message)
	{
		MessageCollect msg = (message as MessageCollect);
		Data_DropObject data = (msg.CollectedObject.Data as Data_DropObject);
		// Mission collect credit is keyed by the drop data ID, so the collected object's Data must
		// be a Data_DropObject.
		MissionManager.AddCollectCount(data.ID, 1);
		Send(msg);
	}
	
	public void Process_MessageRevive(Message message)
	{
		MessageRevive msg = (message as MessageRevive);
		// The revive effect plays at the current party member only when the message's
		// m_IsSkillUsable flag is set; otherwise nothing happens here.
		if (msg.m_IsSkillUsable)
		{
			AddGlobalEffect(GlobalEffectSide.Front, m_ObjectManager.CurrentPC.Position, "EFFECT_REVIVE");
		}
	}
	
	public void Process_MessageCorpse(Message message)
	{
		MessageCorpse msgCorpse = (MessageCorpse)message;
		LogicComponent lc = msgCorpse.Logic;

		int index = 0;
		List<LogicComponent> pcList = m_ObjectManager.PCList;
		// Finds the first party member that is alive and is not the corpse. index counts skipped
		// entries, so it equals that member's list position. Example: list [corpse, dead, alive]
		// gives index 2. If no member qualifies, no switch starts.
		foreach (LogicComponent nextPC in pcList) {
			if (nextPC == lc || !nextPC.IsAlive) {
				++index;
				continue;
			}
			// The switch runs as a coroutine so it can be retried on later frames.
			StartCoroutine("Co_ChangePC", index);
			break;
		}
	}

	public void Process_MessageTaggingOut(Message message)
	{
		LogicComponent lc = message.Sender as LogicComponent;
		// The sender waits on the stack until the next tag-in assigns it a UI slot.
		m_ReservedTaggingUnits.Push(lc);
	}
	
	public void Process_MessageTaggingIn(Message message)
	{
		LogicComponent lc = message.Sender as LogicComponent;
		
		// The current-PC panel switches to the unit that just tagged in.
		if (m_GUIManager.m_CurrentPCInfo != null) {
			m_GUIManager.m_CurrentPCInfo.SetLogicComponent(lc);
		}
		
		int index = 0;
		// Pops waiting units into reserved slots that are empty or still show the incoming unit,
		// walking slots left to right. Example: one waiting unit and slots [A, incoming] put it in
		// slot 1.
		while (m_ReservedTaggingUnits.Count > 0) {
			LogicComponent nextTagInUnit = m_ReservedTaggingUnits.Peek();
			GameUI_ReservedPCInfo pcInfo = m_GUIManager.m_ReservedPCInfos[index];
			
			if (pcInfo.m_Logic == null || pcInfo.m_Logic == lc) {
				pcInfo.SetLogicComponent(nextTagInUnit);
				m_ReservedTaggingUnits.Pop();
			}
			index += 1;
		}
		// Every reserved slot then restarts its cooldown display from the object manager's
		// TagTimer.
		foreach (GameUI_ReservedPCInfo pcInfo in m_GUIManager.m_ReservedPCInfos) {
			pcInfo.SetTagCooltime(m_ObjectManager.TagTimer);
		}
	}
	
	/// <summary>
	/// Retries ChangePC once per frame end until it succeeds, then waits one more frame before
	/// finishing.
	/// </summary>
	IEnumerator Co_ChangePC(int index)
	{
		while (!ChangePC(index)) {
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForEndOfFrame();
	}

	void Update()
	{
		m_AccumulatedTime += Time.deltaTime;
        // Runs as many fixed ticks as the accumulated time covers. Example: with a 0.033 s step
        // and 0.07 s accumulated, two ticks run and about 0.004 s carries over. The strict > means
        // time exactly equal to one step waits for the next frame.
        while (m_AccumulatedTime > GameConstants.FixedTimeStep)
		{
			LogicUpdate();
			m_AccumulatedTime -= GameConstants.FixedTimeStep;
		}
	}
	
	public virtual void LogicUpdate()
	{
		if (m_GameManager != null) {
			m_GameManager.LogicUpdate();
			// The game manager steps every tick, but input, GUI and object updates and TickCount
			// wait until it is initialized.
			if (m_GameManager.IsInitialized) {

				if (m_InputManager != null) {
					m_InputManager.LogicUpdate();
				}

				if (m_GUIManager != null) {
					m_GUIManager.LogicUpdate();
				}
			
				if (m_ObjectManager != null) {
					m_ObjectManager.LogicUpdate();
				}
				
				++TickCount;
			}
		}
		
		// Messages are drained every tick even before initialization, after the managers have
		// stepped and possibly queued new ones.
		ProcessMessage();
	}
	
	/// <summary>
	/// 전역적인 이펙트를 추가한다.
	/// </summary>
	public void AddGlobalEffect(GlobalEffectSide side, LogicalVector2 position, string effectName)
	{
		// Each side puts the effect halfway through its depth band. Any other side value leaves z
		// at 0.
		float effectZ = 0.0f;
		switch (side) {
		case GlobalEffectSide.Floor:
			effectZ = VisualConstants.BottomEffectAreaNearZ + (VisualConstants.BottomEffectAreaDepth * 0.5f);
			break;
		case GlobalEffectSide.Front:
			effectZ = VisualConstants.TopEffectAreaNearZ + (VisualConstants.TopEffectAreaDepth * 0.5f);
			break;
		}
		
		// Each call creates a new GameObject with an Effect component; Init receives -1 and the
		// effect name.
		GameObject obj = new GameObject(effectName);
		Effect effect = obj.AddComponent<Effect>();
		effect.Init(-1, effectName);
		obj.transform.parent = m_StageObject.transform;
	
		// The position is set after parenting, so it is local to the Stage.
		Vector3 vec = LogicalVector2.ConvertToScreenPosition(position);
		vec.z = effectZ;
		
		obj.transform.localPosition = vec;
	}
	
	/// <summary>
	/// 전역 이펙트를 방향설정해서 추가한다.
	/// </summary>
	
	public void AddGlobalEffect(GlobalEffectSide side, LogicalVector2 position, string effectName, ObjectDirection direction)
	{
		float effectZ = 0.0f;
		switch (side) {
		case GlobalEffectSide.Floor:
			effectZ = VisualConstants.BottomEffectAreaNearZ + (VisualConstants.BottomEffectAreaDepth * 0.5f);
			break;
		case GlobalEffectSide.Front:
			effectZ = VisualConstants.TopEffectAreaNearZ + (VisualConstants.TopEffectAreaDepth * 0.5f);
			break;
		}
		
		GameObject obj = new GameObject(effectName);
		Effect effect = obj.AddComponent<Effect>();
		effect.Init(-1, effectName);
		obj.transform.parent = m_StageObject.transform;
	
		Vector3 vec = LogicalVector2.ConvertToScreenPosition(position);
		vec.z = effectZ;
		
		obj.transform.localPosition = vec;
		
		// Only Left mirrors the effect by flipping x; every other direction keeps the default
		// scale.
		switch (direction)
		{
		case ObjectDirection.Left:
			obj.transform.localScale = new Vector3(-1, 1, 1);
			break;
		}
	}
	
	/// <summary>
	/// 전역 이펙트를 스케일을 조절해서 추가한다.
	/// </summary>
	
	public void AddGlobalEffect(GlobalEffectSide side, LogicalVector2 position, string effectName, float scaleValue)
	{
		float effectZ = 0.0f;
		switch (side) {
		case GlobalEffectSide.Floor:
			effectZ = VisualConstants.BottomEffectAreaNearZ + (VisualConstants.BottomEffectAreaDepth * 0.5f);
			break;
		case GlobalEffectSide.Front:
			effectZ = VisualConstants.TopEffectAreaNearZ + (VisualConstants.TopEffectAreaDepth * 0.5f);
			break;
		}
		
		
		GameObject obj = new GameObject(effectName);
		// The scale is set before parenting, and assigning a parent keeps the world transform, so
		// the world scale matches scaleValue.
		obj.transform.localScale = Vector3.one * scaleValue;
		
		Effect effect = obj.AddComponent<Effect>();
		effect.Init(-1, effectName);
		obj.transform.parent = m_StageObject.transform;
		
	
		Vector3 vec = LogicalVector2.ConvertToScreenPosition(position);
		vec.z = effectZ;
		
		obj.transform.localPosition = vec;
	}

	public void StartGame()
	{
		if (m_GameManager != null) {
			m_GameManager.StartGame();
		}
	}
	
	/// <summary>
	/// Announces a new object by sending a MessageBirth for it.
	/// </summary>
	public void OnCreateObject(LogicComponent lc)
	{
		Send(new MessageBirth(lc));
	}
	
	//-------------------------------------------------------
	//               스킬 핸들러 구현
	//-------------------------------------------------------
	
	public void InitSkillHandler_Andro()
	{
		// Each slot is keyed by its SkillHandlerType value; assigning a type again replaces the
		// handler held there.
		m_SkillHandlerDelegates[(int)SkillHandlerType.AndroHeadspin] = this.SkillHandler_AndroHeadspin;
		m_SkillHandlerDelegates[(int)SkillHandlerType.AndroHeadspinStart] = this.SkillHandler_AndroHeadspinStart;
		m_SkillHandlerDelegates[(int)SkillHandlerType.AndroEvernote] = this.SkillHandler_AndroEvernote;
		m_SkillHandlerDelegates[(int)SkillHandlerType.ElephantRush] = this.SkillHandler_ElephantRush;
		m_SkillHandlerDelegates[(int)SkillHandlerType.ElephantDamage] = this.SkillHandler_ElephantDamage;
		m_SkillHandlerDelegates[(int)SkillHandlerType.ElephantDisappear] = this.SkillHandler_ElephantDisappear;
		m_SkillHandlerDelegates[(int)SkillHandlerType.AndroTwitter] = this.SkillHandler_AndroTwitter;
		m_SkillHandlerDelegates[(int)SkillHandlerType.BluebirdFly] = this.SkillHandler_BluebirdFly;
		m_SkillHandlerDelegates[(int)SkillHandlerType.BluebirdDamage] = this.SkillHandler_BluebirdDamage;
		m_SkillHandlerDelegates[(int)SkillHandlerType.BluebirdDisappear] = this.SkillHandler_BluebirdDisappear;
		m_SkillHandlerDelegates[(int)SkillHandlerType.AndroDropbox] = this.SkillHandler_AndroDropBox;
		m_SkillHandlerDelegates[(int)SkillHandlerType.SummonRandomMonster] = this.SkillHandler_SummonRandomMonster;
	}

	/// <summary>
	/// Resets the loop counter that SkillHandler_AndroHeadspin uses to index its four hit positions
	/// and pushes.
	/// </summary>
	public void SkillHandler_AndroHeadspinStart(LogicComponent lc, Target target)
	{
		lc.SkillLoopCount = 0;
	}

	public void SkillHandler_AndroHeadspin(LogicComponent lc, Target target)
	{
		float dmg = CalcSkillDamage(lc, SkillSpecificVariables.Mult_AndroHeadspin);

		// _ranges and _moves hold four entries each and are picked by SkillLoopCount, so the count
		// must be 0 to 3 whenever this runs.
		LogicalVector2[] _ranges = { 
			new LogicalVector2(-50.0f, 0.0f), new LogicalVector2(0.0f, 30.0f)
			, new LogicalVector2(50.0f, 0.0f), new LogicalVector2(0.0f, -30.0f)
		};
		LogicalVector2[] _moves = { 
			new LogicalVector2(-600.0f, 0.0f), new LogicalVector2(300.0f, 50.0f)
			, new LogicalVector2(300.0f, -25.0f), new LogicalVector2(-300.0f, -25.0f)
		};

		OwnerType opponentType = GameConstants.GetOpponentOwner(lc.Owner);
		// Each step hits around a different point relative to the caster's front. Example: at
		// count 0 the circle of radius 40 is centred at offset (-50, 0) and the push uses (-600,
		// 0).
		LogicalVector2 center = lc.CalcRelativePositon(ObjectDirection.Front, _ranges[lc.SkillLoopCount]);
		List<LogicComponent> list = m_ObjectManager.FindObjectInRange(opponentType, center, 40.0f);
		if (list.Count > 0) 
		{
			foreach (LogicComponent targetLc in list)
			{
				targetLc.Hit(lc, ImpactType.Weapon, dmg, lc.IsOnCritical);
		
		 		Buff buffUp = new Buff(lc, true, false, true, true, true, false, false, false);
		
		 		{
			 		// The first and third knockback arguments come from this step's _moves entry;
			 		// the middle value stays 0.3.
			 		LogicalVector2 move = _moves[lc.SkillLoopCount];
			 		buffUp.MoveDirection = ObjectDirection.Front;
			 		buffUp.ChangeKnockBackData(move.x, 0.3f, move.y);
		 		}
		
		 		targetLc.AddBuff(buffUp);
			}
		}
		// Moves to the next hit position for the next call.
		lc.SkillLoopCount++;
	}

	public void SkillHandler_AndroEvernote(LogicComponent lc, Target target)
	{
		// With loop fixed at 1, only i = 0 runs, so one projectile spawns at x offset -350 in one
		// of five rows 50 apart.
		float[] _xoffsets = { -350.0f, -500.0f, -650.0f, -800.0f };
		float[] _yoffsets = { 5.0f, 55.0f, 105.0f, 155.0f, 205.0f };
		bool[] _yUsed = { false, false, false, false, false };
		int loop = 1;
		
		for (int i = 0; i < loop; ++i)
		{
			int _yIndex;
			if (i == 0)
			{
				// Snaps the target y to the nearest row. Example: y = 107 gives (107 - 5) / 50 =
				// 2.04, row 2, y = 105. The result must land in 0 to 4, so target y must lie in
				// about -20 to 230.
				_yIndex = Mathf.RoundToInt((target.AvailablePosition.y - 5.0f) / 50.0f);
			}
			else
			{
				_yIndex = UnityEngine.Random.Range(0, _yoffsets.Length);
			}
			
			// Rerolls a random row while the chosen one is taken; with one projectile the first
			// row is always free.
			while (_yUsed[_yIndex])
			{
				_yIndex = UnityEngine.Random.Range(0, _yoffsets.Length);
			}
			
			_yUsed[_yIndex]= true;
			
			// x comes from the caster's front offset while y is replaced by the absolute row
			// value.
			LogicalVector2 target2 = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(_xoffsets[i], 0));
			target2.y = _yoffsets[_yIndex];
			
			LogicComponent_DelivererProjectile _ = m_ObjectManager.CreateObject(KeyChain.DELIVERER_PROJECTILE_Elephant, target2,
			                                    lc.Owner, lc.Direction) as LogicComponent_DelivererProjectile;
			// The projectile copies the caster's stats, so its hits scale with the caster.
			_.DuplicateCreatorStats(lc);
		}
	}

	public void SkillHandler_ElephantRush(LogicComponent lc, Target target)
	{
		// A forward push buff on the caster itself carries it along the rush.
		Buff b = new Buff(lc, true, false, true, false, false, false, false, false);
		b.MoveDirection = ObjectDirection.Front;
		b.ChangeKnockBackData(300.0f, 10.0f, 0.0f);
		lc.AddBuff(b);
	}
	
	public void SkillHandler_ElephantDamage(LogicComponent lc, Target target)
	{
		// Damage uses the AndroEvernote multiplier, tying the elephant's hits to the skill that
		// spawned it.
		float dmg = CalcSkillDamage(lc, SkillSpecificVariables.Mult_AndroEvernote);
		OwnerType opponentType = GameConstants.GetOpponentOwner(lc.Owner);
		LogicalRect area = LogicalRect.CreateSkillRectArea(lc, ObjectDirection.Front, 
			-40.0f, 140.0f, 60.0f);
		// Searches opponents in a rect in front of the caster, passing the ordered skill's
		// BlackList to the search.
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(opponentType, area, lc.OrderedSkill.BlackList);
		if (list.Count > 0) 
		{
			foreach (LogicComponent targetLc in list)
			{
				targetLc.Hit(lc, ImpactType.Blow, dmg, lc.IsOnCritical);

			}
		}
	}
	
	public void SkillHandler_ElephantDisappear(LogicComponent lc, Target target)
	{
	}
	
	public void SkillHandler_AndroTwitter(LogicComponent lc, Target target)
	{
		for (int i = -1; i <= 1; i += 1)
		{
			// Fires three unit-direction projectiles at -30, 0 and +30 degrees (PI/6 steps),
			// mirroring x when facing left. Example: i = 1 facing left gives (-0.866, 0.5).
			LogicalVector2 point = new LogicalVector2(Mathf.Cos(Mathf.PI / 6.0f * (float)i) * ((lc.Direction == ObjectDirection.Left) ? -1 : 1), Mathf.Sin(Mathf.PI / 6.0f * (float)i));
			
			LogicComponent_DelivererProjectile.CreateProjectile(KeyChain.DELIVERER_PROJECTILE_Bluebird, lc, new Target(point), ProjectileTargetType.Finding, true, false, 0, false);
		}
	}
	
	public void SkillHandler_BluebirdFly(LogicComponent lc, Target target)
	{
	}
	
	public void SkillHandler_BluebirdDamage(LogicComponent lc, Target target)
	{
		float dmg = CalcSkillDamage(lc, SkillSpecificVariables.Mult_AndroTwitter);
		
		// Searches Player-owned objects within 25 of the projectile, passing the ordered skill's
		// BlackList to the search.
		List<LogicComponent> list = m_ObjectManager.FindObjectInRange(OwnerType.Player, lc, 25.0f, lc.OrderedSkill.BlackList);
		if (list.Count > 0) 
		{
			foreach (LogicComponent listLc in list)
			{
				listLc.Hit(lc, ImpactType.Blow, dmg, lc.IsOnCritical);
			}
		}
	}
	
	public void SkillHandler_BluebirdDisappear(LogicComponent lc, Target target)
	{
	}
	
	public void SkillHandler_AndroDropBox(LogicComponent lc, Target target)
	{
		int count = 1;
		for (int i = 0; i < count; ++i)
		{
			// The box lands 80 to 200 units in front of the caster and up to 30 off its line, then
			// is clipped relative to the caster.
			LogicalVector2 boxPosition = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(UnityEngine.Random.Range(80.0f, 200.0f), UnityEngine.Random.Range(-30.0f, 30.0f)));
			boxPosition = GlobalVariables.ClippingPosition(lc, boxPosition);
			
			LogicComponent box = m_ObjectManager.CreateObject(KeyChain.SUMMONEE_Dropbox, boxPosition, OwnerType.Enemy, lc.Direction);
			
			// The box is created under Enemy ownership, gets its InterruptAvoidCount raised and a
			// camera quake, then runs skill 0 with no target position.
			box.InterruptAvoidCount++;
			m_CameraManager.StartQuake(10.0f, 0.2f);
			box.IssueOrder(new Order(OrderType.Skill, 0, new Target(LogicalVector2.InvalidValue)));
		}
	}
	
	public void SkillHandler_SummonRandomMonster(LogicComponent lc, Target target)
	{
		// The int Random.Range excludes its upper bound, so the index stays inside
		// StrongEnemyList.
		int randResult = UnityEngine.Random.Range(0, SkillSpecificVariables.StrongEnemyList.Length);
		m_ObjectManager.CreateObject(SkillSpecificVariables.StrongEnemyList[randResult], lc.Position, OwnerType.Enemy, lc.Direction);
		// The caster is then killed with no killer, so the summon replaces it.
		lc.Kill(null, ImpactType.None);
	}
	public void InitSkillHandler_Bladegirl()
	{
		m_SkillHandlerDelegates[(int)SkillHandlerType.DoubleBlade1] = this.SkillHandler_DoubleBlade1;
		m_SkillHandlerDelegates[(int)SkillHandlerType.DoubleBlade2] = this.SkillHandler_DoubleBlade2;
		m_SkillHandlerDelegates[(int)SkillHandlerType.BladeForce1] = this.SkillHandler_BladeForce1;
		m_SkillHandlerDelegates[(int)SkillHandlerType.BladeForceMoveSlower] = this.SkillHandler_BladeForceMoveSlower;
		m_SkillHandlerDelegates[(int)SkillHandlerType.BladeForceMove] = this.SkillHandler_BladeForceMove;
		m_SkillHandlerDelegates[(int)SkillHandlerType.BladeForceDamage] = this.SkillHandler_BladeForceDamage;
		m_SkillHandlerDelegates[(int)SkillHandlerType.BladeForceDisappear] = this.SkillHandler_BladeForceDisappear;
		m_SkillHandlerDelegates[(int)SkillHandlerType.VampiricBladeLock] = this.SkillHandler_VampiricBladeLock;
		m_SkillHandlerDelegates[(int)SkillHandlerType.VampiricBlade1] = this.SkillHandler_VampiricBlade1;
		m_SkillHandlerDelegates[(int)SkillHandlerType.VampiricBlade2] = this.SkillHandler_VampiricBlade2;
		m_SkillHandlerDelegates[(int)SkillHandlerType.PhantomBlade] = this.SkillHandler_PhantomBlade;
	}
	
	public void SkillHandler_DoubleBlade1(LogicComponent lc, Target target)
	{
		// A short forward dash buff on the caster accompanies the first slash.
		Buff buffa = new Buff(lc, true, false, true, false, false, false, false, false);
		buffa.MoveDirection = ObjectDirection.Front;
		buffa.ChangeKnockBackData(600.0f, 0.1f, 0.0f);
		lc.AddBuff(buffa);
		
		//Blade1 Damage
		float damage1 = CalcSkillDamage(lc, SkillSpecificVariables.Mult_DoubleBlade);
		float bladeAreaWidth = 40.0f;
		float bladeAreaHeight = 30.0f;
		// v1 holds half extents, so the hit box is 80 by 60 centred 35 units in front of the
		// caster.
		LogicalVector2 v1 = new LogicalVector2(bladeAreaWidth, bladeAreaHeight);
		LogicalVector2 v2 = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(35.0f, 0.0f));
		List<LogicComponent> blade1List = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, v2 - v1, v2 + v1);
		if (blade1List.Count > 0) {
			KnockBack(lc, blade1List, ImpactType.Weapon, damage1, 400.0f, 0.1f, true, true, lc.Direction);
		}
	}
	
	public void SkillHandler_DoubleBlade2(LogicComponent lc, Target target)
	{
		//Blade2 Damage
		float damage2 = CalcSkillDamage(lc, SkillSpecificVariables.Mult_DoubleBlade);
		float bladeAreaWidth = 40.0f;
		float bladeAreaHeight = 30.0f;
		LogicalVector2 v1 = new LogicalVector2(bladeAreaWidth, bladeAreaHeight);
		// The second slash uses the same box size centred 25 ahead, with a weaker push but longer
		// duration than the first.
		LogicalVector2 v2 = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(25.0f, 0.0f));
		List<LogicComponent> blade1List = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, v2 - v1, v2 + v1);
		if (blade1List.Count > 0) {
			KnockBack(lc, blade1List, ImpactType.Weapon, damage2, 350.0f, 0.2f, true, true, lc.Direction);
		}
	}
	
	public void SkillHandler_BladeForce1(LogicComponent lc, Target target)
	{
		// A negative push moves the caster backward as the blade force projectile leaves in its
		// facing direction.
		Buff b = new Buff(lc, true, false, true, false, false, false, false, false);
		b.MoveDirection = ObjectDirection.Front;
		b.ChangeKnockBackData(-500.0f, 0.3f, 0.0f);
		lc.AddBuff(b);
		
		// The direction vector is (-1, 0) facing left and (1, 0) otherwise.
		LogicalVector2 vec = new LogicalVector2(lc.Direction == ObjectDirection.Left ? -1 : 1, 0);
		LogicComponent_DelivererProjectile.CreateProjectile(KeyChain.DELIVERER_PROJECTILE_BladeForce, lc, new Target(vec), ProjectileTargetType.Finding, true, false, 0, true);
		AddGlobalEffect(GlobalEffectSide.Front, lc.Position, "EFFECT_BLADEFORCE");
	}
	
	public void SkillHandler_BladeForceMoveSlower(LogicComponent lc, Target target)
	{
		// A smaller backward push than SkillHandler_BladeForce1 uses.
		Buff b = new Buff(lc, true, false, true, false, false, false, false, false);
		b.MoveDirection = ObjectDirection.Front;
		b.ChangeKnockBackData(-100.0f, 0.1f, 0.0f);
		lc.AddBuff(b);
	}
	
	public void SkillHandler_BladeForceMove(LogicComponent lc, Target target)
	{
		
	}
	
	public void SkillHandler_BladeForceDamage(LogicComponent lc, Target target)
	{
		// Each enemy within 35 of the projectile is hit, passing the ordered skill's BlackList to
		// the search.
		float _dmg = CalcSkillDamage(lc, SkillSpecificVariables.Mult_BladeForce);
		List<LogicComponent> list = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, lc, 35.0f, lc.OrderedSkill.BlackList);
		if (list.Count > 0) {
			foreach (LogicComponent _lc in list) {
				_lc.Hit(lc, ImpactType.Blow, _dmg, lc.IsOnCritical);
			}
		}
	}
	
	public void SkillHandler_BladeForceDisappear(LogicComponent lc, Target target)
	{
		
	}
	
	public void SkillHandler_VampiricBladeLock(LogicComponent lc, Target target)
	{
		// The target must hold an object; it is stunned with the Stun buff data and a value of 1.0
		// while the drain effect plays on the caster.
		Data_Buff stunData = DataDB.FindBuffData(KeyChain.BUFF_Stun);
		Buff _b = new Buff(target.Object, stunData, 1.0f);
		target.Object.AddBuff(_b);
		AddEffect(lc, "EFFECT_LIFEDRAIN", ObjectEffectPart.Origin, ObjectEffectSide.Front, 1.0f);
	}
	
	public void SkillHandler_VampiricBlade1(LogicComponent lc, Target target)
	{
		float damage1 = CalcSkillDamage(lc, SkillSpecificVariables.Mult_VampiricDamage);
		// The heal scales with the caster's max HP, not with damage dealt. Example: MaxHP 1000 and
		// ratio 0.1 heal 100.
		float healAmount = lc.MaxHP * SkillSpecificVariables.Ratio_VampiricHeal;
		target.Object.Hit(lc, ImpactType.Weapon, damage1, lc.IsOnCritical);
		lc.Regeneration_Health(healAmount, false);
	}
	
	public void SkillHandler_VampiricBlade2(LogicComponent lc, Target target)
	{
		float damage2 = CalcSkillDamage(lc, SkillSpecificVariables.Mult_VampiricFinish);
		float bladeAreaWidth = 25.0f;
		float bladeAreaHeight = 30.0f;
		LogicalVector2 v1 = new LogicalVector2(bladeAreaWidth, bladeAreaHeight);
		// The finishing box is 50 by 60, centred 25 ahead.
		LogicalVector2 v2 = lc.CalcRelativePositon(ObjectDirection.Front, new LogicalVector2(25.0f, 0.0f));
		List<LogicComponent> blade2List = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, v2 - v1, v2 + v1);
		if (blade2List.Count > 0) {
			// The direction is unused (isForceDirection is false): victims are pushed away from the caster.
			KnockBack(lc, blade2List, ImpactType.Weapon, damage2, 500.0f, 0.2f, true, false, ObjectDirection.Right);
		}
	}
	
	public void SkillHandler_PhantomBlade(LogicComponent lc, Target target)
	{
		float damage3 = CalcSkillDamage(lc, SkillSpecificVariables.Mult_PhantomBlade);
		// Counts above 6 wrap to 0, so the effect alternation cycles through values 0 to 6.
		if (lc.SkillLoopCount > 6) lc.SkillLoopCount = 0;
		
		LogicalVector2 visibleScreenCenterNoOffset = m_CameraManager.GetVisibleStageCenter();
		
		float rectWidth = 200.0f;
		float rectHeight = 160.0f;
		// The box spans 400 by 320 around the visible stage centre, so enemies on screen, not near
		// the caster, can be hit.
		LogicalVector2 minVector = visibleScreenCenterNoOffset - new LogicalVector2(rectWidth, rectHeight);
		LogicalVector2 maxVector = visibleScreenCenterNoOffset + new LogicalVector2(rectWidth, rectHeight);
		
		List<LogicComponent> list = m_ObjectManager.FindObjectInRect(OwnerType.Enemy, minVector, maxVector);
		if (list.Count > 0) 
		{
			// The int Random.Range excludes its upper bound, so one valid enemy is picked and hit.
			int randIndex = UnityEngine.Random.Range(0, list.Count);
			list[randIndex].Hit(lc, ImpactType.Weapon, damage3, lc.IsOnCritical);
			// Even counts mirror the frenzy effect to face left and odd counts face right,
			// alternating the slash look.
			if (lc.SkillLoopCount % 2 == 0)
			{
				AddGlobalEffect(GlobalEffectSide.Front, list[randIndex].Position, "EFFECT_BLADEFRENZY", ObjectDirection.Left);
			}
			else
			{
				AddGlobalEffect(GlobalEffectSide.Front, list[randIndex].Position, "EFFECT_BLADEFRENZY", ObjectDirection.Right);
			}
			AddGlobalEffect(GlobalEffectSide.Front, list[randIndex].Position, "EFFECT_BLADEFORCE");
		}
		// Advances even when no enemy was found, so the alternation keeps stepping.
		++lc.SkillLoopCount;
	}
}
