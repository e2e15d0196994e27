/*
 * Base logic for game objects; Create picks a subclass component by ObjectType. Each fixed step,
 * LogicUpdate drains queued messages, ticks skill cooldowns, then updates every state on a layered
 * state stack. Transition reshapes that stack using GameConstants.ObjectStateLayer. The current
 * Order selects a skill through OrderedSkill, which CheckRange, CheckCooltime, CastSkill and
 * UpdateSkill all consult. AddBuff and RemoveBuff change effect counters and stat multipliers in
 * mirror-image steps. Hit and Kill change HP, and results are broadcast with Send messages. Init
 * must run before LogicUpdate, because it installs and enters the Initialize state.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogicComponent : MessageHandler, ILogicalObject
{
    // Properties related to master data.
    protected int m_ObjectIndex;
    public int ObjectIndex { get { return m_ObjectIndex; } }
    protected Profile_PC m_Profile;
    public Profile_PC Profile { get { return m_Profile; } set { m_Profile = value; } }
    protected Data_Object m_Data;
    public Data_Object Data { get { return m_Data; } set { m_Data = value; } }

    // Properties from master data only
    protected int m_GrowthLevel;

    // Modifiable properties.
    protected LogicalVector2 m_Position;
    public LogicalVector2 Position
    {
        get { return m_Position; }
        set { m_Position = value; }
    }
    protected ObjectDirection m_Direction;
    public virtual ObjectDirection Direction
    {
        get { return m_Direction; }
        set { m_Direction = value; }
    }
    protected float m_MoveSpeed;
    protected float m_HP;
    protected float m_MaxHP;
    protected float m_HealthRegenerationRate;
    protected float m_Sight; // sight range.
    protected float m_DetectSight;

    // Internal properties.
    protected OwnerType m_Owner;
    protected float m_BodyRadius;
    protected int m_ZOrder;

    /// <summary>
    /// Five entries. AddBuff multiplies each one by a buff's nonzero factor, and RemoveBuff divides
    /// by the same factor to undo it.
    /// </summary>
    protected float[] m_StatMultiplier;
    protected float[] m_CalculatedStatBonus;
    protected bool m_IsProcessedDead;

    protected AI m_AI;
    // Objects that have skill does not always do some skill, but should always themselves skill slot data.
    // Primary case : Missile, AreaEffector
    protected List<Skill> m_Skills;
    public List<Skill> Skills { get { return m_Skills; } }
    protected Skill m_DefaultSkill;
    public Skill DefaultSkill { get { return m_DefaultSkill; } set { m_DefaultSkill = value; } }
    protected Skill m_AssistSkill;
    public Skill AssistSkill { get { return m_AssistSkill; } set { m_AssistSkill = value; } }

    /// <summary>
    /// Keyed by buff data ID, so an object holds at most one buff per ID.
    /// </summary>
    protected Dictionary<int, Buff> m_Buffs;
    public Dictionary<int, Buff> Buffs { get { return m_Buffs; } }

    // Order related.
    protected Order m_LastOrder, m_Order;
    public Order Order
    {
        get { return m_Order; }
        set { IssueOrder(value); }
    }
    public Order LastOrder { get { return m_LastOrder; } }
    /// <summary>
    /// For Skill orders, Order.Index selects from m_Skills, and an index past the end gives null.
    /// Assist orders use m_AssistSkill. Every other order type has no skill.
    /// </summary>
    public Skill OrderedSkill
    {
        get
        {
            if (m_Order.Type == OrderType.Skill)
            {
                if (m_Skills.Count <= m_Order.Index) return null;
                return m_Skills[m_Order.Index];
            }
            else if (m_Order.Type == OrderType.Assist)
            {
                return m_AssistSkill;
            }
            else
            {
                return null;
            }
        }
    }
    protected int m_SkillLoopCount;
    public int SkillLoopCount { get { return m_SkillLoopCount; } set { m_SkillLoopCount = value; } }
    protected bool m_IsOnCritical;

    // current states.
    public IObjectState[] StateList { get { return m_StateList; } }
    protected ObjectState m_State;
    /// <summary>
    /// Indexed by casting ObjectState to int. Slots left null are skipped by LogicUpdate and
    /// Transition.
    /// </summary>
    protected IObjectState[] m_StateList = new IObjectState[26];
    /// <summary>
    /// Active states, with the top at the last element. Each state's position corresponds to its
    /// layer in GameConstants.ObjectStateLayer.
    /// </summary>
    protected List<ObjectState> m_StateStack = new List<ObjectState>();

    public float HP { get { return m_HP; } }
    public float MaxHP { get { return m_MaxHP; } set { m_MaxHP = m_HP = value; } }
    public float HealthRegenerationRate { get { return m_HealthRegenerationRate; } set { m_HealthRegenerationRate = value; } }
    public float MoveSpeed { get { return m_MoveSpeed; } set { m_MoveSpeed = value; } }

    // current abnormal states.
    protected int m_ChaseProhibitCount;
    /// <summary>
    /// Each counter here holds the number of active buffs with that effect, and the effect is on
    /// while it is nonzero. Overlapping buffs therefore stack, and removing one does not cancel
    /// another.
    /// </summary>
    protected int m_CastProhibitCount;
    protected int m_OrderProhibitCount;
    protected int m_DamageAvoidCount;
    protected int m_TargettingAvoidCount;
    protected int m_StealthCount;
    protected int m_InterruptAvoidCount;
    protected int m_KnockbackAvoidCount;
    protected int m_ForceCriticalCount;

    protected bool m_IsDetector;
    protected bool m_IsArmed;
    protected bool m_IsAlive;
    protected bool m_IsTargetableStatus;

    protected bool m_IsMovingForced;
    protected LogicalVector2 m_ForcedMoveVector;
    protected float m_ForcedMoveTime;

    protected bool m_IsAirborne;
    protected float m_AirborneAmount;
    protected float m_AirborneTime;
    protected float m_AirborneBeginProgress;

    protected Buff m_LastMovingBuff;
    protected Buff m_LastAirborneBuff;

    public bool IsProcessedDead { get { return m_IsProcessedDead; } set { m_IsProcessedDead = value; } }
    /// <summary>
    /// Knockback immunity overrides any chase-prohibiting buff.
    /// </summary>
    public bool IsChasable { get { return m_ChaseProhibitCount == 0 || IsKnockbackImmune == true; } }
    public bool IsCastable { get { return m_CastProhibitCount == 0 || IsInterruptImmune == true; } }
    /// <summary>
    /// Both must hold: no order-prohibiting buff, and the top state allows orders. An empty stack
    /// is never orderable.
    /// </summary>
    public bool IsOrderable { get { return IsOrderableState && IsOrderableStatus == true; } }
    public bool IsOrderableState { get { return m_OrderProhibitCount == 0; } }
    public bool IsOrderableStatus
    {
        get
        {
            if (m_StateStack.Count == 0) return false;
            return m_StateList[(int)PeekState()].IsOrderable;
        }
    }
    public bool IsArmed { get { return m_IsArmed; } set { m_IsArmed = value; } }
    public bool IsDetector { get { return m_IsDetector; } set { m_IsDetector = value; } }
    public bool IsInvincible { get { return !(m_DamageAvoidCount == 0); } }
    /// <summary>
    /// The base implementation is never targetable.
    /// </summary>
    public virtual bool IsTargetable
    {
        get { return false; }
    }
    public int TargettingAvoidCount
    {
        get { return m_TargettingAvoidCount; }
        set { m_TargettingAvoidCount = value; }
    }
    public bool IsTargetableStatus
    {
        get { return m_IsTargetableStatus; }
    }
    public bool IsStealth { get { return !(m_StealthCount == 0); } }
    public OwnerType Owner { get { return m_Owner; } set { m_Owner = value; } }
    public ObjectType Type { get { return m_Data.Type; } }

    public uint KillCount { get { return m_KillCount; } set { m_KillCount = value; } }
    public uint DeathCount { get { return m_DeathCount; } set { m_DeathCount = value; } }
    public float TotalDealtDamage { get { return m_TotalDealtDamage; } set { m_TotalDealtDamage = value; } }
    public float TotalReceivedDamage { get { return m_TotalReceivedDamage; } set { m_TotalReceivedDamage = value; } }

    public float BodyRadius
    {
        get { return m_BodyRadius; }
        set { m_BodyRadius = value; }
    }

    public bool IsMovingForced { get { return m_IsMovingForced; } set { m_IsMovingForced = value; } }
    public LogicalVector2 ForcedMoveVector { get { return m_ForcedMoveVector; } }
    public float ForcedMoveTime { get { return m_ForcedMoveTime; } set { m_ForcedMoveTime = value; } }

    public bool IsAirborne { get { return m_IsAirborne; } set { m_IsAirborne = value; } }
    public float AirborneAmount { get { return m_AirborneAmount; } }
    public float AirborneTime { get { return m_AirborneTime; } set { m_AirborneTime = value; } }

    public int ZOrder
    {
        get { return m_ZOrder; }
        set { m_ZOrder = value; }
    }

    public AI AI
    {
        get { return m_AI; }
        set { m_AI = value; }
    }

    public bool IsAlive { get { return m_IsAlive; } set { m_IsAlive = value; } }

    public int ForceCriticalCount { get { return m_ForceCriticalCount; } set { m_ForceCriticalCount = value; } }
    public bool IsForceCritical { get { return ForceCriticalCount > 0; } }

    public int InterruptAvoidCount { get { return m_InterruptAvoidCount; } set { m_InterruptAvoidCount = value; } }
    public int DamageAvoidCount { get { return m_DamageAvoidCount; } set { m_DamageAvoidCount = value; } }
    public bool IsInterruptImmune { get { return m_InterruptAvoidCount > 0; } }

    public int KnockbackAvoidCount { get { return m_KnockbackAvoidCount; } set { m_KnockbackAvoidCount = value; } }
    public bool IsKnockbackImmune { get { return m_KnockbackAvoidCount > 0; } }

    public float[] StatMultiplier { get { return m_StatMultiplier; } }
    public float[] CalculatedStatBonus { get { return m_CalculatedStatBonus; } }

    protected AnimationEventManager m_AnimationEventManager;
    public AnimationEventManager AnimationEventManager { get { return m_AnimationEventManager; } set { m_AnimationEventManager = value; } }

    /// <summary>
    /// A force-critical buff makes this true whatever m_IsOnCritical holds.
    /// </summary>
    public bool IsOnCritical { get { return m_IsOnCritical || IsForceCritical; } set { m_IsOnCritical = value; } }

    protected uint m_KillCount, m_DeathCount;
    protected float m_TotalDealtDamage, m_TotalReceivedDamage;

    public int GrowthLevel
    {
        get { return m_GrowthLevel; }
        set { m_GrowthLevel = value; }
    }

    /// <summary>
    /// ObjectManager.ObjectCountIndex is incremented per instance, so each component gets a
    /// distinct index. Move speed is per fixed step: with a 0.02 step it would be 2 units per step.
    /// </summary>
    public LogicComponent()
    {
        m_ObjectIndex = ObjectManager.ObjectCountIndex++;
        m_GrowthLevel = 1;
        m_Position = new LogicalVector2(0.0f, 0.0f);
        m_Direction = ObjectDirection.Right;
        m_MoveSpeed = 100.0f * GameConstants.FixedTimeStep;
        m_HP = 1000.0f;
        m_MaxHP = 1000.0f;
        m_Sight = 100.0f;
        m_BodyRadius = 20.0f;
        m_StatMultiplier = new float[5];
        m_CalculatedStatBonus = new float[6];
        m_Skills = new List<Skill>();
        m_Buffs = new Dictionary<int, Buff>();
        m_LastOrder = Order.None;
        m_Order = Order.None;
        m_IsArmed = true;
        m_IsAlive = true;
    }

    /// <summary>
    /// Types with no mapping return null without adding a component. DelivererArea uses the base
    /// deliverer component.
    /// </summary>
    public static LogicComponent Create(ObjectType type, GameObject go)
    {
        switch (type)
        {
            case ObjectType.ReservableUnit:
				return go.AddComponent<LogicComponent_ReservableUnit>();
            case ObjectType.Unit:
                return go.AddComponent<LogicComponent_Unit>();
            case ObjectType.DelivererProjectile:
                return go.AddComponent<LogicComponent_DelivererProjectile>();
            case ObjectType.DelivererArea:
                return go.AddComponent<LogicComponent_Deliverer>();
			case ObjectType.DropObject:
				return go.AddComponent<LogicComponent_DropObject>();
            default:
                break;
        }
        return null;
    }

    public void LogicUpdate()
    {
        ProcessMessage(); // process entire messages before logic update.
        // cooltime update
        foreach (Skill s in m_Skills) s.CooltimeUpdate(GameConstants.FixedTimeStep);
        if (m_AssistSkill != null) m_AssistSkill.CooltimeUpdate(GameConstants.FixedTimeStep);
        // state update
        for (int i = 0; i < m_StateStack.Count; i++)
        {
            ObjectState state = m_StateStack[i];
            if (m_StateList[(int)state] != null)
            {
                m_popCount = m_StateStack.Count - 1;
                m_StateList[(int)state].Update();
                if (m_popCount < i)
                {
                    i = m_popCount;
                }
            }
        }
    }

    /// <summary>
    /// m_Data must be set before Transition, because Type reads m_Data.Type to look up the state
    /// layer.
    /// </summary>
    public void Init(Profile_PC profile, Data_Object data, LogicalVector2 position, OwnerType owner, int level)
    {
        m_Profile = profile;
        m_Data = data;
        m_Position = position;
        m_Owner = owner;
        m_GrowthLevel = level;
        m_StateList[(int)ObjectState.Initialize] = new State_Init(this);
        Transition(ObjectState.Initialize);
    }

    /// <summary>
    /// None orders always go through, so an order can be cleared even while orders are prohibited.
    /// A Skill order is rejected when its slot is null or disabled, and its index must lie within
    /// m_Skills. Buffs marked ClearOnOrderChange are removed. Their keys are collected first,
    /// because RemoveBuff changes the dictionary, and changing it during enumeration would throw.
    /// </summary>
    public virtual void IssueOrder(Order order)
    {
        if (!IsOrderable && order.Type != OrderType.None) return;
        if (order.Type == OrderType.Skill)
        {
            if (m_Skills[order.Index] == null || !m_Skills[order.Index].IsEnabled) return;
        }
        List<int> buffKeys = new List<int>();
        foreach (KeyValuePair<int, Buff> buff in m_Buffs)
        {
            if (buff.Value.ClearOnOrderChange) buffKeys.Add(buff.Key);
        }
        foreach (int key in buffKeys)
        {
            RemoveBuff(key);
        }
        m_LastOrder = m_Order;
        m_Order = order;
    }

    /// <summary>
    /// Casts the ordered skill, then broadcasts it together with the current critical flag. Nothing
    /// happens when no skill is ordered.
    /// </summary>
    public void CastSkill()
    {
        Skill skill = OrderedSkill;
        if (skill != null)
        {
            skill.Cast();
            Send(new MessageCastSkill(skill, IsOnCritical));
        }
    }

    /// <summary>
    /// Returns the skill's CastUpdate result, or true when no skill is ordered.
    /// </summary>
    public bool UpdateSkill()
    {
        Skill skill = OrderedSkill;
        if (skill != null)
        {
            return skill.CastUpdate(GameConstants.FixedTimeStep);
        }
        return true;
    }

    /// <summary>
    /// Squared distances avoid a square root. A target 150 units away gives 22500, which is in
    /// range for a SqrRange of 40000 (range 200). With AlignY, a vertical gap over 20 fails
    /// regardless. Move orders, and all other non-skill orders, report out of range.
    /// </summary>
    public bool CheckRange()
    {
        switch (m_Order.Type)
        {
            case OrderType.Move:
                return false;
            case OrderType.Skill:
                Skill skill = OrderedSkill;
                if (skill != null)
                {
		            float dist = LogicalVector2.CalcSqrDistance(m_Position, m_Order.Target.AvailablePosition);
		            if (skill.TargettingPattern.AlignY){
			            float diffY = m_Position.y - m_Order.Target.AvailablePosition. y ;
			            diffY = (diffY >= 0 ? diffY : - diffY);
			            if (diffY > 20.0f)return false;
		            }
                    return dist < skill.SqrRange;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Defers to the ordered skill's Usable flag. Any order without a skill passes.
    /// </summary>
    public bool CheckCooltime()
    {
        Skill skill = OrderedSkill;
        if (skill != null) return skill.Usable;
        return true;
    }

    /// <summary>
    /// Kill and death counts change only when a source is given. An analytics event records the
    /// object's name and local position, and MessageDead is then sent.
    /// </summary>
    public void Kill(LogicComponent source = null, ImpactType impactType = ImpactType.None)
    {
        m_HP = 0;
        m_IsAlive = false;

        if (source != null)
        {
            source.KillCount++;
            DeathCount++;
        }
        GA.API.Design.NewEvent("Die:" + this.gameObject.name, this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);
        Send(new MessageDead(source, this, impactType, false));
    }

    /// <summary>
    /// Defense scales the damage: 200 damage at a 0.25 defense rate deals 150. source is
    /// dereferenced for the stat update, so it must be non-null. Damage stats and MessageHit are
    /// still produced on the killing blow.
    /// </summary>
    public void Hit(LogicComponent source, ImpactType impactType, float damage, bool isCritical)
    {
        if (IsInvincible) return;

        float totalDamage = damage * (1.0f - CalcDefenseRate());

        m_HP -= totalDamage;

        // HP below 1 counts as dead, so fractional remainders cannot keep a unit alive. Kill runs
        // only once, for a unit that is still alive.
        if (m_HP < 1.0f && m_IsAlive) Kill(source, impactType);

        source.TotalDealtDamage += totalDamage; // update ally's stat.
        this.TotalReceivedDamage += totalDamage; // update own stat.
        Send(new MessageHit(source, this, impactType, totalDamage, isCritical));
    }

    /// <summary>
    /// Negative amounts drain HP. A living unit driven below 1 is set to 0 and killed with no
    /// source, for example HP 5 with -10. A dead unit is ignored unless allowRevive is set. It is
    /// then floored at 1 HP, so 0.5 becomes 1, though IsAlive is not changed here. HP is capped at
    /// m_MaxHP.
    /// </summary>
    public void Regeneration_Health(float HealthRegenPoint, bool allowRevive = false)
    {
        if (!IsAlive && !allowRevive)
            return;

        m_HP += HealthRegenPoint;

        if (m_HP < 1.0f)
        {
            if (IsAlive)
            {
                m_HP = 0;
                Kill();
            }
            else
            {
                m_HP = 1.0f;
            }
        }
        else if (m_HP > m_MaxHP)
            m_HP = m_MaxHP;
    }

    /// <summary>
    /// Left and Right are absolute, while Front and Back follow the current facing. y is always
    /// added. Example: facing Left at (100,0), Front with difference (30,10) gives (70,10).
    /// </summary>
    public LogicalVector2 CalcRelativePositon(ObjectDirection direction, LogicalVector2 difference)
    {
        LogicalVector2 pos = m_Position;
        switch (direction)
        {
            case ObjectDirection.Left: pos.x -= difference.x; break;
            case ObjectDirection.Right: pos.x += difference.x; break;
            case ObjectDirection.Front:
                if (m_Direction == ObjectDirection.Left)
                    pos.x -= difference.x;
                else
                    pos.x += difference.x;
                break;
            case ObjectDirection.Back:
                if (m_Direction == ObjectDirection.Left)
                    pos.x += difference.x;
                else
                    pos.x -= difference.x;
                break;
        }
        pos.y += difference.y;
        return pos;
    }

    public void AddBuff(Buff buff)
    {
        // if this actor has interrupt immune and added buff is stun then just return.
        if (buff.Data.ID == KeyChain.BUFF_Stun && IsInterruptImmune)
        {
            return;
        }
        // buff update (preprocess) (extend)
        int originalEffectSK = -1;
        // For a repeated ID, an extendable buff just extends the existing one. Otherwise the old
        // buff is replaced, and its effect slot is taken for the new buff. The old buff's slot
        // index is reset to -1 before removal so the slot moves to the new buff.
        if (m_Buffs.ContainsKey(buff.Data.ID))
        {
            Buff oldBuff = m_Buffs[buff.Data.ID];
            if (buff.Data.IsExtendable)
            {
                oldBuff.Extend();
                return;
            }
            else
            {
                if (oldBuff.EffectSlotIndex != -1)
                {
                    originalEffectSK = oldBuff.EffectSlotIndex;
                    oldBuff.EffectSlotIndex = -1;
                }
            }
        }
        // Clears the key so the Add below cannot hit a duplicate. Nothing happens if no buff with
        // this ID exists.
        RemoveBuff(buff.Data.ID);

        if (buff.Data.ForceMoving)
        {
            // Knockback immunity blocks forced movement, except from buffs that clear on order
            // change.
            if (!IsKnockbackImmune || buff.ClearOnOrderChange)
            {
                m_IsMovingForced = true;
                m_ForcedMoveVector = buff.Data.ForcedMoveAmount;
                switch (buff.MoveDirection)
                {
                    // The forced move vector is authored as rightward and is flipped for leftward
                    // pushes. Front and Back follow the facing direction.
                    case ObjectDirection.Left: m_ForcedMoveVector.x = -m_ForcedMoveVector.x; break;
                    case ObjectDirection.Right: break;
                    case ObjectDirection.Front:
                        if (m_Direction == ObjectDirection.Left) m_ForcedMoveVector.x = -m_ForcedMoveVector.x;
                        break;
                    case ObjectDirection.Back:
                        // Back pushes against the facing: a unit facing right is pushed left.
                        if (m_Direction != ObjectDirection.Left) m_ForcedMoveVector.x = -m_ForcedMoveVector.x;
                        break;
                }
                m_ForcedMoveTime = buff.Data.ForcedMoveTime;
                m_LastMovingBuff = buff;
            }
        }
        // Interrupt immunity blocks airborne effects as well as stuns.
        if (buff.Data.Airborne && !IsInterruptImmune)
        {
            m_IsAirborne = true;
            m_AirborneAmount = buff.Data.AirborneAmount;
            m_AirborneTime = buff.Data.AirborneTime;
            m_AirborneBeginProgress = buff.Data.AirborneBeginProgress;
            Send(new MessageAirborne(m_AirborneAmount, m_AirborneTime, m_AirborneBeginProgress, buff.Data.AirborneAllowRandom));
            m_LastAirborneBuff = buff;
        }
        if (buff.Data.ProhibitChase) m_ChaseProhibitCount++;
        if (buff.Data.ProhibitCast) m_CastProhibitCount++;
        if (buff.Data.ProhibitOrder) m_OrderProhibitCount++;
        if (buff.Data.AvoidDamage) m_DamageAvoidCount++;
        if (buff.Data.AvoidTargetting) m_TargettingAvoidCount++;
        if (buff.Data.Stealth) m_StealthCount++;
        if (buff.Data.AvoidInterrupt) m_InterruptAvoidCount++;
        if (buff.Data.IsForceCritical) m_ForceCriticalCount++;
        // A zero factor means the buff leaves that stat alone. It is skipped, which also keeps
        // RemoveBuff from dividing by zero.
        for (int i = 0; i < 5; ++i)
        {
            if (buff.StatMultiplier[i] != 0)
            {
                m_StatMultiplier[i] *= buff.StatMultiplier[i];
            }
        }

        Buffs.Add(buff.Data.ID, buff);
        // This is -1 for a fresh buff, or the slot taken from the buff it replaced, marked as
        // inherited.
        buff.EffectSlotIndex = originalEffectSK;
        if (originalEffectSK != -1)
        {
            buff.EffectInherit = true;
        }
        Send(new MessageAddBuff(buff));
    }

    /// <summary>
    /// Undoes AddBuff step by step. Forced movement and airborne state are cleared only if this
    /// buff is the one that set them, so removing an older buff does not stop a newer push. A key
    /// that is not present does nothing.
    /// </summary>
    public void RemoveBuff(int key)
    {
        if (m_Buffs.ContainsKey(key))
        {
            Buff removingBuff = m_Buffs[key];
            if (removingBuff.Data.ForceMoving && m_LastMovingBuff == removingBuff)
            {
                m_IsMovingForced = false;
                Send(new MessageChaseFinished(ObjectMoveType.Knockback));
                m_LastMovingBuff = null;
            }
            if (removingBuff.Data.Airborne && m_LastAirborneBuff == removingBuff)
            {
                m_IsAirborne = false;
                Send(new MessageAirborne(0, 0, 0, true));
                m_LastAirborneBuff = null;
            }
            if (removingBuff.Data.ProhibitChase) m_ChaseProhibitCount--;
            if (removingBuff.Data.ProhibitCast) m_CastProhibitCount--;
            if (removingBuff.Data.ProhibitOrder) m_OrderProhibitCount--;
            if (removingBuff.Data.AvoidDamage) m_DamageAvoidCount--;
            if (removingBuff.Data.AvoidTargetting) m_TargettingAvoidCount--;
            if (removingBuff.Data.Stealth) m_StealthCount--;
            if (removingBuff.Data.AvoidInterrupt) m_InterruptAvoidCount--;
            if (removingBuff.Data.IsForceCritical) m_ForceCriticalCount--;
            for (int i = 0; i < 5; ++i)
            {
                if (removingBuff.StatMultiplier[i] != 0)
                {
                    m_StatMultiplier[i] /= removingBuff.StatMultiplier[i];
                }
            }
            m_Buffs.Remove(key);
            Send(new MessageRemoveBuff(removingBuff));
        }
    }

    /// <summary>
    /// Keys are copied first, because RemoveBuff edits m_Buffs while the loop runs.
    /// </summary>
    public void RemoveAllBuff()
    {
        List<int> buffKeys = new List<int>();
        foreach (int buff in m_Buffs.Keys)
        {
            buffKeys.Add(buff);
        }
        foreach (int key in buffKeys)
        {
            RemoveBuff(key);
        }
    }

    /// <summary>
    /// Needs a current moving buff, and does nothing for one that clears on order change. The
    /// horizontal push flips to the opposite sign with a random 2.5–4.5 magnitude: x 3 becomes
    /// between -4.5 and -2.5, and x 0 goes positive. The duration is a random 0.18–0.3, or the
    /// remaining airborne time while airborne.
    /// </summary>
    public void SetForceMoveReverse()
    {
        if (m_LastMovingBuff.ClearOnOrderChange) return;
        float xForce = Random.Range(2.5f, 4.5f);
        float yForce = Random.Range(0.18f, 0.3f);
        if (m_IsAirborne)
        {
            yForce = m_AirborneTime;
        }
        if (m_ForcedMoveVector.x > 0)
        {
            m_ForcedMoveVector.x = -xForce;
        }
        else // < 0
        {
            m_ForcedMoveVector.x = xForce;
        }
        m_ForcedMoveTime = yForce;
    }
    
    /// <summary>
    /// Does nothing when the object has no BoxCollider.
    /// </summary>
    public void SetColliderState(bool state)
    {
        BoxCollider col = this.gameObject.GetComponent<BoxCollider>();
        if (col == null) return;

        col.enabled = state;
    }
    
    /// <summary>
    /// Base stat formulas all return 0. Hit relies on CalcDefenseRate, so the base class takes full
    /// damage.
    /// </summary>
    public virtual float CalcDamage(float SkillMultiplier) { return 0.0f; }
    public virtual float CalcDefenseRate() { return 0; }
    public virtual float CalcCriticalRate() { return 0; }
    public virtual float CalcCriticalMultiplier() { return 0; }
    public virtual float CalcAttackSpeedRate() { return 0; }
    public virtual float CalcHealth() { return 0; }
    public virtual float CalcMoveSpeed() { return 0; }

    /// <summary>
    /// ObjectStateLayer gives a 1-based layer per object type and state, and layer 0 means the
    /// state is not allowed, so nothing happens. A layer deeper than one past the top clears the
    /// whole stack. Otherwise states at or above the layer are popped with Exit, and the new state
    /// is pushed, updates targetability and is entered. Example: a three-state stack and a layer-2
    /// target pop two states, leaving size 2.
    /// </summary>
    public void Transition(ObjectState state)
    {
        int targetStackSize = GameConstants.ObjectStateLayer[(int)this.Type][(int)state] - 1;

        if (targetStackSize == -1)
            return;

        if (targetStackSize > m_StateStack.Count) // invalid call case.
        {
            m_StateStack.Clear();
            return;
        }

        while (targetStackSize < m_StateStack.Count)
        {
            ObjectState s = PopState();
            if (m_StateList[(int)s] != null)
            {
                m_StateList[(int)s].Exit();
            }
        }
        PushState(state);
        if (m_StateList[(int)state] != null)
        {
            m_IsTargetableStatus = m_StateList[(int)state].IsTargetable;
            m_StateList[(int)state].Enter();
        }
    }
    /// <summary>
    /// Highest stack index still valid during LogicUpdate's loop. PopState keeps it lowered.
    /// </summary>
    private int m_popCount;

    private void PushState(ObjectState state)
    {
        m_StateStack.Add(state);
    }

    /// <summary>
    /// An empty stack yields NotInitialize instead of throwing.
    /// </summary>
    private ObjectState PopState()
    {
        if (m_StateStack.Count == 0)
        {
            return ObjectState.NotInitialize;
        }
        ObjectState removeState = m_StateStack[m_StateStack.Count - 1];
        m_StateStack.RemoveAt(m_StateStack.Count - 1);

        if (m_popCount >= m_StateStack.Count - 1)
        {
            m_popCount = m_StateStack.Count - 1;
        }
        return removeState;
    }

    private ObjectState PeekState()
    {
        if (m_StateStack.Count == 0)
        {
            return ObjectState.NotInitialize;
        }
        return m_StateStack[m_StateStack.Count - 1];
    }
}
