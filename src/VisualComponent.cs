/*
 * Renders one game object on screen and keeps it in step with its LogicComponent. Awake builds a
 * "Model" child that holds the pooled mesh and, where the object type needs them, four effect
 * anchors; it also adds a shadow and, for units, an HP bar, then registers one handler per message
 * type. Handlers mostly write shared fields (target position and speed, airborne timer, altitude
 * seek, tint, effect slots), and they also start animations and sounds. Each frame Update runs
 * message processing first, then altitude, then position and depth, then the cinematic hook,
 * effect anchors and HP bar, so state set by a handler shows in the same frame. The hit sound
 * arrays are static: the first instance to wake loads them and every later instance reuses them.
 */
using System.Collections;
using UnityEngine;

public class VisualComponent : MessageHandler {
	/// <summary>
	/// Added in Awake and reused for every hit sound, so a new hit replaces whatever clip was still
	/// playing.
	/// </summary>
	private AudioSource m_AudioSource;
	/// <summary>
	/// A null array means the clips are not loaded yet. The sizes set in Awake (hit 5, metalic 2,
	/// thrust 1, electric 3) must cover the random index ranges used in Process_MessageHit.
	/// </summary>
	private static AudioClip[] m_ThrustSounds = null;
	private static AudioClip[] m_HitSounds = null;
	private static AudioClip[] m_MetalicSounds = null;
	private static AudioClip[] m_ElectricSounds = null;
	/// <summary>
	/// Carries the direction flip and the altitude lift, so the root transform keeps only the
	/// screen position and depth.
	/// </summary>
	protected GameObject m_Model;
	private GameObject m_Head;
	private float m_HeadMargin;
	private GameObject m_Chest;
	private GameObject m_Shadow;
	protected Material m_Material;
	protected GameObject m_Mesh;
	private BoxCollider m_Collider;
	/// <summary>
	/// The collider centre as authored, captured once. UpdatePosition overwrites m_Collider.center
	/// every frame with a mirrored x, so any mirroring must start from this copy.
	/// </summary>
	private Vector3 m_ColliderPosition;
	private Animation m_Animation;
	private LogicComponent m_LogicComponent;
	private GameObject m_HPBarObject;
	private HpBar m_HpBar;
	private float m_HpBarTime;
	/// <summary>
	/// Indexed by ObjectEffectPart, and null for object types that get no effect slot.
	/// </summary>
	private GameObject[] m_EffectContainers;
	/// <summary>
	/// Laid out as floor slots, then back slots, then front slots. For example, with 2 floor and 3
	/// object slots, indices 0-1 are floor, 2-4 back and 5-7 front.
	/// </summary>
	private Effect[] m_Effects;
	/// <summary>
	/// 0.5 is the neutral grey that Awake, tagging in and stealth removal write. Stealth raises it
	/// to 1 with alpha 0.05, and the blink coroutine multiplies the alpha.
	/// </summary>
	private float m_TintColor = 0.5f;
	private float m_TintAlpha = 1;

	private Vector3 m_CurrentPosition;
	private Vector3 m_TargetPosition;
	/// <summary>
	/// Screen distance per tick. Zero means the object is not moving, which is how UpdatePosition
	/// decides whether to step.
	/// </summary>
	private Vector3 m_MoveSpeed;

	/// <summary>
	/// Non-null while a jump arc plays. While it is set, UpdateAirborne ignores the altitude seek
	/// fields.
	/// </summary>
	private GameTimer m_AirborneTimer;
	private float m_AirborneAmount;

	private float m_Altitude;

	/// <summary>
	/// The last HP value the bar displayed. Once it reaches 0 the bar stays hidden.
	/// </summary>
	private float m_PostHP;

	/// <summary>
	/// Altitude change per second toward m_TargetAltitude. Zero means no seek is in progress.
	/// </summary>
	private float m_DeltaAltitude;
	private float m_TargetAltitude;
	private Data_Object m_Data;

	/// <summary>
	/// Local y of the HP bar, computed once in Awake and reused by every UpdatePosition.
	/// </summary>
	private float hpPos_y;

	public GameObject Mesh { get { return m_Mesh; } }
	public GameObject HPBar { get { return m_HPBarObject; } }

