/*
 * Runs the shop popup. It shows items in tabs, scrolls the active tab horizontally by drag with a
 * fling and a bounce-back, and starts purchases or restores on the active Android market. Init
 * must run first. It builds one parent transform and one OrderedList per tab, creates an item for
 * each ShopDisplay row, lays the items out m_ItemGap apart, and then calls InitListener.
 * SelectItem stores the pricing and profile that BuyItem later uses. Update, viewMove, Co_viewMove
 * and Co_MoveBack all share moveStep and the scroll limits.
 */
using UnityEngine;
using System;
using System.Collections;

public class ShopUIListener : LCEventListenerC, IPopup
{
	/// <summary>
	/// OnEvent casts eventID to these values. Metaps is 5 and Metaps_Featured is 6. Metaps_Featured
	/// has no case, so that id does nothing.
	/// </summary>
	public enum ButtonID
	{
		Back = 0,
		Buy = 1,
		Resource = 2,
		Episode = 3,
		Restore = 4,
		Metaps,
		Metaps_Featured
	}
	
	/// <summary>
	/// The screen that is hidden while the shop is shown. Exit reactivates it and calls its
	/// InitListener.
	/// </summary>
	public LCEventListenerC m_Owner;
	
	public GameObject m_ItemSelect;
	public LCEffectorC m_EffectItemSelect;
	
	public LCButtonC m_BtnBuy;
	public LCButtonC m_BtnRestore;
	public LCButtonC m_BtnMetaps;
    
	public GameObject m_BlockScreen;
	
	public LCTextC m_TxtEpisode;
	public LCTextC m_TxtResource;
	public LCTextLineC m_TxtRestore;
	public LCTextLineC m_TxtRestoreShadow;
	public Transform m_TxtBoxRestore;
	public LCTextLineC m_TxtItemDescription;
   	
	public Shop_Tab_Type m_CurrentTabType = Shop_Tab_Type.Max;
	/// <summary>
	/// Indexed by Shop_Tab_Type cast to int. ChangeTab gives the current tab the over texture.
	/// </summary>
	public LCButtonC[] m_BtnTab = new LCButtonC[( int )Shop_Tab_Type.Max];
	
	/// <summary>
	/// World width and height of the draggable area. Init centres it 100 right and 15 up from this
	/// transform and turns it into screen pixels in viewRect.
	/// </summary>
	public Vector2 viewRange;
	
	/// <summary>
	/// Spacing between items within a tab. It is also used to work out how far a tab may scroll.
	/// </summary>
	private float m_ItemGap = 270f;
	
	/// <summary>
	/// Screen bounds stored as (minX, maxX, minY, maxY): x is leftDown.x, y is rightUp.x, z is
	/// leftDown.y and w is rightUp.y.
	/// </summary>
	private Vector4 viewRect;
	private Transform[] m_ItemParent = new Transform[( int )Shop_Tab_Type.Max];
    /// <summary>
    /// Items are added with their Priority as the key. An item's index j in the list sets its x
    /// position of j times m_ItemGap.
    /// </summary>
    private OrderedList<ShopItem>[] m_ShopTab = new OrderedList<ShopItem>[( int )Shop_Tab_Type.Max];
	/// <summary>
	/// World x limits for the active tab's parent. CanMove accepts only values strictly between
	/// them, and ChangeTab recomputes m_ScrollMin.
	/// </summary>
	private float m_ScrollMax = -130f;
	private float m_ScrollMin = -200f;
	private Texture tabImage;
	private Texture tabOverImage;
	
	private Data_IAPPricing m_SelectItemData;
	private Profile_IAP m_SelectItemProfile;
	
	
	private bool m_IsSelect;
	/// <summary>
	/// Set once a single drag step moves more than 1 unit, and cleared at the end of Co_MoveBack.
	/// </summary>
	private bool m_IsMove;
	private Vector3 prevMousePos;
    private Vector3 mouseDownPos;
    private Vector3 mouseUpPos;
    private float mouseDownTime;
    private bool isMouseDowned;
	
	
	/// <summary>
	/// Static flag set when a market purchase is sent. Co_WaitTransaction reads it after its
	/// timeout.
	/// </summary>
	public static bool m_Wait = false;
	/// <summary>
	/// Caption of the selected item, shown in the TStore confirmation text.
	/// </summary>
	private string m_ItemName = string.Empty;
	
