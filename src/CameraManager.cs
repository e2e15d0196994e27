/*
 * Fits a fixed 960x640 logical view onto the device screen and scrolls the stage under it so the
 * current player character stays in view. Awake works out the orthographic size, letterbox margins
 * and scale ratio from the screen aspect. Initialize must run before the first LateUpdate, because
 * it fetches the managers and stage that LateUpdate reads and centres the stage on the hero. Each
 * frame LateUpdate shifts the stage to keep the hero inside a scroll window and clamps it to the
 * stage limits. It then adds the quake or slide offset held in m_CameraEffectValue, stores the
 * result in CurrentPosition and asks the game and GUI managers to refresh.
 */
using UnityEngine;
using System.Collections;
#pragma warning disable

public class CameraManager : MonoBehaviour
{
	private static float				m_CameraOrthoSize	= 320;
	private static float				m_CameraWidth		= 960;
	private static float				m_CameraHeight		= 640;
	
	private static float				m_ScreenSizeMarginX;
	private static float				m_ScreenSizeMarginY;
	
	private static float				m_ScreenSizeRatio	= 1.0f;
	/// <summary>
	/// Shake or slide offset written by the quake and slide coroutines and added to the stage
	/// position on every LateUpdate.
	/// </summary>
	private Vector3						m_CameraEffectValue = new Vector3(0, 0, 0);
	/// <summary>
	/// Generation counter: each quake coroutine remembers the value it started with and ends once
	/// StopQuake bumps it.
	/// </summary>
	private int							m_QuakeStopCount	= 0;
	
	private ObjectManager				m_ObjectManager;
	private GameManager					m_GameManager;
	private GUIManager					m_GUIManager;
	private GameObject					m_StageObject;
	
	public static float CameraOrthoSize
	{
		get{ return m_CameraOrthoSize; }
	}

	public static float CameraWidth
	{
		get{ return m_CameraWidth; }
	}

	public static float CameraHeight
	{
		get{ return m_CameraHeight; }
	}
	
	public static float ScreenSizeMarginX
	{
		get{ return m_ScreenSizeMarginX; }
	}
	
	public static float ScreenSizeMarginY
	{
		get{ return m_ScreenSizeMarginY; }
	}
	
	public static float ScreenSizeRatio
	{
		get{ return m_ScreenSizeRatio; }
	}
	
	/// <summary>
	/// Stage x offset as last applied, shake included; its negation is the logical x at the view
	/// centre, which is how GetVisibleStageCenter reads it.
	/// </summary>
	public static float		CurrentPosition;

	void Awake()
	{
		m_CameraWidth = 960;
		m_CameraHeight = 640;
		
		// Screen wider than 3:2 gets side margins. For 1136x640 the ratio 1.775 beats 1.5, so
		// ortho size = (640/(640/640))*0.5 = 320, margin X = (1136 - 640*1.5)*0.5 = 88 and ratio =
		// 640/640 = 1.
		if(((float)Screen.width / (float)Screen.height) > (m_CameraWidth / m_CameraHeight))
		{
			m_CameraOrthoSize = (Screen.height / (Screen.height / m_CameraHeight)) * 0.5f;
			m_ScreenSizeMarginX = (Screen.width - Screen.height * (m_CameraWidth/m_CameraHeight)) * 0.5f;
			m_ScreenSizeMarginY = 0;
			m_ScreenSizeRatio = m_CameraHeight / ((float)Screen.height);
		}
		else
		{
			// Narrower screen gets top and bottom margins. For 1024x768: ortho =
			// (768/(1024/960))*0.5 = 360, margin Y = (768 - 1024*640/960)*0.5 ≈ 42.7, ratio =
			// 640/(768 - 85.3) ≈ 0.9375.
			m_CameraOrthoSize = (Screen.height / (Screen.width / m_CameraWidth)) * 0.5f;
			m_ScreenSizeMarginX = 0;
			m_ScreenSizeMarginY = (Screen.height - Screen.width * (m_CameraHeight/m_CameraWidth)) * 0.5f;
			m_ScreenSizeRatio = 640f/(Screen.height - m_ScreenSizeMarginY * 2f);
		}
		
		Camera.mainCamera.orthographicSize = m_CameraOrthoSize;
		Camera.mainCamera.backgroundColor = Color.black;
	}
	
	public void Initialize()
	{
		this.enabled = true;
		
		m_ObjectManager = TriggerManager.ObjectManagerInstance;
		m_GameManager = TriggerManager.GameManagerInstance;
		m_GUIManager = TriggerManager.GUIManagerInstance;
		
		m_StageObject = TriggerManager.Instance.Stage;
		
		LogicComponent currentPC = m_ObjectManager.CurrentPC;
		Vector3 activeHeroScreenPosition = LogicalVector2.ConvertToScreenPosition(currentPC.Position);

		// Placing the stage at minus the hero's screen x puts the hero at the view centre.
		m_StageObject.transform.localPosition = new Vector3(-activeHeroScreenPosition.x, 0, 0);
		CurrentPosition = -activeHeroScreenPosition.x;
	}
	