	/// <summary>
	/// Needs a LogicComponent with Data on the same GameObject, and a MeshInfoHolder on the pooled
	/// prefab, because both are used without a null check.
	/// </summary>
	private void Awake() {
		m_AudioSource = gameObject.AddComponent<AudioSource>();
		m_AudioSource.playOnAwake = false;

		if (m_HitSounds == null) {
			m_HitSounds = new AudioClip[5];

			m_HitSounds[0] = ResourceManager.LoadAudioClip(AudioClipType.SFX_EventBind, "HIT_PUNCH1");
			m_HitSounds[1] = ResourceManager.LoadAudioClip(AudioClipType.SFX_EventBind, "HIT_PUNCH2");
			m_HitSounds[2] = ResourceManager.LoadAudioClip(AudioClipType.SFX_EventBind, "HIT_PUNCH3");
			m_HitSounds[3] = ResourceManager.LoadAudioClip(AudioClipType.SFX_EventBind, "HIT_PUNCH4");
			m_HitSounds[4] = ResourceManager.LoadAudioClip(AudioClipType.SFX_EventBind, "HIT_PUNCH5");
		}

		if (m_MetalicSounds == null) {
			m_MetalicSounds = new AudioClip[2];

			m_MetalicSounds[0] = ResourceManager.LoadAudioClip(AudioClipType.SFX_EventBind, "HIT_METALIC1");
			m_MetalicSounds[1] = ResourceManager.LoadAudioClip(AudioClipType.SFX_EventBind, "HIT_METALIC3");
		}

		if (m_ThrustSounds == null) {
			m_ThrustSounds = new AudioClip[1];
			m_ThrustSounds[0] = ResourceManager.LoadAudioClip(AudioClipType.SFX_EventBind, "HIT_THRUST");
		}

		if (m_ElectricSounds == null) {
			m_ElectricSounds = new AudioClip[3];
			m_ElectricSounds[0] = ResourceManager.LoadAudioClip(AudioClipType.SFX_EventBind, "HIT_ELECTRIC1");
			m_ElectricSounds[1] = ResourceManager.LoadAudioClip(AudioClipType.SFX_EventBind, "HIT_ELECTRIC2");
			m_ElectricSounds[2] = ResourceManager.LoadAudioClip(AudioClipType.SFX_EventBind, "HIT_ELECTRIC3");
		}

		m_LogicComponent = gameObject.GetComponent<LogicComponent>();
		m_Data = m_LogicComponent.Data;

		m_Model = new GameObject("Model");
		m_Model.transform.parent = gameObject.transform;
		m_Model.transform.localPosition = new Vector3(0, 0, 0);

		// Four anchors are created at the model origin. UpdatePosition later sets the floor
		// anchor's z, and UpdateEffect sets the head and chest anchors' y.
		if (GameConstants.IsObjectTypeNeedEffectSlot(m_LogicComponent.Type)) {
			m_EffectContainers = new GameObject[4];
			m_EffectContainers[(int)ObjectEffectPart.Floor] = new GameObject("EffectFloor");
			m_EffectContainers[(int)ObjectEffectPart.Floor].transform.parent = m_Model.transform;
			m_EffectContainers[(int)ObjectEffectPart.Floor].transform.localPosition = new Vector3(0, 0, 0);

			m_EffectContainers[(int)ObjectEffectPart.Origin] = new GameObject("EffectOrigin");
			m_EffectContainers[(int)ObjectEffectPart.Origin].transform.parent = m_Model.transform;
			m_EffectContainers[(int)ObjectEffectPart.Origin].transform.localPosition = new Vector3(0, 0, 0);

			m_EffectContainers[(int)ObjectEffectPart.Head] = new GameObject("EffectHead");
			m_EffectContainers[(int)ObjectEffectPart.Head].transform.parent = m_Model.transform;
			m_EffectContainers[(int)ObjectEffectPart.Head].transform.localPosition = new Vector3(0, 0, 0);

			m_EffectContainers[(int)ObjectEffectPart.Chest] = new GameObject("EffectChest");
			m_EffectContainers[(int)ObjectEffectPart.Chest].transform.parent = m_Model.transform;
			m_EffectContainers[(int)ObjectEffectPart.Chest].transform.localPosition = new Vector3(0, 0, 0);
		}

		// Parenting the mesh under the model means the direction scale set on the model mirrors
		// it.
		m_Mesh = ObjectPool.GetByPrefabName(m_Data.Prefab, true);
		m_Mesh.transform.parent = m_Model.transform;
		m_Mesh.transform.localPosition = new Vector3(0, 0, 0);

		MeshInfoHolder meshInfoHolder = m_Mesh.GetComponent<MeshInfoHolder>();

		if (meshInfoHolder.m_Material != null) {
			m_Material = meshInfoHolder.m_Material;
			// Sets the same neutral tint that tagging in and stealth removal restore.
			m_Material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
		}

		m_LogicComponent.AnimationEventManager = meshInfoHolder.m_AnimationEventManager;

		m_Head = meshInfoHolder.m_Head;
		m_Chest = meshInfoHolder.m_Chest;

		m_Collider = gameObject.GetComponent<BoxCollider>();
		if (m_Collider != null) {
			// The centre is read before UpdatePosition first writes a mirrored value into it.
			m_ColliderPosition = m_Collider.center;
		}

		if (m_LogicComponent.Data.ShadowModel != ShadowType.None) {
			m_Shadow = ObjectPool.GetByPrefabName("FX_Shadow", false);
			m_Shadow.transform.parent = gameObject.transform;
			m_Shadow.transform.localPosition = new Vector3(0, 0, VisualConstants.ShadowAreaNearZ);

			Shadow s = m_Shadow.GetComponent<Shadow>();
			s.SetScale(m_LogicComponent.Data.ShadowModel);
		}



		// Each message type maps to exactly one handler. A type not registered here gets no visual
		// reaction from this component.
		RegisterProcessor(typeof(MessageMove), new MessageProcessDelegate(Process_MessageMove));
		RegisterProcessor(typeof(MessageTaggingIn), new MessageProcessDelegate(Process_MessageTaggingIn));
		RegisterProcessor(typeof(MessageTaggingOut), new MessageProcessDelegate(Process_MessageTaggingOut));
		RegisterProcessor(typeof(MessageOrderComplete), new MessageProcessDelegate(Process_MessageOrderComplete));
		RegisterProcessor(typeof(MessageCastSkill), new MessageProcessDelegate(Process_MessageCastSkill));
		RegisterProcessor(typeof(MessageChaseFinished), new MessageProcessDelegate(Process_MessageChaseFinished));
		RegisterProcessor(typeof(MessageHit), new MessageProcessDelegate(Process_MessageHit));
		RegisterProcessor(typeof(MessageDead), new MessageProcessDelegate(Process_MessageDead));
		RegisterProcessor(typeof(MessageAirborne), new MessageProcessDelegate(Process_MessageAirborne));
		RegisterProcessor(typeof(MessageAddBuff), new MessageProcessDelegate(Process_MessageAddBuff));
		RegisterProcessor(typeof(MessageRemoveBuff), new MessageProcessDelegate(Process_MessageRemoveBuff));
		RegisterProcessor(typeof(MessageCinematic), new MessageProcessDelegate(Process_MessageCinematic));
		RegisterProcessor(typeof(MessageSeekAltitude), new MessageProcessDelegate(ProcessMessage_MessageSeekAltitude));
		RegisterProcessor(typeof(MessageRevive), new MessageProcessDelegate(Process_MessageRevive));

		m_Animation = meshInfoHolder.m_Animation;
		// Assigns animation layers and starts Birth and Idle. The layers are set here, after
		// m_Animation is known and before any message can start a skill.
		ClearAnimation();

		// Seeds the position from the transform so the first UpdatePosition does not move the
		// object to the origin.
		m_CurrentPosition = gameObject.transform.position;

		UpdatePosition();

		if (m_LogicComponent.Type == ObjectType.Unit) {
			m_HPBarObject = ObjectPool.GetByPrefabName("Profile_HpBar", false);
			m_HpBar = m_HPBarObject.GetComponent<HpBar>();
			m_HpBar.UpdateHP(1f);
			m_HpBar.transform.parent = gameObject.transform;

            Data_Unit cu = (Data_Unit)m_LogicComponent.Data;
			// The bar goes 20 px below the bottom edge of the input box. For example,
			// InputCenter.y 1, InputSize.y 2 and WU2Pixel 100 give 100 - 100 - 20 = -20.
			hpPos_y = cu.InputCenter.y * GameConstants.WU2Pixel - (cu.InputSize.y * GameConstants.WU2Pixel * 0.5f) - 20;

			m_HpBar.transform.localPosition = new Vector3(0, hpPos_y, VisualConstants.HPBarAreaNearZ);
			// Starting from the current HP keeps the bar hidden until HP actually changes.
			m_PostHP = m_LogicComponent.HP;
			m_HpBar.Active(false);
			
		}

		// One slot per floor position plus two sets of object positions (back and front). Every
		// slot starts empty.
		if (GameConstants.IsObjectTypeNeedEffectSlot(m_LogicComponent.Type)) {
			int effectSlotIndex = VisualConstants.ObjectBuffFloorSlotCount + VisualConstants.ObjectBuffObjectSlotCount * 2;
			m_Effects = new Effect[effectSlotIndex];

			for (int i = 0; i < effectSlotIndex; i++) {
				m_Effects[i] = null;
			}
		}
	}

