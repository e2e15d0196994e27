/*
 * Tracks which popup windows are open and opens them on request. Popups sit on one static list
 * used as a stack, with the last entry on top. Most Create methods load their prefab from
 * Resources on the first call, keep the instance in a static field and reuse it after that. Each
 * then fetches the listener component, calls Init with the owner and pushes the listener onto the
 * stack. ExitPopup asks the top listener to Exit, and ListPop drops the top entry. The Kakao
 * notice and daily bonus popups are created fresh on every call instead of being cached.
 */
using UnityEngine;
using System.Collections.Generic;

// 맨 처음 팝업은 보조UI에서 [ 상점 , 장비 , 업그레이드 ] 떄 
// 두번째 팝업 부터는 팝업에서
public class PopupUIManager : MonoBehaviour {
	/// <summary>
	/// Stack of open popups: the last element is the topmost. ListPush keeps each popup in the list
	/// at most once.
	/// </summary>
	private static List<IPopup> m_ListPopup = new List<IPopup>();

	/// <summary>
	/// Cached popup instances stay null until their Create method first runs. After that the same
	/// GameObject is reused and only re-initialised.
	/// </summary>
	private static GameObject m_CrystalExchange = null;
	private static GameObject m_IAPUIPopup = null;
	private static GameObject m_NotEnoughPopup = null;
	private static GameObject m_BuyPCPopup = null; // PC 구매
	private static GameObject m_PCDetailPopup = null;
	private static GameObject m_Credits = null;
	private static GameObject m_Tutorial = null;
	private static GameObject m_EpisodeSelect = null;

	public static GameObject m_Shop = null; //저장 공간 => 글로벌 UI , 게임 시작 UI에서 사용할 수있다.
	private static GameObject m_BuyAllEpisode = null;
	private static GameObject m_ErrorPopup = null;
	private static GameObject m_UpgradePopup = null;
	private static GameObject m_SlotUnlockPopup = null;
	private static GameObject m_PCUnlockedPopup = null;
	
	private static GameObject m_RewardPopup = null;
	
	private static GameObject m_YesNoPopup = null;

	private static float m_ActivePos_Z = 0; // UI ACTIVE Z

	public static GameObject PCUnlockedPopup {
				get { return m_PCUnlockedPopup; }
	}
	
	// char unlock UI
	public static SlotUnlockUIListener slotUnlockUIListener {
			// Returns null until CreateSlotUnlockPopup has created the slot unlock popup at least
			// once.
			get { 
				  if( m_SlotUnlockPopup != null )
					  return m_SlotUnlockPopup.GetComponent<SlotUnlockUIListener>();
				  return null;
			}
	}
	
	/// <summary>
	/// Returns false when no popup is open, so the caller can handle the request itself. This
	/// method does not remove the popup from the list; that is left to the popup's own Exit.
	/// </summary>
	public static bool ExitPopup()
	{
		if( m_ListPopup.Count > 0 )
		{	
			m_ListPopup[m_ListPopup.Count - 1].Exit();
			return true;
		}
		
		return false;
	}
	
	public static void ListPush( IPopup popup )
	{
		// Pushing a popup that is already listed moves it to the top instead of adding a
		// duplicate. For example, [Shop, IAP] plus Shop gives [IAP, Shop].
		if(m_ListPopup.Contains(popup))
			m_ListPopup.Remove(popup);
		
		m_ListPopup.Add(popup);
	}
	
	public static void ListPop()
	{		
		// Always removes the last entry, whichever popup calls it. The list must not be empty:
		// with Count 0 the index is -1, and RemoveAt throws.
		m_ListPopup.RemoveAt(m_ListPopup.Count-1);
	}

	public static void CreatePopup( LCEventListenerC owner , PopupType type )
	{
	}
	
	public static void CreatePCUnlockedPopup( CharUIListener owner , List<int> m_listPC)
	{
		// The prefab is instantiated only once, and later calls re-run Init on the same object
		// with the new owner and PC list.
		if( m_PCUnlockedPopup == null)
			m_PCUnlockedPopup = Instantiate(Resources.Load("Prefabs/GUI/UI_Popup_UnlockedPC")) as GameObject;
		
		PCUnlockedUIListener popup = m_PCUnlockedPopup.GetComponent<PCUnlockedUIListener>();
		popup.Init(owner , m_listPC);
		ListPush(popup);		
	}
	
	
	public static void CreateSlotUnlockPopup( CharUIListener owner , int slotIndex)
	{
		if( m_SlotUnlockPopup == null)
			m_SlotUnlockPopup = Instantiate(Resources.Load("Prefabs/GUI/UI_Popup_Unlock")) as GameObject;
		
		SlotUnlockUIListener popup = m_SlotUnlockPopup.GetComponent<SlotUnlockUIListener>();
		popup.Init(owner , slotIndex);
		ListPush(popup);		
	}
	
