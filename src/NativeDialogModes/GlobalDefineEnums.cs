/// <summary>
/// 이곳에 열거체들을 정의해주세요.
/// 게임콘텐츠에 필요한 열거체를 포함시키는 프로젝트인 라이브러리 단위는 사용하지 않으므로 대부분의 열거체는 이곳에 정의하도록 합니다.
/// 특별한 문제가 없는 경우라면 수정하지 말아주세요.
/// </summary>
/// <remarks>
/// 주의 : 왠만하면 값을 사용하지 말고 이름을 사용해주세요
/// </remarks>

#region Swipe

public enum InputListenerType
{
	/// <summary>
	/// Unknown takes the value 0, so a default-initialized or unassigned InputListenerType reads as
	/// Unknown rather than as any real listener.
	/// </summary>
	Unknown,
	Player,
	Enemy,
	Background,
	LoadingScreen,
}

#endregion // Swipe

#region Stage

/// <summary>
/// Locked, Unlocked and Cleared take 0 to 2, and Count takes 3, the number of real states, so it
/// can size an array indexed by state.
/// </summary>
public enum StageState
{
	Locked,
	Unlocked,
	Cleared,

	Count
}

/// <summary>
/// The four directions take 0 to 3 and Count is 4; the trailing comma after Count is legal C# and
/// adds no member.
/// </summary>
public enum StageLinkDirection
{
	Up,
	Down,
	Left,
	Right,

	Count,
}

public enum LoadingState
{
	Loading,
	WaitingTap,
	End,

	Count
}

/// <summary>
/// Values are implicit and positional, so inserting a member anywhere but before Count renumbers
/// every later member and changes any integer already stored for them.
/// </summary>
public enum StageHandlerType
{
	None,
	tutorialInit,
	elephantInit,
	moqInit,
	UFOInit,
	busInit,
	crowedInit,
	devilRoomInit,
	test,
	trap_box_init,
	dolharubangInit,
	eatInit,
	eatInitAustin,
	infiniteInit,
	eatFasterEP4Init,
	saveFatherEP4Init,
	
	Count
}

/// <summary>
/// The member order differs from StageHandlerType, so converting between the two through their
/// integers mismatches: Elephant is 4 here while elephantInit is 2 there.
/// </summary>
public enum StageInfoType
{
	None,
	Tutorial,
	Normal,
	Mosquito,
	Elephant,
	Dolharubang,
	UFO,
	Bus,
	DevilRoom,
	Crowd,
	Boss,
	Toilet,
	EatItems,
	EatFaster,
	SaveFather,
	Infinite,

	Count
}

/// <summary>
/// There is no Count member; AudioClip, the last member, is 5.
/// </summary>
public enum ResourceType
{
	Prefab,
	Texture,
	Mesh,
	XML,
	EncryptedXML,
	AudioClip
}

public enum StageResult
{
	Victory,
	Defeat,
	End,

	Count
}

public enum StageResultCinematicType
{
	Victory_SavedTime,
	Victory_BeforeTimeCount,
	Victory_ReachKillCount,
	Victory_DeathPanelty,
	Finish_WaveCount,

	Count
}

#endregion // Stage

#region Wave

public enum StageCreateType
{
	Zone,
	Decoration,
	Object,
	Count
}

/// <summary>
/// With about seventy implicit values, a member added in the middle shifts every handler after it,
/// including boss waves and test entries, so new members belong just before Count.
/// </summary>
public enum WaveHandlerType
{
	rewindToStart,
	rewindAndLevelup,
	tutorialPreHowToMove,
	tutorialHowToMove,
	tutorialPostHowToMove,
	tutorialPreHowToAttack,
	tutorialHowToAttack,
	tutorialPostHowToAttack,
	tutorialPreHowToForceAttack,
	tutorialHowToForceAttack,
	tutorialPostHowToForceAttack,
	tutorialPreHowToUseSkill,
	tutorialHowToUseSkill,
	tutorialPostHowToUseSkill,
	tutorialPreHowToTag,
	tutorialHowToTag,
	tutorialPostHowToTag,
	tutorialPreHowToAssist,
	tutorialHowToAssist,
	tutorialPostHowToAssist,
	mosquitoEndHandler,
	mosquitoHandler,
	mosquitoPreHandler,
	mosquitoPostHandler,
	devilRoomEndHandler,
	devilRoomHandler,
	devilRoomPreHandler,
	devilRoomPostHandler,
	ufoPostHandler,
	ufoHandler,
	busPostHandler,
	busHandler,
	elephant,
	nextWave,
	crowdSkip,
	crowdRewind,
	dolharubangHandler,
	eatItemsHandler,
	eatItemsPreHandler,
	goldenBasicHandler,
	golemBossWave,
	bullBossWave,
	scorpionBossWave,
	slotmachineBossWave,
	hermitBossWave,
	androbotBossWave,
	nyancatBossWave,
	generalKimBossWave,
	gangshiBossWave,
	noodleBossWave,
	shamonkeyBossWave,
	giantBossWave,
	saveFatherHandler,
	saveFatherPostHandler,
	eatFasterPreHandler,
	eatFasterHandler,
	
