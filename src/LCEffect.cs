/*
 * Serializable settings for one tweened effect: type, loop mode, velocity curve, delay, duration,
 * start and end vectors, the local flag, and an event listener with an ID. Duplicate copies every
 * field into a new instance. The AnimationCurve and the listener are references, so the copy
 * shares them with the source.
 */
using UnityEngine;

[System.Serializable]
public class LCEffect
{
    public EffectType m_EffectType;            //이벤트타입
    public WrapMode m_LoopType;               //Loop 타입
    public AnimationCurve m_Velocity = new AnimationCurve();
    public float m_EffectDelayTime;            //딜레이 타임
    public float m_EffectTime;             //시간
    public Vector3 m_EndValue = Vector3.one;   //최종값
    public Vector3 m_StartValue = Vector3.one; //  시작값
    public bool   m_IsLocal  = true;           //local
    public bool   m_UseStartValue = true;      //시작값을 쓸것인지

    public MonoBehaviour m_EventListener;
    public int m_EventID;

    public LCEffect() { }

    public LCEffect Duplicate()
    {
        return new LCEffect()
        {
            m_EffectType = m_EffectType,
            m_LoopType = m_LoopType,
            m_Velocity = m_Velocity,
            m_EffectDelayTime = m_EffectDelayTime,
            m_EffectTime = m_EffectTime,
            m_StartValue = m_StartValue,
            m_EndValue = m_EndValue,
            m_IsLocal = m_IsLocal,
            m_UseStartValue = m_UseStartValue,
            m_EventListener = m_EventListener,
            m_EventID = m_EventID
        };
    }
}