	public bool IsMove
	{
		get
		{
			return m_IsMove;
		}
	}
	
	public void SetLanguage()
	{
		FONTLANGUAGE fontLanguage = FONTLANGUAGE.MAX;
		// Only English and Korean change line width, restore text size and restore text position.
		// Japanese sets only the font, and any other language leaves the font at FONTLANGUAGE.MAX.
		switch( UserStatus.Language )
		{
			case LanguageType.En_US:
				
				m_TxtItemDescription.m_LineWidth = 38;
				m_TxtRestore.m_TextObj.characterSize = 0.8f;
				m_TxtRestoreShadow.m_TextObj.characterSize = 0.8f;
				m_TxtBoxRestore.localPosition = new Vector3( 2f, 12f, -1f );
				fontLanguage = FONTLANGUAGE.ENGLISH;
				break;
				
			case LanguageType.Ko_KR:
				
				m_TxtItemDescription.m_LineWidth = 25;
				m_TxtRestore.m_TextObj.characterSize = 1f;
				m_TxtRestoreShadow.m_TextObj.characterSize = 1f;
				m_TxtBoxRestore.localPosition = new Vector3( 2f, 6f, -1f );
				fontLanguage = FONTLANGUAGE.KOREAN;
				break;
				
			case LanguageType.Ja_JP:
				
				fontLanguage = FONTLANGUAGE.JAPANESE;
				break;
		}

		m_TxtItemDescription.m_FontLanguage = fontLanguage;
		m_TxtEpisode.m_FontLanguage = fontLanguage;
		m_TxtResource.m_FontLanguage = fontLanguage;
		
		m_TxtRestore.m_FontLanguage = fontLanguage;
		m_TxtRestoreShadow.m_FontLanguage = fontLanguage;
		
		// The labels are looked up again on every call, so they follow a language change.
		m_TxtEpisode.Text = TextDB.FindText( KeyChain.TEXT_UI_Shop_Episode );
		m_TxtResource.Text = TextDB.FindText( KeyChain.TEXT_UI_Shop_Resource );
		m_TxtRestore.Text = TextDB.FindText( KeyChain.TEXT_UI_Shop_Restore );
		m_TxtRestoreShadow.Text = TextDB.FindText( KeyChain.TEXT_UI_Shop_Restore );
	}

	public override string InitListener()
	{
		m_InputEnable = true;
		
		// This shop is shown and its owner hidden before the tab state is rebuilt.
		gameObject.SetActiveRecursively( true );
		m_Owner.gameObject.SetActiveRecursively( false );
		
		ClearBuyData();
		// Applies m_CurrentTabType again, so the visible item parent, the tab textures and the
		// scroll limits match it.
		ChangeTab( m_CurrentTabType );
		Refrash();
		SetLanguage();

		m_BlockScreen.SetActive( false );
		
		// Registers this instance as the UI target of StoreKitEventListener.
		StoreKitEventListener.m_UIListener = this;
		
		CheckRemainReceipt();
		
		CheckRestore();
		
		if( GameConstants.Location == LocationType.KR )
		{
			m_BtnMetaps.m_MeshRenderer.enabled = false;
			m_BtnMetaps.m_BoxCollider.enabled = false;
		}
		else
		{
			m_BtnMetaps.m_MeshRenderer.enabled = false;
			m_BtnMetaps.m_BoxCollider.enabled = false;
		}
		
		// The tab button at index 1 is deactivated every time the shop opens, after ChangeTab has
		// set its texture.
		m_BtnTab[1].gameObject.SetActiveRecursively( false );
		
		// Unlike the base, this listener reports itself by the name "Shop".
		return "Shop";
	}