	/// <summary>
	/// Handles messages queued before the first frame and places the object before it is first
	/// drawn.
	/// </summary>
	protected virtual void Start() {
		ProcessMessage();
		UpdatePosition();
	}

	private void Update() {
		ProcessMessage();

		// Altitude is updated before UpdatePosition because UpdatePosition copies m_Altitude into
		// the model's local y.
		UpdateAirborne(Time.deltaTime);
		UpdatePosition();

		UpdateCinematic();

		UpdateEffect();

		if (m_HpBar != null) {
			UpdateHPBar();
		}
	}

	public void OnDrawGizmos() {
		if (m_Collider != null) {
			Gizmos.DrawWireCube(m_CurrentPosition + m_ColliderPosition, m_Collider.size);
		}
	}

	/// <summary>
	/// For example, when HP falls from 100 to 80 of 100, the bar shows 0.8 and the countdown
	/// restarts at HpBarShowTime. It then counts down by deltaTime, and once the countdown is
	/// negative the bar is hidden on every frame.
	/// </summary>
	private void UpdateHPBar() {
		if (m_PostHP == 0) {
			// 죽었음을 표시
			m_HpBar.Active(false);
		} else {
			if (m_LogicComponent.HP != m_PostHP) {
				// HP에 변화가 있음. HP바를 갱신함.
				m_HpBarTime = GameConstants.HpBarShowTime;
	
				m_HpBar.Active(true);
				m_HpBar.UpdateHP(m_LogicComponent.HP / m_LogicComponent.MaxHP);
				m_PostHP = m_LogicComponent.HP;
			}
		}

		if (m_HpBarTime < 0) {
			// 지정된 시간동안 변화가 없어서 HP바를 제거함.
			m_HpBar.Active(false);
			return;
		}
		m_HpBarTime -= Time.deltaTime;
	}

	/// <summary>
	/// The timer path takes priority over the seek path. Each path writes m_Altitude, which
	/// UpdatePosition applies.
	/// </summary>
	private void UpdateAirborne(float deltaTime) {
		if (m_AirborneTimer != null) {
			// When the timer reports true, altitude snaps back to the ground and the arc ends.
			if (m_AirborneTimer.Update(deltaTime)) {
				m_Altitude = 0;
				m_AirborneTimer = null;
				return;
			}

			// Progress is folded into a 0→1→0 triangle and then sine-eased. Progress 0.25 and 0.75
			// both give ratio 0.5, and 0.5 gives the full m_AirborneAmount.
			float ratio = m_AirborneTimer.Progress;
			if (ratio < 0.5f) { // forward
				ratio /= 0.5f;
			} else { // backward
				ratio = (1 - ratio) / 0.5f;
			}
			m_Altitude = m_AirborneAmount * Easing.EaseOut(ratio, EasingType.Sine);
		} else if (m_DeltaAltitude != 0f) {
			m_Altitude += m_DeltaAltitude * deltaTime;
			// && binds tighter than ||, so this tests "falling and below target" or "rising and
			// above target". For example, altitude 0, delta 50/s, target 20 and dt 0.5 give 25,
			// which is clamped to 20 and ends the seek.
			if (m_DeltaAltitude < 0f && m_Altitude < m_TargetAltitude || m_DeltaAltitude > 0f && m_Altitude > m_TargetAltitude) {
				m_Altitude =  m_TargetAltitude;
				m_DeltaAltitude = 0f;
			}
		}
	}

