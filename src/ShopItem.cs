/*
 * Builds one shop tile from a Data_ShopDisplay entry. Init sets the texts through SetLanguage,
 * uses IAP_ID to look up pricing and the IAP profile, formats the cost for the currency, and
 * builds a quad sized to the item texture. For the episode category it shows the faces of the
 * characters that episode unlocks. Refrash then settles m_Owned, which the NONE and EPISODE
 * currencies and one-time items already held set to true, and rewrites the cost text. Taps go to
 * the owner's SelectItem unless the owner's IsMove is set.
 */
using UnityEngine;

public class ShopItem : LCEventListenerC
{
	public ShopUIListener m_Owner;

	public int m_IAP_ID;

	public bool m_Owned;

	public MeshFilter m_ItemMesh;

	public MeshFilter m_CostTypeMesh;

	public MeshRenderer m_ItemBG;

	public MeshRenderer m_ItemImage;

	public MeshRenderer m_CostType;

	public MeshRenderer m_TextBoxBG;

	public MeshRenderer m_UnlockPCBG;

	public MeshRenderer[] m_RenderPC = new MeshRenderer[3];

	public LCTextC m_TxtUnlock;
	public LCTextC m_TxtItemCost;
	public LCTextC m_TxtReward;
	public LCTextC m_TxtRewardShadow;
	public LCTextC m_TxtName;
	public LCTextC m_TxtNameShadow;

	public Transform m_TxtBoxName;

	/// <summary>
	/// Description text is looked up and stored here but is not shown by this tile.
	/// </summary>
	public string m_TxtDescription;
	private string m_TxtCostType;

	public Data_ShopDisplay m_Data;

	/// <summary>
	/// English names longer than this many characters shrink the name box by m_FixedBoxRatio per
	/// extra character.
	/// </summary>
	private int m_MaxLangth = 11;
	private float m_FixedBoxRatio = 0.077f;

	public void SetLanguage()
	{
		FONTLANGUAGE eFontLanguage = FONTLANGUAGE.MAX;

		switch (UserStatus.Language)
		{
			case LanguageType.En_US: 
				{ 
					eFontLanguage = FONTLANGUAGE.ENGLISH;
					// Init sets the cost text white only for the NONE and EPISODE currencies, and
					// SetLanguage runs inside Init before that switch.
					if (m_TxtItemCost.FontColor == FONTCOLOR.WHITE)
					{
						m_TxtItemCost.m_TextObj.lineSpacing = 0.8f;
					}

					if (m_Data != null)
					{
						m_TxtName.Text = TextDB.FindText(m_Data.NameTextID);
					}

					if (m_TxtName.Text.Length > m_MaxLangth)
					{
						// A 15-character name gives (15 - 11) * 0.077 = 0.308, so the box scales
						// to 0.692.
						float ratioA = (m_TxtName.Text.Length - m_MaxLangth) * m_FixedBoxRatio;
						float ratioB = 1.0f - ratioA;
						m_TxtBoxName.localScale = Vector3.one * ratioB;
					}
				}
				break;

			case LanguageType.Ko_KR:
				{
					eFontLanguage = FONTLANGUAGE.KOREAN;
					if (m_TxtItemCost.FontColor == FONTCOLOR.WHITE)
					{
						m_TxtItemCost.m_TextObj.lineSpacing = 1.2f;
					}

					// Korean resets the name box scale, while Japanese leaves whatever scale was
					// set before.
					m_TxtBoxName.localScale = Vector3.one;
				}
				break;

			case LanguageType.Ja_JP:
				{
					if (m_TxtItemCost.FontColor == FONTCOLOR.WHITE)
					{
						m_TxtItemCost.m_TextObj.lineSpacing = 0.9f;
					}

					eFontLanguage = FONTLANGUAGE.JAPANESE;
				}
				break;
		}
			
		m_TxtName.m_FontLanguage = eFontLanguage;
		m_TxtNameShadow.m_FontLanguage = eFontLanguage;
		m_TxtItemCost.m_FontLanguage = eFontLanguage;

		if (m_Data != null)
		{
			m_TxtName.Text = TextDB.FindText(m_Data.NameTextID);
			m_TxtDescription = TextDB.FindText(m_Data.DescriptionTextID);
			m_TxtNameShadow.Text = m_TxtName.Text;
		}
	}