	infinitePostRewind,
	infinitePostRound,
	boss,
	toilet,
	drops,
	
	waveHandlerTest,
	timerHandlerTest,

	Count
};

#endregion // Wave

#region Message & Event
/// <summary>
/// Every event can be keyed either by a string name or by an int ID, and each of the add, remove
/// and dispatch operations is overloaded for both key forms.
/// </summary>
public interface IDispatcher
{
	/// <summary>
	/// Tries to add an eventListener, if the same eventListener to the same event does not exist.
	/// </summary>
	void addEventListener(string eventName, EventHandlerFunction handler);

	/// <summary>
	/// Tries to add an eventListener, if the same eventListener to the same event does not exist.
	/// </summary>
	void addEventListener(int eventID, EventHandlerFunction handler);
	/// <summary>
	/// These overloads take a DataEventHandlerFunction instead of an EventHandlerFunction, so an
	/// implementer needs to keep listeners of both delegate types for string and int keys.
	/// </summary>
	void addEventListener(string eventName, DataEventHandlerFunction handler);
	void addEventListener(int eventID, DataEventHandlerFunction handler);

	/// <summary>
	/// Remove an eventListener if it exist.
	/// </summary>
	void removeEventListener(string eventName, EventHandlerFunction handler);
	/// <summary>
	/// Removal mirrors the four add overloads, so a listener must be removed with the same key form
	/// and delegate type it was added with to match.
	/// </summary>
	void removeEventListener(int eventID, EventHandlerFunction handler);
	void removeEventListener(string eventName, DataEventHandlerFunction handler);
	void removeEventListener(int eventID, DataEventHandlerFunction handler);

	/// <summary>
	/// Dispatches an event(if exist.)
	/// </summary>
	void dispatchEvent(int eventID);
	/// <summary>
	/// The payload is passed as object, so listeners must cast it to the type the dispatcher sent.
	/// </summary>
	void dispatchEvent(int eventID, object data);
	void dispatchEvent(string eventName);
	void dispatchEvent(string eventName, object data);
	/// <summary>
	/// The dispatch overloads repeat the four dispatchEvent parameter lists, so an implementer
	/// provides eight dispatch members in all.
	/// </summary>
	void dispatch(int eventID);
	void dispatch(int eventID, object data);
	void dispatch(string eventName);
	void dispatch(string eventName, object data);

	/// <summary>
	/// Clear all eventListners.
	/// </summary>
	void clearEvents();
}

#endregion // Message & Event

#region Skill

/// <summary>
/// OnStart to OnHit take 0 to 3 and Count is 4.
/// </summary>
public enum SkillActionType
{
	OnStart,
	LoopInterval,
	OnceAt,
	OnHit,

	Count
};

