/*
 * Applies a buff to a target unit. Each constructor fills in or takes a Data_Buff, may start a
 * GameTimer for the buff's duration, and turns each handler in the data into a SkillRecord. An
 * OnHit record is not cast. Instead the buff registers itself with the target and routes
 * MessageHit to Process_MessageHit. All other records are cast at once and kept in a list, which
 * Update advances each tick. Update returns true only when the duration timer finishes, so a buff
 * without a timer never ends through Update.
 */
using System.Collections.Generic;

public class Buff : SimpleMessageHandler
{
    private LogicComponent m_Logic;
    private ObjectDirection m_MoveDirection; // 시전자의 방향 (시전자가 오른쪽을 보면 오른쪽으로 이동 같은 것들)

    private LogicComponent m_Caster;
    private Data_Buff m_Data = new Data_Buff();
    private List<SkillRecord> m_RecordList = new List<SkillRecord>();
    /// <summary>
    /// Holds the last OnHit record found in the handlers, or null if there is none.
    /// ChangeBuffTarget checks it to decide whether to move the message registration.
    /// </summary>
    private SkillRecord m_OnHitRecord = null;
    /// <summary>
    /// Null means the buff has no time limit, and Update then always returns false.
    /// </summary>
    private GameTimer m_Duration = null;
    /// <summary>
    /// Starts at -1 and is only changed from outside through EffectSlotIndex.
    /// </summary>
    private int m_EffectSlotIndex = -1;

    private bool m_EffectInherit = false;
    private bool m_ClearOnOrderChange = false;

    /// <summary>
    /// Set by DuplicateCreatorStats as a snapshot of the creator's stats at that moment.
    /// </summary>
    private float m_CreatorStrength;
    private bool m_IsOnCritical;

    #region Properties

    public LogicComponent Logic                       // default는 Buff의 대상이 되는 객체를 Return
    {
        get { return m_Logic; }
    }

    public Data_Buff Data
    {
        get { return m_Data; }
    }

    public ObjectDirection MoveDirection
    {
        get { return m_MoveDirection; }
        set { m_MoveDirection = value; }
    }

    public int EffectSlotIndex
    {
        get { return m_EffectSlotIndex; }
        set { m_EffectSlotIndex = value; }
    }

    public bool ClearOnOrderChange { get { return m_ClearOnOrderChange; } }

    public LogicComponent Caster { get { return m_Caster; } set { m_Caster = value; } }

    public float[] StatMultiplier
    {
        get { return m_Data.StatMultiplier; }
    }

    public bool EffectInherit { get { return m_EffectInherit; } set { m_EffectInherit = value; } }

    public float CreatorStrength { get { return m_CreatorStrength; } set { m_CreatorStrength = value; } }
    public bool IsOnCritical { get { return m_IsOnCritical; } set { m_IsOnCritical = value; } }
    #endregion

    #region Contructors

    /// <summary>
    /// 이펙트 생성자 (대상, 이펙트 이름, 파트, 사이드(좌우) 지속시간)
    /// </summary>
    public Buff(LogicComponent lc, string effectName, ObjectEffectPart effectPart, ObjectEffectSide effectSide, float durationTime)
    {
        m_Logic = lc;

        // Effect-only buffs share one fixed id. They are marked airborne and forced moving, and
        // every prohibition and avoidance flag is off.
        m_Data.XML_u_id = "BUFF_ADD_EFFECT";
        m_ClearOnOrderChange = false;

        m_Data.XML_airborne = true;
        m_Data.XML_forceMoving = true;
        m_Data.XML_prohibitCast = false;
        m_Data.XML_prohibitChase = false;
		m_Data.XML_prohibitOrder = false;
		m_Data.XML_avoidDamage = false;
		m_Data.XML_avoidTargetting = false;

        m_Data.XML_effectName = effectName;
        m_Data.EffectPart = effectPart;
        m_Data.EffectSide = effectSide;


        // A zero duration leaves m_Duration null, so the effect lasts until it is removed
        // elsewhere. Any other value, including a negative one, creates a timer.
        if (durationTime != 0)
        {
            m_Duration = new GameTimer(durationTime);
        }

        // m_Data is the freshly created Data_Buff here, so only its default handlers are turned
        // into records.
        foreach (Data_SkillHandler handlerData in m_Data.Handlers)
        {
            SkillRecord record = new SkillRecord(handlerData);
            if (record.ActionType == SkillActionType.OnHit)
            {
                m_OnHitRecord = record;
                m_Logic.Register(this);
                RegisterProcessor(typeof(MessageHit), new MessageProcessDelegate(Process_MessageHit));
            }
            else
            {
                record.Cast();
                m_RecordList.Add(record);
            }
        }
    }

