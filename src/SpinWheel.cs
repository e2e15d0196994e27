/*
 * Drives a gamble wheel. Init builds one GambleItem per DataDB.GambleProfiles entry and a
 * running-total ratio table. SetResult or SetFastResult then picks a weighted random outcome
 * before any motion and starts a coroutine chain that steers the spin onto it. Update moves the
 * wheel each frame by m_Speed through AddAngle, which also counts down m_LeftDistance, while the
 * coroutines only change m_Speed and m_State from that remaining distance. The normal chain runs
 * Co_FreeSpin, Co_Closing and Co_Result, the fast one runs the three Coroutine_Fast steps, and
 * each grants the reward, saves, and returns to Neutral.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpinWheel : MonoBehaviour
{
	/// <summary>
	/// Current wheel angle in degrees, kept within 0..360 by SetAngle.
	/// </summary>
	public float m_Angle;
	/// <summary>
	/// Degrees per item slot, set by Init from the profile count.
	/// </summary>
	public float m_AngleUnit;
	/// <summary>
	/// Angle at which the chosen item's slot lines up; the closing steps snap the wheel to it.
	/// </summary>
	public float m_TargetAngle;
	CrystalExchangeUIListener m_Parent;
	
	public SpinWheelState m_State = SpinWheelState.Neutral;
	
	public bool m_IsSpinning= false;
	public bool m_IsGambling= false;
	/// <summary>
	/// Running sum of every profile's Ratio, which is the upper bound of the random roll.
	/// </summary>
	float m_CumulatedRatio = 0;
	int m_IntendedResultIndex = 0;
	
	public float m_FreeSpinSlowsAtDistance = 360;
	/// <summary>
	/// Remaining distance at which Co_FreeSpin hands over to closing; Init overwrites this default
	/// with 80% of one slot.
	/// </summary>
	public float m_FreeSpinEndsAtDistance = 105;
	
	float m_Speed;
	/// <summary>
	/// Degrees still to travel before the target; AddAngle lowers it by the magnitude of each step,
	/// whichever way the wheel turns.
	/// </summary>
	float m_LeftDistance;
	
	public OrderedList<GambleItem> m_ListItem = new OrderedList<GambleItem>();
	/// <summary>
	/// Each entry pairs the cumulative ratio so far, as its priority, with that profile's Place.
	/// </summary>
	public OrderedList<int> m_ListItemRatio = new OrderedList<int>();
	
	public void Init(CrystalExchangeUIListener parent)
	{
		m_Parent = parent;
		
		// SetState(Neutral) reaches into m_Parent's effects, so m_Parent must be assigned before
		// this call.
		SetState(SpinWheelState.Neutral);
		
		m_CumulatedRatio = 0;
		// Example: 8 profiles give 45 degrees per slot and an end-of-free-spin distance of 36.
		m_AngleUnit = 360f / (float)DataDB.GambleProfiles.Count;
		m_FreeSpinEndsAtDistance = m_AngleUnit * 0.8f;
		
		foreach(KeyValuePair<int, Data_GambleProfile> pair in DataDB.GambleProfiles)
		{													
			GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/Gamble_Item", typeof(GameObject)));
			go.transform.parent = m_Parent.m_ListParent.transform;
			go.transform.localPosition = Vector3.zero;
			
			GambleItem item = go.GetComponent<GambleItem>();
			item.Init(pair.Value);
			m_ListItem.Add(pair.Value.Place, item);
			
			// Example: ratios 10, 30 and 60 give entries 10, 40 and 100, and m_CumulatedRatio ends
			// at 100.
			m_CumulatedRatio += pair.Value.Ratio;
			m_ListItemRatio.Add(m_CumulatedRatio, pair.Value.Place);
		}
		
		for(int i=0; i<m_ListItem.Count; ++i)
		{			
			// Each item gets its own slot offset of i times the unit and is then positioned for a
			// wheel angle of 0.
			m_ListItem[i].SetAway(m_AngleUnit*i);
			m_ListItem[i].SetTransform(0 , m_AngleUnit);
		}
	}
	
	/// <summary>
	/// Re-applies the parent's GambleMultiplier to every item's cost.
	/// </summary>
	public void Refrash()
	{
		foreach(GambleItem item in m_ListItem)
		{
			item.CostRefrash(m_Parent.GambleMultiplier);
		}
	}
	
	public void SetSpeed(float newSpeed)
	{
		m_Speed = newSpeed;
	}
	
	/// <summary>
	/// 슬롯머신 결정!!!
	/// </summary>
	/// <param name="inputSpeed"></param>
	/// <returns></returns>
	public int SetResult(float inputSpeed)
	{
		// The outcome is fixed here and the spin only animates toward it. For example, index 2
		// with 45-degree slots gives a target of 270, and index 0 gives 360, which SetAngle keeps.
		m_IntendedResultIndex = GetResultGamebleItemIndex();
		m_TargetAngle = 360.0f - m_IntendedResultIndex*m_AngleUnit;
		
		//-- Calculate Left Distance
		int round = (int)Mathf.Ceil(Mathf.Abs(inputSpeed)/720.0f);
		round = 2;
		// With round at 2 this starts at 720 degrees, and the branch adds the gap to the target in
		// the spin direction. For example, a positive spin from 100 to 270 gives 890, and one from
		// 300 to 270 gives 690, which still ends on 270.
		m_LeftDistance = 360*round;
		
		if(inputSpeed>0)
		{
			m_LeftDistance += (-m_Angle + m_TargetAngle);
		}
		else
		{
			m_LeftDistance += (m_Angle - m_TargetAngle);
		}
		
		// The index is returned at once, while the wheel is still moving.
		StartCoroutine("Co_FreeSpin", inputSpeed);
		return m_IntendedResultIndex;
	}
	
	public int SetFastResult(float inputSpeed)
	{
		// Same pick and target as SetResult, but m_LeftDistance is left for Coroutine_FastFreeSpin
		// to compute after its fixed-speed burst.
		m_IntendedResultIndex = GetResultGamebleItemIndex();
		m_TargetAngle = 360.0f - m_IntendedResultIndex*m_AngleUnit;
		
		StartCoroutine("Coroutine_FastFreeSpin", inputSpeed);		
		return m_IntendedResultIndex;
	}
	
	int GetResultGamebleItemIndex()
	{
		// Weighted roll. With entries 10, 40 and 100, a roll of 55 first fits under 100, so that
		// entry's Place is returned; rolls up to 10 land on the first entry.
		float result_ratio = (float)Random.Range(0f, m_CumulatedRatio);
		
		for(int i=0; i<m_ListItemRatio.Count; ++i)
		{
			float rand = (float)m_ListItemRatio.GetPriority(i);
			if(result_ratio<=rand)
			{
				// Records the outcome as an analytics design event before returning.
				GA.API.Design.NewEvent("Lab:GambleResult:" + m_ListItem[m_ListItemRatio[i]].m_Data.ResultFlurryName);
				return m_ListItemRatio[i];
			}
		}
		
		// Reached only when no entry is at or above the roll, for example with no profiles, and
		// falls back to 0.
		return 0;
	}
	
	public void SetAngle(float angle)
	{
		m_Angle = angle;
		// Wraps into range, so 370 becomes 10 and -30 becomes 330; exactly 360 is kept.
		while(m_Angle>360)
		{
			m_Angle -= 360;
		}
		
		while(m_Angle<0)
		{
			m_Angle += 360;
		}
		
		UpdateTransform();
	}
	
	public void AddAngle(float angle)
	{
		SetAngle(m_Angle + angle);
		// Uses the magnitude so the remaining distance shrinks for either spin direction.
		m_LeftDistance -= Mathf.Abs(angle);
	}
	
	public void Update()
	{
		// Every moving state advances by speed times frame time and only Result holds still; the
		// coroutines steer by changing m_Speed alone.
		switch(m_State)
		{
			case SpinWheelState.Neutral:
			{
				AddAngle(m_Speed * Time.deltaTime);
				break;
			}
			case SpinWheelState.TouchStick:
			{
				AddAngle(m_Speed * Time.deltaTime);
				break;
			}
			case SpinWheelState.FreeSpin:
			{
				AddAngle(m_Speed * Time.deltaTime);
				break;
			}
			case SpinWheelState.Closing:
			{
				AddAngle(m_Speed * Time.deltaTime);
				break;
			}
			case SpinWheelState.Result:
			{
				break;
			}
			
		}
	}
	
	/// <summary>
	/// Each transition has its own side effects. Neutral re-shows the mask and ready effect and
	/// sets an idle drift of -5 degrees per second, FreeSpin hides them and sets m_IsGambling, and
	/// Result stops the wheel.
	/// </summary>
	public void SetState(SpinWheelState newState)
	{
		m_State = newState;
		switch(m_State)
		{
			case SpinWheelState.Neutral:
			{
				m_Parent.InitEffect();
				m_Parent.m_BlackMaskRenderer.enabled = true;
				m_Parent.m_ReadyEffect.renderer.enabled = true;
				m_Parent.m_ReadyEffect.StartEffectAll();
				m_IsGambling = false;		
				SetSpeed(-5f);
				break;
			}
			
			case SpinWheelState.TouchStick:
			{
				break;
			}
			case SpinWheelState.FreeSpin:
			{
				m_Parent.m_BlackMaskRenderer.enabled = false;
				m_Parent.m_ReadyEffect.renderer.enabled = false;
				m_Parent.m_ReadyEffect.StopEffect();
				m_IsGambling = true;
				break;
			}
			case SpinWheelState.Closing:
			{
				break;
			}
			case SpinWheelState.Result:
			{
				SetSpeed(0);
				break;
			}
		}
	}
	
	void UpdateTransform()
	{
		foreach(GambleItem item in m_ListItem)
		{
			item.SetTransform(m_Angle, m_AngleUnit);
		}
	}
	
	/// <summary>
	/// Coroutine
	/// </summary>
	IEnumerator Co_FreeSpin(float amount)
	{
		float direction = amount<0?-1:1;
		float endsAt = m_FreeSpinEndsAtDistance;
		
		float fastDragAc = 1.4f;
		float slowDragAc = 3.0f;
		
		// Phase one sets speed to 1.4 times the remaining distance each frame, so it decays as the
		// target nears, until the speed is 3 or less. If the incoming speed is already that low,
		// this phase is skipped.
		while(Mathf.Abs(m_Speed) > slowDragAc)
		{
			SetSpeed(direction*m_LeftDistance*fastDragAc);
			yield return null;
		}
				
		// Phase two creeps at 3 degrees per second, growing by 1.4 each frame (3, 4.2, 5.88...),
		// until the distance is within m_FreeSpinEndsAtDistance.
		while(m_LeftDistance>endsAt)
		{
			SetSpeed(direction*slowDragAc);
			slowDragAc *= fastDragAc;
			yield return null;
		}
		
		SetState(SpinWheelState.Closing);
		StartCoroutine("Co_Closing", direction);
		yield return null;
	}
	
	IEnumerator Co_Closing(float direction)
	{
		float dragAc = 9.0f;
		float dragTime = 0.1f;
		
		// Adds up to 20% of a slot of jitter either way, then picks a constant speed that covers
		// the rest in 0.05 to 0.2 s. For example, 36 degrees over 0.1 s gives 360 degrees per
		// second.
		m_LeftDistance += m_AngleUnit * Random.Range(-0.2f, 0.2f);
		dragTime = Random.Range(0.05f, 0.2f);
		dragAc = m_LeftDistance/dragTime;
		
		// Stops within 5% of a slot; the leftover is dropped by snapping to the target, so the
		// visible result matches the chosen index.
		while(m_LeftDistance>0.05f * m_AngleUnit)
		{
			SetSpeed(direction*dragAc);
			yield return null;
		}
		
		m_LeftDistance = 0;
		SetAngle(m_TargetAngle);
		SetState(SpinWheelState.Result);
		
		StartCoroutine("Co_Result");
		yield return null;
	}
	
	IEnumerator Co_Result()
	{
		float waitTime = 1.0f;
		float endTime = Time.time + waitTime;
		
		m_Parent.m_ResultEffect.renderer.enabled = true;
		m_Parent.m_ResultEffect.StartEffect(0);
		m_Parent.m_BlackMaskRenderer.enabled = true;
		
		// The Wanted tier picks sounds and effects; Unbeilevable waits 2 s and the other tiers 1
		// s.
		switch((WantedType)(m_ListItem[m_IntendedResultIndex].m_Data.Wanted))
		{
			case WantedType.Poor:
			{
				UIController.Instance.PlaySFX("SFX_UI_GAMBLE_POOR", 0);
				break;
			}
			case WantedType.Good:
			{
				UIController.Instance.PlaySFX("SFX_CHARA", 0);
				m_Parent.m_GoodParticle.Play();
				endTime = Time.time + waitTime;
				break;
			}
			case WantedType.Unbeilevable:
			{
				UIController.Instance.PlaySFX("SFX_CHARA", 0);
				UIController.Instance.PlaySFX("SFX_GOODPOP", 0);
				UIController.Instance.PlaySFX("SFX_HURRAY", 0);
				
				m_Parent.m_EffectAssistant.renderer.enabled = true;
				m_Parent.m_EffectAssistant.StartEffectAll();
				
				m_Parent.m_EffectDoctor.renderer.enabled = true;
				m_Parent.m_EffectDoctor.StartEffectAll();
				
				m_Parent.m_Unbeilevable.renderer.enabled = true;
				m_Parent.m_EffectUnbeilevable.StartEffectAll();
				
				m_Parent.m_GoodParticle.Play();
				endTime = Time.time + waitTime*2.0f;
				break;
			}
		}
		
		// Only crystal and coin results are granted here, using the item's m_ResultAmount; each
		// grant is saved at once.
		if(m_ListItem[m_IntendedResultIndex].m_Data.ResultID == KeyChain.CURRENCY_Crystal)
		{
			m_Parent.m_CashInfo.AddCrystal(GameItemAddReason.Obtain, m_ListItem[m_IntendedResultIndex].m_ResultAmount, true);
			KeyValueManager.Save();
			m_Parent.RewardEffect_Crystal(m_ListItem[m_IntendedResultIndex], 1.0f);
		}
		else if(m_ListItem[m_IntendedResultIndex].m_Data.ResultID == KeyChain.CURRENCY_Coin)
		{
			m_Parent.m_CashInfo.AddMoney(GameItemAddReason.Obtain, m_ListItem[m_IntendedResultIndex].m_ResultAmount, true);
			KeyValueManager.Save();
			m_Parent.RewardEffect_Money(m_ListItem[m_IntendedResultIndex], 1.0f);
		}
		
		while(endTime>Time.time)
		{
			yield return null;
		}
		
		// Returning to Neutral resumes the idle drift and re-arms the ready effect before the
		// gamble mission check.
		SetState(SpinWheelState.Neutral);
		
		//완료미션 체크 OnGamble
		MissionManager.CheckMissionComplete(MissionCheckSituation.OnGamble, false, 0f);
		yield return null;
	}
	
	//coroutine fast
	IEnumerator Coroutine_FastFreeSpin(float amount)
	{
		float direction = amount<0?-1:1;
		float freeTime = Time.time + 0.3f;
		
		// The clamp uses the raw amount and the sign comes from direction, so -700 gives 480 and
		// then -480, while 2000 gives 1000.
		float freespeed = Mathf.Clamp(amount, 480f, 1000f);
		SetSpeed(direction * freespeed);
		
		while(Time.time<freeTime)
		{
			yield return null;
		}
		
		// Gap to the target along the spin direction, wrapped to be non-negative; a negative spin
		// from 100 to 270 gives -170 + 360 = 190.
		if(direction<0)
		{
			m_LeftDistance = m_Angle - m_TargetAngle;
			if(m_LeftDistance <0)
			{
				m_LeftDistance += 360;
			}
		}
		else
		{
			m_LeftDistance = m_TargetAngle - m_Angle;
			if(m_LeftDistance <0)
			{
				m_LeftDistance += 360;
			}
		}
		
		// The wheel keeps its burst speed while AddAngle counts the distance down to 3 degrees.
		while(m_LeftDistance>3.0f)
		{
			yield return null;
		}
		
		float endTime = Time.time+0.2f;
		// Final approach for 0.2 s at five times the remaining distance, for example 2 degrees
		// gives 10 degrees per second; the closing step then snaps.
		float endSpeed = m_LeftDistance * 5f;
		
		while(Time.time<endTime)
		{
			SetSpeed(direction*endSpeed);
			yield return null;
		}
		
		SetState(SpinWheelState.Closing);
		StartCoroutine("Coroutine_FastClosing", direction);
		yield return null;
	}
	
	IEnumerator Coroutine_FastClosing(float direction)
	{
		// Stops and snaps to the target in one frame, with no jitter.
		SetSpeed(0);
		SetAngle(m_TargetAngle);
		SetState(SpinWheelState.Result);
		
		StartCoroutine("Coroutine_FastResult");
		yield return null;
	}
	
	IEnumerator Coroutine_FastResult()
	{
		// The hold is 0.25 s, or 1.5 s for Unbeilevable.
		float endTime = Time.time + 0.25f;
		
		m_Parent.m_ResultEffect.renderer.enabled = true;
		m_Parent.m_ResultEffect.StartEffect(0);
		m_Parent.m_BlackMaskRenderer.enabled = true;
		
		switch((WantedType)(m_ListItem[m_IntendedResultIndex].m_Data.Wanted))
		{
			case WantedType.Poor:
			{
				UIController.Instance.PlaySFX("SFX_UI_GAMBLE_POOR", 0);
				break;
			}
			case WantedType.Good:
			{
				UIController.Instance.PlaySFX("SFX_CHARA", 0);
				m_Parent.m_GoodParticle.Play();
				break;
			}
			case WantedType.Unbeilevable:
			{
				UIController.Instance.PlaySFX("SFX_CHARA", 0);
				UIController.Instance.PlaySFX("SFX_GOODPOP", 0);
				UIController.Instance.PlaySFX("SFX_HURRAY", 0);
				
				m_Parent.m_EffectAssistant.renderer.enabled = true;
				m_Parent.m_EffectAssistant.StartEffectAll();
			
				m_Parent.m_EffectDoctor.renderer.enabled = true;
				m_Parent.m_EffectDoctor.StartEffectAll();
				
				m_Parent.m_Unbeilevable.renderer.enabled = true;
				m_Parent.m_EffectUnbeilevable.StartEffectAll();
				
				
				m_Parent.m_GoodParticle.Play();
				endTime = Time.time + 1.5f;
				break;
			}
		}
		
		if(m_ListItem[m_IntendedResultIndex].m_Data.ResultID == KeyChain.CURRENCY_Crystal)
		{
			// The fast path pays m_Data.Result_Amount with a false flag and a 0.8 reward-effect
			// value, unlike the normal path.
			m_Parent.m_CashInfo.AddCrystal(GameItemAddReason.Obtain, m_ListItem[m_IntendedResultIndex].m_Data.Result_Amount, false);
			KeyValueManager.Save();
			m_Parent.RewardEffect_Crystal(m_ListItem[m_IntendedResultIndex], 0.8f);
		}
		else if(m_ListItem[m_IntendedResultIndex].m_Data.ResultID == KeyChain.CURRENCY_Coin)
		{
			m_Parent.m_CashInfo.AddMoney(GameItemAddReason.Obtain, m_ListItem[m_IntendedResultIndex].m_Data.Result_Amount, false);
			KeyValueManager.Save();
			m_Parent.RewardEffect_Money(m_ListItem[m_IntendedResultIndex], 0.8f);
		}
		
		while(endTime>Time.time)
		{
			yield return null;
		}
		
		SetState(SpinWheelState.Neutral);
		
		//완료미션 체크 OnGamble
		MissionManager.CheckMissionComplete(MissionCheckSituation.OnGamble, false, 0f);
		yield return null;
	}
}
