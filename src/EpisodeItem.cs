/*
 * Drives one episode tile in an episode list, from its locked state to its unlock animation and a
 * tap that opens stage selection. Init fills the name and icon and marks the tile locked;
 * CheckLock then walks the profile's requirements and either unlocks directly or, the first time a
 * requirement is met, plays the animation through Unlock and the Co_Unlock coroutine. The
 * coroutine ends by calling IsLock(false) and SetLanguage. m_IsLock is shared state: IsLock writes
 * it, and SetLanguage reads it to decide whether the description text is filled. IsLock(false)
 * also records the unlock in UserStatus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EpisodeItem : LCEventListenerC
{
	public EpisodeUIListener m_Owner;

	public GameObject m_Locked;
	public MeshRenderer m_Mask;

	/// <summary>
	/// Tint fade for the chain, lock and unlock effects: Co_Unlock lerps the effects' alpha from
	/// 0.5 to 0.
	/// </summary>
	Color m_EndColor = new Color(0.5f, 0.5f, 0.5f, 0);
	Color m_StartColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	public LCButtonC m_BtnEpisode;
	public LCEffectorC m_EffectShake;
	public LCEffectorC m_EffectUnlock;
	public LCEffectorC m_EffectChain;
	public LCEffectorC m_EffectLock;

	public LCTextLineC m_TxtDesc;
	public LCTextC m_TxtName;
	public LCTextC m_TxtNameShadow;
	public LCTextC m_TxtEpisodeTitle;
	public LCTextC m_TxtEpisodeDesc;

	public Profile_Episode m_Profile;
    public bool m_IsLock = false;

	public void SetLanguage()
	{
		// Stays MAX for any language not handled below, and every text then receives MAX.
		FONTLANGUAGE eFontLanguage = FONTLANGUAGE.MAX;

		switch (UserStatus.Language)
		{
			case LanguageType.En_US: 
				{  
					m_TxtDesc.m_LineSpace = 1.0f;
					eFontLanguage = FONTLANGUAGE.ENGLISH;
				}
				break;

			case LanguageType.Ko_KR: 
				{ 
					m_TxtDesc.m_LineSpace = 1.4f;
					eFontLanguage = FONTLANGUAGE.KOREAN;
				}
				break;

			case LanguageType.Ja_JP:
				{  
					m_TxtDesc.m_LineSpace = 0.9f;
					eFontLanguage = FONTLANGUAGE.JAPANESE;
				}
				break;
		}

		m_TxtDesc.m_FontLanguage = eFontLanguage;
		m_TxtName.m_FontLanguage = eFontLanguage;
		m_TxtNameShadow.m_FontLanguage = eFontLanguage;
		m_TxtEpisodeTitle.m_FontLanguage = eFontLanguage;
		m_TxtEpisodeDesc.m_FontLanguage = eFontLanguage;

		if (m_Profile != null)
		{
			m_TxtName.Text = TextDB.FindText(m_Profile.Title);
			m_TxtNameShadow.Text = m_TxtName.Text;

			// The description is only filled once unlocked, so a locked tile keeps whatever
			// m_TxtDesc already holds.
			if (!m_IsLock)
			{
				m_TxtDesc.m_TextObj.characterSize = 0.85f;
				m_TxtDesc.m_FontLanguage = eFontLanguage;
				m_TxtDesc.Text = TextDB.FindText(m_Profile.Info);
			}

			m_TxtEpisodeTitle.Text = TextDB.FindText(m_Profile.LockedDesc);
			m_TxtEpisodeDesc.Text = TextDB.FindText(m_Profile.LocationTextID);
		}
	}

	public override void OnEvent(int eventID, TouchEventType eventType)
	{
		// Taps are ignored while the owner's m_IsMove flag is set.
		if (!m_Owner.m_IsMove)
		{
			if (eventType == TouchEventType.Down_And_Up)
			{
				// The owner's parent is hidden before switching UI, and the episode is handed to
				// the stage listener before this list is hidden.
				m_Owner.m_Owner.gameObject.SetActiveRecursively(false);
				UIController.Instance.ChangeUI(UI_STATE.StageSelect);
				UIController.Instance.m_StageUIListener.ChangeEpisode(m_Profile);
				m_Owner.gameObject.SetActiveRecursively(false);
			}
		}
	}
	public void Init(EpisodeUIListener owner, Profile_Episode profile)
	{
		m_Owner = owner;
		m_Profile = profile;
		// Every tile starts locked; CheckLock decides the real state afterwards.
		m_IsLock = true;

		m_TxtName.Text = TextDB.FindText(profile.Title);
		m_TxtNameShadow.Text = m_TxtName.Text;

		m_BtnEpisode.m_MeshRenderer.material.mainTexture = Resources.Load(string.Format("Textures/GUI/{0}", m_Profile.Icon), typeof(Texture)) as Texture;
	}

	public void CheckLock()
	{
		// Requirements are checked in order, and some branches return early. ALWAYS unlocks with
		// no animation. An unmet CLEAR_EPISODE or GAME_ITEM locks the tile and moves on to the
		// next requirement. A met CLEAR_EPISODE always returns. A met GAME_ITEM returns only when
		// it starts the animation; otherwise it unlocks and keeps looping, so a later requirement
		// can set the lock again.
		foreach (EpisodeRequirement req in m_Profile.Requirements)
		{
			switch (req.Condition)
			{
				case EpisodeRequirementCondition.ALWAYS:
					{
						UserStatus.GetEpisodeStatus(m_Profile.ID).EffectPlay();
						IsLock(false);
						return;
					}
				case EpisodeRequirementCondition.CLEAR_EPISODE:
					{ 
						int stageID = ProfileDB.FindEpisodeProfile(req.ArgumentID).LastStageID;

						if (UserStatus.GetStageStatus(stageID).IsCleared == false)
						{
							IsLock(true);
						}
						else
						{
							if (UserStatus.GetEpisodeStatus(m_Profile.ID).IsEffectPlay == false)
							{
								// The tile stays locked while the animation runs; Co_Unlock
								// unlocks it when the fade ends, and EffectPlay stops the
								// animation from replaying on the next check.
								IsLock(true);
								Unlock();
								UserStatus.GetEpisodeStatus(m_Profile.ID).EffectPlay();
							}
							else
							{
								IsLock(false);
							}
							return;
						}
					}
					break;
				case EpisodeRequirementCondition.GAME_ITEM:
					{
						if (UserStatus.GetGameItemCount(req.ArgumentID) == 0)
						{
							IsLock(true);
						} 
						else
						{
							if (UserStatus.GetEpisodeStatus(m_Profile.ID).IsEffectPlay == false)
							{
								IsLock(true);
								Unlock();
								UserStatus.GetEpisodeStatus(m_Profile.ID).EffectPlay();
								return;
							}
							else
							{
								IsLock(false);
							}
						}
					}
					break;
			}
		}
	}

	public void IsLock(bool isLock)
	{
		m_IsLock = isLock;
		// A locked tile disables its collider, so it gets no touch events and OnEvent cannot fire.
		m_BtnEpisode.m_BoxCollider.enabled = !isLock;
		m_Locked.SetActiveRecursively(isLock);

		if (isLock == false)
		{
			UserStatus.GetEpisodeStatus(m_Profile.ID).Unlock();
		}
	}

	public void Unlock ()
	{
        // These delays are lowered on every call, so calling Unlock twice on the same tile lowers
        // them by 1.4 in total.
        m_EffectChain.m_EffectTypes[0].m_EffectDelayTime -= 0.7f;
        m_EffectLock.m_EffectTypes[1].m_EffectDelayTime -= 0.7f;
        m_EffectShake.StartEffectAll ();
		m_EffectUnlock.StartEffectAll ();
		m_EffectChain.StartEffectAll ();
        m_EffectLock.StartEffect(1);
        StartCoroutine ("Co_Unlock");
	}

	IEnumerator Co_Unlock ()
	{
		Renderer locked = m_EffectLock.renderer;
		Renderer unlock = m_EffectUnlock.renderer;
		Renderer chain = m_EffectChain.renderer;
		Renderer txtEpisodeTitle = m_TxtEpisodeTitle.m_TextObj.renderer;
		Renderer txtEpisodeDesc = m_TxtEpisodeDesc.m_TextObj.renderer;

		Color maskStartColor = m_Mask.material.color;
		Color maskEndColor = m_Mask.material.color;
		maskEndColor.a = 0.0f;
		Color textStartColor = txtEpisodeTitle.material.color;
		Color textEndColor = txtEpisodeTitle.material.color;
		textEndColor.a = 0.0f;

		float deltaTime = 0;
		float time = 0.3f;

		deltaTime = 0;
		time = 0.5f;

		// Matches the 0.7 s taken off the chain and lock delays, so the fade starts after the
		// effects begin.
		yield return new WaitForSeconds (0.7f);

		while (time > deltaTime)
		{
			deltaTime += Time.deltaTime;
			// Over 0.5 s, at 0.25 s elapsed lerp is 0.5 and the effect tint alpha is 0.25. On the
			// final step lerp can pass 1, and Color.Lerp clamps it, leaving alpha at 0.
			float lerp = deltaTime / time;
			Color c = Color.Lerp(m_StartColor, m_EndColor, lerp);

			Color mask_c = Color.Lerp(maskStartColor, maskEndColor, lerp);
			Color text_c = Color.Lerp(textStartColor, textEndColor, lerp);

			m_Mask.material.color = mask_c;
			txtEpisodeTitle.material.color = text_c;
			txtEpisodeDesc.material.color = text_c;

			chain.material.SetColor ("_TintColor", c);
			locked.material.SetColor ("_TintColor", c);
			unlock.material.SetColor ("_TintColor", c);
			yield return new WaitForFixedUpdate ();
		}

		// SetLanguage runs after unlocking, so m_IsLock is false and it fills the description
		// text.
		IsLock (false);
		SetLanguage ();
	}
}