    /// <summary>
    /// 넉백 & 공중띄우기 생성자 (대상, 넉백 여부, 공중여부, 공격하면 해제)
    /// </summary>
	public Buff(LogicComponent lc, bool KnockBack, bool Airborne, bool ClearOnOrderChange, bool prohibitChase = false, bool prohibitCast = false, bool prohibitOrder = false, bool avoidDamage = false, bool avoidTargetting = false)
	{
        m_Logic = lc;

        m_Data.XML_effectName = "NULL";
        m_ClearOnOrderChange = ClearOnOrderChange;

        // The two flags pick one of four ids. For example, KnockBack true and Airborne false gives
        // BUFF_KNOCKBACK, with forced moving but not airborne. With neither flag set, the buff
        // becomes a stun that shows EFFECT_STUN.
        if (KnockBack && Airborne)
        {
            m_Data.XML_u_id = "BUFF_KNOCKBACK_AIRBORN";
            m_Data.XML_airborne = true;
            m_Data.XML_forceMoving = true;
        }
        else if (KnockBack)
        {
            m_Data.XML_u_id = "BUFF_KNOCKBACK";
            m_Data.XML_airborne = false;
            m_Data.XML_forceMoving = true;
        }
        else if (Airborne)
        {
            m_Data.XML_u_id = "BUFF_AIRBORN";
            m_Data.XML_airborne = true;
            m_Data.XML_forceMoving = false;
        }
        else
        {
            m_Data.XML_u_id = "BUFF_SOSO";
            m_Data.XML_airborne = false;
            m_Data.XML_forceMoving = false;
            m_Data.XML_effectName = "EFFECT_STUN";
        }

        m_Data.XML_prohibitCast = prohibitCast;
        m_Data.XML_prohibitChase = prohibitChase;
		m_Data.XML_prohibitOrder = prohibitOrder;
		m_Data.AvoidDamage = avoidDamage;
		m_Data.AvoidTargetting = avoidTargetting;

        // The timer is created only for time-based data, and its length comes from Data.Duration.
        if (m_Data.IsTimeBased)
        {
            m_Duration = new GameTimer(m_Data.Duration);
        }

        foreach (Data_SkillHandler handlerData in m_Data.Handlers)
        {
            SkillRecord record = new SkillRecord(handlerData);
            if (record.ActionType == SkillActionType.OnHit)
            {
                m_OnHitRecord = record;
                m_Logic.Register(this);
                RegisterProcessor(typeof(MessageHit), new MessageProcessDelegate(Process_MessageHit));
            }
            else
            {
                record.Cast();
                m_RecordList.Add(record);
            }
        }
    }

    /// <summary>
    /// Data 생성자
    /// </summary>
    /// <param name="lc"></param>
    /// <param name="data"></param>
    public Buff(LogicComponent lc, Data_Buff data)
    {
        m_Logic = lc;
        m_Data = data;

        if (m_Data.IsTimeBased)
        {
            m_Duration = new GameTimer(m_Data.Duration);
        }

        foreach (Data_SkillHandler handlerData in m_Data.Handlers)
        {
            SkillRecord record = new SkillRecord(handlerData);
            if (record.ActionType == SkillActionType.OnHit)
            {
                m_OnHitRecord = record;
                m_Logic.Register(this);
                RegisterProcessor(typeof(MessageHit), new MessageProcessDelegate(Process_MessageHit));
            }
            else
            {
                record.Cast();
                m_RecordList.Add(record);
            }
        }
    }

