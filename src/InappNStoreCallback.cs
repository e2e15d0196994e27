/*
 * Relays store purchase results to subscribers of static events. Awake renames the game object to
 * the class name, keeps it across scene loads and stores it in Instance. The public handlers turn
 * results into the purchaseSuccessful, purchaseFailed, purchaseCancelled and restoreTransaction
 * events.
 */
using UnityEngine;
using System.Collections;

public class InappNStoreCallback : MonoBehaviour {
	public bool m_IsRestoreTracsaction;
	// Event Handler Declaration
	public delegate void StoreKitErrorEventHandler (string error);
	public delegate void ProductPurchasedEventHandler (string orderId, string receiptData);
	public delegate void RestoreCompletedTransactionEventHandler(string productIdentifier, string receiptData);
	
	public static event StoreKitErrorEventHandler purchaseFailed;
	public static event StoreKitErrorEventHandler purchaseCancelled;
	public static event ProductPurchasedEventHandler purchaseSuccessful;
	public static event RestoreCompletedTransactionEventHandler restoreTransaction;
	
	public static InappNStoreCallback Instance = null;
	
	// Use this for initialization
	void Awake () {
		Debug.Log(" Awake Tstore Callback ");
		gameObject.name = this.GetType().ToString();
		DontDestroyOnLoad(gameObject);
		Instance = this;
		m_IsRestoreTracsaction = false;
	}
	
	// Tstore In App 
	public void productPurchased(string itemID) {
		Debug.Log(" productPurchased = " + itemID);
		// The receipt argument is always null here, and the event is raised without a null check,
		// so a subscriber must be attached first.
		purchaseSuccessful(itemID, null);
	}
	
	public void TestReturnData(string returnData) {
		Debug.Log(" Success = " + returnData);
	}

	public void productFailed(string error) {
		// The popup text is read from a lowercase "message" key if the JSON has one, otherwise
		// from "Message".
		Hashtable ht = (JSON.JsonDecode(error) as Hashtable);
		if(ht.ContainsKey("message"))
		{
			PopupUIManager.CreateErrorPopup(PopupUIManager.m_Shop.GetComponent<ShopUIListener>(),ht["message"] as string);
		}
		else
		{
			PopupUIManager.CreateErrorPopup(PopupUIManager.m_Shop.GetComponent<ShopUIListener>(),ht["Message"] as string);
		}
		purchaseFailed(error);
	}
	
	public void productRestore(string itemID) {
		Debug.Log(" productRestore = " + itemID);
		// "None" means nothing was restored, so no event is raised, but the restore flag below is
		// still set.
		if(false == string.Equals(itemID,"None")) {
			restoreTransaction(itemID, null);
		}
		UserStatus.IsUseRestore = true;
	}
	
	public void productCanceled(string message) {
		purchaseCancelled (message);
	}
}
