/*
 * Shows one selectable character portrait in the swipe list. Init loads the unit at an index of
 * the owner's non-team list and its face texture. Refresh locks the cell when the player owns none
 * of its growth item. Touches go to the controller's Select or SelectSlot. Update eases the scale
 * each frame toward 1 for selected, team or upgrade cells, and toward 0.85 otherwise.
 */
using UnityEngine;

public class CharCell : LCEventListenerC {

	private enum BTN_ID
	{
		CharacterBtn
	}
	
	private CharViewController m_Controller;

	public bool m_IsLocked;
	public Data_Unit m_Data;
	public int m_indexTotal;
	public LCButtonC m_CharacterBtn;

	public bool m_IsSelected;
	public bool m_IsTeamMember;
	public bool m_IsUpgradeTeamMember;
	
	public MeshRenderer m_Locked;
	
	private Vector3 m_OverScale = new Vector3(1f, 1f, 1f);
	private Vector3 m_ExitScale = new Vector3(0.85f, 0.85f, 0.85f);
	private Vector3 m_TeamGroupScale = new Vector3(0.85f, 0.85f, 0.85f);

	public Vector3 m_CurrentPos = Vector3.one;

	public override void OnEvent(int eventID, TouchEventType eventType) {
		if(eventType == TouchEventType.TouchEnd_MouseUp) {
			switch((BTN_ID)eventID)
			{
				case BTN_ID.CharacterBtn:
					// A release hands the cell to a slot only when it is not already selected and
					// the controller is not mid-swipe.
					if(!m_IsSelected && !m_Controller.m_IsMove) {
						SelectCell();
					}
					break;
			}
		} else if(eventType == TouchEventType.MouseEnter) {
			switch((BTN_ID)eventID) {
				case BTN_ID.CharacterBtn: 
					Select();
					break;
			}
		}
	}

	public void Init(CharViewController controller, int index) {
		// The controller is kept from the first call, and later calls only reload data for the new
		// index.
		if(m_Controller == null) {
			m_Controller = controller;
		}

		m_Data = DataDB.FindObjectData(m_Controller.m_UIOwner.NonTeamMember[index]) as Data_Unit;
		Refresh(index);
		
		string FileName = string.Format("Textures/BattleUI/Face/{0}_CLASSIC_NORMAL", m_Data.FacialSet);
		m_CharacterBtn.m_MeshRenderer.material.mainTexture = Resources.Load(FileName, typeof(Texture)) as Texture;
	}

	public void Init() {
		m_IsSelected = false;
		// Vector3.one means no position was stored, so the cell stays where it is.
		if(m_CurrentPos != Vector3.one) {
			transform.localPosition = m_CurrentPos;
		}
	}
	
	public void Refresh(int index)
	{
		Profile_PC profile = ProfileDB.FindPCProfile(m_Data.ID);
		if(profile == null) {
			Debug.LogError("WHAT THE HELL");
		}
		// The cell is locked when the item count is zero or less; the shader float below gets 0
		// when locked and 1 otherwise.
		bool locked = UserStatus.GetGameItemCount(profile.GrowthLinkedItemID) > 0 ? false : true;
		
		m_indexTotal = index;
		IsLocked(locked);
	}

	public void IsLocked(bool isLocked)
	{
		m_IsLocked = isLocked;
		m_CharacterBtn.m_MeshRenderer.material.SetFloat("_Colored", isLocked ? 0 : 1);
	}

	public void Select()
	{
		// Locked cells ignore hover. An unselected cell asks to be selected by its index, and a
		// selected one goes to slot handling.
		if(!m_IsSelected && !m_IsLocked)
			m_Controller.Select(m_indexTotal);
		else if(!m_IsLocked) 
		{
			m_Controller.SelectSlot(this);
		}
	}

	public void SelectCell()
	{
		m_Controller.SelectSlot(this);
	}

	private void Update() 
	{
		if(m_IsUpgradeTeamMember == true) {
			// MoveTowards steps at most 0.1 per frame, so growing from 0.85 to 1 (a distance of
			// about 0.26) takes three frames.
			transform.localScale = Vector3.MoveTowards(transform.localScale, m_TeamGroupScale, 0.1f);
		} else if(m_IsSelected == false && m_IsTeamMember == false) {
			transform.localScale = Vector3.MoveTowards(transform.localScale, m_ExitScale, 0.1f);
		} else {
			transform.localScale = Vector3.MoveTowards(transform.localScale, m_OverScale, 0.1f);
		}
	}
}
