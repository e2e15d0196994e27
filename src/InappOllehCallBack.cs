using UnityEngine;

/// <summary>
/// Receives Olleh purchase and restore results as messages from the native plugin and rebroadcasts
/// them as static events.
/// </summary>
public class InappOllehCallback : MonoBehaviour
{	
    #region Singleton
    public static InappOllehCallback Instance = null;
	
    #endregion
    
    #region Events
	public delegate void StoreKitErrorEventHandler(string error);
    public static event StoreKitErrorEventHandler purchaseFailed;
    public static event StoreKitErrorEventHandler purchaseCancelled;

    public delegate void ProductPurchasedEventHandler(string orderId, string receiptData);
    public static event ProductPurchasedEventHandler purchaseSuccessful;

    public delegate void RestoreCompletedTransactionEventHandler(string productIdentifier, string receiptData);
    public static event RestoreCompletedTransactionEventHandler restoreTransaction;
    #endregion

    
    #region Unity Events
    void Awake()
    {
        // Renamed to the class name so messages addressed by GameObject name reach this object.
        name = this.GetType().ToString();
        // Kept across scene loads so results that arrive after a scene change still have a
        // receiver.
        DontDestroyOnLoad(this.gameObject);
		
        // set the singleton GameObject instance
        Instance = this;
		m_IsRestoreTracsaction = false;
    }
	
	public bool m_IsRestoreTracsaction = false;
	
    #endregion
	
	
	#region Public Interface : Functions called from the native plugin
	/// <summary>
	/// This function is Called when product is purchased successfully through In-App-Purchase
	/// </summary>
	/// <param name="itemID">ProductIdentifier</param>
    public void productPurchased(string itemID)
    {		
		Debug.Log(" productPurchased = " + itemID);
        // receiptData is always null here. A handler must be subscribed first, because an event
        // with no handlers is null and invoking it throws.
        purchaseSuccessful(itemID, null);
    }
    
    public void TestReturnData( string returnData )
    {
    	Debug.Log( " Success = " + returnData );
    }
	
	/// <summary>
	/// This function is Called when In-App-Purchase fails
	/// </summary>
	/// <param name="error">Error</param>
    public void productFailed(string error)
    {
		Debug.Log(" productFailed = " + error);
        purchaseFailed(error);
    }
	
	/// <summary>
	/// This function is called after restoration is completed
	/// </summary>
    /// <param name="itemID">ProductIdentifier</param>
	public void productRestore(string itemID )
   	{	
	   	Debug.Log( " productRestore = " + itemID );
   		// "None" marks a restore that found nothing. No event is raised then, but the flag below
   		// is still set.
   		if( !string.Equals( itemID, "None" ) ) {
   			restoreTransaction( itemID, null );
   		}
   		
   		// Set even when nothing came back, which hides the shop's restore button (see
   		// ShopUIListener.CheckRestore).
   		UserStatus.IsUseRestore = true;
   	}
	#endregion	
}