	public static void CreateUpgradePopup( CharUIListener owner )
	{
		if( m_UpgradePopup == null)
			m_UpgradePopup = Instantiate(Resources.Load("Prefabs/GUI/UI_Popup_Upgrade")) as GameObject;
		
		UpgradeUIListener popup = m_UpgradePopup.GetComponent<UpgradeUIListener>();
		popup.Init(owner);
		ListPush(popup);
	}

	public static void EpisodeBuyWindowRefrash()
	{
		// Only windows that currently exist and are active get rebuilt. Hidden or never-created
		// windows are skipped.
		if(m_Shop != null && m_Shop.active)
		{
			m_Shop.GetComponent<ShopUIListener>().InitListener();
		}

		if(m_EpisodeSelect != null && m_EpisodeSelect.active)
		{
			m_EpisodeSelect.GetComponent<EpisodeUIListener>().InitListener();
		}
	}

	public static void AllEpisodeWindowRefrash()
	{
		// Closes the buy-all window if it is showing, rather than refreshing it.
		if(m_BuyAllEpisode != null && m_BuyAllEpisode.active)
		{
			m_BuyAllEpisode.GetComponent<BuyAllEpisodeUIListener>().Exit();
		}
	}

	/// <summary>
	/// get current listener 
	/// </summary>
	/// <returns>The current listener.</returns>
	public static LCEventListenerC GetCurrentListener()
	{
		// An active shop takes precedence over the listener reported by UIController.
		if(m_Shop != null && m_Shop.active)
		{
			return m_Shop.GetComponent<ShopUIListener>();
		}
		return UIController.Instance.GetCurrentListener();
	}

	public static ShopUIListener GetShopUIListener()
	{
		if(m_Shop != null && m_Shop.active)
		{
			return m_Shop.GetComponent<ShopUIListener>();
		}
		return null;
	}
	
	public static void CreateErrorPopup( LCEventListenerC owner ,string errorText )
	{
		if( m_ErrorPopup == null)
		{
			m_ErrorPopup = Instantiate(Resources.Load("Prefabs/GUI/UI_Popup_Error")) as GameObject;
		}
		
		ErrorPopupUIListener popup = m_ErrorPopup.GetComponent<ErrorPopupUIListener>();
		popup.Init(owner , errorText);
		ListPush(popup);
	}

	public static void CreateBuyAllEpisode( LCEventListenerC owner )
	{
		if( m_BuyAllEpisode == null)
		{
			m_BuyAllEpisode = Instantiate(Resources.Load("Prefabs/GUI/UI_Popup_BuyAllEpisode")) as GameObject;
		}
		
		BuyAllEpisodeUIListener popup = m_BuyAllEpisode.GetComponent<BuyAllEpisodeUIListener>();
		popup.Init(owner);
		ListPush(popup);
	}

	// 상점
	public static void CreateShop( LCEventListenerC owner , Shop_Tab_Type tapType = Shop_Tab_Type.RESOURCES, int itemID = -1 )
	{
		ShopUIListener shopUIListener;
		// The first call creates the shop and runs the full Init. Later calls skip Init: they set
		// m_Owner directly and call InitListener. In both paths the tab type is assigned before
		// initialisation, so initialisation sees the requested tab.
		if( m_Shop  == null)
		{
			m_Shop = Instantiate(Resources.Load("Prefabs/GUI/ShopUI")) as GameObject;
			shopUIListener = m_Shop.GetComponent<ShopUIListener>();
			shopUIListener.m_CurrentTabType = tapType;
			
			// If the shop itself is passed as owner, the owner is swapped for UIController's
			// current listener, so the shop never records itself as its own owner.
			if( m_Shop.Equals(owner.gameObject) )
				owner = UIController.Instance.GetCurrentListener();
				
			shopUIListener.Init(owner);
			ListPush(shopUIListener);
		}
		else
		{
			shopUIListener = m_Shop.GetComponent<ShopUIListener>();
			shopUIListener.m_CurrentTabType = tapType;

			if( m_Shop.Equals(owner.gameObject) )
				owner = UIController.Instance.GetCurrentListener();
			
			shopUIListener.m_Owner = owner;
			shopUIListener.InitListener();
			ListPush(shopUIListener);
		}
		// The default itemID of -1 means no item is selected. The selection is made after
		// initialisation, so it applies to the rebuilt shop contents.
		if(itemID >= 0)
			shopUIListener.SelectItem_ID(itemID);
	}
	
