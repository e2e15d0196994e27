/*
 * Enemy unit logic. Awake stores ObjectIndex in OID, adds an enemy InputListener and moves the
 * object to the "Enemy" layer. Each Calc override passes the unit's data, growth level and one
 * stat multiplier entry to Formula, replacing the base class's creator-snapshot damage.
 */
using UnityEngine;

public class LogicComponent_Unit : LogicComponent_Deliverer
{
	public int OID;
	/// <summary>
	/// Any non-zero avoid count blocks targeting, even when the status allows it.
	/// </summary>
	public override bool IsTargetable { get { return m_TargettingAvoidCount == 0 && IsTargetableStatus; } }

	void Awake()
	{
		OID = ObjectIndex;
		InputListener inputListener = gameObject.AddComponent<InputListener>();
		inputListener.m_Type = InputListenerType.Enemy;

		gameObject.layer = LayerMask.NameToLayer("Enemy");
	}

	public override float CalcDamage(float SkillMultiplier)
	{
		return Formula.CalcDamage(m_Data, m_GrowthLevel, m_StatMultiplier[(int)StatType.Attack], SkillMultiplier);
	}

	public override float CalcDefenseRate()
	{
		return Formula.CalcDefenseRate(m_Data, m_GrowthLevel, m_StatMultiplier[(int)StatType.Defense]);
	}

	public override float CalcCriticalRate()
	{
		// Critical rate and critical multiplier also add their entries from m_CalculatedStatBonus.
		return Formula.CalcCriticalRate(m_Data, m_GrowthLevel, m_StatMultiplier[(int)StatType.Critical], m_CalculatedStatBonus[(int)ObjectCalculatedStat.CriticalRate]);
	}

	public override float CalcCriticalMultiplier()
	{
		return Formula.CalcCriticalMultiplier(m_Data, m_GrowthLevel, m_StatMultiplier[(int)StatType.Critical], m_CalculatedStatBonus[(int)ObjectCalculatedStat.CriticalMultiplier]);
	}

	public override float CalcAttackSpeedRate()
	{
		return Formula.CalcAttackSpeedRate(m_Data, m_GrowthLevel, m_StatMultiplier[(int)StatType.Critical]);
	}

	public override float CalcHealth()
	{
		return Formula.CalcHealth(m_Data, m_GrowthLevel, m_StatMultiplier[(int)StatType.Health]);
	}
}