	void LateUpdate()
	{
		Vector3 nextedPosition = m_StageObject.transform.localPosition;
		// The scroll window is the visible span minus a ScrollRatio share of the width on each
		// side. With the stage at 0 and a ratio of 0.25 it would run from -240 to 240.
		float leftScrollPosition = -nextedPosition.x - m_CameraWidth * 0.5f + m_CameraWidth * VisualConstants.ScrollRatio;
		float rightScrollPosition = -nextedPosition.x + m_CameraWidth * 0.5f - m_CameraWidth * VisualConstants.ScrollRatio;
		
		LogicComponent currentPC = m_ObjectManager.CurrentPC;
		Vector3 hereoLocalPosition = currentPC.gameObject.transform.localPosition;
		
		// A hero past either window edge moves the stage by exactly the overshoot, so the hero
		// ends up on that edge.
		if (hereoLocalPosition.x < leftScrollPosition)
		{
			nextedPosition.x += leftScrollPosition - hereoLocalPosition.x;
		}
		else if(hereoLocalPosition.x > rightScrollPosition)
		{
			nextedPosition.x -= hereoLocalPosition.x - rightScrollPosition;
		}
		
		// 0 is the left end of the stage. The right limit treats the stage as StageLimit.z*2 wide;
		// for example z = 1000 gives a minimum of -(2000 - 960) = -1040.
		if(nextedPosition.x > 0)
		{
			nextedPosition.x = 0;
		}
		else if(nextedPosition.x < -(GlobalVariables.StageLimit.z * 2f - m_CameraWidth))
		{
			nextedPosition.x = -(GlobalVariables.StageLimit.z * 2f - m_CameraWidth);
		}
		
        nextedPosition.y = 0;        
        // The effect offset is added after clamping, so a shake can move the view slightly past
        // the stage limits, and its x is included in CurrentPosition.
        nextedPosition += m_CameraEffectValue;
        
		m_StageObject.transform.localPosition = nextedPosition;
        CurrentPosition = nextedPosition.x;
        
		m_GameManager.UpdateBackground();
        m_GUIManager.UpdateCamera();
	}

	public void StartQuake(float amount, float duration)
	{
		StartCoroutine(Co_UpdateQuake(amount, duration));
	}

	public void StopQuake()
	{
		StopCoroutine("Co_UpdateQuake");
		// Running quakes end when they see this count change.
		m_QuakeStopCount++;
		
		m_CameraEffectValue.x = m_CameraEffectValue.y = 0.0f;
	}

	public void StartSlide(float amount, float peakDuration, float totalDuration)
	{
		StartCoroutine(Co_UpdateSlide(amount, peakDuration, totalDuration));
	}

	public void StopSlide()
	{
		StopCoroutine("Co_UpdateSlide");
		
		m_CameraEffectValue.x = m_CameraEffectValue.y = 0.0f;
	}

	IEnumerator Co_UpdateQuake(float amount, float duration)
	{
		// A zero duration means 10,000,000 seconds, so the quake effectively runs until StopQuake.
		if(duration == 0)
			duration = 10000000;
		
		float lifeTime = Time.time + duration;
		int stopCount = m_QuakeStopCount;
		
		while(Time.time < lifeTime && stopCount == m_QuakeStopCount)
		{
			// With amount zero or below the offset is left untouched, and the loop just waits out
			// the time.
			if(amount > 0)
			{
				m_CameraEffectValue.x = SimpleRNG.RandomRange(-amount, amount);
				m_CameraEffectValue.y = SimpleRNG.RandomRange(-amount, amount);
			}

			yield return 0;
		}
		
		m_CameraEffectValue.x = m_CameraEffectValue.y = 0.0f;
	}
	
	IEnumerator Co_UpdateSlide(float amount, float peakDuration, float totalDuration)
	{
		float targetAmount = amount;
		float startAmount = 0.0f;
		
		float halfTime = Time.time + peakDuration;
		float lifeTime = Time.time + totalDuration;
		
		while(Time.time < halfTime)
		{
			// The blend factor is never below 1, so x reaches targetAmount on the first frame. It
			// goes past the target when deltaTime exceeds peakDuration.
			m_CameraEffectValue.x += (targetAmount - m_CameraEffectValue.x) * Mathf.Max(1.0f, Time.deltaTime / peakDuration);
			
			yield return 0;
		}
		
		while(halfTime <= Time.time && Time.time < lifeTime)
		{
			// The same factor sends x back to startAmount (0) on the first frame of the second
			// phase.
			m_CameraEffectValue.x += (startAmount - m_CameraEffectValue.x) * Mathf.Max(1.0f, Time.deltaTime / (totalDuration - peakDuration));
			
			yield return 0;
		}
		
		m_CameraEffectValue.x = m_CameraEffectValue.y = 0.0f;
	}
	
	public virtual LogicalVector2 GetVisibleStageCenter()
	{
		// The view-centre x comes from CurrentPosition; y is fixed at half of StageLimit.w, and
		// every call also reports the centre to ReplayRecorder.
		LogicalVector2 cameraCenter = LogicalVector2.CreatePosition(new Vector3(-CameraManager.CurrentPosition, 0, 0));
		cameraCenter.y = GlobalVariables.StageLimit.w * 0.5f;
		
		ReplayRecorder.CameraCenter(cameraCenter);
		
		return cameraCenter;
	}
}
