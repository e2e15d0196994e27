/*
 * Drives one tile in the episode selection list, backed either by an episode profile or by a shop
 * entry for buying one. The shop-record Init overload prices the tile from that record. The
 * profile overload looks up a shop record by ShopID and falls back to the episode info text.
 * CheckLock walks the profile's requirements and calls IsLock, which toggles the lock mask,
 * records the unlock and reapplies SetLanguage. m_IsLock decides both the text layout in
 * SetLanguage and which branch a tap takes: buying with crystals or coins, or opening stage
 * selection for the episode.
 */
using UnityEngine;

public class EpisodeItem_Buy : LCEventListenerC
{
	public EpisodeUIListener m_Owner;

	public MeshRenderer m_CostType;
	public MeshRenderer m_EpisodeMask;
	public MeshRenderer m_EpisodeMask_Shop;
	public MeshRenderer m_UnlockPCBG;
	
	/// <summary>
	/// Three face slots, filled by CheckUnlockPCList with the units unlocked by this tile's shop
	/// item.
	/// </summary>
	public MeshRenderer[] m_RenderPC = new MeshRenderer[3];
	
	public LCButtonC    m_BtnEpisode;
	public LCTextLineC  m_TxtCost;
	public LCTextC      m_TxtShop;
	public LCTextC      m_TxtName;
	public LCTextC      m_TxtNameShadow;
	public LCTextC      m_TxtEpisodeLocked;
	public LCTextC      m_TxtEpisodeLockedDesc;
	public Transform 	m_TxtCostBox;
	public Profile_Episode m_Profile;

	/// <summary>
	/// Stays null when a profile has no shop record, and the locked tap path then returns without
	/// doing anything.
	/// </summary>
	private Data_ShopDisplay m_ShopData;

	/// <summary>
	/// Both Init overloads reset this to true. Only IsLock changes it afterwards.
	/// </summary>
	private bool m_IsLock = true;

	public void SetLanguage()
	{
		// MAX remains for unhandled languages. Japanese sets only the font language, with no
		// spacing changes.
		FONTLANGUAGE l_Type = FONTLANGUAGE.MAX;
		switch (UserStatus.Language)
		{
			case LanguageType.En_US:
				l_Type = FONTLANGUAGE.ENGLISH;
				m_TxtCost.m_LineSpace = 0.7f;
				// For English, cost styling applies only to unlocked tiles, whose cost line then
				// holds the episode info text rather than a price.
				if (m_IsLock == false)
				{
					m_TxtCost.FontColor = FONTCOLOR.WHITE;
					m_TxtCost.FontType = FONTTYPE.TITLE;
					m_TxtCost.FontSize = FONTSIZE.MEDIUM;
					m_TxtEpisodeLockedDesc.m_TextObj.lineSpacing = 0.7f;
				}
				m_TxtEpisodeLocked.m_TextObj.lineSpacing = 0.7f;
			break;
			
			case LanguageType.Ko_KR:
				l_Type = FONTLANGUAGE.KOREAN;
				m_TxtCost.m_LineSpace = 1.2f;
				if (m_IsLock == false)
				{
					m_TxtEpisodeLocked.m_TextObj.lineSpacing = 1.2f;
				}
				m_TxtEpisodeLockedDesc.m_TextObj.lineSpacing = 1.2f;
			break;
			
			case LanguageType.Ja_JP:
				l_Type = FONTLANGUAGE.JAPANESE;
			break;
		}
		
		m_TxtName.m_FontLanguage = l_Type;
		m_TxtNameShadow.m_FontLanguage = l_Type;
		m_TxtEpisodeLocked.m_FontLanguage = l_Type;
		m_TxtEpisodeLockedDesc.m_FontLanguage = l_Type;
		m_TxtShop.m_FontLanguage = l_Type;

        // Profile-backed tiles take their title, info and lock texts from the profile. Shop-only
        // tiles just refresh the name.
        if (m_Profile != null)
        {
		    m_TxtName.Text = TextDB.FindText(m_Profile.Title);
		    m_TxtNameShadow.Text = m_TxtName.Text;

            if (m_IsLock == false)
            {
				m_TxtCost.m_TextObj.characterSize = 0.85f;
				m_TxtCost.m_FontLanguage = l_Type;
                m_TxtCost.Text = TextDB.FindText(m_Profile.Info);
            }

			m_TxtEpisodeLocked.Text = TextDB.FindText(m_Profile.LockedDesc);
			m_TxtEpisodeLockedDesc.Text = TextDB.FindText(KeyChain.TEXT_UI_EPI_SELECT_ICON_Desc);

			m_TxtShop.Text = TextDB.FindText(KeyChain.TEXT_UI_EPISODE_Buy);
        }
        else if (m_ShopData != null)
        {
		    m_TxtName.Text = TextDB.FindText(m_ShopData.NameTextID);
		    m_TxtNameShadow.Text = m_TxtName.Text;
        }
	}