/// <summary>
/// Members are implicitly numbered in declaration order and the blank-line groups do not restart
/// numbering, so CharmDamageOverTime, the last real member, sits directly below Count.
/// </summary>
public enum SkillHandlerType
{
	FarmerSwingMovement,
	FarmerSwing1,
	FarmerSwing2,
	FarmerSwing3,
	FarmerSwing4,
	StickrollMinorDamage,
	StickrollFinishDamage,
	CallScareCrowCreate,
	ScareCrowIntimidate,
	ScareCrowDisappear,
	CallHerd,
	HerdDamage,
	LightningGun,
	ScienceSingleBeamDamage,
	SummonHelperEffect,
	ScienceAddHelperBuff,
	BeamFromSpace,
	SingleBeamDamage,
	StealthDevice,
	ShoulderChargeSelfMoveBuff,
	ShoulderChargeKnockbackEnemy1,
	ShoulderChargeKnockbackEnemy2,
	ShoulderChargeKnockbackEnemy3,
	ShoulderChargeFinishDamage,
	TouchDownSelfMoveBuff,
	TouchDownFinish,
	TeamSpiritStart,
	TeamSpiritBuff,
	ShootSportDrink,
	CollectSportsDrink,
	GatlingShoot,
	GatlingOverheatShoot,
	GatlingOverheatSelfMoveBuff,
	WheelchairBackPush,
	ShootWaterTrap,
	IssueOrderWaterTrapExplode,
	SeduceNearby,
	WaterIntoxicate,
	PoisonWater,
	WaterGround,
	NurseHealOverTime,
	FirstAidBuff,
	KungFuHit_1,
	KungFuHit_2,
	KungFuHit_3,
	KungFuHit_4,
	KungFuHit_5,
	KungFuHitFinish,
	KungFuSelfMoveBuff,
	BodyslamSelfMoveBuff,
	PenetrationSelfMoveBuff,
	PenetrationDamage,
	BodyslamDamage,
	SmoothTalkBuff,
	ShootFlowerMissile,
	MissileExplode,
	CallFlowerbed,
	FlowerBedIntoxicate,
	FlameThrowHit,
	FlameThrowStart,
	EntanglingRoots,
	DoubleBlade1,
	DoubleBlade2,
	BladeForce1,
	BladeForceMoveSlower,
	BladeForceMove,
	BladeForceDamage,
	BladeForceDisappear,
	VampiricBladeLock,
	VampiricBlade1,
	VampiricBlade2,
	PhantomBlade,
	MibShotgun,
	MibMemoryEraser,
	MibCallBackUp,
	MibReaverDrop,
	MibBackUpSeduce,
	MibAlienGirlExplosion,
	MibAlienGirlDisappear,
	IndianaShot,
	IndianaTumble,
	IndianaBusterShot,
	IndianaBombardment,
	BombardmentDamage,
	MineBomb,
	BusterShotCheckNearEnemy,
	FruitThrow,
	FruitStomp,
	FruitScatterStart,
	FruitScatter,
	FruitBomb,
	FruitBombStart,
	TomatoMakesSlow,
	TomatoPoison,

	FruitExplosionApple,
	FruitExplosionMango,
	FruitExplosionOrange,
	FruitExplosionKiwi,
	FruitAssistExplosionApple,
	FruitAssistExplosionMango,
	FruitAssistExplosionOrange,
	FruitAssistExplosionKiwi,
	BullChargeSelfMove,
	BullChargeKnockBack,
	BullChargeFinish,
	BullCutSteakForked,
	BullCutSteakKnife,
	BullHeadThrowStart,
	BullHeadThrowHit,
	BullStomp,
	BasicBonk,
	BasicGoldOnHit,
	MoqMove,
	MoqBite,
	RootSting,
	FoxBonk,
	DevilSpear,
	SpearMove,
	SpearDisappear,
	SpearDamage,
	GolemWindmillLoop,
	GolemSlam,
	GolemSwing,
	GolemSwingLoop,
	ScorpionLayBabyFinish,
	ScorpionSting,
	ScorpionStingBackstep,
	ScorpionStingSelfmove,
	ScorpionRageJump,
	ScorpionRageDashDamage,
	ScorpionRageSting,
	ScorpionRagePunch1,
	ScorpionRagePunch2,
	ScorpionRageFinish,
	ScorpionPoison1,
	ScorpionPoison2,
	PoisonGround,
	PoisonIntoxicate,
	BabyScorpionStingFinish,
	CuckooPunch1,
	LikeHammer,
	ShootTakoFire,
	ShootTakoDamage,
	HermitCrushLoop,
	HermitSpinChargeStart,
	HermitSpinChargeHit,
	HermitClawsAttack1,
	HermitClawsAttack2,
	HermitPrickleStart,
	HermitPrickleBuff,
	SlotMachineBoomFinish,
	SlotSelfHeal,
	SlotWindmill,
	SlotLaserBeam,
	SlotLaserBeamStart,
	SlotCallBomber,
	BomberExplosion,
	AndroHeadspin,
	AndroHeadspinStart,
	AndroTwitter,
	AndroEvernote,
	AndroDropbox,
	ElephantRush,
	ElephantDamage,
	ElephantDisappear,
	BluebirdFly,
	BluebirdDamage,
	BluebirdDisappear,
	SummonRandomMonster,
	MunchShoot,
	MunchProjectileExplode,
	UmbrellaUnfold,
	DolharubangJump,
	DolharubangCrush,
	WontonExplosion,
	LionmaskFire,
	FireworksDamage,
	OneSecondExplode,
	NyancatBite,
	NyancatDash,
	NyancatSummon,
	NyancatDashBegin,
	MahjongDrop,