    /// <summary>
    /// Data 생성자 + 지속시간 설정
    /// </summary>
    public Buff(LogicComponent lc, Data_Buff data, float duration)
    {
        m_Logic = lc;
        m_Data = data;

        // The timer is always created here, even when the data is not time based.
        m_Duration = new GameTimer(duration);
    
        foreach (Data_SkillHandler handlerData in m_Data.Handlers)
        {
            SkillRecord record = new SkillRecord(handlerData);
            if (record.ActionType == SkillActionType.OnHit)
            {
                m_OnHitRecord = record;
                m_Logic.Register(this);
                RegisterProcessor(typeof(MessageHit), new MessageProcessDelegate(Process_MessageHit));
            }
            else
            {
                record.Cast();
                m_RecordList.Add(record);
            }
        }
    }

    #endregion
    #region Methods

    public void DuplicateCreatorStats(LogicComponent creator)
	{
		if (creator == null)
			return;

		// Copies the creator's CalcDamage(1) result and critical state now, so later changes to
		// the creator do not affect this buff.
		m_CreatorStrength = creator.CalcDamage(1);
		m_IsOnCritical = creator.IsOnCritical;	
	}

    /// <summary>
    /// 지속time 수행
    /// </summary>.
    public void Extend()
    {
        // Restarts the existing timer. It does nothing for buffs created without one.
        if (m_Duration != null)
        {
            m_Duration.Start();
        }
    }

    public bool Update(float time)
    {
        // Gives a name to GameTimer.Update returning true, which marks the timer as finished.
        const bool Done = true;

        foreach (SkillRecord record in m_RecordList)
        {
            // An enabled record sends a MessageSkillHandler to the unit whenever its Update
            // returns true. A disabled record is cast again only when the data is extendable, and
            // otherwise stays idle.
            if (record.Enabled)
            {
                if (record.Update(time))
                {
                    m_Logic.Send(new MessageSkillHandler(record.HandlerType, this));
                }
            }
            else
            {
                if (m_Data.IsExtendable) record.Cast();
            }
        }

        // Messages for this buff are handled once per Update, after the records have advanced.
        ProcessMessage();

        if (m_Duration != null)
        {
            return (m_Duration.Update(time) == Done);
        }

        return false;
    }

    /// <summary>
    /// 타겟 바뀜.
    /// </summary>
    public void ChangeBuffTarget(LogicComponent lc)
    {
        // An on-hit buff moves its registration to the new unit.
        if (m_OnHitRecord != null)
        {
            // The buff unregisters from the old unit before registering with the new one, so hits
            // on the old unit no longer trigger the OnHit handler.
            m_Logic.Unregister(this);
            lc.Register(this);
        }
        m_Logic = lc;
        // Retargeting always builds a new timer from Data.Duration. A buff made with an explicit
        // duration or with no timer gets the data's duration from then on.
        m_Duration = new GameTimer(m_Data.Duration);
    }

	public void ChangeDuration(float duration)
	{
		// The duration is written into the data first, and the new timer is then built from
		// Data.Duration rather than from the argument.
		m_Data.XML_duration = duration;
		m_Duration = new GameTimer(m_Data.Duration);
    }

    /// <summary>
    /// Only the data changes here. Records that already exist are not rebuilt.
    /// </summary>
    public void ChangeKnockBackData(float amountX, float time, float amountY = 0)
    {
        m_Data.XML_forcedMoveAmountX = amountX;
        m_Data.XML_forcedMoveTime = time;
        m_Data.XML_forcedMoveAmountY = amountY;
    }

    /// <summary>
    /// By default the airborne motion starts at progress 0 and allows randomness.
    /// </summary>
    public void ChangeAirBorneData(float amount, float time, float beginProgress = 0, bool allowRandom = true)
    {
        m_Data.XML_airborneAmount = amount;
        m_Data.XML_airborneTime = time;
        m_Data.AirborneBeginProgress = beginProgress;
        m_Data.AirborneAllowRandom = allowRandom;
    }
    #endregion

    #region Process_Message

    private void Process_MessageHit(Message message)
    {
        // The handler message goes to the buffed unit, targets that same unit and carries the
        // original hit message.
        m_Logic.Send(new MessageSkillHandler(m_OnHitRecord.HandlerType, new Target(m_Logic), message));
    }

    #endregion
}