	public override void OnEvent(int eventID, TouchEventType eventType)
	{
		if (m_Owner.m_IsMove == false && eventType == TouchEventType.Down_And_Up)
		{
			if (m_IsLock == true)
			{
				if (m_ShopData == null)
					return;

				// l_CurrencyType stays null for any currency other than crystal or coin, and the
				// tap is then ignored.
				GameItem l_GameItem = UserStatus.GetGameItem(m_ShopData.GameItemID);
				GameItem l_CurrencyType = null;
				Data_IAPPricing l_IAPPricing = DataDB.IAPPricing[m_ShopData.IAP_ID];

				// PPC pays with the crystal item and PPP with the coin item.
				switch (l_IAPPricing.CurrencyType)
				{
					case CurrencyCode.PPC:
						l_CurrencyType = UserStatus.GetGameItem(KeyChain.CURRENCY_Crystal);
					break;

					case CurrencyCode.PPP:
						l_CurrencyType = UserStatus.GetGameItem(KeyChain.CURRENCY_Coin);
					break;
				}
				
				if (l_CurrencyType == null)
					return;

				// For example, with 120 crystals and a price of 100 the purchase branch runs. With
				// 80, the owner panel is hidden and a not-enough popup opens on the owner's owner.
				if (l_CurrencyType.Remain >= l_IAPPricing.Price)
				{
					switch (l_IAPPricing.CurrencyType)
					{
						case CurrencyCode.PPC:
							PopupUIManager.m_CurrentCashInfo.SubCrystal(GameItemSubtractReason.Consume, (int)l_IAPPricing.Price, true);
						break;

						case CurrencyCode.PPP:
							PopupUIManager.m_CurrentCashInfo.SubMoney(GameItemSubtractReason.Consume, (int)l_IAPPricing.Price, true);
						break;
					}
					
					// After payment, one unit of the shop item is added and saved before the
					// owner's InitListener runs. A GAME_ITEM requirement on that item then no
					// longer blocks CheckLock.
					l_GameItem.AddValue(GameItemAddReason.Purchase, 1);
					KeyValueManager.Save();
					m_Owner.InitListener();
				}
				else
				{
					m_Owner.gameObject.SetActiveRecursively(false);
					PopupUIManager.CreateNotEnoughUIPopup(m_Owner.m_Owner, null);
				}
			}
			else
            {
                // Deactivate the popup
                m_Owner.m_Owner.gameObject.SetActiveRecursively(false);

                // Change the title screen / call the profile...
				UIController.Instance.ChangeUI(UI_STATE.StageSelect);

				// Unlocked taps use m_Profile, so they rely on the profile-backed Init.
				UIController.Instance.m_StageUIListener.ChangeEpisode(m_Profile);
                
                // Deactivate itself
                m_Owner.gameObject.SetActiveRecursively(false);
            }
		}
	}
	