	private void UpdatePosition() {
		if (m_MoveSpeed != Vector3.zero) {
			// Moves one tick's worth of speed. Once within the squared margin it snaps to the
			// target and stops without switching to Idle.
			MovePosition(m_MoveSpeed * GameConstants.TickProgress);

			if ((m_CurrentPosition - m_TargetPosition).sqrMagnitude < VisualConstants.ScreenSqrMarginOfError) {
				SetPosition(m_TargetPosition);
				Stop(false);
			}
		}

		// The direction scale is indexed by the logic direction. It flips the model and mirrors
		// the collider centre's x to match.
		Vector3 directionScale = VisualConstants.DirectionScales[(int)m_LogicComponent.Direction];

		m_Model.transform.localScale = directionScale;
		if (m_Collider != null) {
			m_Collider.center = new Vector3(m_ColliderPosition.x * directionScale.x, m_ColliderPosition.y, m_ColliderPosition.z);
		}

		Vector3 localPosition = m_CurrentPosition;

		// Each ZOrder step gets its own depth band, and the object sits in the band's middle. For
		// example, NearZ 100, ObjectDepth 10 and ZOrder 3 give 100 + 5 + 30 = 135. Floor-laid
		// objects use the floor area base instead of the ground base.
		if (!m_LogicComponent.Data.IsLaidOnFloor)
			localPosition.z = VisualConstants.GroundAreaNearZ + VisualConstants.ObjectDepth * 0.5f + m_LogicComponent.ZOrder * VisualConstants.ObjectDepth;
		else
			localPosition.z = VisualConstants.FloorAreaNearZ + VisualConstants.ObjectDepth * 0.5f + m_LogicComponent.ZOrder * VisualConstants.ObjectDepth;

		gameObject.transform.localPosition = localPosition;

		// A NaN altitude leaves the model's last local position in place and logs the object key
		// with the current seek rate.
		if (float.IsNaN(m_Altitude)) {
			Debug.Log(KeyChain.IntKeyToStringKey(m_LogicComponent.Data.ID) + "/" + m_DeltaAltitude);
		} else {
			m_Model.transform.localPosition = new Vector3(0, m_Altitude, 0);
		}

		// The HP bar, shadow and floor anchor take their z from the object's z, so they stay
		// layered with it as ZOrder changes.
		if (m_HpBar != null) {
			m_HpBar.transform.localPosition = new Vector3(0, hpPos_y, VisualConstants.CalcObjectHPBarZ(localPosition.z));
		}

		if (m_Shadow != null) {
			m_Shadow.transform.localPosition = new Vector3(0, 0, VisualConstants.CalcObjectShadowZ(localPosition.z));
		}

		if (m_EffectContainers != null && m_EffectContainers[(int)ObjectEffectPart.Floor] != null) {
			m_EffectContainers[(int)ObjectEffectPart.Floor].transform.localPosition = new Vector3(0, 0, VisualConstants.CalcObjectFloorZ(localPosition.z));
		}
	}

	/// <summary>
	/// The head and chest anchors follow their bones vertically only, measured as world y offsets
	/// from the model. This relies on the anchors existing whenever the mesh supplies those bones.
	/// </summary>
	private void UpdateEffect() {
		if (m_Head != null) {
			Vector3 diff = (m_Head.transform.position - m_Model.transform.position);
			m_EffectContainers[(int)ObjectEffectPart.Head].transform.localPosition = new Vector3(0, diff.y + m_HeadMargin, 0);
		}

		if (m_Chest != null) {
			Vector3 diff = (m_Chest.transform.position - m_Model.transform.position);
			m_EffectContainers[(int)ObjectEffectPart.Chest].transform.localPosition = new Vector3(0, diff.y, 0);
		}
	}

	/// <summary>
	/// Per-frame hook for subclasses. It does nothing here.
	/// </summary>
	protected virtual void UpdateCinematic() {
	}

	private void ClearAnimation() {
		if (m_Animation == null)
			return;

		// With these layers a Skill clip outranks Unique01, and Unique01 outranks Unique02. Clips
		// whose names match none of the three keep their layer.
		foreach (AnimationState animationState in m_Animation) {
			if (animationState.name == VisualConstants.AnimationIDString[(int)AnimationID.Skill]) animationState.layer = (int)AnimationLayer.Priority_03;
			else if (animationState.name == VisualConstants.AnimationIDString[(int)AnimationID.Unique01]) animationState.layer = (int)AnimationLayer.Priority_02;
			else if (animationState.name == VisualConstants.AnimationIDString[(int)AnimationID.Unique02]) animationState.layer = (int)AnimationLayer.Priority_01;
		}

		SetAnimation(AnimationID.Birth, true);
		SetAnimation(AnimationID.Idle, true);
	}

	private void RewindAnimation() {
		if (m_Animation != null) {
			m_Animation.Rewind();
		}
	}

	private void RewindAnimation(string name) {
		if (m_Animation != null) {
			m_Animation.Rewind(name);
		}
	}

	/// <summary>
	/// Maps the ID to its clip name through AnimationIDString. A missing clip or Animation makes
	/// the call a silent no-op.
	/// </summary>
	protected void SetAnimation(AnimationID animationID, bool force) {
		SetAnimation(VisualConstants.AnimationIDString[(int)animationID], force);
	}