	public void BlockOnOff( bool isOn )
	{
	}

	public void CheckRestore()
	{
		// The restore button and both of its texts are hidden once any restore callback has set
		// UserStatus.IsUseRestore.
		bool enable = !UserStatus.IsUseRestore;
		m_BtnRestore.m_MeshRenderer.enabled = enable;
		m_BtnRestore.m_BoxCollider.enabled = enable;
		
		m_TxtRestore.m_MeshRenderer.enabled = enable;
		m_TxtRestoreShadow.m_MeshRenderer.enabled = enable;
	}
	
	void CheckRemainReceipt()
	{
	}
	
	IEnumerator Co_WaitTransaction()
	{
		// Waits 10 seconds. If m_Wait is still true, shows error TEXT_ERROR_06, ends the
		// transaction and clears the flag, so the error appears only once.
		yield return new WaitForSeconds( 10f );
		
		if( m_Wait ) {
			PopupUIManager.CreateErrorPopup( PopupUIManager.GetCurrentListener(), TextDB.FindText(
																		KeyChain.StringKeyToIntKey(
																					"TEXT_ERROR_06" ) ) );
			TransactionEnd();
			m_Wait = false;
		}
	}
	
	public void TransactionEnd()
	{
		BlockOnOff( false );	
	}
	
	public void TransactionEnd_Error( string error )
	{
		BlockOnOff( false );	
		// The error popup is shown with this shop as its listener.
		PopupUIManager.CreateErrorPopup( this, error );
	}
	
	public void Init( LCEventListenerC owner )
	{
		m_Owner = owner;
		
		SetLanguage();
		
		m_ItemSelect.renderer.enabled = false;
		
		tabImage = ( Texture ) Resources.Load("Textures/GUI/ui_btn_tab");
		tabOverImage = ( Texture ) Resources.Load("Textures/GUI/ui_btn_tab_over");
                
        // The centre of the view area is offset from this transform by 100 in x and 15 in y.
        Vector3 position = transform.position;
        position.x += 100f;
        position.y += 15f;
        
        // Corners are the centre plus or minus half of viewRange, and the z offset is 1 either
        // way. They are then projected to screen pixels by the main camera.
        Vector3 leftDown = Camera.mainCamera.WorldToScreenPoint( position - new Vector3( viewRange.x, viewRange.y, 2f) / 2f );
        Vector3 rightUp = Camera.mainCamera.WorldToScreenPoint( position + new Vector3( viewRange.x, viewRange.y, 2f ) / 2f );
        viewRect = new Vector4( leftDown.x, rightUp.x, leftDown.y, rightUp.y );
        
        for( int i = 0; i < ( int )Shop_Tab_Type.Max; i++ ) {
            m_ItemParent[i] = new GameObject( ( ( Shop_Tab_Type )i ).ToString() ).transform;
        	m_ItemParent[i].parent = transform;
        	// Every tab parent starts at local (-130, 14, 50), so its start x matches the initial
        	// m_ScrollMax.
        	m_ItemParent[i].localPosition = new Vector3( -130f, 14f, 50f );
            
            m_ShopTab[i] = new OrderedList<ShopItem>();
        }
                
        foreach( Data_ShopDisplay data in DataDB.ShopDisplay.Values ) {
        	GameObject item = ( GameObject )Instantiate( Resources.Load( "Prefabs/GUI/UI_ShopItem" ) );
            ShopItem shopItem = item.GetComponent< ShopItem >();
            
            shopItem.Init( this, data );
            // The tab is chosen by casting the row's Category to int, and that value must be below
            // Shop_Tab_Type.Max.
            m_ShopTab[( int )data.Category].Add( data.Priority, shopItem );
        	
        	item.transform.parent = m_ItemParent[( int )data.Category];
        } 
        
        for( int i = 0; i < ( int )Shop_Tab_Type.Max; i++ ) {
        	for( int j = 0; j < m_ShopTab[i].Count; j ++ ) {
            	// Items are placed by list index. For example, the third item (j = 2) sits at x =
            	// 540.
            	m_ShopTab[i][j].transform.localPosition = new Vector3( j * m_ItemGap, 0f, 0f );
        	}
        }

        // InitListener runs last, because it uses the item lists and tab parents built above.
        InitListener();
	}

