/*
 * Plays tween effects on this object. Each entry in the effect list moves, scales or rotates the
 * transform, or scales a GameUIPlane, by blending from a start value to an end value along a curve
 * over a set time. StartEffect runs one entry as a coroutine, and StopEffect stops all of them by
 * name. When an entry finishes on its own, an optional listener receives OnEffectEnd.
 */
using UnityEngine;
using System.Collections;

public class LCEffectorC : MonoBehaviour {
	
	public LCEffect[] m_EffectTypes;

	public bool m_PlayOnAwake = false;
	
	private GameUIPlane m_GameUIPlane;
	
	[HideInInspector]
	public Transform m_Transfom;
	
	public LCEffect[] EffectTypes
	{
		get
		{
			return m_EffectTypes;
		}
		set
		{
			// The setter stores duplicates rather than the caller's entries, so later edits to the
			// passed array do not reach this component.
			m_EffectTypes = new LCEffect[value.Length];
			
			int i=0;
			
			foreach( LCEffect t in value )
			{
				LCEffect effect = t.Duplicate();
				m_EffectTypes[i++] = effect;
			}
		}
	}
	
	void Awake ()
	{
		if( m_Transfom == null )
		{
			m_Transfom = transform;	
		}
		
		if( m_PlayOnAwake )
		{	
			StartEffectAll();
		}
	}
	
	
	public void StartEffectAll()
	{
		for( int i = 0; i < m_EffectTypes.Length; ++i )
		{
			StartEffect( i );
		}
	}
	
	public void StartEffect( int effectIndex )
	{
		if( effectIndex >= m_EffectTypes.Length || effectIndex < 0 ) 
		{
			Debug.LogWarning( "[ Error ] Effect range error." );
			return;	
		}
		
		// Starting the coroutine by name is what lets StopEffect stop it, and every running effect
		// stops together.
		StartCoroutine( "Co_Effect" , effectIndex );
	}
	
	public void StopEffect()
	{
		StopCoroutine( "Co_Effect" );
	}
	
	IEnumerator Co_Effect( int effectIndex )
	{
		bool m_EffectStarted = false;

		LCEffect effect = m_EffectTypes[effectIndex];
		
		float prograss = 0;
		// Progress advances by deltaTime times step each frame; for example, an effect time of 0.5
		// gives a step of 2 and reaches 1 after about half a second.
		float step = 1f / effect.m_EffectTime;
		
		Vector3 lerpValule = Vector3.zero;
		Vector3 startValue = effect.m_StartValue;
		
		// The start value is replaced with the current value of the property the effect drives.
		if( effect.m_UseStartValue )
		{
			switch( effect.m_EffectType )
			{
				case EffectType.Scale:
					startValue = m_Transfom.localScale;
				break;
				
				case EffectType.Rotate:
					if( effect.m_IsLocal )
					{
						startValue = m_Transfom.localEulerAngles;
					}
					else
					{
						startValue = m_Transfom.eulerAngles;
					}
				break;
				
				case EffectType.GameUIScale:
					if( m_GameUIPlane == null )
					{
						m_GameUIPlane = gameObject.GetComponent<GameUIPlane>() ;
					}
					if( m_GameUIPlane != null )
					{
						startValue = m_GameUIPlane.m_Scale;
					}
				break;
				
				default:
					if( effect.m_IsLocal )
					{
						startValue = transform.localPosition;
					}
					else
					{
						startValue = transform.position;
					}
				break;
			}
		}
		
		// The curve is evaluated with the loop type as its wrap mode, so progress past 1 repeats
		// or ping-pongs instead of clamping.
		effect.m_Velocity.postWrapMode = effect.m_LoopType;
		effect.m_Velocity.preWrapMode = effect.m_LoopType;
		
		m_EffectStarted = true;
		
		if( effect.m_EffectDelayTime != 0 )
		{
			yield return new WaitForSeconds( effect.m_EffectDelayTime );
		}

		while( m_EffectStarted )
		{
			// Only Once and ClampForever end the loop, after one last frame drawn at progress 0 or
			// 1. With other wrap modes the coroutine runs until StopEffect is called.
			if( prograss > 1 )
			{
				if( effect.m_LoopType == WrapMode.Once )
				{
					m_EffectStarted = false;
					prograss = 0;
				}
				else if( effect.m_LoopType == WrapMode.ClampForever )
				{
					m_EffectStarted = false;
					prograss = 1;
				}
			}
		
			lerpValule = Lerp( startValue, effect.m_EndValue, effect.m_Velocity.Evaluate( prograss ) );

			switch( effect.m_EffectType )
			{
				case EffectType.Move:
					if( effect.m_IsLocal )
					{
						m_Transfom.localPosition = lerpValule;
					}
					else
					{
						m_Transfom.position = lerpValule;
					}
				break;
				
				case EffectType.Scale:
					m_Transfom.localScale = lerpValule;
				break;
				
				case EffectType.Rotate:
					if( effect.m_IsLocal )
					{
						m_Transfom.localEulerAngles = lerpValule;
					}
					else
					{
						m_Transfom.eulerAngles = lerpValule;
					}
				break;
				
				case EffectType.GameUIScale:
					if( m_GameUIPlane == null )
					{
						m_GameUIPlane = gameObject.GetComponent<GameUIPlane>() ;
					}
					if( m_GameUIPlane != null )
					{
						m_GameUIPlane.m_Scale = lerpValule;
						m_GameUIPlane.UpdateMesh();
					}
				break;
				default:
                break;
			}
			
			prograss += Time.deltaTime  * step;
			
			yield return null;
		}
		
		if( effect.m_EventListener != null )
		{
			// Reached only on a natural finish; stopping through StopEffect sends no message.
			effect.m_EventListener.SendMessage( "OnEffectEnd", effect.m_EventID );
		}
	}
	
	Vector3 Lerp( Vector3 start, Vector3 end, float ratio )
	{
		// The ratio is not clamped, so curve values outside 0 to 1 overshoot the end points.
		return start * (1 - ratio) + end * (ratio);
	}
	
	void OnDrawGizmos()
	{
	}
}
