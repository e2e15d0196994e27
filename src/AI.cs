/*
 * Base class for per-object AI. Each instance wraps its own LogicComponent and tracks a target
 * logic and an optional melee slot. m_ObjectManager is a single static reference shared by every
 * AI. Subclasses implement LogicUpdate and may override the empty cast, collect and clear hooks.
 */
using UnityEngine;

public abstract class AI : ILogicalObject {
	public static ObjectManager m_ObjectManager;

	protected LogicComponent m_Logic;			// Logic 컴포넌트

	protected LogicComponent m_TargetLogic;
	protected LogicalVector2 m_RelativePosition;
	protected LogicalVector2 m_TargetPosition;

	protected MeleeSlot m_Slot;
	protected MeleeSlot m_LastSlot;
	protected bool m_UseSlot;

	protected bool m_IsFleeing = false;

	public abstract void LogicUpdate();

	public AI(LogicComponent lc) {
		m_Logic = lc;

		m_Slot = null;
		m_LastSlot = null;
	}

	public LogicComponent TargetLogic {
		get { return m_TargetLogic; }
		set { m_TargetLogic = value; }
	}

	public LogicalVector2 RelativePosition {
		get { if (m_Slot == null) return m_RelativePosition; else return m_Slot.RelativePosition; }
	}

	public MeleeSlot Slot {
		get { return m_Slot; }
		// Each assignment moves the current slot into m_LastSlot, so assigning null still
		// remembers the slot just left.
		set { m_LastSlot = m_Slot;  m_Slot = value; }
	}

	public bool UseSlot {
		get { return m_UseSlot; }
	}

	public bool IsFleeing {
		get { return m_IsFleeing; }
		set { m_IsFleeing = value; }
	}

	public bool IsProcessedDead {
		get { return m_Logic.IsProcessedDead; }
	}

	public virtual void OnBeginCast() { }

	public virtual void OnEndCast() { }

	public virtual void OnCollect() { }

	public virtual void Clear() { }

	/// <summary>
	/// Assigns through the Slot setter so m_LastSlot is updated. The target then follows the slot:
	/// it becomes the slot's owner, or null when the slot is cleared.
	/// </summary>
	public void SetSlot(MeleeSlot slot) {
		Slot = slot;
		if (Slot != null) {
			m_TargetLogic = Slot.OwnerLogic;
		}
		else {
			m_TargetLogic = null;
		}
	}
}