	GangshiClaw,
	GangshiThrowCharm,
	GangshiThrowCharmBase,
	GangshiThrowCharmDamage,
	GangshiSlam,
	GangshiSummonCircle,
	GangshiExplosion,

	GeneralParadeStart,
	GeneralNuke,
	GeneralNukeArea,
	GeneralNukeExplode,
	GeneralFire,
	GeneralFireDamage,

	GeneralWarpMove,
	GeneralParadeDamage,
	GeneralWarpDamage,

	HealFrogHeal,
	CobraShoot,
	CrocBite,
	BigMonkeySmash,
	NoodleWhipHit,
	NoodleWhipShotHit,
	NoodleSpliting,
	NoodleChopsticHit,
	NoodleBackBodyAttack,
	NoodleBodyAttack,

	GiantFootPress,
	GiantSoccerKickHit,
	GiantSoccerKickStart,
	GiantPunch,
	GiantPunchHit,
	GiantBreath,
	GiantBreathShoot,
	GiantFootPressStart,
	GiantMeteorStart,
	GiantMeteor,
	MeteorExplosionStart,
	MeteorExplosion,
	GiantPunchHitStart,
	RockDamage,
	RockDisappear,
	RockRush,
	ShaMonkeyStomp,
	ShaMonkeyThunder,
	ShaMonkeyRock,
	ShaMonkeySummonStart,
	ShaMonkeySummon,
	ThunderHit,
	PreWarp,
	Warp,

	CollectCash,
	CollectSack,
	CollectGold,
	CollectCrystal,

	BoosterMov,
	BoosterAtt,
	BoosterDef,
	BoosterDex,
	BoosterHeal,
	EdibleItem,
	NonEdibleItem,

	CollectFruit,

	TutorialMove,

	ActiveTrapSpike_1X1,
	ActiveTrapSpike_1X2,
	ActiveTrapSpike_1X3,
	ActiveTrapSpike_2X1,
	ActiveTrapSpike_2X2,
	ActiveTrapSpike_2X3,
	ActiveTrapSpike_3X1,
	ActiveTrapSpike_3X2,
	ActiveTrapSpike_3X3,
	OneSpikeDamage,
	JakoHit,
	JakoShoot,
	ProjectileJumpHit,
	ProjectileHitDamage,

	LightningGunFirstTarget,

	DoNothing,

	CharmDamageOverTime,

	Count
};


#endregion // Skill

#region Mission

/// <summary>
/// None holds 0, so a default-initialized operator is None rather than one of the six comparisons;
/// Count is 7.
/// </summary>
public enum MissionOperatorType
{
	None,
	GreaterThanOrEqual,
	GreaterThan,
	Equal,
	LesserThan,
	LesserThanOrEqual,
	NotEqual,

	Count
};

public enum MissionObjectiveType
{
	StageClear,
	PerfectClear,
	Kill,
	GetGameItem,
	UseAssist,
	UseTag,
	MissionComplete,
	WatchCredit,
	TeamContain,
	Collect,
	Seduce,
	PlayLength,
	MemberCount,
	UseSkill,

	Count
}

public enum MissionCheckType
{
	Accumulate,
	InGame,

	Count
}

/// <summary>
/// ForceAll takes 0, so a default-initialized situation is ForceAll.
/// </summary>
public enum MissionCheckSituation
{
	ForceAll,
	OnUpgrade,
	OnGamble,
	OnIAP,
	OnStageEnd,
	OnCredit,

	Count,
}

#endregion // Mission

#region Timer

/// <summary>
/// Hide takes 0, so a default-initialized TimerType is Hide; Count is 4.
/// </summary>
public enum TimerType
{
	Hide,
	WaveTime,
	StageTime,
	StageCountDownTime,

	Count
}

#endregion // Timer

#region Utility

public delegate void YesConfirm();