	public void Init(EpisodeUIListener owner, Data_ShopDisplay shopDisplay)
	{
		m_Owner = owner;
		m_ShopData = shopDisplay;
		m_IsLock = true;
		// Shop-only tiles start with the lock mask and unit faces hidden.
		Enable_EpisodeMask(false);
		
		Data_IAPPricing l_IAPData = DataDB.IAPPricing[m_ShopData.IAP_ID];
		// Coin and crystal prices show the cost-type icon. USD shows a text prefix instead and
		// hides the icon. The price is appended after the switch, so a USD price of 2 reads "US$
		// 2".
		switch (l_IAPData.CurrencyType)
		{
			case CurrencyCode.PPP:
				m_TxtCost.Text = "\\ ";
				m_CostType.enabled = true;
			break;

			case CurrencyCode.PPC:
				m_TxtCost.Text = string.Empty;
				m_CostType.enabled = true;
			break;

			case CurrencyCode.USD:
				m_TxtCost.m_Transform.localPosition = new Vector3(0, 0, -1.0f);
				m_TxtCost.Text = "US$ ";
				m_CostType.enabled = false;
			break;
		}
		// Priced lines sit at y=23, above the y=-25 used by Episode_Info and by unlocked tiles.
		m_TxtCost.m_Transform.localPosition = new Vector3(0, 23.0f, -1.0f);

		m_TxtName.Text = TextDB.FindText(m_ShopData.NameTextID);
		m_TxtNameShadow.Text = m_TxtName.Text;
		m_TxtCost.Text += l_IAPData.Price.ToString();

        m_BtnEpisode.m_MeshRenderer.material.mainTexture = Resources.Load(string.Format("Textures/GUI/{0}", m_ShopData.VisualResource),
                                                            typeof(Texture)) as Texture;
	}

	public void Init(EpisodeUIListener owner, Profile_Episode profile)
	{
		m_Owner = owner;
		m_Profile = profile;
		m_IsLock = true;

		m_TxtName.Text = TextDB.FindText(profile.Title);
		m_TxtNameShadow.Text = m_TxtName.Text;

		// When no shop record is found, the tile shows the episode's info text instead of a price.
		if (DataDB.ShopDisplay.TryGetValue(profile.ShopID, out m_ShopData) == true)
		{
			Data_IAPPricing l_IAPData = DataDB.IAPPricing[m_ShopData.IAP_ID];
			switch (l_IAPData.CurrencyType)
			{
				case CurrencyCode.PPP:
					m_TxtCost.Text = "\\ ";
					m_CostType.enabled = true;
				break;
	
				case CurrencyCode.PPC:
					m_TxtCost.Text = string.Empty;
					m_CostType.enabled = true;
				break;
	
				case CurrencyCode.USD:
					m_TxtCost.m_Transform.localPosition = new Vector3(0, 0, -1.0f);
					m_TxtCost.Text = "$ ";
					m_CostType.enabled = false;
				break;

				// An EPISODE currency puts the info text on the cost line instead of a prefix.
				case CurrencyCode.EPISODE:
					Episode_Info();
				break;
			}
			m_TxtCost.m_Transform.localPosition = new Vector3(0, 23.0f, -1.0f);
			m_TxtCost.Text += l_IAPData.Price.ToString();
		}
		else
			Episode_Info();
		

        m_BtnEpisode.m_MeshRenderer.material.mainTexture = Resources.Load(string.Format("Textures/GUI/{0}", m_Profile.Icon),
                                                           typeof(Texture)) as Texture;
	}

	public void CheckLock()
	{
		// Requirements are checked in order. The first failing CLEAR_EPISODE or GAME_ITEM
		// requirement locks the tile and returns. Only a full pass unlocks it, so an empty list
		// unlocks. ALWAYS plays the episode status effect without affecting the lock.
		foreach (EpisodeRequirement l_Require in m_Profile.Requirements)
		{
			switch (l_Require.Condition)
			{
				case EpisodeRequirementCondition.ALWAYS:
					UserStatus.GetEpisodeStatus(m_Profile.ID).EffectPlay();
					break;
				case EpisodeRequirementCondition.CLEAR_EPISODE:
					// An episode counts as cleared once its last stage is cleared.
					int clearID = ProfileDB.FindEpisodeProfile(l_Require.ArgumentID).LastStageID;
					if (!UserStatus.GetStageStatus(clearID).IsCleared)
					{
						IsLock(true);
						return;
					}
			break;
				case EpisodeRequirementCondition.GAME_ITEM:
					if (UserStatus.GetGameItemCount(l_Require.ArgumentID) == 0)
					{
						IsLock(true);
						return;
					}
				break;
			}
		}
		IsLock(false);
	}