	public void ChangeTab( Shop_Tab_Type tabType )
	{		
		m_CurrentTabType = tabType;
		
		m_ItemSelect.renderer.enabled = false;
		m_IsSelect = false;
		
		ClearBuyData();
		
		for( int i = 0; i < ( int )Shop_Tab_Type.Max; i++ ) {
			if( m_CurrentTabType == ( Shop_Tab_Type )i ) {
				m_ItemParent[i].gameObject.SetActiveRecursively( true );
				m_BtnTab[i].m_MeshRenderer.material.mainTexture = tabOverImage;
			}
			else {
				m_ItemParent[i].gameObject.SetActiveRecursively( false );
				m_BtnTab[i].m_MeshRenderer.material.mainTexture = tabImage;
			}
		}
		
		// The scroll range depends on the item count. With 5 items, m_ScrollMin is -200 - 2 * 270
		// = -740. With 3 items it is -200.
		int size = m_ShopTab[( int )m_CurrentTabType].Count;
		
		if( size > 2 ) {
			m_ScrollMin = -200f - ( size - 3 ) * m_ItemGap;
		}
		else {
			// With two items or fewer, both limits are -130, so there is no scroll range and a
			// released drag is pulled back to -130.
			m_ScrollMin = -130f;
		}
	}
	
	public void ClearBuyData()
	{
		m_BtnBuy.m_BoxCollider.enabled = false;
		// The buy button is greyed through the shader's _Colored value and made untappable.
		// SelectItem turns it back on.
		m_BtnBuy.m_MeshRenderer.material.SetFloat( "_Colored", 0f );
	
		m_TxtItemDescription.Text = string.Empty;
	}
	
	public override void OnEvent( int eventID, TouchEventType eventType )
	{
		switch( ( ButtonID )eventID ) {
			case ButtonID.Resource:
			
				UIController.Instance.PlaySFX( "SFX_UI_BUTTON" );
				ChangeTab( Shop_Tab_Type.RESOURCES );
				break;
				
			case ButtonID.Episode:
			
				UIController.Instance.PlaySFX( "SFX_UI_BUTTON" );
				ChangeTab( Shop_Tab_Type.EPISODES );
				break;
			
			case ButtonID.Buy:
				
				// Only TStore asks for confirmation first. There, BuyItem runs only if the player
				// answers yes.
				if( GameConstants.MarketType == AndroidMarketType.TStore ) {
					string confirmText = TextDB.FindText( KeyChain.StringKeyToIntKey("TEXT_UI_BUY_CHECK") );
					string productText = TextDB.FindText( KeyChain.StringKeyToIntKey("TEXT_UI_BUY_CHECK_PRODUCT") );
					string priceText = TextDB.FindText( KeyChain.StringKeyToIntKey("TEXT_UI_BUY_CHECK_PRICE") );
					
					string text = string.Format( "{0}\n\n{1}{2}\n{3}{4}", confirmText, productText, m_ItemName, priceText, m_SelectItemData.Price );
					
					// The currency name is appended straight after the price: Crystal for
					// LOADCOMPLETE items, KRW otherwise.
					if( m_SelectItemData.PlatformCode == IAP_PlatformCode.LOADCOMPLETE ) {
						text += "Crystal";
					}
					else {
						text += "KRW";
					}
					
					
					PopupUIManager.CreateYesNoUIListener( this, text,
														new YesConfirm( BuyItem ) );
				}
				else {
					BuyItem();
				}
				UIController.Instance.PlaySFX( "SFX_UI_BUTTON" );
				break;
				
			case ButtonID.Restore:
			
				RestoreItem();
				UIController.Instance.PlaySFX( "SFX_UI_BUTTON" );
				break;
				
			case ButtonID.Back	:
				
				UIController.Instance.PlaySFX( "SFX_UI_BUTTON" );
				Exit();
				break;
				
			case ButtonID.Metaps	:
			
				// This button plays no sound, unlike the others.
				MetapsPluginKit.OpenMetaps_Featured();
				break;
		}
	}
	
