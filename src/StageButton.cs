/*
 * Configures one stage selection button from the player's stage status. ConnectListener points
 * each method deliverer at a listener, and its overloads also set the event ID and a category
 * texture. Refresh reads the stage status and drives the lock state, the NEW effect, a one-time
 * clear effect and the star icons. Co_ClearEffect fades and enlarges the lock image until it
 * disappears.
 */
using System.Collections;
using UnityEngine;

public class StageButton : LCButtonC 
{
	public StageCategory m_Category;
	public int           m_StageID;

	/// <summary>
	/// Stays null for a category outside the five handled, which makes the texture lookup name
	/// "_Playable".
	/// </summary>
	private string    m_TextureID;
	
	// 0. 각종 이미지들
	public MeshRenderer     m_ImgLocked;
	public MeshRenderer     m_ImgStar1;
	public MeshRenderer     m_ImgStar2;
	public MeshRenderer     m_ImgStar3;
	public LCEffectorC      m_NewEffect;
	
	// 2. effect
	private Color StartColor = new Color(1f, 1f, 1f, 1f);
	private Color EndColor = new Color(1f, 1f, 1f, 0f);
	private Vector3 StartScale = Vector3.one;
	private Vector3 EndScale = Vector3.one * 5;
	
	public void ConnectListener(LCEventListenerC owner)
	{
		foreach (MethodDeliver m in m_MethodDeliver)
		{
			m.m_EventListener = owner;
		}
	}

	public void ConnectListener(LCEventListenerC owner, int eID)
	{
		foreach (MethodDeliver m in m_MethodDeliver)
		{
			m.m_EventListener = owner;
			m.m_EventID       = eID;
		}
	}

	public void ConnectListener(LCEventListenerC owner, int eID, StageCategory category)
	{
		foreach (MethodDeliver m in m_MethodDeliver)
		{
			m.m_EventListener = owner;
			m.m_EventID       = eID;
		}

		switch (category)
		{
			case StageCategory.Normal:
				m_TextureID = "UI_Normal";
			break;
			case StageCategory.Boss:
				m_TextureID = "UI_Boss"; 
			break;
			case StageCategory.Infinite:
				m_TextureID = "UI_Infinite"; 
			break;
			case StageCategory.Minigame:
				m_TextureID = "UI_Minigame"; 
			break;
			case StageCategory.Narrative:
				m_TextureID = "UI_Narrative"; 
			break;
		}
		
		m_Category = category;
		// For example, Boss looks up "UI_Boss_Playable".
		renderer.material.mainTexture = ResourceManager.FindTextureByName(string.Format("{0}_Playable", m_TextureID));
	}
	
	// 해금되어 있지 않다
	public void IsLocked(bool isLocked)
	{
		// 잠김 여부에 따라서...
		renderer.enabled = ! isLocked;
		// While locked, the NEW effect and the collider are disabled along with the button's
		// renderer, and the lock image is shown.
		m_NewEffect.renderer.enabled = !isLocked;
		m_Transform.collider.enabled = !isLocked;
		m_ImgLocked.enabled = isLocked;
	}
	
	// 최초 해금되에 관한 NEW! 관련 이펙트가 뜨는가?
	public void IsNew(bool isNew)
	{
		m_NewEffect.renderer.enabled = isNew;
		// The effect starts only when its object is active. Otherwise it is stopped, even if its
		// renderer was just enabled.
		if (isNew && m_NewEffect.gameObject.active)
		{
			m_NewEffect.StartEffectAll();
		}
		else
		{
			m_NewEffect.StopEffect();
		}
	}

	public void ClearEffect()
	{
		// The coroutine is started by name, so 0.3 becomes its fade duration.
		StartCoroutine("Co_ClearEffect", 0.3f);                                                                                                                                   
	}

	public void IsAllClear(bool isAllCleared)
	{
		// This overload shows only the middle star.
		m_ImgStar1.enabled = false;
		m_ImgStar3.enabled = false;
		m_ImgStar2.enabled = isAllCleared;
	}
	
	public void IsAllClear(bool isCleared, int clearRate)
	{
		// Cleared below 80 shows only the middle star, 100 or more shows all three, and 80 to 99
		// shows the outer two. These checks do not require a clear: an uncleared stage rated 85
		// still shows stars 1 and 3, and one rated 50 shows none.
		if (isCleared == true && clearRate < 80)
		{
			m_ImgStar1.enabled = false;
			m_ImgStar2.enabled = true;
			m_ImgStar3.enabled = false;
		}
		else if (clearRate >= 100)
		{
			m_ImgStar1.enabled = true;
			m_ImgStar2.enabled = true;
			m_ImgStar3.enabled = true;
		}
		else if (clearRate >= 80)
		{
			m_ImgStar1.enabled = true;
			m_ImgStar2.enabled = false;
			m_ImgStar3.enabled = true;
		}
		else
		{
			m_ImgStar1.enabled = false;
			m_ImgStar2.enabled = false;
			m_ImgStar3.enabled = false;
		}
	}
	
	public void Refresh()
	{
		StageStatus l_Stage = UserStatus.GetStageStatus(m_StageID);
		// Each read of l_Stage below also checks for a missing status.
		IsLocked(l_Stage != null && l_Stage.State == StageState.Locked);
		// Unlocked stages show NEW and, the first time only, the clear effect. The flag is set
		// right after starting the effect so later Refresh calls skip it.
		if (l_Stage != null && l_Stage.State == StageState.Unlocked)
		{
			IsNew(true);
			if (l_Stage.IsClearEffect == false)
			{
				ClearEffect();
				l_Stage.IsClearEffect = true;	
			}
		}
		else
		{
			IsNew(false);
		}
		// A missing status counts as not cleared with rating 0, which hides every star.
		IsAllClear(l_Stage != null && l_Stage.IsCleared, l_Stage != null ? l_Stage.HighRating : 0);
	}

	private void OnEnable()
	{
		// Restarts a visible NEW effect from the beginning each time the button is re-enabled.
		if (m_NewEffect.renderer.enabled == true)
		{
			m_NewEffect.StopEffect();
			m_NewEffect.StartEffectAll();
		}
	}

	private IEnumerator Co_ClearEffect(float time)
	{
		// The lock image is shown at full opacity for 0.5 before it starts fading.
		m_ImgLocked.enabled = true;
		yield return new WaitForSeconds(0.5f);
		float deltaTime = 0;
		
		// The built-in Transparent/Diffuse shader blends by the material colour's alpha, which the
		// loop lowers.
		m_ImgLocked.material.shader = Shader.Find("Transparent/Diffuse");
		
		while(deltaTime < time)
		{
			deltaTime += Time.deltaTime;
			
			// With the 0.3 duration from ClearEffect, after 0.15 the blend is 0.5, giving alpha
			// 0.5 and scale 3.
			float lerp = deltaTime / time;
			
	        Color c = Color.Lerp(StartColor, EndColor, lerp);
	        Vector3 v = Vector3.Lerp(StartScale, EndScale, lerp);
			
			m_ImgLocked.transform.localScale = v;
			m_ImgLocked.material.color = c;
	        
	        yield return null;
		}
		
		// The image is hidden once the blend reaches 1.
		m_ImgLocked.enabled = false;
	}
}
