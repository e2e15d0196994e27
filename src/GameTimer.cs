using UnityEngine;

public class GameTimer
{
	// 한주기를 1이라 할 때 Delay 되는 시간
	private float m_Delay;

	// Tick 주기
	private float m_Interval;

	// 타이머가 실행되는 한계 시간
	// 0 이면 한계없이 실행됨
	private float m_LoopDuration;

	// 다음 Tick이 발생하는 시간
	// 타이머가 작동한 시간을 누적시켜 Interval을 계속 더하면서 Tick을 발생시킴
	private float m_NextTickTime;
		
	// 경과 시간, 0에서부터 시작해서 타이머가 동작할 동안 지속적으로 누적되는 시간
	// 실행되는 동안 계속해서 누적함
	private float m_ElapsedTime;

	// 타이머 가동 여부
	private bool m_Enabled;

	// 타이머 배속
	// 기본값이 1이며, 1보다 크면 빨라지고 1보다 작으면 느려진다.
	private float m_TimeScale = 1;

	/// <summary>
	/// Runs forever with no loop duration; the timer ticks once after the interval and then stops.
	/// </summary>
	public GameTimer(float interval)
	{
		// LoopDuration으로 0을 넘기면 무한 실행되는 타이머 생성됨.
		Init(interval, 0, 0);
		Stop();
		Start();
	}

	// loopDuration은 시간으로, Interval 만큼 흘러가면 Tick이 일어난다.
	public GameTimer(float interval, float loopDuration)
	{
		Init(interval, loopDuration, 0);

		Start();
	}

	//loopCount 은 반복 횟수 
	// Ex) 개구리는 총 3번 점프, 물고기는 총 6번 점프 따라 여기에 들어가는 값이 다름 
	// Ex2)  loopCount가 5이면 5번 반복하니깐 5가 들어감
	//Ex3) delay: 10이면 10초 후에 쇼크웨이브 타이머를 시작함
	public GameTimer(float interval, int loopCount, float delay)
	{
		// loopCount is not used; m_LoopDuration is still 0 here, so this makes a single-tick timer
		// after delay plus interval.
		Init(interval, m_LoopDuration, delay);

		Start();
	}

	// 예) 
	// OnStart, OnceAt(n), LoopInterval(n, m, s) 중 하나의 값
	public GameTimer(Data_SkillActionType skillActionTypeData)
	{
		switch (skillActionTypeData.Type)
		{
			// 즉시 실행
			// 만약 0.05라는 값을 세팅하면 챠지바 게이지가 꽉차기 전에 버튼을 땔 경우 lock 해제가 씹히는 문제가 발생
			// 강제로 0으로 처리하여 처리한다
			case SkillActionType.OnStart:
				Init(0, 0, 0);
				break;

			// OnceAt(Time)
			// n초 후 한번만 발동
			// ex : 4초 후 낙뢰 폭격
			case SkillActionType.OnceAt:
				Init(skillActionTypeData.ArgTime1, 0, 0);
				break;

			// LoopInterval(HowFirst, HowLast, Interval)
			// s 초 후부터 n 초 후까지 m초 간격으로 작동 
			// ex : 5초 후부터 10초 후까지 1.5초 간격으로 낙뢰 폭격
			case SkillActionType.LoopInterval:
				// Ticks every ArgTime3 seconds from ArgTime1 until ArgTime2.
				Init(skillActionTypeData.ArgTime3, skillActionTypeData.ArgTime2 - skillActionTypeData.ArgTime1, skillActionTypeData.ArgTime1);
				break;
		}
		Start();
	}

	public float TimeScale
	{
		get
		{
			return m_TimeScale;
		}
		set
		{
			m_TimeScale = value;
		}
	}

	public float Interval
	{
		get
		{
			return m_Interval;
		}
	}

	/// <summary>
	/// Fraction of the cycle done; a zero interval always reports finished.
	/// </summary>
	public float Progress
	{
		get
		{
			if (m_LoopDuration < 0f || m_Interval == 0f)
			{
				return 1f;
			}

			// m_LoopDuration > 0 일 경우 반환
			if (m_LoopDuration != 0f)
			{
				return Mathf.Max(0f, (m_ElapsedTime - m_Delay) / (float)m_LoopDuration);
			}

			// m_LoopDuration == 0 일 경우 반환
			return Mathf.Max(0f, (m_ElapsedTime - m_Delay) / (float)m_Interval);
		}
	}

	public bool Enabled
	{
		get
		{
			return m_Enabled;
		}
	}

	public float RemainTime
	{
		get
		{
			if (!m_Enabled)
			{
				return 0f;
			}
			// Scaled by the timer's speed: interval 4, progress 0.25, scale 2 leaves 1.5 seconds.
			return (float)m_Interval * (1 - Progress) / m_TimeScale;
		}
	}
	
	public void Init(float interval, float loopDuration, float delay)
	{
		m_Interval = interval;
		m_LoopDuration = loopDuration;
		m_Delay = delay;
	}

	/// <summary>
	/// 호출 시 타이머가 처음부터 시작하도록 처리
	/// </summary>
	public void Start()
	{
		// 이 타이머 클래스가 시작될 때 설정된 대기 시간을 넘겨서 한번씩 돌도록 설정
		m_ElapsedTime = 0;
		// Looping timers tick first at the delay; single timers tick at delay plus interval.
		if (m_LoopDuration == 0)
		{
			m_NextTickTime = m_Delay + m_Interval;
		}
        else
        {
            m_NextTickTime = m_Delay;
        }
		m_Enabled = true;
	}

	// 반복해서 호출됨
	public void Loop()
	{
		// 일정 시간 간격마다 반복해서 넘겨서 이벤트 발생 
		m_NextTickTime += m_Interval;

	}

	public void Stop()
	{
		m_Enabled = false;
	}

	/// <summary>
	/// Tick 타이밍이 넘었으면 true 
	/// </summary>
	/// <param name="time">Tick 넘김 여부를 판단하기 위해 경과된 시간</param>
	public bool Update(float time)
	{
		if(!m_Enabled)
		{
			return false;
		}
			
		// 매 프레임마다 실행되는 부분에서 전달받은 Time 만큼 누적
		m_ElapsedTime += time * m_TimeScale;
		
		// 타이머가 동작하도록 설정된 시한이 지났을 경우
		if(m_LoopDuration != 0 && m_ElapsedTime >= m_Delay + m_LoopDuration)
		{
			Stop();
		}

		// 다음 Tick 시간이 되었을 경우
		if (m_ElapsedTime >= m_NextTickTime) 
		{
			// Single-shot timers stop after their one tick; looping ones move the next tick one
			// interval on.
			if(m_LoopDuration != 0)
			{
				Loop();
			}
			else
			{
				Stop();
			}
			return true;

		}

		return false;
	}
		
	/// <summary>
	/// Example: 75.25 seconds gives "1:15.25"; seconds are not zero-padded, so 65 gives "1:5.0".
	/// </summary>
	public static string TimeToString(float seconds)
	{
		int seconds2 = (int)seconds;
		int minute = seconds2 / 60;
		int second = seconds2 - minute * 60;
		float milisecond = (seconds - seconds2) * 100;

		return minute.ToString() + ":" + second.ToString() + "." + ((int)milisecond).ToString();
	}
}
