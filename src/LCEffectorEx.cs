using UnityEngine;
using System.Collections;


[System.Serializable]
public class LCEffectEX
{
	public EffectTypeEX		m_EffectType;
	

	/// <summary>
	/// Copied onto both wrap modes of all four curves at start; only Once and ClampForever end the
	/// loop after progress passes 1, and any other mode keeps the coroutine running with the curves
	/// wrapping until StopEffect is called.
	/// </summary>
	public WrapMode			m_LoopType;
	public float			m_EffectDelayTime;
	
	/// <summary>
	/// Seconds for progress to go from 0 to 1; step is its reciprocal, so 2 seconds gives 0.5
	/// progress per second.
	/// </summary>
	public float			m_EffectTime;

	/// <summary>
	/// Destroys the whole GameObject once the loop ends, which happens only for Once or
	/// ClampForever.
	/// </summary>
	public bool				m_EndOfDestroy;


	public MonoBehaviour	m_EventListener;
	public int				m_EventID;

	
	/// <summary>
	/// Its value is the unclamped ratio from start to end: 0 is the start, 1 is the end, and 1.5
	/// overshoots.
	/// </summary>
	public AnimationCurve	m_Velocity = new AnimationCurve();
	
	
	
	/// <summary>
	/// Offsets along crossProducts[0] by (value - 1) times m_VelocityScaleX, so a curve that stays
	/// at 1 adds no sideways motion.
	/// </summary>
	public AnimationCurve	m_VelocityX = new AnimationCurve();

	public AnimationCurve	m_VelocityY = new AnimationCurve();

	public AnimationCurve	m_VelocityZ = new AnimationCurve();	
	
	public float			m_VelocityScaleX = 1;
	public float			m_VelocityScaleY = 1;
	public float			m_VelocityScaleZ = 1;

	/// <summary>
	/// Used only when m_UseStartValue is false; otherwise the transform's current position replaces
	/// it when the effect starts.
	/// </summary>
	public Vector3			m_StartValue = Vector3.one;

	public Vector3			m_EndValue = Vector3.one;

	/// <summary>
	/// Chooses localPosition or position both for reading the start and for writing the moved
	/// target.
	/// </summary>
	public bool				m_IsLocal = true;

	public bool				m_UseStartValue = true;
	

}

public class LCEffectorExC : MonoBehaviour
{
	public LCEffectEX[]	m_EffectTypes;
	
	public bool			m_PlayOnAwake;


	[HideInInspector]
	public Transform	m_Transfom;


	/// <summary>
	/// Set when an effect starts and cleared when one ends or is stopped; each effect's loop keeps
	/// its own flag.
	/// </summary>
	public bool			m_EffectStarted;

	
	/// <summary>
	/// Set in Awake, so the gizmo path is recomputed only before this object has awakened;
	/// afterwards the stored lines are redrawn unchanged.
	/// </summary>
	bool				gizmos_Awaked;
	/// <summary>
	/// 44 segments times two endpoints; every Move effect writes the same slots, so the last one in
	/// the array is what gets drawn.
	/// </summary>
	[HideInInspector]
	public Vector3[]	gizmos_Line = new Vector3[88];
	
	void Awake()
	{
		gizmos_Awaked = true;
		
		if (m_Transfom == null) 
		{
			m_Transfom = transform;
		}


		if( m_PlayOnAwake)
		{
			StartEffectAll();
		}
	}
	
	public void StartEffectAll()
	{
		// Each effect gets its own coroutine and they run at the same time, sharing
		// m_EffectStarted and the target transform.
		for (int i = 0;i < m_EffectTypes.Length; i++)		{
			StartEffect(i);
		}
	}
	
	public void StartEffect(int effectIndex)
	{
		if(	effectIndex >= m_EffectTypes.Length ||
			   effectIndex < 0)
		{
			Debug.LogWarning("[ Error ] Effect range error.");
			return;
		}

		// Started by name so that StopCoroutine("Co_Effect") can stop it.
		StartCoroutine("Co_Effect", effectIndex);
	}
	public void StopEffect()
	{
		// Stops every running Co_Effect on this behaviour at once; stopped effects send no
		// OnEffectEnd and never destroy the object.
		StopCoroutine("Co_Effect");
		m_EffectStarted = false;
	}
	
	
	