	public void IsLock(bool isLock)
	{
		m_IsLock = isLock;
		if (isLock == false)
		{
						
			m_TxtName.m_MeshRenderer.enabled = true;
			m_TxtNameShadow.m_MeshRenderer.enabled = true;			
			// Unlocking also marks the episode status as unlocked.
			UserStatus.GetEpisodeStatus(m_Profile.ID).Unlock();
			m_TxtCost.m_Transform.localPosition = new Vector3(0, m_TxtCost.m_Transform.localPosition.y, m_TxtCost.m_Transform.localPosition.z);
			m_TxtCost.m_Transform.localPosition = new Vector3(0, -25.0f, -1.0f);
			
			Enable_EpisodeMask(false);
			SetLanguage();
		}
		else
		{
			m_TxtCost.m_Transform.localPosition = new Vector3(20, m_TxtCost.m_Transform.localPosition.y, m_TxtCost.m_Transform.localPosition.z);
			Enable_EpisodeMask(true);
		}
		
		SetLanguage();
	}

	public void Episode_Info()
	{
		// Hides the cost icon and moves the info text to the lower y=-25 slot.
		m_CostType.enabled = false;
		m_TxtCost.Text = TextDB.FindText(m_Profile.Info);
		m_TxtCost.m_Transform.localPosition = new Vector3(0, -25.0f, -1.0f);
	}
	
	public void Enable_EpisodeMask(bool flag)
	{
		// The mask, shop and lock texts, cost icon and unit faces share one state. The name and
		// its shadow take the opposite state.
		m_EpisodeMask.enabled = flag;
		m_EpisodeMask.collider.enabled = flag;
		m_EpisodeMask_Shop.enabled = flag;
		m_TxtShop.m_MeshRenderer.enabled = flag;
		m_TxtEpisodeLocked.m_MeshRenderer.enabled = flag;
		m_TxtEpisodeLockedDesc.m_MeshRenderer.enabled = flag;
		m_CostType.enabled = flag;
		m_TxtName.m_MeshRenderer.enabled = !flag;
		m_TxtNameShadow.m_MeshRenderer.enabled = !flag;
		UnlockFieldEnable(flag);
	}

	public void UnlockFieldEnable(bool enable)
	{
		foreach(MeshRenderer render in m_RenderPC)
			render.enabled = enable;
		m_UnlockPCBG.enabled = enable;
		
		// Faces stay visible only when a shop record exists. Otherwise this recurses once with
		// false to hide them. CheckUnlockPCList can also call back here with false when no unit
		// matches.
		if (enable == true && m_ShopData != null)
			CheckUnlockPCList(m_ShopData.GameItemID);
		else if (enable == true)
			UnlockFieldEnable(false);
	}

	public void CheckUnlockPCList(int gameitemID)
	{
		int count = 0;
		
		// Slots are filled in PCProfile enumeration order, one per unit whose UnlockEpisode equals
		// the item ID.
		foreach (Profile_PC prof in ProfileDB.PCProfile.Values)
		{
			if (prof.UnlockEpisode == gameitemID)
			{
				Data_Unit data = DataDB.FindObjectData(prof.ID) as Data_Unit;
				string path = string.Format ("Textures/BattleUI/Face/{0}_CLASSIC_NORMAL", data.FacialSet);
            	m_RenderPC[count].material.mainTexture = Resources.Load(path, typeof(Texture)) as Texture;
				++count;	
			}
		}
		
		// NO PC LIST
		if (count == 0)
		{
			UnlockFieldEnable(false);
		}

		// IT HAS ONLY ONE PC
		else if (count == 1)
		{
			m_RenderPC[0].transform.localPosition = new Vector3(0, m_RenderPC[0].transform.localPosition.y, -11.0f);
			m_RenderPC[1].enabled = false;
			m_RenderPC[2].enabled = false;
		}

		// IT HAS TWO PC
		else if (count == 2)
		{
			m_RenderPC[0].transform.localPosition = new Vector3(-37.5f, m_RenderPC[0].transform.localPosition.y, -11.0f);
			m_RenderPC[1].transform.localPosition = new Vector3(37.5f, m_RenderPC[0].transform.localPosition.y, -11.0f);
			m_RenderPC[2].enabled = false;
		}
	}
}