	public void Exit()
	{
		// The owner is reactivated and initialised before this shop hides itself, and then the
		// shop is popped from the popup list.
		m_Owner.gameObject.SetActiveRecursively( true );
		m_Owner.InitListener();
		gameObject.SetActiveRecursively( false );
		
		PopupUIManager.ListPop();
	}
		
	public void SelectItem_ID( int id )
	{
		// Tabs are searched in index order, and the first item with a matching data ID is
		// selected. If no item matches, nothing happens.
		for( int i = 0; i < m_ShopTab.Length; i++ )
		{
			foreach( ShopItem item in m_ShopTab[i] ) {
				if( item.m_Data.ID == id ) {
					SelectItem( item );
					return;
				}
			}
		}
	}
	
	public void SelectItem( ShopItem item )
	{
		if( !m_ItemSelect.active ) {
			m_ItemSelect.active = true;
		}
		
		// The highlight is parented to the item, so it moves with the item while the row scrolls.
		m_ItemSelect.transform.parent = item.transform;
		
		m_ItemSelect.renderer.enabled = true;
		m_IsSelect = true;
		
		// Buying is enabled only for items the player does not own.
		if( !item.m_Owned ) {
			m_BtnBuy.m_BoxCollider.enabled = true;
			m_BtnBuy.m_MeshRenderer.material.SetFloat( "_Colored", 1f );
		}
		else {
			m_BtnBuy.m_BoxCollider.enabled = false;
			m_BtnBuy.m_MeshRenderer.material.SetFloat( "_Colored", 0f );
		}
		
		m_EffectItemSelect.StartEffectAll();
		
		m_ItemSelect.transform.localPosition = new Vector3( 0f, 0f, -10f );
				
		// Both tables are read with the item's IAP id, so BuyItem uses the data of the last
		// selected item.
		m_SelectItemData = DataDB.IAPPricing[item.m_IAP_ID];
		m_SelectItemProfile = ProfileDB.IAPProfiles[item.m_IAP_ID];
		
		m_TxtItemDescription.Text = item.m_TxtDescription;
		m_ItemName = item.m_TxtName.Text;
	}