public delegate void StageHandlerDelegate();
/// <summary>
/// Unlike SkillHandlerDelegate below, this form receives a Message as the second argument rather
/// than a Target.
/// </summary>
public delegate void MessageSkillHandlerDelegate(LogicComponent lc, Message message);
public delegate void SkillHandlerDelegate(LogicComponent lc, Target target);
public delegate void WaveHandlerDelegate();
/// <summary>
/// Used with IMessageHandler.RegisterProcessor, which pairs a System.Type with a delegate of this
/// shape.
/// </summary>
public delegate void MessageProcessDelegate(Message message);
#endregion // Utility

#region IKeyValueStorage

/// <summary>
/// Receives the IKeyValueStorage instance as its only argument and returns nothing.
/// </summary>
public delegate void KeyValueDelegate(IKeyValueStorage storage);

public enum KeyValueType
{
	Progress,
	Mission,

	Count
}

/// <summary>
/// Version1 is pinned to 1, so Count becomes 2, one more than the number of versions, and the
/// default value 0 names no member.
/// </summary>
public enum KeyValueVersion
{
	Version1 = 1,

	Count
}

public enum KeyValueEncryption
{
	Level0,
	Level1,
	Level2,

	Count
}

public enum KeyValueSerializeSource
{
	Local,

	Count
}

/// <summary>
/// The terminator is spelled count in lower case here and equals 6, the number of data types.
/// </summary>
public enum KeyValueDataType
{
	INT,
	UINT,
	LONG,
	ULONG,
	FLOAT,
	STRING,

	count
}

#endregion

#region Localization

/// <summary>
/// En_US, Ko_KR and Ja_JP take 0 to 2, so a default-initialized LanguageType is En_US; Count is 3.
/// </summary>
public enum LanguageType
{
	En_US,
	Ko_KR,
	Ja_JP,

	Count
}

#endregion

#region etc

public enum PC_INFOTEXT_ID
{
	Name,
	ATT,
	CRI,
	MV,
	DEF,
	HP,
	LV,

	Count,
}

/// <summary>
/// There is no Count member; Title takes 0 and is the default value.
/// </summary>
public enum UI_STATE
{
	Title,
	Narrative,
	StageSelect,
	CharacterSelect,
}

public enum STAGE_RESULT_TYPE
{
	Victory,
	Defeat,
	Finished,

	Count,
}

public enum LogType_
{
	Common,
	DB,
	StateMachine,
	Skill,
}

/// <summary>
/// Members rise from Off at 0 to Insane at 2, so Off is the default and numeric comparisons rank
/// Normal below Insane.
/// </summary>
public enum LogLevel
{
	Off,
	Normal,
	Insane
}

#endregion

#region Ranking
public enum RankingType
{
	/// <summary>
	/// Elephant is pinned to 0, which matches what implicit numbering would give, so Endless is 1
	/// and Count is 2.
	/// </summary>
	Elephant = 0,
	Endless,
	Count
}
#endregion

#region Demo
public enum ViewState
{
	First,
	Middle,
	Last
}
#endregion

#region Archeage : Objects

/// <summary>
/// Object와 관련된 Enum들을 모아둡니다.
/// 
/// </summary>
public enum ObjectType
{
	Decoration,
	DropObject,
	DelivererProjectile,
	DelivererArea,
	Unit,
	ReservableUnit,

	Count
}

public enum OwnerType
{
	Player,
	NPC,
	Enemy,

	Count
}

/// <summary>
/// The twenty-six states take 0 to 25, with NotInitialize at 0 as the default and Removing at 25,
/// so Count is 26.
/// </summary>
public enum ObjectState
{
	NotInitialize,
	Initialize,
	Life,
	InField,
	Alive,
	Idle,
	Order,
	Chase,
	Cast,
	Waiting,
	PreAction,
	Action,
	PostAction,
	Interrupted,
	GarbageFollowUp,
	Dying,
	Corpse,
	ReservedState,
	AliveReserved,
	Assisting,
	CorpseReserved,
	TaggingOut,
	TaggingIn,
	CreationCinematic,
	CollectionCinematic,
	Removing,

	Count
}

/// <summary>
/// None takes 0, so a default-initialized order is None; Count is 6.
/// </summary>
public enum OrderType
{
	None,
	Move,
	Flee,
	Skill,
	Assist,
	ChangePC,

	Count
}

