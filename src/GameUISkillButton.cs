using UnityEngine;
using System.Collections;

public class GameUISkillButton : MonoBehaviour 
{
	/// <summary>
	/// 쿨타임이 다차기 전까지 컬러가 들어와 있는 형태를 만들어줌
	/// </summary>
	public bool m_ColorCoolTime = false;

	/// <summary>
	/// 스킬 백그라운드 영역
	/// Inspector 창에서 할당함
	/// </summary>
	public GameUIPlane m_BackPlane = null;

	/// <summary>
	/// 스킬 애니메이션 영역
	/// </summary>
	private GameUIPlane m_UIPlane = null;

	/// <summary>
	/// UIPlane 에 적용되는 이펙트 관련 클래스
	/// - UIButtonScale 이랑 비슷한 방식으로 돌아간다
	/// - UIButtonScale 은 Transform 에 적용되지만 LCEffectorC 은 GameUIPlane 에 적용된다
	/// - LCEffectorC 은 GameUIScale(GameUIPlaneScale) 라는 속성을 추가하여
	///   텍스쳐 이미지로 이루어진 Sprite UI 의 크기를 Scaling 시킨다
	/// </summary>
	private LCEffectorC m_Effector = null;

	/// <summary>
	/// 현재 GameTimer 저장용
	/// </summary>
	private GameTimer m_CurrentGameTimer = null;

	/// <summary>
	/// StartSkillTexture 텍스쳐
	/// - Disable 상태에서 Enable 상태로 변경되었을 때 세팅된다
	/// </summary>
	private string m_NormalTexture = string.Empty;

	/// <summary>
	/// EndSkillTexture 텍스쳐
	/// - Enable 상태에서 Disable 상태로 변경되었을 때 세팅된다
	/// </summary>
	public string m_DisabledTexture = string.Empty;

	private bool m_Enabled = true;

	private float m_Progress = -1.0f;

	public bool Enabled
	{
		set
		{
			if (m_Enabled != value)
			{
				m_Enabled = value;

				// As in GameUIHPBar, a state set before Start is remembered but not drawn.
				if (m_UIPlane == null)
					return;

				if(m_Enabled && m_NormalTexture.Length > 0)
				{
					m_UIPlane.SetTexture(m_NormalTexture);
				}
				else if(!m_Enabled && m_DisabledTexture.Length > 0)
				{					
					m_UIPlane.SetTexture(m_DisabledTexture);
				}

				m_UIPlane.UpdateMesh();
			}
		}
	}

	public float Progress
	{
		set
		{
			float progress = Mathf.Clamp01(value);

			if (m_Progress != progress)
			{
				m_Progress = progress;

				// Only x and y are copied back, so the z property is kept.
				Vector2 colorProperties = m_UIPlane.m_ColorProperties;
				colorProperties.x = progress;
				// The greyed look is used only while cooling down, unless m_ColorCoolTime keeps
				// full colour throughout.
				colorProperties.y = (m_Progress == 1.0f || m_ColorCoolTime) ? 0.0f : 0.05f;

				m_UIPlane.m_ColorProperties = colorProperties;
				m_UIPlane.UpdateMesh();
			}
		}
	}

	void Start ()
	{
		m_UIPlane = gameObject.GetComponent<GameUIPlane>();
		m_NormalTexture = m_UIPlane.m_TextureName;
		m_Effector = gameObject.GetComponent<LCEffectorC>();
		Progress = 1.0f;
	}

	/// <summary>
	/// 스킬 버튼 Texture 이름 - 아이콘
	/// - 그림파일
	/// </summary>
	public void SetSkillTexture(string textureName)
	{
		if (m_UIPlane != null)
		{
			m_NormalTexture = textureName;
			m_UIPlane.m_TextureName = textureName;
			m_UIPlane.UpdateMesh() ;
		}
	}

	/// <summary>
	/// 스킬에게 타이머를 전달받아
	/// 스킬의 쿨타임을 계산하는 함수
	/// </summary>
	/// <param name="timer">
	/// timer : 타이머를 제어하는 클래스
	/// </param>
	public void SetProgressByGameTimer(GameTimer timer)
	{
		// Coroutines cannot start on an inactive object, so the call is dropped.
		if (!gameObject.active) return;

		// Skill 입장에서도.. UISKillButton 에게 ProgressByGameTimer 의 정보를 넘길 때
		// 해당 스킬에 설정된 한도에서만 스킬 사용을 허가하게 되므로
		// 만약 아래 조건에 해당되는 경우는 절대로 없겠지만 코딩 상의 편리함을 위해 아래 처럼 했다.
		// 이미 이 함수가 호출된 상태로서, 이전에 호출되었던 동일한 종류의 타이머가 아직까지는 작동되고 있다면,
		// 단지 남은 시간이 이전 스킬보다 적을 경우에만 새로운 스킬에 의해 새로 갱신해준다.
		if (m_CurrentGameTimer != null && !m_CurrentGameTimer.Enabled)
		{
			m_CurrentGameTimer = null;
		}

		//처음 실행되거나, 쿨타임이 전부 다 돌은 상태에서, 타이머를 교체해야하는 상황일 때,
		if (m_CurrentGameTimer == null || m_CurrentGameTimer.RemainTime < timer.RemainTime)
		{
			// Coroutines are stopped and started by name, which is why the string form is used.
			StopCoroutine("CoRoutine_SetProgress");
			
			m_CurrentGameTimer = timer;
			StartCoroutine("CoRoutine_SetProgress", timer);
		}
	}

