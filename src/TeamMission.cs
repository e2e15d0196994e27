/*
 * Shows a team mission panel made of up to three face icons for required units, a reward icon, a
 * background and localized labels, and highlights which required units are present in a given
 * team. Callers set it up with TeamInit or TeamInit_Cleared in battle, or with ResultTeamInit or
 * ResultTeamMission_Cleared on the result screen, and each of these applies SetLanguage first.
 * TeamRefrash recolors the icons at once. TeamMissionCheck runs a coroutine that animates each
 * match and lights the reward when every required unit is found. m_ResultEnd is false only while
 * that coroutine runs, so callers can poll it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamMission : MonoBehaviour
{
	[HideInInspector]
	public bool m_IsEnabled = false;
	[HideInInspector]
	public bool m_ResultEnd = false;
	[HideInInspector]
	public Transform m_Tranform;

	public MeshRenderer m_RenderBG;
	public MeshRenderer m_RenderReward;
	/// <summary>
	/// Slot i shows the face of m_TeamMemberIDs[i], and slots past the member count are disabled.
	/// </summary>
	public MeshRenderer[] m_RenderTeam = new MeshRenderer[3];

	public TeamGroupMaker m_Cleared;
	public LCTextC m_TxtCleared;
	public LCTextC m_TxtTeamMatchBonus;
	public LCTextC m_TxtReward;
	public LCEffectorExC m_EffectReward;
	
	public TeamGroupMaker m_TeamGroupMaker;

	/// <summary>
	/// Holds the caller's list itself rather than a copy, so later edits to that list change what
	/// TeamRefrash and the coroutine check.
	/// </summary>
	private List<int> m_TeamMemberIDs = new List<int>();

	public enum Alignment_Type
	{
		Left = 0,
		Center = 1,
		Right = 2,
	}
	public Alignment_Type m_Alignment;
	
	public Transform m_AlignmentTransform;
	
	/// <summary>
	/// Falls back to this object's own transform when the inspector left m_Tranform unassigned.
	/// </summary>
	private void Awake()
	{
		if(m_Tranform == null)
			m_Tranform = this.transform;
	}

	public void SetLanguage()
	{
		// Stays MAX for any language other than the three handled, and lineSpacing is then left as
		// it was.
		FONTLANGUAGE fl = FONTLANGUAGE.MAX;
		switch(UserStatus.Language)
		{
			case LanguageType.En_US:
				fl = FONTLANGUAGE.ENGLISH;
				if(m_TxtReward != null) m_TxtReward.m_TextObj.lineSpacing = 0.7f;
				break;
			case LanguageType.Ko_KR:
				fl = FONTLANGUAGE.KOREAN;
				if(m_TxtReward != null) m_TxtReward.m_TextObj.lineSpacing = 1.15f;
				break;
			case LanguageType.Ja_JP:
				if(m_TxtReward != null) m_TxtReward.m_TextObj.lineSpacing = 0.7f;
				fl = FONTLANGUAGE.JAPANESE;
				break;
		}
		if(m_TxtTeamMatchBonus != null) m_TxtTeamMatchBonus.m_FontLanguage = fl;
		if(m_TxtReward != null) m_TxtReward.m_FontLanguage = fl;
		// Unlike the other labels this one has no null check, so it must be assigned.
		m_TxtCleared.m_FontLanguage = fl;
	}

	public void TeamInit_Cleared(List<int> missionPCIDs)
	{
		SetLanguage();
		
		if(m_TxtReward != null) m_TxtReward.Text = TextDB.FindText(KeyChain.TEXT_UI_TEAM_Clear);
		if(m_TxtTeamMatchBonus != null) m_TxtTeamMatchBonus.Text = TextDB.FindText(KeyChain.TEXT_UI_TEAM_MATCH_Bonus);
		m_Cleared.m_MeshRenderer.enabled = true;
		m_TxtCleared.Text = TextDB.FindText(KeyChain.TEXT_UI_TEAM_Cleared);

		// MissionEnable(false) hides the icons, the reward and the background, and clears
		// m_IsEnabled, which the next line sets back to true.
		MissionEnable(false);
		
		m_IsEnabled = true;
	}
	
	public void TeamInit(List<int> missionPCIDs)
	{
		SetLanguage();
		
		m_Cleared.m_MeshRenderer.enabled = false;
		m_TxtCleared.Text = string.Empty;
		if(m_TxtReward != null) m_TxtReward.Text = TextDB.FindText(KeyChain.TEXT_UI_TEAM_Clear);
		if(m_TxtTeamMatchBonus != null) m_TxtTeamMatchBonus.Text = TextDB.FindText(KeyChain.TEXT_UI_TEAM_MATCH_Bonus);
		
		MissionEnable(false);
		
		m_TeamMemberIDs = missionPCIDs;
		
		for(int i=0; i<m_RenderTeam.Length; ++i)
		{
			// The first existing member turns every renderer on through MissionEnable(true), and
			// the later slots that have no member are switched off again in the else branch. With
			// an empty list the whole panel stays hidden.
			if(m_TeamMemberIDs.Count > i)
			{
				MissionEnable(true);
				
				Data_Unit data = DataDB.FindObjectData(m_TeamMemberIDs[i]) as Data_Unit;
				string path = string.Format("Textures/BattleUI/Face/{0}_CLASSIC_NORMAL", data.FacialSet);
				m_RenderTeam[i].material.mainTexture = Resources.Load(path, typeof(Texture)) as Texture;
			}
			else
			{
				m_RenderTeam[i].enabled = false;
			}
		}

		// The width grows by 100 per member: 1 member gives 50, 2 give 150 and 3 give 250.
		m_TeamGroupMaker.m_CutPos = 50f + (m_TeamMemberIDs.Count-1) * 100f;
		m_TeamGroupMaker.CutTheTeamGroupImage(m_TeamGroupMaker.m_Texture);

		switch(m_Alignment)
		{
			case Alignment_Type.Center :
			    break;
			case Alignment_Type.Left :
				// Shifts further left by 100 for each missing member: 3 members give -150 and 1
				// member gives -350.
				if(m_TxtTeamMatchBonus != null) m_AlignmentTransform.localPosition = new Vector3(-150f - (3-m_TeamMemberIDs.Count)*100f, 0, 0);
				break;
			case Alignment_Type.Right :
				// Adds to the current position, so each call to TeamInit moves the label another
				// 100 to the right.
				if(m_TxtTeamMatchBonus != null) m_TxtTeamMatchBonus.m_Transform.localPosition += new Vector3(100f, 0, 0);
				break;
		}
	}

	public void TeamRefrash(int[] teamIDs)
	{
		bool isPassed = true;
		// Every icon is reset to uncolored first, so units missing from teamIDs stay grey.
		foreach(MeshRenderer mr in m_RenderTeam)
		{
			mr.material.SetFloat("_Colored", 0);
		}
		
		foreach(int requireID in m_TeamMemberIDs)
		{
			int j=0;
			for(; j<teamIDs.Length; ++j)
			{
				if(teamIDs[j] == requireID)
				{
					m_RenderTeam[m_TeamMemberIDs.IndexOf(requireID)].material.SetFloat("_Colored", 1);
					break;
				}
			}
			// j reaches Length only when the inner loop finished without a break, which means this
			// required ID is absent. With an empty m_TeamMemberIDs the reward is colored.
			if(j == teamIDs.Length)
			{
				isPassed = false;
			}
		}
		
		if(isPassed)
		{
			m_RenderReward.material.SetFloat("_Colored", 1);
		}
		else
		{
			m_RenderReward.material.SetFloat("_Colored", 0);
		}
	}
	
	public void MissionEnable(bool isEnabled)
	{
		m_IsEnabled = isEnabled;
		foreach(MeshRenderer mr in m_RenderTeam)
		{
			mr.enabled = isEnabled;
		}
		m_RenderReward.enabled = isEnabled;
		m_RenderBG.enabled = isEnabled;
		
		if(m_TxtTeamMatchBonus != null) m_TxtTeamMatchBonus.m_TextObj.renderer.enabled = isEnabled;
		if(m_TxtReward != null) m_TxtReward.m_TextObj.renderer.enabled = isEnabled;
	}

	/// <summary>
	/// Sets m_ResultEnd so that anything waiting on the mission check stops waiting.
	/// </summary>
	public void AllDisable()
	{
		m_IsEnabled = false;
		m_ResultEnd = true;
		
		foreach(MeshRenderer mr in m_RenderTeam)
		{
			mr.enabled = false;
		}
		
		m_RenderReward.enabled = false;
		m_RenderBG.enabled = false;
		
		if(m_TxtTeamMatchBonus != null) m_TxtTeamMatchBonus.m_TextObj.renderer.enabled = false;
		if(m_TxtReward != null) m_TxtReward.m_TextObj.renderer.enabled = false;

		m_Cleared.m_MeshRenderer.enabled = false;
		m_TxtCleared.Text = string.Empty;
	}

	/// <summary>
	/// Colors every listed unit as achieved and hides the reward icon.
	/// </summary>
	public void ResultTeamMission_Cleared(List<int> missionPCIDs)
	{
		SetLanguage();
		
		m_TeamMemberIDs = missionPCIDs;
		
		for(int i=0; i<m_RenderTeam.Length; ++i)
		{
			if(m_TeamMemberIDs.Count > i)
			{
				Data_Unit data = DataDB.FindObjectData(m_TeamMemberIDs[i]) as Data_Unit;
				string path = string.Format("Textures/BattleUI/Face/{0}_CLASSIC_NORMAL", data.FacialSet);
				m_RenderTeam[i].material.mainTexture = Resources.Load(path, typeof(Texture)) as Texture;
				m_RenderTeam[i].material.SetFloat("_Colored", 1);
			}
			else
			{
				m_RenderTeam[i].enabled = false;
			}
		}
		
		// With three members the existing positions are kept, and only one- or two-member teams
		// are re-centered.
		if(missionPCIDs.Count == 2)
		{
			m_TeamGroupMaker.transform.localPosition =  new Vector3(52.5f, 0, 0);
			m_RenderTeam[0].transform.localPosition =  new Vector3(35, 0, -1);
			m_RenderTeam[1].transform.localPosition =  new Vector3(-35, 0, -1);
		}
		else if(missionPCIDs.Count == 1)
		{
			m_TeamGroupMaker.transform.localPosition =  new Vector3(15, 0, 0);
			m_RenderTeam[0].transform.localPosition =  new Vector3(0, 0, -1);
		}
		// Narrower than in TeamInit: 1 member gives 30, 2 give 105 and 3 give 180.
		m_TeamGroupMaker.m_CutPos = 30 + (missionPCIDs.Count-1)*75;
		m_TeamGroupMaker.ResetMesh();
		
		// The cleared overlay takes the group's position 2 units forward on z and the same cut
		// width, so it covers the group exactly.
		m_Cleared.transform.localPosition = m_TeamGroupMaker.transform.localPosition + new Vector3(0, 0, -2);
		m_Cleared.m_CutPos = m_TeamGroupMaker.m_CutPos;
		m_Cleared.ResetMesh();
		
		m_RenderReward.enabled = false;
		
		m_TxtReward.m_FontColor = FONTCOLOR.BLACK;
		m_TxtReward.m_FontSize = FONTSIZE.MEDIUM;
		m_TxtReward.m_TextObj.anchor = TextAnchor.MiddleCenter;
		m_TxtReward.m_TextObj.lineSpacing = 1.0f;

		m_TxtReward.Text = TextDB.FindText(KeyChain.TEXT_RESULT_TEAMMISSION_Cleared);
		
		// The cleared label repeats the reward text, and the reward label is then offset from it.
		m_TxtCleared.Text = m_TxtReward.Text;

		m_TxtReward.m_Transform.localPosition = m_TxtCleared.m_Transform.localPosition + new Vector3(4, -4, 1);

		m_TxtTeamMatchBonus.Text = TextDB.FindText(KeyChain.TEXT_UI_TEAM_MATCH_Bonus);

		m_ResultEnd = true;
	}
	
	/// <summary>
	/// Prepares the result panel with grey icons, a grey reward and grey crystal text, which
	/// TeamMissionCheck then lights up.
	/// </summary>
	public void ResultTeamInit(List<int> missionPCIDs)
	{
		SetLanguage();
		
		m_TeamMemberIDs = missionPCIDs;
		
		m_TxtCleared.Text = string.Empty;
		m_Cleared.m_MeshRenderer.enabled = false;
		m_IsEnabled = true;
		
		for(int i=0; i<m_RenderTeam.Length; ++i)
		{
			if(m_TeamMemberIDs.Count > i)
			{
				Data_Unit data = DataDB.FindObjectData(m_TeamMemberIDs[i]) as Data_Unit;
				string path = string.Format("Textures/BattleUI/Face/{0}_CLASSIC_NORMAL", data.FacialSet);
				m_RenderTeam[i].material.mainTexture = Resources.Load(path, typeof(Texture)) as Texture;
				m_RenderTeam[i].material.SetFloat("_Colored", 0);
			}
			else
			{
				m_RenderTeam[i].enabled = false;
			}
		}
		
		if(missionPCIDs.Count == 2)
		{
			m_TeamGroupMaker.transform.localPosition =  new Vector3(52.5f, 0, 0);
			m_RenderTeam[0].transform.localPosition =  new Vector3(35, 0, -1);
			m_RenderTeam[1].transform.localPosition =  new Vector3(-35, 0, -1);
		}
		else if(missionPCIDs.Count == 1)
		{
			m_TeamGroupMaker.transform.localPosition =  new Vector3(15, 0, 0);
			m_RenderTeam[0].transform.localPosition =  new Vector3(0, 0, -1);
		}
		m_TeamGroupMaker.m_CutPos = 30 + (missionPCIDs.Count-1)*75;
		m_TeamGroupMaker.ResetMesh();
		
		m_RenderReward.material.SetFloat("_Colored", 0);

		m_TxtReward.m_FontColor = FONTCOLOR.GRAY;
		m_TxtReward.Text = TextDB.FindText(KeyChain.TEXT_RESULT_ADDITIONAL_Crystal);

		m_TxtTeamMatchBonus.Text = TextDB.FindText(KeyChain.TEXT_UI_TEAM_MATCH_Bonus);
	}
	
	/// <summary>
	/// Pads the team to three slots with -1. More than three IDs make the copy throw
	/// IndexOutOfRangeException.
	/// </summary>
	public void TeamMissionCheck(int[] teamIDs)
	{
		int[] val = new int[]{-1, -1, -1};
		
		for(int i=0; i<teamIDs.Length; ++i)
		{
			val[i] = teamIDs[i];
		}
		
		StartCoroutine(Co_TeamMissionCheck(val));
	}

	/// <summary>
	/// Timing example: with two required units that are both found, the wait is 0.2 s plus one
	/// frame for each, then 0.1 s, then 0.5 s for the reward.
	/// </summary>
	public IEnumerator Co_TeamMissionCheck(int[] teamIDs)
	{
		m_ResultEnd = false;
		
		bool checkReward = true;
		
		foreach(int id in m_TeamMemberIDs)
		{
			int i=0;
			for(; i<teamIDs.Length; ++i)
			{
				if(teamIDs[i] == id)
				{
					m_RenderTeam[m_TeamMemberIDs.IndexOf(id)].material.SetFloat("_Colored", 1);
					LCEffectorC effect = m_RenderTeam[m_TeamMemberIDs.IndexOf(id)].GetComponent(typeof(LCEffectorC)) as LCEffectorC;
					// Effect slot 1 animates the icon from its current local position to 5 units
					// lower on z.
					effect.EffectTypes[1].m_EndValue = effect.m_Transfom.localPosition + new Vector3(0, 0, -5);
					effect.EffectTypes[1].m_StartValue = effect.m_Transfom.localPosition;
					effect.StartEffectAll();
					yield return new WaitForSeconds(0.2f);
					break;
				}
			}
			if(i == teamIDs.Length)
			{
				checkReward = false;
			}
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(0.1f);
		if(checkReward)
		{
			m_RenderReward.material.SetFloat("_Colored", 1);
			
			m_TxtReward.m_FontColor = FONTCOLOR.WHITE;
			m_TxtReward.Text = m_TxtReward.Text;
			
			m_EffectReward.StartEffectAll();
			m_Particle.Play();
			
			yield return new WaitForSeconds(0.5f);
		}
		
		m_ResultEnd = true;
	}

	/// <summary>
	/// Plays together with m_EffectReward only when every required unit was found.
	/// </summary>
	public ParticleSystem m_Particle;
}