	public void Init(ShopUIListener owner, Data_ShopDisplay data)
	{
		m_Owned = false;

		// m_Data is assigned first so the name text is set here before the name box is scaled.
		// The name is set again further down.
		m_Data = data;
		SetLanguage();

		m_Owner = owner;

		m_IAP_ID = data.IAP_ID;

		Data_IAPPricing pricingData = DataDB.IAPPricing[data.IAP_ID];

		Profile_IAP profile = ProfileDB.IAPProfiles[data.IAP_ID];

		switch (pricingData.CurrencyType)
		{
			case CurrencyCode.KRW:
				{  
					m_TxtCostType = "\\ ";
					// Symbol currencies centre the price text and hide the cost icon, because the
					// symbol is part of the text.
					m_TxtItemCost.m_Transform.localPosition = new Vector3(0, 0, -1);
					m_CostType.enabled = false;
					m_TxtItemCost.Text = m_TxtCostType + pricingData.Price;
				}
				break;

			case CurrencyCode.USD:
				{
					m_TxtCostType = "US$ ";
					m_TxtItemCost.m_Transform.localPosition = new Vector3(0, 0, -1);
					m_CostType.enabled = false;
					m_TxtItemCost.Text = m_TxtCostType + pricingData.Price;
				}
				break;

			case CurrencyCode.JPY:
				{	
					m_TxtCostType = "￥ ";
					m_TxtItemCost.m_Transform.localPosition = new Vector3(0, 0, -1);
					m_CostType.enabled = false;
					m_TxtItemCost.Text = m_TxtCostType + pricingData.Price;
				}
				break;

			case CurrencyCode.PPP:
				{
					m_TxtCostType = string.Empty;
					// Icon currencies drop the prefix and shift the price 25 units right to make
					// room for the icon. PPC also swaps in the crystal texture and mesh; PPP keeps
					// the icon already assigned.
					m_TxtItemCost.m_Transform.localPosition = new Vector3(25f, 0, -1);
					m_CostType.enabled = true;
					m_TxtItemCost.Text = m_TxtCostType + pricingData.Price;
				}
				break;

			case CurrencyCode.PPC:
				{
					m_TxtCostType = string.Empty;
					m_TxtItemCost.m_Transform.localPosition = new Vector3(25f, 0, -1);
					m_CostType.enabled = true;
					m_CostType.material.mainTexture = Resources.Load("Textures/GUI/ui_img_crystal", typeof(Texture2D)) as Texture2D;
					m_CostTypeMesh.mesh = Resources.Load("Meshes/ui_img_crystal", typeof(Mesh)) as Mesh;
					m_TxtItemCost.Text = m_TxtCostType + pricingData.Price;
				}
				break;

			case CurrencyCode.NONE:
				{
					m_TxtItemCost.FontColor = FONTCOLOR.WHITE;
					m_TxtItemCost.m_Transform.localPosition = new Vector3(0, 0, -1);
					m_TxtItemCost.Text = TextDB.FindText(KeyChain.TEXT_UI_Will_Be_Updated);
					m_TextBoxBG.enabled = false;
					m_CostType.enabled = false;
					// Marking it owned makes Refrash replace this text with the Coming Soon text.
					m_Owned = true;
				}
				break;

			case CurrencyCode.EPISODE:
				{
					m_TxtItemCost.FontColor = FONTCOLOR.WHITE;
					m_TxtItemCost.FontSize = FONTSIZE.MEDIUM;
					m_TxtItemCost.m_Transform.localPosition = new Vector3(0, 0, -1);
					m_TxtItemCost.Text = TextDB.FindText(data.GameItemID);
					m_TextBoxBG.enabled = false;
					m_CostType.enabled = false;
					m_Owned = true;
				}
				break;
		}
		
		// The reward count is only shown above 1, so a value of 1 leaves the reward text empty.
		if (profile.IAPHandlerValue2 > 1)
		{  
			m_TxtReward.Text = profile.IAPHandlerValue2.ToString();
		}
		else
		{
			m_TxtReward.Text = string.Empty;
		}

		Texture texture = Resources.Load(string.Format("Textures/GUI/{0}", data.VisualResource)) as Texture;

		// The item image mesh is only rebuilt when the resource exists; otherwise the tile keeps
		// its previous mesh and material.
		if (texture != null)
		{
			SetTexture_Resources(texture);
		}

		m_TxtName.Text = TextDB.FindText(data.NameTextID);
		m_TxtDescription = TextDB.FindText(data.DescriptionTextID);

		if (data.Category == Shop_Tab_Type.EPISODES)
		{
			Texture t = Resources.Load(string.Format("Textures/GUI/{0}", data.VisualResource)) as Texture;
			// For episodes the artwork becomes the tile background instead of the item image.
			m_ItemImage.enabled = false;
	
			if (t != null)
			{
				UnlockFieldEnable (true);
				CheckUnlockPCList(data.GameItemID);
				m_TxtBoxName.localPosition = new Vector3(0, -55f, -1f);
				m_ItemBG.material.mainTexture = t;
			}
		}
		else
		{
			UnlockFieldEnable(false);
		}

		// Shadows are copied last so they match the final name and reward texts.
		m_TxtRewardShadow.Text = m_TxtReward.Text;
		m_TxtNameShadow.Text = m_TxtName.Text;

		Refrash();
	}