	// 에피소드 셀렉
	public static void CreateEpisodeSelect( LCEventListenerC owner )
	{
		if( m_EpisodeSelect == null)
		{
			m_EpisodeSelect = Resources.Load("Prefabs/GUI/UI_EpisodeSelect" , typeof(GameObject)) as GameObject;
			m_EpisodeSelect = Instantiate(m_EpisodeSelect) as GameObject;
		}
		
		EpisodeUIListener episodeSelect = m_EpisodeSelect.GetComponent<EpisodeUIListener>();
		
		// While the shop is open, the episode selector is owned by the shop instead of the given
		// owner.
		if(m_Shop != null && m_Shop.active) {
			episodeSelect.Init(m_Shop.GetComponent<ShopUIListener>());
		}else {
			episodeSelect.Init(owner);
		}
		ListPush(episodeSelect);
	}
	
	// 튜토리얼 포인트
	public static UITutorialManager CreateTutorialPoint( LCEventListenerC owner )
	{
		// The tutorial is initialised but never pushed onto the popup list, so ExitPopup never
		// reaches it.
		if( m_Tutorial == null)
		{
			m_Tutorial = Resources.Load("Prefabs/GUI/UI_Tutorial" , typeof(GameObject)) as GameObject;
			m_Tutorial = Instantiate(m_Tutorial) as GameObject;
		}
		
		UITutorialManager tutorial = m_Tutorial.GetComponent<UITutorialManager>();
		tutorial.Init(owner);
		
		return tutorial;
	}

	//크레딧
	public static void CreateCredits(LCEventListenerC owner)
	{
		if( m_Credits == null)
		{
			m_Credits = Resources.Load("Prefabs/GUI/CreditUI" , typeof(GameObject)) as GameObject;
			m_Credits = Instantiate(m_Credits) as GameObject;
		}
		
		CreditUIListener credit = m_Credits.GetComponent<CreditUIListener>();
		credit.Init(owner);
		ListPush(credit);
	}
	
	// PC 상세
	public static CharDetailUIListener CreatePCDetail( LCEventListenerC owner)
	{
		if( m_PCDetailPopup == null)
		{
			m_PCDetailPopup = Resources.Load("Prefabs/GUI/UI_CharDetail" , typeof(GameObject)) as GameObject;
			m_PCDetailPopup = Instantiate(m_PCDetailPopup) as GameObject;
		}
		
		CharDetailUIListener pcdetail = m_PCDetailPopup.GetComponent<CharDetailUIListener>();
		pcdetail.Init(owner);
		ListPush(pcdetail);
		return pcdetail;
	}
	
	// PC 구매
	public static BuyPCUIListener CreateBuyPC( CharUIListener owner )
	{
		if( m_BuyPCPopup == null)
		{
			m_BuyPCPopup = Resources.Load("Prefabs/GUI/UI_Popup_BuyPC" , typeof(GameObject)) as GameObject;
			m_BuyPCPopup = Instantiate(m_BuyPCPopup) as GameObject;
		}
		
		BuyPCUIListener pcbuy = m_BuyPCPopup.GetComponent<BuyPCUIListener>();
		
		pcbuy.Init(owner);
		ListPush(pcbuy);
		return pcbuy;
	}

	// HC 교환 UI 
	public static CrystalExchangeUIListener CreateCrystalPopup( LCEventListenerC owner )
	{
		if( m_CrystalExchange == null)
		{
			m_CrystalExchange = Resources.Load("Prefabs/GUI/UI_Popup_CrystalExchange" , typeof(GameObject)) as GameObject;
			m_CrystalExchange = Instantiate(m_CrystalExchange) as GameObject;
		}
		
		CrystalExchangeUIListener crystalExchange = m_CrystalExchange.GetComponent<CrystalExchangeUIListener>();
		
		// When the crystal exchange popup is its own owner, it only refreshes itself. It returns
		// null without pushing, so callers must allow for a null result.
		if(owner.gameObject == m_CrystalExchange ) {
			owner.InitListener();
			return null;
		}
		
		if(m_Shop != null && m_Shop.active) {
			crystalExchange.Init(m_Shop.GetComponent<ShopUIListener>());
		}
		
		crystalExchange.Init(owner);
		ListPush(crystalExchange);
		return crystalExchange;
	}
	