public enum ShadowType
{
	None,
	Small,
	Medium,
	Large,
	Gigantic,
	Count
}

public enum ObjectEffectPart
{
	Floor,
	Origin,
	Head,
	Chest,
	Count
}

public enum ObjectEffectSide
{
	Back,
	Front,
	Count
}

public enum ProjectileTargetType
{
	Object,
	Position,
	Finding,
	Count
}

#endregion

#region Archeage : Object Stat

public enum ObjectAIType
{
	None,
	Player,
	JakoMelee,
	JakoRange,
	Bull,
	LightningHelper,
	Mosquito,
	Golem,
	Civilian,
	Tako,
	SlotMachine,
	Fox,
	Devil,
	Like,
	Scorpion,
	Destructible,
	Elephant,
	Hermit,
	Android,
	John,
	AlienGirl,
	Bus,
	Harubang,
	Nyancat,
	Gangshi,
	HarubangBonus,
	BasicGold,
	CuckooBonus,
	GeneralKim,
	HealFrog,
	BabyMonkey,
	Giant,
	Giant_Punch,
	UseAndDie,
	Noodle,
	ShaMonkey,
	BabyMonkeyBonus,

	Count
};

/// <summary>
/// Health is 3 here but 4 in ObjectCalculatedStat; the two are distinct enum types, so mapping one
/// to the other by integer cast picks the wrong member.
/// </summary>
public enum ObjectStat
{
	Strength,
	Defence,
	Dexterity,
	Health,
	Move,

	Count
}

/// <summary>
/// Count is 6, covering DefenseRate through MoveSpeed.
/// </summary>
public enum ObjectCalculatedStat
{
	DefenseRate,
	CriticalRate,
	CriticalMultiplier,
	AttackSpeedRate,
	Health,
	MoveSpeed,

	Count
}

/// <summary>
/// None takes 0, so a default-initialized ImpactType is None; Count is 9.
/// </summary>
public enum ImpactType
{
	None,
	Blow,
	FastBlow,
	Weapon,
	Thrust,
	Metalic,
	Electric,
	Explosion,
	Poison,

	Count
}

public enum ObjectMoveType
{
	Chasing,
	Casting,
	Knockback,

	Count,
};

/// <summary>
/// InheritFromParent stands in the place a Count member would take, with value 4, so it cannot
/// serve to count directions.
/// </summary>
public enum ObjectDirection
{
	Left,
	Right,
	Front,
	Back,

	InheritFromParent
};

/// <summary>
/// Male is pinned to 1, so Female is 2 and Count is 3; default(ObjectGender) is 0, which names no
/// member.
/// </summary>
public enum ObjectGender
{
	Male = 1,
	Female,

	Count
}

#endregion

#region Archeage : Stage
public enum StageCategory
{
	Normal,
	Minigame,
	Infinite,
	Boss,
	Narrative,

	Count
};

/// <summary>
/// There is no Count member, so the number of touch event kinds can't be read from the enum itself.
/// </summary>
public enum TouchEventType
{
	TouchBegan_MouseDown,	// 터치가 시작되는 순간이나 마우스 클릭을 누르는 순간
	TouchEnd_MouseUp,		// 손을 떼거나 마우스 클릭을 떼는 순간
	Down_And_Up,	// 터치와 손뗌이 동시에 발생하는 순간

	// 아래는 마우스 입력 전용
	MouseEnter,
	MouseExit,
	MouseOver,
	/// <summary>
	/// Numbering runs straight on from the three touch members, so the mouse-only members take 3 to
	/// 6 and TouchMove_MouseDrag is 6.
	/// </summary>
	TouchMove_MouseDrag,
};

/// <summary>
/// 스테이지의 승리조건을 정의합니다.
/// AAA, AA, A, B, C등급 판정에 영향을 줌.
/// </summary>
public enum StageVictoryCondition
{
	FinalWaveCleared,		///< 최종 구간의 클리어(기본적인 클리어 조건)
	Eliminated,				///< 대상 탈락
	ObjectCountLessThan,	///< 특정 개체의 숫자가 정해진 숫자 이하가 됨.
	ValueReached,			///< 특정 개체의 특정값이 max값에 도달함.

	Count,
}

/// <summary>
/// There is no Count member; DestroyUFO, the last member, is 4.
/// </summary>
public enum StageCountType
{
	WaveTimer_Flee,
	StageTimer,
	KillMoq,
	OverCrowded,
	DestroyUFO,
};