	IEnumerator Co_Effect(int effectIndex)
	{
		LCEffectEX effect = m_EffectTypes[effectIndex];

		float prograss = 0;

		float step = 1/effect.m_EffectTime;

		Vector3 lerpValule = Vector3.zero;


		Vector3 startValue = effect.m_StartValue;
		
		Vector3 endValue = effect.m_EndValue;
		
		Vector3 directionV = Vector3.zero;

		if( effect.m_UseStartValue )
		{
			if( effect.m_IsLocal)
			{
				startValue = transform.localPosition;
			}
			else
			{
				startValue = transform.position;
			}
		}

		directionV = endValue - startValue;
		
		effect.m_Velocity. postWrapMode	= effect.m_LoopType;
		effect.m_Velocity.preWrapMode	= effect.m_LoopType;
		
		effect.m_VelocityX.postWrapMode	= effect.m_LoopType;
		effect.m_VelocityX.preWrapMode	= effect.m_LoopType;
		
		effect.m_VelocityY.postWrapMode	= effect.m_LoopType;
		effect.m_VelocityY.preWrapMode	= effect.m_LoopType;
		
		effect.m_VelocityZ.postWrapMode	= effect.m_LoopType;
		effect.m_VelocityZ.preWrapMode	= effect.m_LoopType;
		
		
		// Each entry is directionV crossed with one unit axis, so it is perpendicular to the path
		// and scaled by its length; directionV (0,0,2) gives (0,2,0), (-2,0,0) and (0,0,0).
		Vector3[] crossProducts = 
		{		new Vector3(0, directionV.z, -directionV.y),
				new Vector3(-directionV.z, 0, directionV.x),
				new Vector3( directionV.y, -directionV.x, 0)
		};

		if(effect.m_EffectDelayTime !=0)
		{
			yield return new WaitForSeconds(effect.m_EffectDelayTime);
		}
		
		m_EffectStarted = true;
		bool effectRunning = true;
		
		while (effectRunning)
		{
			// The body still runs once more after this, so Once applies progress 0 on its last
			// frame and ClampForever applies 1.
			if (prograss > 1)
			{
				if (effect.m_LoopType == WrapMode.Once)
				{
					m_EffectStarted = false;					
					effectRunning = false;
					prograss = 0;
				}
				else if (effect.m_LoopType == WrapMode.ClampForever)
				{
					m_EffectStarted = false;					
					effectRunning = false;
					prograss = 1;
				}
			}

			lerpValule = Lerp(startValue, effect.m_EndValue, effect.m_Velocity.Evaluate(prograss))
				+ (effect.m_VelocityX.Evaluate(prograss) - 1) * effect.m_VelocityScaleX * crossProducts[0]
					+ (effect.m_VelocityY.Evaluate(prograss) - 1) * effect.m_VelocityScaleY * crossProducts[1]
					+ (effect.m_VelocityZ.Evaluate(prograss) - 1) * effect.m_VelocityScaleZ * crossProducts[2];
			
			
			switch(effect.m_EffectType)
			{
			case EffectTypeEX.Move:

				if( effect.m_IsLocal)
				{
					m_Transfom.localPosition = lerpValule;
				}
				else
				{
					m_Transfom.position = lerpValule;
				}
				
				break;
				
			}
			
			// Advanced after the position is applied, so the first frame after the delay uses
			// progress 0.
			prograss += Time.deltaTime * step;
			yield return null;
		}

		if( effect.m_EventListener !=null )
		{
			effect.m_EventListener.SendMessage("OnEffectEnd",effect.m_EventID);
		}
		
		if(effect.m_EndOfDestroy)
		{
			Destroy(gameObject);
		}
		
	}
	void OnDrawGizmos()
	{
		if (m_EffectTypes == null)
			return;
		// Restores the length if the serialized array is shorter, since the loops below index up
		// to 87.
		if (gizmos_Line.Length < 88)
		{
			gizmos_Line = new Vector3[88];
		}
		
		
		Gizmos.color = Color.blue;
		
		if(!gizmos_Awaked)
		{
			for (int p = 0; p  < m_EffectTypes.Length; p ++)
			{
				if (m_EffectTypes[p].m_EffectType != EffectTypeEX.Move)
				{
					continue;
				}
				
				Vector3 startValue = m_EffectTypes[p].m_StartValue;
				
				Vector3 endValue = m_EffectTypes[p].m_EndValue;
				
				Vector3 point = Vector3.zero, old = Vector3.zero;

				Vector3 directionV = Vector3.zero;

				if( m_EffectTypes[p].m_UseStartValue )
				{
					if( m_EffectTypes[p].m_IsLocal)
					{
						startValue = transform.localPosition;
					}
					else
					{
						startValue = transform.position;
					}
				}

				directionV = endValue - startValue;
				old = startValue;

				Vector3[] crossProducts = 
				{		new Vector3(0, directionV.z, -directionV.y),
						new Vector3(-directionV.z, 0, directionV.x),
						new Vector3( directionV.y, -directionV.x, 0)
				};


				
				// Samples progress 0, 0.025, ... 1.075, joining each point to the previous one
				// starting from startValue.
				for (int i = 0; i < 44; i++)        // gizmos 갯수는 44
				{
					float evalue = i * 0.025f;
					
					point = Lerp(startValue, m_EffectTypes[p].m_EndValue, m_EffectTypes[p].m_Velocity.Evaluate(evalue))
						+ (m_EffectTypes[p].m_VelocityX.Evaluate(evalue) - 1) * m_EffectTypes[p].m_VelocityScaleX * crossProducts[0]
						+ (m_EffectTypes[p].m_VelocityY.Evaluate(evalue) - 1) * m_EffectTypes[p].m_VelocityScaleY * crossProducts[1]
						+ (m_EffectTypes[p].m_VelocityZ.Evaluate(evalue) - 1) * m_EffectTypes[p].m_VelocityScaleZ * crossProducts[2];
					
					if(m_EffectTypes[p].m_IsLocal)

					{
						Transform gizmoTransform = m_Transfom != null ? m_Transfom : transform;
						// Shifts local points by world minus local position, which moves them into
						// world space only by translation.
						gizmos_Line[2 * i]	  = old + gizmoTransform.position - gizmoTransform.localPosition ;
						gizmos_Line[2 * i + 1] = point + gizmoTransform.position - gizmoTransform.localPosition ;
					}
					else
					{
						gizmos_Line[2 * i]	  = old ;
						gizmos_Line[2 * i + 1] = point ;
					}
					old = point;
				}
			}
		}
		// All 44 slots are drawn even when no Move effect filled them.
		int gizmoCount = gizmos_Line.Length / 2;
		for (int i = 0; i < gizmoCount; i++)
		{
			Gizmos.DrawLine(gizmos_Line[2 * i], gizmos_Line[2 * i + 1]);
		}

	}
	
	/// <summary>
	/// Not clamped, so a ratio of 1.5 from 0 to 10 gives 15.
	/// </summary>
	Vector3 Lerp(Vector3 start, Vector3 end, float ratio)
	{
		return start * (1 - ratio ) + end * ratio;
	}
	
	
	float LerpF(float start, float end, float ratio)
	{
		return start * (1 - ratio ) + end * ratio;
	}
}
