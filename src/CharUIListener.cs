/*
 * Drives the character selection screen. It keeps the team as three slot IDs, with -1 for an empty
 * slot, and the other released PCs in NonTeamMember. Init builds these once; later calls only
 * refresh the display and the selected PC. Switch, RemoveTeamMember and ChangeTeamMember move IDs
 * between the two collections and refresh the team mission display while that mission is not
 * cleared. Buttons switch between the Select and Upgrade states, open popups, return to stage
 * select, or start play by storing the slotted PC IDs and loading the play scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharUIListener : LCEventListenerC
{
	public UIController m_Controller;
	public bool m_IsInit = false;

	public bool m_WaitingTutorial;
	
	public CharViewController m_SwipeController;
	/// <summary>
	/// These are the three team slots holding PC IDs, with -1 marking an empty slot. The array is
	/// created on the first Init.
	/// </summary>
	public int[] TeamMember;

	public int SelectedIndex = -1;
	/// <summary>
	/// Holds the PCs not in the team, kept in an OrderedList keyed by a sort value.
	/// </summary>
	public OrderedList<int> NonTeamMember = new OrderedList<int>();
	public int m_TeamCount = 0;

	public LCButtonC m_BtnStart;
	public CharInfoUIListener m_CharInfo;
	public int m_PCID = -1; // currentSelecedPCId
	public CashInfoUIListener m_CashInfo;
	public TeamMission m_TeamMission;
	
	public BuyPCUIListener m_BuyPCPopup;

	public CharUIState m_State = CharUIState.Select;
	public StageStatus m_StageStatus;

	private enum BTN_ID
	{
		BackToStage,
		GoToPlay,
		Upgrade,
		Detail,
		Slot1,
		Slot2
	}

    public void Init()
	{
		m_CharInfo.SetLanguage();
		m_CharInfo.ClearInfo();
		m_StageStatus = UserStatus.GetStageStatus(GlobalVariables.StageID);

		// When the mission is enabled and not cleared, its targets are loaded and checked against
		// the current team. A cleared mission shows its cleared state, and otherwise the display
		// is hidden.
		if (m_Controller.m_StageUIListener.m_TeamMission.m_IsEnabled)
		{
			if (!m_StageStatus.IsTeamMissionCleared)
			{
				m_TeamMission.TeamInit(DataDB.FindStageData(GlobalVariables.StageID).MissionMember);
				m_TeamMission.TeamRefrash(TeamMember);
			}
			else
			{
				m_TeamMission.TeamInit_Cleared(DataDB.FindStageData(GlobalVariables.StageID).MissionMember);
			}
		}
		else
		{
			m_TeamMission.AllDisable();
		}

		// After the first Init, only the listener state, the selection icon and the info panel are
		// refreshed; the lists below are built once.
		if (m_IsInit == true)
		{
			InitListener();		

			if(m_PCID == -1) {
				m_PCID = GetFirstTeamMember();
			}
			
			m_SwipeController.ShowSelectIcon(m_PCID);
			m_CharInfo.SetInfomation(m_PCID);
			return;
		}

		m_IsInit = true;

		// Non Team Members Init;
		foreach(Profile_PC guestPC in ProfileDB.PCProfile.Values)
		{
			GameItem temp = UserStatus.GetGameItem(guestPC.GrowthLinkedItemID);
			if(temp.Profile.IsReleased) {
				// Owned PCs get key 0 and unowned ones key 1, so ownership decides their place in
				// NonTeamMember. PCs whose item is not released never appear.
				int sortOrder = 1;
				if (UserStatus.GetGameItemCount(guestPC.GrowthLinkedItemID) > 0 )
				{
					sortOrder = 0;
				}
				NonTeamMember.Add(sortOrder, guestPC.ID);
			}
		}
		
		// classic load
		foreach (int pc_id in NonTeamMember)
		{
			// Each listed PC's classic prefab is looked up ahead of use.
			ResourceManager.FindPrefabByName(KeyChain.IntKeyToStringKey(pc_id) + "_" + "CLASSIC");
		}
		
		TeamMember = new int[3];
		TeamMember[0] = -1;
		TeamMember[1] = -1;
		TeamMember[2] = -1;

		m_SwipeController.Init( this, 100f);
		m_SwipeController.ConnectSaveData();		
		m_CashInfo.m_Owner = this;

		InitListener();

		if(m_PCID == -1) {
			m_PCID = GetFirstTeamMember();
		}
		m_SwipeController.ShowSelectIcon(m_PCID);
	}

	private IEnumerator Co_Tutorial()
	{
		// Waits until any unlock popup closes before pointing out the drag.
		while( PopupUIManager.PCUnlockedPopup != null && PopupUIManager.PCUnlockedPopup.active)
		        yield return null;
		UITutorialManager tutorial = PopupUIManager.CreateTutorialPoint(this);
		m_WaitingTutorial = true;
		int footballIndex = m_SwipeController.FindIndexByPCID(KeyChain.PC_Football);

		Vector3 startPos = m_SwipeController.ListCharCell[footballIndex].m_CharacterBtn.m_Transform.position;
		Vector3 endPos = m_SwipeController.m_CharSlot[1].transform.position;
		tutorial.Init(this);
		tutorial.TutorialDragAction(startPos, endPos);
		m_InputEnable = true;
		// Polls every frame until slot 1 holds the PC named by KeyChain.PC_Football. Until then,
		// m_WaitingTutorial makes OnEvent ignore every button.
		while(true)
		{
			if(m_SwipeController.m_CharSlot[1].m_Cell != null && m_SwipeController.m_CharSlot[1].m_Cell.m_Data.ID == KeyChain.PC_Football)
				break;

			yield return null;
		}

		tutorial.EndTutorial();
		m_WaitingTutorial = false;
	}

	public void CheckUnlockPC()
	{
		List<int> unlockedPC = new List<int>();
		
		foreach(Profile_PC pcProfile in ProfileDB.PCProfile.Values)
		{
			GameItem item = UserStatus.GetGameItem(pcProfile.GrowthLinkedItemID);
			
			// Only released PCs with no copies owned are checked. Those with a negative
			// UnlockEpisode get one copy granted and their cell refreshed at once. Those whose
			// unlock item is owned are gathered for a single popup.
			if(item.Profile.IsReleased &&
			    item.Remain == 0) {
				if( pcProfile.UnlockEpisode < 0) {
					item.AddValue(GameItemAddReason.Promotion, 1);
				    m_SwipeController.Refresh(m_SwipeController.FindIndexByPCID(pcProfile.ID));
				}
				else if(UserStatus.GetGameItemCount(pcProfile.UnlockEpisode) > 0) {
					unlockedPC.Add(pcProfile.ID);
				}
			}
		}

		if(unlockedPC.Count > 0) {
			PopupUIManager.CreatePCUnlockedPopup(this, unlockedPC);
		}
	}

    public override void OnEvent(int eventID, TouchEventType eventType)
    {
		if(m_WaitingTutorial) return;

		// Only full press-and-release events count. The button sound below plays for each of them,
		// whatever the ID.
		if(TouchEventType.Down_And_Up != eventType) return;

		switch((BTN_ID)eventID)
		{
		case BTN_ID.BackToStage :
			switch(m_State)
			{
			case CharUIState.Select:
				BackToStage();
				break;
			case CharUIState.Upgrade:
				SetState(CharUIState.Select);
				break;
			}
			break;
		case BTN_ID.GoToPlay :
			if (m_State == CharUIState.Upgrade) 
			{
				SetState(CharUIState.Select);
			}
			else if (m_State == CharUIState.Select) 
			{
				GoToPlay();			
			}
			break;
		case BTN_ID.Upgrade :
			// The upgrade state cannot be entered while the GStar build flag is set.
			if(false == GameConstants.UseGStarBuild) {
				SetState(CharUIState.Upgrade);
			}
		    break;

		case BTN_ID.Detail :
			PopupUIManager.CreatePCDetail(this).SetInfomation(m_PCID);
			break;

		case BTN_ID.Slot1 :
			PopupUIManager.CreateSlotUnlockPopup(this, 1);
			break;

		case BTN_ID.Slot2 :
			PopupUIManager.CreateSlotUnlockPopup(this, 2);
			break;
		}
		
		m_Controller.PlaySFX("SFX_UI_BUTTON");
    }


    private void GoToPlay()
    {
		List<int> selectedPCs = new List<int>();
		// Only filled slots contribute, in slot order, so an empty middle slot shifts later PCs
		// forward in the list.
		foreach(var slot in m_SwipeController.m_CharSlot)
		{
			if(slot.m_Cell != null)
				selectedPCs.Add(slot.m_Cell.m_Data.ID);
		}

        UserStatus.SelectedPlayerCharacters = selectedPCs;

        Application.LoadLevel("TestScene");
    }
    
    private void BackToStage()
	{
        m_Controller.ChangeUI(UI_STATE.StageSelect);
    }

    #region Character Methods
    public void Switch(int index, int slotIndex){
    	// Example: with NonTeamMember [A,B,C], moving index 0 into empty slot 1 removes A and
    	// counts one more member. If slot 1 held D, D takes A's place in the list instead. Either
    	// way, A ends up in the slot.
    	int firstCellPCID = NonTeamMember[index];
		if(TeamMember[slotIndex] != -1) {
    		NonTeamMember[index] =  TeamMember[slotIndex];			
    	} else {
    		NonTeamMember.RemoveOrderedAt(index);
			m_TeamCount++;
    	}
		TeamMember[slotIndex] = firstCellPCID;
		if(m_StageStatus.IsTeamMissionCleared == false)
			m_TeamMission.TeamRefrash(TeamMember);
	}
    
    public void RemoveTeamMember(int index){
		// The PC goes back into the list with sort key 0, and its slot becomes -1.
		NonTeamMember.Add(0f, TeamMember[index]);
		TeamMember[index] = -1;
		m_TeamCount -= 1;
		if(m_StageStatus.IsTeamMissionCleared == false)
			m_TeamMission.TeamRefrash(TeamMember);
	}
    
    public void ChangeTeamMember(int index1, int index2){
		int temp = TeamMember[index1];
		TeamMember[index1] = TeamMember[index2];
		TeamMember[index2] = temp;
		if(m_StageStatus.IsTeamMissionCleared == false)
			m_TeamMission.TeamRefrash(TeamMember);
	}

    #endregion
    #region Player Buy Methods

    public void CreateBuyPCPopup(int id, int index)
    {
		m_BuyPCPopup = PopupUIManager.CreateBuyPC(this);
		m_BuyPCPopup.SetInfomation(id);
	}
	
	public void BuyPC(Profile_PC pcProfile)
	{
		GameItem sel_gItem = UserStatus.GetGameItem(pcProfile.GrowthLinkedItemID);

		// Row 0 of the item's pricing ID gives both currency costs, and a purchase needs enough of
		// both.
		Data_GameItemPrice data_price = DataDB.FindeGameItemPrice(
			ProfileDB.FindGameItemProfile( pcProfile.GrowthLinkedItemID ).Pricing_ID, 0);

		GameItem coinItem = UserStatus.GetGameItem(KeyChain.CURRENCY_Coin);
		GameItem crystalItem = UserStatus.GetGameItem(KeyChain.CURRENCY_Crystal);

		if(coinItem.Remain >= data_price.Currency_Coin &&
		   crystalItem.Remain >= data_price.Currency_Crystal)
		{
			m_CashInfo.SubMoney(GameItemSubtractReason.Consume, data_price.Currency_Coin, true);
			m_CashInfo.SubCrystal(GameItemSubtractReason.Consume, data_price.Currency_Crystal, true);
			
			sel_gItem.AddValue(GameItemAddReason.Purchase, 1);

			// Progress is saved right after the balances and the PC item change, and then upgrade
			// missions are checked.
			KeyValueManager.Save();
			
			MissionManager.CheckMissionComplete(MissionCheckSituation.OnUpgrade);
		}
		else
		{
			PopupUIManager.CreateNotEnoughUIPopup(this);
		}

		// The cell is refreshed after either outcome so that its lock state matches ownership.
		m_SwipeController.Refresh(m_SwipeController.FindIndexByPCID(pcProfile.ID));
	}
	#endregion
	
    #region State Methods
    public void SetState(CharUIState state)
    {
    	// Only filled slots are collected. This list is stored as the selected characters
    	// whichever state is entered.
    	List<int> teamMembers = new List<int>();
		for(int i = 0; i<TeamMember.Length; i++) {
			if(TeamMember[i] != -1){
				teamMembers.Add(TeamMember[i]);
			}
    	}
    	
    	switch (state)
    	{
    	case CharUIState.Select :
			m_State = state;
			m_CharInfo.gameObject.SetActiveRecursively(true);
			m_CharInfo.SetInfomation(m_PCID);

			m_BtnStart.collider.enabled = true;
			m_BtnStart.m_MeshFilter.mesh = Resources.Load("Meshes/ui_btn_start", typeof(Mesh)) as Mesh;
			m_BtnStart.ChangeImage(Resources.Load("Textures/GUI/ui_btn_start", typeof(Texture)) as Texture);
			m_BtnStart.m_DownChangeImage = Resources.Load("Textures/GUI/ui_btn_start_on", typeof(Texture)) as Texture;

			// With an empty team, the swipe view reconnects to saved data; otherwise
			// ChangeOwnerState is called instead.
			if (teamMembers.Count == 0) {
				m_SwipeController.ConnectSaveData();
			} else {
				m_SwipeController.ChangeOwnerState();
			}
	    	break;
	    	
    	case CharUIState.Upgrade :
			m_State = state;
			m_BtnStart.m_MeshFilter.mesh = Resources.Load("Meshes/ui_btn_next", typeof(Mesh)) as Mesh;
			m_BtnStart.ChangeImage(Resources.Load("Textures/GUI/ui_btn_next", typeof(Texture)) as Texture);
			m_BtnStart.m_DownChangeImage = Resources.Load("Textures/GUI/ui_btn_next_on", typeof(Texture)) as Texture;
			m_SwipeController.ChangeOwnerState();
			m_SwipeController.ShowSelectIcon(m_PCID);
			m_CharInfo.gameObject.SetActiveRecursively(false);
	    	break;
    	}
    	
    	UserStatus.SelectedPlayerCharacters = teamMembers;
    }

    public void SelectCharCell(int ID) {
		m_PCID = ID;
		// In Upgrade the ID is only stored, because the info panel is hidden in that state.
		switch(m_State) {
			case CharUIState.Select:
				m_CharInfo.SetInfomation(ID);
				break;
			case CharUIState.Upgrade:
				break;
		}
    }
    #endregion

	/// <summary>
	/// Re-enables input and registers this screen's cash display with PopupUIManager. Returns
	/// "TeamSelector" in Select, and "CharacterLevelUp" in Upgrade or any other state.
	/// </summary>
	public override string InitListener() {
		m_CashInfo.Init();
		// Cash Avaliable		
		m_InputEnable = true;
		PopupUIManager.m_CurrentCashInfo = m_CashInfo;
		switch(m_State) {	
			case CharUIState.Select :
				m_CharInfo.gameObject.SetActiveRecursively(true);
				m_CharInfo.Replay();
				
				m_BtnStart.ChangeImage(Resources.Load("Textures/GUI/ui_btn_start", typeof(Texture)) as Texture);
				m_BtnStart.m_DownChangeImage = Resources.Load("Textures/GUI/ui_btn_start_on", typeof(Texture)) as Texture;
				
				foreach(CharSlot _charSlot in m_SwipeController.m_CharSlot) {
					_charSlot.Refrash();
				}
				return "TeamSelector";
				
			case CharUIState.Upgrade :
				m_CharInfo.gameObject.SetActiveRecursively(false);
				m_BtnStart.ChangeImage(Resources.Load("Textures/GUI/ui_btn_next", typeof(Texture)) as Texture);
				m_BtnStart.m_DownChangeImage = Resources.Load("Textures/GUI/ui_btn_next_on", typeof(Texture)) as Texture;
				break;
		}
		
		return "CharacterLevelUp";
	}
	
	public int GetFirstTeamMember()
	{
		for(int i = 0; i < TeamMember.Length; i++)
		{
			// Example: slots [-1, 7, 3] give 7, and all-empty slots give -1.
			if(TeamMember[i] >= 0) return TeamMember[i];
		}
		return -1;
	}
}