#endregion

#region Archeage : ObjectState_PlayerControlled_SpinWheel
public enum SpinWheelState
{
	Neutral,		///< 지금 존재하지 않는 상태(하지만 어떤 상태인지 알기 위해 프레임 단위로 참조되는 상태).
	TouchStick,		///< 스틱(막대기)를 조작중인 상태.

	FreeSpin,		///< 조작을 끝냈으나 계속 도는 상태.
	Closing,		///< 값을 찾아줌.
	Result,			///< 값이 찾아졌음.

	Count,			///< 열거체 개수 세는 용도.
}
#endregion

#region Archeage : etc

/// <summary>
/// No Count member; Poor takes 0 and is the default value.
/// </summary>
public enum WantedType
{
	Poor,
	Good,
	Unbeilevable
}

public enum LocationType
{
	KR,
	JP,
	US
}

/// <summary>
/// Max plays the role of Count here, equal to 2, the number of tabs.
/// </summary>
public enum Shop_Tab_Type
{
	RESOURCES,
	EPISODES,
	Max
}

/// <summary>
/// No Count member; InAppPurchase takes 0 and is the default popup type.
/// </summary>
public enum PopupType
{
	InAppPurchase,
	CrystalExchangeShop,
}

/// <summary>
/// Exit is the single member an implementing popup has to provide.
/// </summary>
public interface IPopup
{
	void Exit();
}

public enum MeshEffectType
{
	None,
	Move
}

#endregion

namespace NativeDialogModes {

	/// <summary>
	/// eModes is the only type declared inside a namespace, so other code names it
	/// NativeDialogModes.eModes unless it imports that namespace.
	/// </summary>
	public enum eModes {
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG,
	};

}
public interface ILogicalObject
{
	/// <summary>
	/// LogicUpdate takes no arguments and returns nothing, so implementers keep whatever they need
	/// between calls in their own state.
	/// </summary>
	void LogicUpdate();
}

public interface IKeyValueSerializer
{
	/// <summary>
	/// IKeyValueStorage의 정보를 IKeyValueStorageManager에 맞추어서 filestreaming or memorystreaming함.
	/// </summary>
	void Serialize();
	
	/// <summary>
	/// IKeyValueStorage의 정보를 IKeyValueStorageManager에 맞게 다시 채움
	/// </summary>
	void Deserialize();
}

/// <summary>
/// MessageHandler의 인터페이스
/// IMessageHandler는 각각의 Manager에서 구현하도록합니다.
/// 각각의 메시지의 Receiver에 해당하는 Manager와 상호작용을 허용합니다.
/// </summary>
public interface IMessageHandler
{
	/// <summary>
	/// Register and Unregister take another IMessageHandler, so handlers can be linked to one
	/// another.
	/// </summary>
	void Register(IMessageHandler handler);
	void Unregister(IMessageHandler handler);
	/// <summary>
	/// Processors are registered against a System.Type paired with a MessageProcessDelegate that
	/// receives the Message.
	/// </summary>
	void RegisterProcessor(System.Type messageType, MessageProcessDelegate processDelegate);
	void Send(Message message);
	void Receive(Message message);
	void ProcessMessage();
	void Clear();

	/// <summary>
	/// The ID is returned as a uint, so it is never negative.
	/// </summary>
	uint GetMessageHandlerID();
}

public interface TwitterManagerInterface
{
	/// <summary>
	/// Init receives the application consumer key and secret as plain strings.
	/// </summary>
	void Init(string consumer_key, string consumer_secret);
	void AuthificateUser();
	void LoadUserData();
	void Post(string status);
	/// <summary>
	/// This overload takes a UnityEngine.Texture2D in addition to the status text.
	/// </summary>
	void Post(string status, UnityEngine.Texture2D texture);
	void LogOut();

	/// <summary>
	/// IsAuthed and userInfo are read-only here; the interface gives no setters, so their values
	/// come only from the implementing class.
	/// </summary>
	bool IsAuthed {get;}

	TwitterUserInfo userInfo { get; }

	/// <summary>
	/// Only string-keyed listener overloads are declared here, unlike IDispatcher, which also
	/// offers int keys.
	/// </summary>
	void addEventListener(string eventName, EventHandlerFunction handler);
	void addEventListener(string eventName, DataEventHandlerFunction handler);
}