	// 인앱구매 팝업
	public static IAPUIListener CreateIAPUIPopup( LCEventListenerC owner )
	{
		if( m_IAPUIPopup == null)
		{
			m_IAPUIPopup = Resources.Load("Prefabs/GUI/UI_Popup_IAP" , typeof(GameObject)) as GameObject;
			m_IAPUIPopup = Instantiate(m_IAPUIPopup) as GameObject;
		}
		
		IAPUIListener iap = m_IAPUIPopup.GetComponent<IAPUIListener>();
		iap.Init(owner);
		ListPush(iap);
		return iap;
	}
	
	// HC cost이 부족할 경우 재화를 구매할수 있는 팝업 ui
	public static NotEnoughUIListener CreateNotEnoughUIPopup( LCEventListenerC owner , LCEventListenerC ownerPopup = null)
	{
		if( m_NotEnoughPopup == null)
		{
			m_NotEnoughPopup = Resources.Load("Prefabs/GUI/UI_Popup_NotEnough" , typeof(GameObject)) as GameObject;
			m_NotEnoughPopup = Instantiate(m_NotEnoughPopup) as GameObject;
		}
		
		// Hides the whole hierarchy of the popup that triggered this one, so the not-enough popup
		// takes its place on screen. The hidden popup stays on the list.
		if(ownerPopup != null)
		{
			 ((LCEventListenerC)ownerPopup).gameObject.SetActiveRecursively(false);
		}
		
		NotEnoughUIListener notEnough = m_NotEnoughPopup.GetComponent<NotEnoughUIListener>();
		notEnough.Init(owner);
		ListPush(notEnough);
		return notEnough;
	}

	public static KakaoNoticeUIListener CreateKakaoNoticeUIListener( LCEventListenerC owner )
	{
		// Not cached: each call instantiates a new notice object and pushes a new listener.
		GameObject go = Instantiate(Resources.Load("Prefabs/GUI/UI_Popup_KakaoNotice")) as GameObject;

		KakaoNoticeUIListener src = go.GetComponent<KakaoNoticeUIListener>();
		src.Init(owner);
		ListPush(src);
		return src;
	}

	// 이벤트 광고 관련 보상 화면
	public static DailyBonusUIListener CreateDailyBonusUIListener( LCEventListenerC owner )
	{
		// Like the notice popup, a new reward screen object is created on every call.
		GameObject go = Instantiate(Resources.Load("Prefabs/GUI/UI_Popup_DailyReward")) as GameObject;

		DailyBonusUIListener src = go.GetComponent<DailyBonusUIListener>();
		src.Init(owner);
		ListPush(src);
		return src;
	}

	// 보상
	public static RewardUIListener CreateRewardUIListener( LCEventListenerC owner, EventRewardType rewardType, int coin , int crystal)
	{
		if( m_RewardPopup == null)
		{
			// Cached like most popups: repeated calls re-run Init with the new reward type, coin
			// and crystal amounts on the same object.
			m_RewardPopup = Instantiate(Resources.Load("Prefabs/GUI/UI_Popup_EventReward")) as GameObject;
		}

		RewardUIListener src = m_RewardPopup.GetComponent<RewardUIListener>();
		src.Init(owner , rewardType , coin , crystal);
		ListPush(src);
		return src;
	}
	
	//예 , 아니오 질문
	public static YesNoPopupUIListener CreateYesNoUIListener( LCEventListenerC owner , string text , YesConfirm confirm)
	{
		if( m_YesNoPopup == null)
		{
			// Cached, so only one yes/no dialog exists. A second request re-initialises it with
			// the new text and confirm callback and moves it to the top of the list.
			m_YesNoPopup = Instantiate(Resources.Load("Prefabs/GUI/UI_Popup_YesOrNo")) as GameObject;
		}
		
		YesNoPopupUIListener yesOrNo = m_YesNoPopup.GetComponent<YesNoPopupUIListener>();
		yesOrNo.Init(owner , text , confirm);
		ListPush(yesOrNo);
		return yesOrNo;
	}
	
	// 현재 보유하고 있는 cash 정보 UI
	public static CashInfoUIListener m_CurrentCashInfo = null;
}