	public void SetTexture_Resources(Texture texture)
	{
		// Builds a quad centred on the origin and sized in texture pixels, so a 128x64 texture
		// gives corners at (±64, ±32). The two triangles share vertices 1 and 2, and the UVs map
		// the top-left vertex to (0, 1).
		Mesh mesh = new Mesh();

		Vector3[] vertices = new Vector3[4];
		Vector3[] normals = new Vector3[4];
		Vector2[] uv = new Vector2[4];
		int[] triangles = {0,1,2,2,1,3};
		
		float width = texture.width;
		float height = texture.height;

		vertices[0] = new Vector3(-width / 2f, height / 2f, 0);
		vertices[1] = new Vector3(width / 2f, height / 2f, 0);
		vertices[2] = new Vector3(-width / 2f, -height / 2f, 0);
		vertices[3] = new Vector3(width / 2f, -height / 2f, 0);

		uv[0] = new Vector2(0, 1);
		uv[1] = new Vector2(1, 1);
		uv[2] = new Vector2(0, 0);
		uv[3] = new Vector2(1, 0);
		
		for (int i = 0; i < vertices.Length; i++)
		{
			normals[i] = Vector3.forward;
		}

		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.normals = normals;

		m_ItemMesh.mesh = mesh;

		// Each call creates a new material on the item image.
		m_ItemImage.material = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
		m_ItemImage.material.mainTexture = texture;
	}

	public void Refrash()
	{
		// One-time items count as owned once the user holds at least one. Nothing here sets
		// m_Owned back to false.
		if (m_Data.IsOneTime)
		{	
			if (UserStatus.GetGameItemCount(m_Data.GameItemID) > 0)
			{
				m_Owned = true;
			}
		}

		if (m_Owned)
		{
			Data_IAPPricing data = DataDB.IAPPricing[m_Data.IAP_ID];

			if (data.CurrencyType == CurrencyCode.NONE)
			{
				m_TxtItemCost.Text = TextDB.FindText(KeyChain.TEXT_UI_Coming_Soon);
			}
			else if (data.CurrencyType == CurrencyCode.EPISODE)
			{
				m_TxtItemCost.Text = TextDB.FindText(m_Data.GameItemID);
			}
			else
			{
				if (m_Data.Category == Shop_Tab_Type.EPISODES)
				{
					// "_Colored" 1 shows owned episode artwork coloured, and 0 is used for
					// episodes not owned.
					m_ItemBG.material.SetFloat("_Colored", 1.0f);
				}

				m_TxtItemCost.Text = TextDB.FindText(KeyChain.TEXT_UI_Owned);
				m_TxtItemCost.m_Transform.localPosition = new Vector3(0, 0, -1);
				m_CostType.enabled = false;
			}
		}
		else
		{
			if (m_Data.Category == Shop_Tab_Type.EPISODES)
			{
				m_ItemBG.material.SetFloat("_Colored", 0);
			}
		}
	}

	public void UnlockFieldEnable(bool enable)
	{
		foreach (MeshRenderer item in m_RenderPC)
		{
			item.enabled = enable;
		}

		m_UnlockPCBG.enabled = enable;
		m_TxtUnlock.m_MeshRenderer.enabled = enable;
	}

	public void CheckUnlockPCList(int gameitemID)
	{
		int count = 0;

		// Each character whose UnlockEpisode matches fills the next face slot in m_RenderPC.
		foreach (Profile_PC item in ProfileDB.PCProfile.Values)
		{
			if (item.UnlockEpisode == gameitemID)
			{
				Data_Unit data = DataDB.FindObjectData(item.ID) as Data_Unit;
				string resourceName = string.Format("Textures/BattleUI/Face/{0}_CLASSIC_NORMAL", data.FacialSet);
				m_RenderPC[count].material.mainTexture = Resources.Load(resourceName, typeof(Texture)) as Texture;
				count++;
			}
		}

		// Zero matches hide the whole unlock field, one is centred, and two sit at x ±37.5. Three
		// keep their existing positions.
		if (count == 0)
		{
			UnlockFieldEnable(false);
		}
		else if (count == 1)
		{ 
			m_RenderPC[0].transform.localPosition = new Vector3(0, 122, -11);
			m_RenderPC[1].enabled = false;
			m_RenderPC[2].enabled = false;
		}
		else if (count == 2)
		{
			m_RenderPC[0].transform.localPosition = new Vector3(-37.5f, 122, -11);
			m_RenderPC[1].transform.localPosition = new Vector3(37.5f, 122, -11);
			m_RenderPC[2].enabled = false;
		}
	}
	public override void OnEvent(int eventID, TouchEventType eventType)
	{
		// Unlike EpisodeItem, every touch event type is forwarded here, not only Down_And_Up.
		if (!m_Owner.IsMove)
		   m_Owner.SelectItem(this);
	}
}
