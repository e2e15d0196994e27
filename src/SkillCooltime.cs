using System;
using UnityEngine;

/// <summary>
/// Cooldown state: usable until Use(), then usable again only once the timer has run out.
/// </summary>
public class SkillCooltime
{
    public GameTimer Timer { get { return m_Timer; } }
    public float TimeScale { get { return m_Timer.TimeScale; } set { m_Timer.TimeScale = value; } }

    bool m_Usable;
    public bool Usable { get { return m_Usable; } }

    /// <summary>쿨타임 진행상태 (%)</summary>
    public float Progress { get { return m_Usable ? 1.0f : m_Timer.Progress; } }

    /// <summary>쿨타임중일때 사용. 남은 쿨타임 </summary>
    public float RemainTime { get { return m_Usable ? 0.0f : m_Timer.RemainTime; } }

    GameTimer m_Timer;

    public SkillCooltime(float interval)
    {
        m_Usable = true;
        // The second argument of 0 is passed to GameTimer as it stands; the timer is stopped until
        // Use().
        m_Timer = new GameTimer(interval, 0);
        m_Timer.Stop();
    }

    /// <summary>쿨타임 관계없이 스킬 즉시 사용 가능하게하는 것.
    /// 예) 부활</summary>
    public void SetSkillUsable()
    {
        m_Usable = true;
        // Stopping the timer keeps Update from touching a skill that is already usable.
        m_Timer.Stop();
    }

    /// <summary>스킬 사용함</summary>
    public void Use()
    {
        m_Usable = false;
        m_Timer.Start();
    }

    /// <summary>쿨타임 갱신</summary>
    public void Update(float deltaTime)
    {
        if (m_Usable == false)
        {
            //Update()는 타이머가 끝날때만 true를 리턴한다.
            if (m_Timer.Update(deltaTime))
                m_Usable = true;    //끝났다면 사용가능하다.
        }
    }


}