	/// 스킬의 쿨타임을 설정하는 함수
	public void SetProgressBySkill(Skill skill)
	{
		if (!gameObject.active) return;
		StopCoroutine("CoRoutine_SetProgress");
		m_CurrentGameTimer = null;
		StartCoroutine("CoRoutine_SetProgress", skill.Cooltime.Timer);		
	}

	/// <summary>
	/// GameTimer 에게서 쿨타임을 가져와서, 쿨타임 동안 타이머를 설정하는 함수
	/// </summary>
	/// <param name="timer"> 코루틴이 지속시간동안 지속실행되는 코루틴 </param>
	IEnumerator CoRoutine_SetProgress(GameTimer timer)
	{
		if(timer == null)
		{
			m_CurrentGameTimer = null;
			yield break;
		}

		// timer.RemainTime : 쿨타임 남은 시간(때문에 적어도 -1로 돌아가는 일은 없다)
		// timer.Progress : 쿨타임 남은 게이지

		//아직 쿨타임이 남아있는 상태의 상황이 넘어왔다면
		float remainTime = timer.RemainTime;
		// remainProgress is the part of the gauge still to fill; the loop adds it back over
		// remainTime seconds.
		float remainProgress = 1f - timer.Progress;

		//남은시간이 0일 경우(상태가 좋지 않은 경우)
		//progress 를 강제로 0으로 만든다.
		if(remainTime == 0f)
		{
			remainProgress = 0f;
		}
		
		float elapsedTime = 0.0f;
		Progress = 1 - remainProgress;

		//남은시간이 0이거나, 게이지가 모두 차있다면
		if (remainTime == 0f || remainProgress == 0f)
		{
			SetBackgroundEnable(true);
			m_CurrentGameTimer = null;
			yield break;
		}

		SetBackgroundEnable(false);
		
		//코루틴 시간
		while(true)
		{
			// 경과 시간을 계산, 
			elapsedTime += Time.deltaTime;

			// totalProgress : 현재 퍼센트 + elapsedTime / remainTime * remainProgress 
			float totalProgress = 1f - remainProgress + (elapsedTime / remainTime) * remainProgress;

			//체크된 시간이 끝났다면, break걸어주기
			if(totalProgress >= 1)
			{
				Progress = 1;
				break;
			}
			//아직 체크해야될 시간이 남았다면, Progress 설정해주기
			Progress = totalProgress;
			//다음 프레임 까지 기다리기
			yield return null;		
		}

		SetBackgroundEnable(true);
		StartEffect();

		// After the fill completes, flashes the plane for 0.2 seconds as a ready cue.
		StartCoroutine("CoRoutine_FullGauge");
		m_CurrentGameTimer = null;
	}

	IEnumerator CoRoutine_FullGauge()
	{
		// Writes the plane's colour properties field directly; x 0 and y 1 are the flash values,
		// then x 1 and y 0 restore the normal ready look.
		m_UIPlane.m_ColorProperties.x = 0;
		m_UIPlane.m_ColorProperties.y = 1;
		m_UIPlane.UpdateMesh();
		
		yield return new WaitForSeconds(0.2f);
		
		m_UIPlane.m_ColorProperties.x = 1;
		m_UIPlane.m_ColorProperties.y = 0;
		m_UIPlane.UpdateMesh();
	}

	/// <summary>
	/// SetProgressByGameTimer() 이 코루틴을 호출 하고있다 => 무장시킴
	/// 그 코루틴을 정지시키고, 배경 Enble 여부를 체크및 채택하고, 이펙트도 켜준다.
	/// </summary>
	public void SetUsable()
	{
		StopCoroutine("CoRoutine_SetProgress");
		
		SetBackgroundEnable (true);
		StartEffect();

		StartCoroutine("CoRoutine_FullGauge");
		m_CurrentGameTimer = null;
		Progress = 1;
	}

	/// <summary>
	/// m_Effector 변수가 null 이 아니고, 
	/// 오브젝트가 활성화 되어 있을때 LCEffectorC의 이펙트를 호출함
	/// </summary>
	public void StartEffect()
	{
        if (m_Effector != null && gameObject.active)
        {
			m_Effector.StopEffect();
			m_Effector.StartEffect(0);
		}
	}

	public void SetBackgroundEnable(bool status)
	{
		if (m_BackPlane == null) return;

		Vector3 properties = m_BackPlane.m_ColorProperties;
		
		// m_BackPlane 의 ColoProrperties 로 중첩되서 적용되지 않게 만든다.
		if (status && properties.x == 1f || !status && properties.x == 0f)
		{
			return;
		}

		properties.x = status ? 1 : 0;
		properties.y = status ? 0.0f : 0.01f;
		m_BackPlane.m_ColorProperties = properties;
		m_BackPlane.UpdateMesh();
	}
}