	public void BuyItem()
	{
		// If a reserved product and receipt pair is still saved in PlayerPrefs, a new purchase is
		// refused with error 05.
		if( PlayerPrefs.HasKey( "ReservedProduct" ) && 
			PlayerPrefs.HasKey( "ReservedReceipt" ) )
		{
			TransactionEnd_Error( TextDB.FindText( KeyChain.TEXT_Error_05 ) );
			return;
		}
		
		IAPHandler.IAPProfile = m_SelectItemProfile;
		
		// LOADCOMPLETE items are bought with in-game currency. The IAP_ID string is parsed as an
		// IAP_Handler_Type name, which selects the handler delegate, and Enum.Parse throws if the
		// name is not a member.
		if( m_SelectItemData.PlatformCode == IAP_PlatformCode.LOADCOMPLETE ) {
			IAP_Handler_Type type = ( IAP_Handler_Type )System.Enum.Parse( typeof( IAP_Handler_Type ),
																		m_SelectItemData.IAP_ID );
			// PPP pays in coins and PPC in crystals. Any other currency type calls no handler.
			if( m_SelectItemData.CurrencyType == CurrencyCode.PPP ) {
				IAPHandler.m_IAPHandlerDelegates[( int )type]( KeyChain.CURRENCY_Coin, ( int )m_SelectItemData.Price );
			}
			else if( m_SelectItemData.CurrencyType == CurrencyCode.PPC ) {
				IAPHandler.m_IAPHandlerDelegates[( int )type]( KeyChain.CURRENCY_Crystal, ( int )m_SelectItemData.Price );
			}
		}
		else {
			// Market purchases need a network connection. They set m_Wait and send the profile ID.
			// When offline, error 02 is shown instead.
			if( Application.internetReachability != NetworkReachability.NotReachable ) {
				BlockOnOff( true );
				m_Wait = true;
				IAPHandler.IAP_Send( m_SelectItemProfile.ID );
			}
			else {
				PopupUIManager.CreateErrorPopup( this, TextDB.FindText( KeyChain.TEXT_Error_02 ) );
			}
		}
	}
	
	
	public void RestoreItem()
	{
		// When offline, or on a market not listed here, the call does nothing and shows no
		// message.
		if( Application.internetReachability != NetworkReachability.NotReachable ) {	
			if( GameConstants.MarketType == AndroidMarketType.GooglePlay ) {
	    		RRInappBillingPluginKit.Restore();
			}
			else if( GameConstants.MarketType == AndroidMarketType.OllehMarket ) {
				InappOllehPluginKit.Restore();
			}
			else if( GameConstants.MarketType == AndroidMarketType.TStore ) {
				InappTStorePluginKit.Restore();
			}
		}
	}
	
	public void Refrash()
	{
		for( int i = 0; i < ( int )Shop_Tab_Type.Max; i++ )
		{
			for( int j = 0; j < m_ShopTab[i].Count; j++ ) {
				m_ShopTab[i][j].SetLanguage();
				// Each item is re-initialised with its own data after its language is set, and
				// then refreshed.
				m_ShopTab[i][j].Init( this, m_ShopTab[i][j].m_Data );
				m_ShopTab[i][j].Refrash();
			}
		}
	}
	
	
	
    void Update() 
	{
		// Escape closes the popup unless the block screen is active.
		if( Input.GetKeyDown( KeyCode.Escape ) && !m_BlockScreen.active ) {
			PopupUIManager.ExitPopup();
		}
		
	    if( !m_InputEnable || m_BlockScreen.active ) {
			return;
		}
			


	    if( Input.GetMouseButtonDown( 0 ) ) 
		{
			// A press outside viewRect does not start a drag.
			if( Input.mousePosition.x < viewRect.x || Input.mousePosition.x > viewRect.y ) {
				isMouseDowned = false;
				return;
			}
			
			if( Input.mousePosition.y < viewRect.z || Input.mousePosition.y > viewRect.w ) {
				isMouseDowned = false;
				return;
			}
			
			// Any running fling or bounce is stopped, so the new drag takes over the position.
			StopCoroutine( "Co_MoveBack" );
			StopCoroutine( "Co_viewMove" );
	
			isMouseDowned = true;
	
			prevMousePos = Input.mousePosition;
			
			mouseDownPos = Input.mousePosition;
			mouseDownTime = Time.time;
	    }
	    else if( Input.GetMouseButtonUp( 0 ) && isMouseDowned ) 
		{
			mouseUpPos = Input.mousePosition;
			
			float time = Time.time - mouseDownTime;
			
			if( isMouseDowned ) {
				// A release within 0.8 s flings the row at a speed of dx / (2 * time) times the
				// screen ratio. For example, 300 pixels in 0.5 s gives 300 times the ratio. A
				// slower release only bounces back into range.
				if( time < mouseMoveTimeLimit ) {
					StopCoroutine( "Co_viewMove" );
					StartCoroutine( "Co_viewMove", ( mouseUpPos.x - mouseDownPos.x ) / ( time * 2f ) * CameraSetManager.ScreenSizeRatio );
				}
				else {
					StopCoroutine( "Co_MoveBack" );
					 StartCoroutine( "Co_MoveBack" );
				}
			}
	
			isMouseDowned = false;
	    }
		
	    if( isMouseDowned ) 
		{
			// While the button is held, the row follows the per-frame pointer delta, scaled by the
			// screen ratio.
			viewMove( ( Input.mousePosition.x - prevMousePos.x ) * CameraSetManager.ScreenSizeRatio );
	    	prevMousePos = Input.mousePosition;
	    }
	}
	