	private void SetAnimation(string animationName, bool force) {
		if (m_Animation == null || !m_Animation[animationName])
			return;

		// Without force the clip blends in. With force it starts immediately.
		if (!force) {
			m_Animation.CrossFade(animationName);
		} else {
			m_Animation.Play(animationName);
		}
	}

	private void StopAnimation() {
		if (m_Animation == null) return;
		m_Animation.Stop();
	}

	/// <summary>
	/// Looks the state up by the enum member's name, not through AnimationIDString.
	/// </summary>
	private void StopAnimation(AnimationID animationID) {
		StopAnimation(animationID.ToString());
	}

	private void StopAnimation(string animationName) {
		if (m_Animation == null || !m_Animation[animationName])
			return;

		m_Animation.Stop(animationName);
	}

	/// <summary>
	/// Frees slots whose effect reports NeedToRemove, or every occupied slot when forceRemove is
	/// true.
	/// </summary>
	private void ClearEffect(bool forceRemove) {
		if (m_Effects == null)
			return;

		for (int i = 0; i < m_Effects.Length; i++) {
			if (m_Effects[i] != null) {
				Effect effect = m_Effects[i];
				if (effect != null) {
					if (effect.NeedToRemove || forceRemove) {
						RemoveEffect(i);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the slot used, or -1 in four cases: no slot array, the same effect is already
	/// present (it is rewound instead), no free slot, or a side other than Back or Front (slotCount
	/// stays 0). Buff code stores the result, so a -1 means removing that buff leaves every slot
	/// alone.
	/// </summary>
	private int AddEffect(ObjectEffectPart part, ObjectEffectSide side, string effectName, bool holdDirection = false) {
		if (m_Effects == null)
			return -1;

		// remove finished effect
		ClearEffect(false);

		int slotCount = 0;
		int slotStart = 0;
		switch (side) {
			case ObjectEffectSide.Back:
				slotCount = VisualConstants.ObjectBuffObjectSlotCount;
				slotStart = VisualConstants.ObjectBuffFloorSlotCount;
				break;
			case ObjectEffectSide.Front:
				slotCount = VisualConstants.ObjectBuffObjectSlotCount;
				slotStart = VisualConstants.ObjectBuffFloorSlotCount + VisualConstants.ObjectBuffObjectSlotCount;
				break;
		}

		int emptyIndex = -1;
		// Scans the whole range even after finding a free slot, so a duplicate further along still
		// takes precedence and is rewound.
		for (int objIndex = 0; objIndex < slotCount; objIndex++) {
			int effectIndex = slotStart + objIndex;
			// 빈 슬롯을 찾음.
			if (emptyIndex == -1 && m_Effects[effectIndex] == null) {
				emptyIndex = effectIndex;
			}

			// 같은 이펙트를 가지고 있다면 갱신만 함.
			if (m_Effects[effectIndex] != null && m_Effects[effectIndex].EffectName == effectName) {
				m_Effects[effectIndex].Rewind();
				return -1;
			}
		}

		// 빈 슬롯이 있을 경우
		if (emptyIndex != -1) {
			GameObject effectHolder = new GameObject(effectName);
			m_Effects[emptyIndex] = effectHolder.AddComponent<Effect>();
			m_Effects[emptyIndex].Init(emptyIndex, effectName);

			// With an owner set, the effect can follow the logic object's direction.
			if (holdDirection)
				m_Effects[emptyIndex].OwnerLC = m_LogicComponent;

			effectHolder.transform.parent = m_EffectContainers[(int)part].transform;
			effectHolder.transform.localScale = new Vector3(1, 1, 1);

			// Back effects get positive z, behind the model. Front effects get negative z, in
			// front of it, and each slot index pushes the effect one buff depth further. For
			// example, Back in slot 3 with ObjectModelDepth 10 and ObjectBuffDepth 1 gives 5 + 3 =
			// 8.
			float effectZ = 0;
			switch(side) {
				case ObjectEffectSide.Back:
					effectZ = VisualConstants.ObjectModelDepth * 0.5f + (emptyIndex) * VisualConstants.ObjectBuffDepth;
					break;
				case ObjectEffectSide.Front:
					effectZ = -(VisualConstants.ObjectModelDepth * 0.5f + (emptyIndex - VisualConstants.ObjectBuffObjectSlotCount) * VisualConstants.ObjectBuffDepth);
					break;
			}

			effectHolder.transform.localPosition = new Vector3(0, 0, effectZ);

			return emptyIndex;
		}

		return -1;
	}

	/// <summary>
	/// Chooses the effect name and randomisation from the impact type. None, Explosion and Poison
	/// show nothing, and unlisted types fall back to EFFECT_HIT. Hit effects always use the front
	/// slots on the chest anchor.
	/// </summary>
	private int AddHitEffect(ImpactType impactType) {
		if (m_Effects == null)
			return -1;

		string effectName = "EFFECT_HIT";
		bool randomPosition = true;
		bool randomRotation = true;
		int randomRotationMin = 0;
		int randomRotationMax = 360;

		switch (impactType) {
		case ImpactType.Blow:
			effectName = "EFFECT_HIT";
			break;
		case ImpactType.FastBlow:
			effectName = "EFFECT_BLOW";
			break;
		case ImpactType.Metalic:
			effectName = "EFFECT_HIT";
			break;
		case ImpactType.Weapon:
			effectName = "EFFECT_WEAPON";
			randomRotationMin = 90;
			randomRotationMax = 270;
			randomPosition = false;
			break;
		case ImpactType.Thrust:
			effectName = "EFFECT_THRUST";
			randomRotationMin = -25;
			randomRotationMax = 25;
			break;
		case ImpactType.Electric:
			effectName = "EFFECT_SHOCK";
			break;
		case ImpactType.None:
			return -1;
		case ImpactType.Explosion:
			return -1;
		case ImpactType.Poison:
			return -1;
		default:
			break;
		}

		// remove finished effect
		ClearEffect(false);

		int slotCount = 0;
		int slotStart = 0;

		slotCount = VisualConstants.ObjectBuffObjectSlotCount;
		slotStart = VisualConstants.ObjectBuffFloorSlotCount + VisualConstants.ObjectBuffObjectSlotCount;

		// 배치할 슬롯을 찾음.
		int placeableSlot = -1;

		for (int index = 0; index < slotCount; index++) {
			int effectIndex = slotStart + index;
			
			// 빈 슬롯을 찾음.
			if (placeableSlot == -1 && m_Effects[effectIndex] == null) {
				placeableSlot = effectIndex;
			}

			// 같은 종류의 히트 이펙트를 가진 슬롯을 발견, 새로운 히트 이펙트 명령이 들어와서 해당 가지고 있는 슬롯의 히트 이펙트를 대체시킴.
			if (m_Effects[effectIndex] != null && m_Effects[effectIndex].EffectName == effectName) {
				// A repeated hit of the same kind reuses its slot: it is jittered, rotated further
				// and rewound, and -1 is returned.
				Vector3 randomOffset = new Vector3(0, 0, m_Effects[effectIndex].transform.localPosition.z);
				if (randomPosition) {
					randomOffset = new Vector3(Random.Range(-30.0f, 30.0f), Random.Range(-30.0f, 30.0f), m_Effects[effectIndex].transform.localPosition.z);
				}

				m_Effects[effectIndex].transform.localPosition = randomOffset;
				if (randomRotation) {
					// The int overload of Random.Range is used, so the maximum is excluded, and
					// degrees are converted to radians for RotateAroundLocal. Because the rotation
					// is relative, repeated hits add up their random angles.
					m_Effects[effectIndex].transform.RotateAroundLocal(new Vector3(0, 0, 1), Random.Range(randomRotationMin, randomRotationMax) * Mathf.Deg2Rad);
				}

				m_Effects[effectIndex].Rewind();
				return -1;
			}
		}
			
		// 새로운 슬롯을 찾음
		if (placeableSlot != -1) {
			GameObject effectHolder = new GameObject(effectName);
			m_Effects[placeableSlot] = effectHolder.AddComponent<Effect>();
			m_Effects[placeableSlot].Init(placeableSlot, effectName);	// 이펙트

			effectHolder.transform.parent = m_EffectContainers[(int)ObjectEffectPart.Chest].transform;
			effectHolder.transform.localScale = new Vector3(1, 1, 1);

			float effectZ = 0;

			effectZ = -(VisualConstants.ObjectModelDepth * 0.5f + (placeableSlot - VisualConstants.ObjectBuffObjectSlotCount) * VisualConstants.ObjectBuffDepth);



			Vector3 localPosition = new Vector3(0, 0, effectZ);
			if (randomPosition) {
				// Jitter of up to 30 units on x and y. Weapon hits skip it and keep the slot's
				// exact spot.
				localPosition = new Vector3(Random.Range(-30.0f, 30.0f), Random.Range(-30.0f, 30.0f), effectZ);
			}

			effectHolder.transform.localPosition = localPosition;
			if (randomRotation) {
				effectHolder.transform.RotateAroundLocal(new Vector3(0, 0, 1), Random.Range(randomRotationMin, randomRotationMax) * Mathf.Deg2Rad);
			}

			return placeableSlot;
		}

		return -1;
	}

	/// <summary>
	/// The index must come from AddEffect, because it is used without a bounds check.
	/// </summary>
	private void RemoveEffect(int slotIndex) {
		if (m_Effects == null)
			return;

		if (m_Effects[slotIndex] != null) {
			m_Effects[slotIndex].Remove();
			m_Effects[slotIndex] = null;
		}
	}

	/// <summary>
	/// A target already within the squared margin is ignored, so no zero-length move starts. Only
	/// chasing moves switch to the Move animation.
	/// </summary>
	private void BeginMove(Vector3 targetPosition, Vector3 speed, ObjectMoveType moveType) {
		if ((m_CurrentPosition - targetPosition).sqrMagnitude < VisualConstants.ScreenSqrMarginOfError) {
			return;
		}

		m_TargetPosition = targetPosition;
		m_MoveSpeed = speed;

		if (moveType == ObjectMoveType.Chasing) {
			SetAnimation(AnimationID.Move, false);
		}
	}

	private void Stop(bool setIdle) {
		m_MoveSpeed = Vector3.zero;

		// Idle is set only on request and only while the object is alive, so a dead object keeps
		// its Death pose.
		if (setIdle && m_LogicComponent.IsAlive) {
			SetAnimation(AnimationID.Idle, false);
		}
	}

	private void MovePosition(Vector3 speed) {
		SetPosition(m_CurrentPosition + speed);
	}

	private void SetPosition(Vector3 position) {
		m_CurrentPosition = position;
	}

	/// <summary>
	/// Snaps to the logic position first so each move starts from where the logic object is, not
	/// from where the previous interpolation stopped.
	/// </summary>
	private void Process_MessageMove(Message message) {
		MessageMove messageMove = (MessageMove)message;

		if (m_LogicComponent != null) {
			SetPosition(m_LogicComponent.Position.ToScreenPosition());
		}

		BeginMove(messageMove.m_TargetPosition.ToScreenPosition(), messageMove.m_Speed.ToScreenSize(), messageMove.m_MoveType);
	}

	private void Process_MessageTaggingIn(Message message) {
		MessageTaggingIn messageTaggingIn = (MessageTaggingIn)message;

		SetPosition(messageTaggingIn.Position.ToScreenPosition());

		// Tagging in clears every effect slot and resets the tint, so no effect or stealth look
		// carries over from before the tag-out.
		ClearEffect(true);
		gameObject.SetActiveRecursively(true);

		if (m_Material != null) {
			m_Material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
		}
	}

	/// <summary>
	/// Parks the object off-screen at logical (-1000, -1000) and hides every child. The root is
	/// reactivated so this component keeps updating and receiving messages.
	/// </summary>
	private void Process_MessageTaggingOut(Message message) {
		SetPosition(new LogicalVector2(-1000, -1000).ToScreenPosition());

		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}

	private void Process_MessageOrderComplete(Message message) {
		MessageOrderComplete orderComplete = (MessageOrderComplete)message;

		switch (orderComplete.OrderType) {
			case OrderType.Move:
				Stop(true);
				break;
			case OrderType.Skill:
				Stop(true);
				break;
		}
	}

	private void Process_MessageCastSkill(Message message) {
		if (!m_LogicComponent.IsAlive)
			return;
		MessageCastSkill messageCastSkill = (MessageCastSkill)message;

		Stop(false);

		// "None" marks a skill without an animation. The rewind restarts the clip when the same
		// skill is cast while it is still playing.
		if (messageCastSkill.Skill.Data.AnimationName != "None") {
			SetAnimation(messageCastSkill.Skill.Data.AnimationName, false);
			RewindAnimation(messageCastSkill.Skill.Data.AnimationName);
		}
	}

	private void Process_MessageChaseFinished(Message message) {
		if (!m_LogicComponent.IsAlive)
			return;
		MessageChaseFinished messageChaseFinished = (MessageChaseFinished)message;
		// Only the end of a chase returns the object to Idle. Other chase types just stop moving.
		Stop(messageChaseFinished.ChaseType == ObjectMoveType.Chasing);
	}

	private void Process_MessageHit(Message message) {
		MessageHit messageHit = (MessageHit)message;

		ImpactType impactType = messageHit.ImpactType;

		// Impact types not listed play no sound. The random index limits must match the array
		// sizes loaded in Awake.
		if (Preference.IsSFXOn) {
			switch (messageHit.ImpactType) {
			case ImpactType.Blow:
			case ImpactType.FastBlow:
				m_AudioSource.clip = m_HitSounds[SimpleRNG.RandomRange(0, 5)];
				m_AudioSource.Play();
				break;
			case ImpactType.Weapon:
				m_AudioSource.clip = m_HitSounds[SimpleRNG.RandomRange(0, 5)];
				m_AudioSource.Play();
				break;

			case ImpactType.Thrust:
				m_AudioSource.clip = m_ThrustSounds[0];
				m_AudioSource.Play();
				break;

			case ImpactType.Electric:
				m_AudioSource.clip = m_ElectricSounds[SimpleRNG.RandomRange(0, 3)];
				m_AudioSource.Play();
				break;

			case ImpactType.Metalic:
				m_AudioSource.clip = m_MetalicSounds[SimpleRNG.RandomRange(0, 2)];
				m_AudioSource.Play();
				break;
			}
		}

		// Critical hits show a fixed direction-holding effect instead of a hit effect: EFFECT_OUCH
		// on player-owned objects and EFFECT_CRITICAL on others.
		if (messageHit.IsCritical) {
			if (m_LogicComponent.Owner == OwnerType.Player) {
				AddEffect(ObjectEffectPart.Chest, ObjectEffectSide.Front, "EFFECT_OUCH", true);
			} else {
				AddEffect(ObjectEffectPart.Chest, ObjectEffectSide.Front, "EFFECT_CRITICAL", true);
			}
		} else {
			AddHitEffect(impactType);
		}
	}

	private void Process_MessageDead(Message message) {
		// A flee death only returns the shadow to the pool, with no death animation or stop.
		if ((message as MessageDead).IsFleeDead) {
			if (m_Shadow != null) {
				ObjectPool.Return(m_Shadow);
				m_Shadow = null;
			}

			return;
		}

		Stop(false);
		StopAnimation();
		SetAnimation(AnimationID.Death, true);

		// A DeathShadowLength of 0 keeps the shadow. Otherwise it is returned that many seconds
		// after death.
		if (m_Shadow != null && m_Data.DeathShadowLength != 0) {
			StartCoroutine(CoRoutine_RemoveShadow(m_Data.DeathShadowLength));
		}
	}

	private void Process_MessageRevive(Message message) {
		StopAnimation();
		SetAnimation(AnimationID.Idle, true);
	}

	protected void Process_MessageAirborne(Message message) {
		MessageAirborne messageAirborne = (MessageAirborne)message;

		// Zero height with zero duration cancels any arc and grounds the object immediately.
		if (messageAirborne.Height == 0f && messageAirborne.Duration == 0f) {
			m_AirborneTimer = null;
			m_Altitude = 0;
			return;
		}

		m_AirborneAmount = messageAirborne.Height;

		float duration = messageAirborne.Duration;

		float spareTime = 0f;

		// The margin is 10% of the duration but at least 0.1. For example, duration 2 gives margin
		// 0.2, and rolls of 0.5 and 0.25 give a 0.1 s start delay and an arc of 2 - 0.05 - 0.1 =
		// 1.85 s.
		if (messageAirborne.AllowRandom) {
			float randomMargin = Mathf.Max(messageAirborne.Duration * 0.1f, 0.1f);

			spareTime = randomMargin * SimpleRNG.RandomRange(0, 1.0f);
			float backSpareTime = randomMargin * SimpleRNG.RandomRange(0, 1.0f);

			duration = messageAirborne.Duration - backSpareTime - spareTime;
		}

		m_AirborneTimer = new GameTimer(duration, loopCount: 0, delay: spareTime);
		// Fast-forwards the new arc by StartProgress of its duration, so an arc can begin partway
		// through.
		UpdateAirborne(duration * messageAirborne.StartProgress);
	}

	private void Process_MessageAddBuff(Message message) {
		MessageAddBuff messageAddBuff = (MessageAddBuff)message;

		Buff newBuff = messageAddBuff.AddedBuff;

		// An object that can neither chase nor cast while alive plays Groggy.
		// Process_MessageRemoveBuff stops it once either ability returns.
		if (!m_LogicComponent.IsChasable && !m_LogicComponent.IsCastable && m_LogicComponent.IsAlive) {
			SetAnimation(AnimationID.Groggy, true);
		}
		
		// Inherited effects and the "NULL" or empty effect names add no slot, so the buff keeps
		// whatever EffectSlotIndex it already had.
		if (!newBuff.EffectInherit 
			&& newBuff.Data.EffectName != "NULL" 
			&& newBuff.Data.EffectName.Length != 0
			) {
			newBuff.EffectSlotIndex = AddEffect(newBuff.Data.EffectPart, newBuff.Data.EffectSide, messageAddBuff.AddedBuff.Data.EffectName);
		}

		if (newBuff.Data.Stealth) {
			m_TintColor = 1.0f;
			m_TintAlpha = 0.05f;

			if (m_Material != null) {
				m_Material.SetColor("_TintColor", new Color(m_TintColor, m_TintColor, m_TintColor, m_TintAlpha));
			}
		}

		if (newBuff.Data.AvoidDamage) {
			// Started by name so that StopCoroutine("CoRoutine_Blink") in
			// Process_MessageRemoveBuff can stop it.
			StartCoroutine("CoRoutine_Blink");
		}
	}

	IEnumerator CoRoutine_Blink() {
		float beginTime = Time.time;

		while (true) {
			float elapsedTime = Time.time - beginTime;
			// Alpha toggles every 0.075 s: elapsed 0.1 gives phase 1, which is visible, and 0.16
			// gives phase 2, which is hidden. The current tint fields are read each frame, so a
			// stealth change during the blink takes effect at once.
			int phase = (int)(elapsedTime / 0.075f);
			float multiplier = (phase % 2 == 1) ? 1f : 0f;

			if (m_Material != null) {
				m_Material.SetColor("_TintColor", new Color(m_TintColor, m_TintColor, m_TintColor, m_TintAlpha * multiplier));
			}

			yield return null;
		}
	}

	private void Process_MessageRemoveBuff(Message message) {
		MessageRemoveBuff messageRemoveBuff = (MessageRemoveBuff)message;

		Buff oldBuff = messageRemoveBuff.RemovedBuff;

		// Groggy is stopped only when the object can chase or cast again and is still alive.
		if (m_LogicComponent.IsChasable || m_LogicComponent.IsCastable) {
			if (m_LogicComponent.IsAlive) {
				StopAnimation(AnimationID.Groggy);
			}
		}

		if (oldBuff.EffectSlotIndex != -1) {
			RemoveEffect(oldBuff.EffectSlotIndex);
		}

		if (oldBuff.Data.Stealth) {
			m_TintColor = 0.5f;
			m_TintAlpha = 0.5f;

			if (m_Material != null) {
				m_Material.SetColor("_TintColor", new Color(m_TintColor, m_TintColor, m_TintColor, m_TintAlpha));
			}
		}

		// After the blink stops, the steady tint is rewritten, because the coroutine may have left
		// alpha at 0.
		if (oldBuff.Data.AvoidDamage) {
			StopCoroutine("CoRoutine_Blink");
			if (m_Material != null) {
				m_Material.SetColor("_TintColor", new Color(m_TintColor, m_TintColor, m_TintColor, m_TintAlpha));
			}
		}
	}

	void Process_MessageCinematic(Message message) {
		MessageCinematic messageCinematic = (MessageCinematic)message;
		PlayCinematic(messageCinematic.Type);
	}

	/// <summary>
	/// Subclasses override this to play the requested cinematic. It does nothing here.
	/// </summary>
	public virtual void PlayCinematic(CinematicType type) {

	}

	/// <summary>
	/// Starts a linear altitude change that UpdateAirborne applies only while no jump arc runs. If
	/// DeltaPerSec points away from EndAltitude, the first update already finds the altitude past
	/// the target and snaps to it.
	/// </summary>
	private void ProcessMessage_MessageSeekAltitude(Message message) {
		MessageSeekAltitude messageSeekAltitude = (MessageSeekAltitude)message;
		m_Altitude = messageSeekAltitude.BeginAltitude;
		m_TargetAltitude = messageSeekAltitude.EndAltitude;
		m_DeltaAltitude = messageSeekAltitude.DeltaPerSec;
	}

	/// <summary>
	/// Returns a signed, 1-based index: negative for Front and positive otherwise. For example,
	/// (Front, 0) gives -1 and (Back, 2) gives 3.
	/// </summary>
	public static int CalcSlotIndex(ObjectEffectSide side, int index) {
		return ((side == ObjectEffectSide.Front ? -1 : 1) * (index + 1));
	}

	/// <summary>
	/// Returns the shadow to the pool after the delay, unless a flee death already returned it.
	/// </summary>
	IEnumerator CoRoutine_RemoveShadow(float timeLength) {
		yield return new WaitForSeconds(timeLength);
		if (m_Shadow != null) {
			ObjectPool.Return(m_Shadow);
			m_Shadow = null;
		}
	}

}
