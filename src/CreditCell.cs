using UnityEngine;

public class CreditCell : LCEventListenerC 
{
	public CreditUIListener m_Owner;
	public LCEffectorC      m_EffectUfo;
	public LCEffectorC		m_EffectHumanParent;
	public LCEffectorC		m_EffectHuman;
	public LCEffectorC		m_EffectUfoShowing;
	
	public Renderer m_RenUfoLight;
	public Renderer m_HumanIcon;
	
	public LCTextLineC      m_TxtPosition;
	public LCTextLineC      m_TxtName;
	/// <summary>
	/// Set by the first accepted tap, so ClickEvent plays the fall-away sequence only once.
	/// </summary>
	public bool   	    	m_IsDestroy;
	
	public int              m_Index;

	public void SetLanguage()
	{
		// For any language other than the three handled, the font language stays MAX and the
		// name's line width and spacing keep their existing values.
		FONTLANGUAGE l_Type = FONTLANGUAGE.MAX;
		switch (UserStatus.Language)
		{
		case LanguageType.En_US:
			l_Type = FONTLANGUAGE.ENGLISH;
			m_TxtName.m_LineWidth = 37;
			m_TxtName.m_LineSpace = 1.0f;
			break;
			
		case LanguageType.Ko_KR:
			l_Type = FONTLANGUAGE.KOREAN;
			m_TxtName.m_LineWidth = 30;
			m_TxtName.m_LineSpace = 1.2f;
			break;
			
		case LanguageType.Ja_JP:
			m_TxtName.m_LineWidth = 25;
			m_TxtName.m_LineSpace = 0.9f;
			l_Type = FONTLANGUAGE.JAPANESE;
			break;
		}
		
		m_TxtName.m_FontLanguage = l_Type;
		m_TxtPosition.m_FontLanguage = l_Type;
	}
	
	public void Init(CreditUIListener owner, Profile_Credits profile)
	{
		SetLanguage();
		
		m_Owner = owner;
		m_Index = profile.Sequence;
		m_TxtPosition.Text = TextDB.FindText(profile.Role);
		m_TxtName.Text = TextDB.FindText(profile.Name);

        if ((profile.Role == KeyChain.TEXT_Credits_ThanksTo) || (profile.Role == KeyChain.TEXT_Credits_Copyright))
        {
            m_EffectUfo.gameObject.SetActiveRecursively(false);
        }
        else
        {
			// The drift runs from the cell's current local position to a point 20 to 40 units left
			// or right, chosen with even odds because Random.Range(0, 2) returns 0 or 1. For
			// example, from x=100 with a right offset of 30 it ends at x=130, after a random 0.1
			// to 0.9 delay.
			m_EffectUfoShowing.EffectTypes[0].m_StartValue = this.transform.localPosition;
			Vector3 v = m_EffectUfoShowing.EffectTypes[0].m_StartValue;
			if (Random.Range(0, 2) > 0)
				v.x += Random.Range(20f, 40f);
			else
				v.x -= Random.Range(20f, 40f);
			m_EffectUfoShowing.EffectTypes[0].m_EffectDelayTime = Random.Range(0.1f, 0.9f);
			m_EffectUfoShowing.EffectTypes[0].m_EndValue = v;
			m_EffectUfoShowing.StartEffectAll();
       	}

		// With no icon, the icon renderer is hidden and both text lines move up 50 units to fill
		// its space.
		if (profile.Icon.Equals(string.Empty))
		{
			m_HumanIcon.enabled = false;
			m_TxtPosition.m_Transform.Translate(0,50,0);
			m_TxtName.m_Transform.Translate(0,50,0);
		}
		else
		{
        	m_HumanIcon.material.mainTexture = Resources.Load(string.Format("Textures/Credits/{0}", profile.Icon),
            	                                typeof(Texture)) as Texture;
		}
		
		// A role spanning several lines pushes the name down 20 units per line, so a 2-line role
		// moves it down 40.
		if (m_TxtPosition.m_LineCount > 1)
		{
			m_TxtName.m_Transform.Translate(0, -m_TxtPosition.m_LineCount * 20, 0);
		}
	}
	
	public override void OnEvent(int eventID, TouchEventType eventType)
	{
		if (m_Owner.m_IsMove == false && eventType == TouchEventType.Down_And_Up)
	    {
	        ClickEvent();
	    }
	}

    public override void OnEffectEnd(int eventID)
    {
        m_Owner.RemoveCell(this);
		
		MissionManager.CheckMissionComplete(MissionCheckSituation.OnCredit, false, 0f);
    }
	
	public void ClickEvent()
	{
		// The drift is stopped on every tap, including taps after the cell is already destroyed.
		m_EffectUfoShowing.StopEffect();
	    if (m_IsDestroy == false)
	    {
			int humanEffectIndex = Random.Range(0, 2);
			
			// The UFO's second effect ends up to 150 units either side of its current x, at y=400.
			Vector3 ufoEndPos = m_EffectUfo.m_Transfom.position;
			ufoEndPos.x += Random.Range(-150f, 150f);
			ufoEndPos.y = 400.0f;
			m_EffectUfo.EffectTypes[1].m_EndValue = ufoEndPos;
			m_RenUfoLight.enabled=false;
			
			Vector3 pos = m_EffectHumanParent.m_Transfom.position;
			pos.x += Random.Range(-30f, 30f);
			pos.y = -400.0f;
			m_EffectHumanParent.EffectTypes[0].m_EndValue = pos;
			// The fall time is the distance to y=-400 divided by 300, which keeps a fixed rate.
			// For example, from y=200 it is 600/300 = 2.
			m_EffectHumanParent.EffectTypes[0].m_EffectTime = 
				Mathf.Abs(pos.y - m_EffectHumanParent.m_Transfom.position.y) / 300.0f;
			// One of the human's first two effects is picked at random, and its duration is
			// matched to the parent's fall.
			m_EffectHuman.EffectTypes[humanEffectIndex].m_EffectTime = 
				m_EffectHumanParent.EffectTypes[0].m_EffectTime;
				
			m_EffectHuman.StartEffect(humanEffectIndex);
			m_EffectHumanParent.StartEffectAll();
	        m_EffectUfo.StartEffectAll();
		
	        m_IsDestroy = true;

            GlobalVariables.CrushedDeveloperCount++;
	    }
	}
}