    public void viewMove( float step )
	{
		if( Mathf.Abs( step ) > 1f ) {
			m_IsMove = true;	
		}
		
        // moveStep is reloaded from the parent's current position, so the coroutines continue from
        // where the drag left off.
        moveStep = m_ItemParent[( int )m_CurrentTabType].position;

        moveStep.x += step;
		
		m_ItemParent[( int )m_CurrentTabType].position = moveStep;
    }
    
	private float mouseMoveTimeLimit = 0.8f;
	
	/// <summary>
	/// Deceleration in units per second squared. A fling at 600 units per second stops after about
	/// 0.6 s.
	/// </summary>
	protected float dragAc = 1000f;
	
	
	/// <summary>
	/// How long a bounce back to the nearest limit should take.
	/// </summary>
	protected float moveBackTime = 0.25f;
	
	/// <summary>
	/// Working position shared by viewMove, Co_viewMove and Co_MoveBack.
	/// </summary>
	protected Vector3 moveStep;
	
	private IEnumerator Co_viewMove( float _speed )
	{
		float direction = ( _speed < 0 ? -1 : 1 );
		float speed = Mathf.Abs( _speed );
		
		while( speed > 0 ) {
			moveStep.x += direction * speed * Time.deltaTime;
	
			// The step that would leave the range is not applied to the transform. moveStep keeps
			// the out-of-range value, so Co_MoveBack pulls back from it.
			if( !CanMove( moveStep ) ) 
				break;
			
	        m_ItemParent[( int )m_CurrentTabType].position = moveStep;
			
			speed -= dragAc * Time.deltaTime;
			yield return null;
		}
		
		StopCoroutine( "Co_MoveBack" );
		// Every fling ends with a bounce check.
		StartCoroutine( "Co_MoveBack" );
	}
	
	public bool CanMove( Vector3 pos )
	{
		// Both bounds are strict, so a position exactly on a limit counts as out of range.
		if( pos.x > m_ScrollMin && pos.x < m_ScrollMax ) {
			return true;
		}
		
		return false;
	}
	
	public virtual IEnumerator Co_MoveBack()
    {
		float direction = 0f;
		float speed = 0f;
		if( moveStep.x < m_ScrollMin ) {
			// The speed closes the overshoot in moveBackTime. For example, x = -800 with a minimum
			// of -740 gives 60 / 0.25 = 240 per second.
			speed = Mathf.Abs( moveStep.x - m_ScrollMin ) / moveBackTime;
			direction = 1f;
		}
		else if( moveStep.x > m_ScrollMax ) {
			speed = Mathf.Abs( moveStep.x - m_ScrollMax ) / moveBackTime;
			direction = -1f;
		}

        float moveTimer = moveBackTime;		
		if( direction != 0f ) {	
			while( moveTimer > 0f ) {
				moveStep.x += direction * speed * Time.deltaTime;
	
				// The loop stops as soon as the row is back inside the range, or when the timer
				// runs out.
				if( CanMove( moveStep ) ) 
					break;

				m_ItemParent[( int )m_CurrentTabType].position = moveStep;
				moveTimer -= Time.deltaTime;
				
				yield return null;
			}
			
			if( direction < 0f ) {
				// The row then snaps exactly onto the limit it was pulled toward.
				moveStep.x = m_ScrollMax;
			}
			else {
				moveStep.x = m_ScrollMin;
			}
			
			m_ItemParent[( int )m_CurrentTabType].position = moveStep;
		}
		
		// m_IsMove is cleared one frame end later, even when no bounce was needed.
		yield return new WaitForEndOfFrame();
		
		m_IsMove = false;
    }
}
