/*
 * Takes store billing results that arrive as a series of single-string callbacks, checks each
 * purchase or restore with the game server, and reports the outcome through static events. The
 * *Verification methods store the item ID, order ID, purchase time, signed data and signature in
 * fields, and productPurchased comes last to route the transaction. Each route looks up the
 * Profile_IAP whose pricing IAP_ID equals the item ID. A coroutine then posts a form carrying a
 * SHA-256 of sorted fields plus a client salt. A reply with status 200 or 201 is accepted only
 * when its superString equals a second hash built with the server salt; otherwise purchaseFailed
 * fires.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Market = LocationType;


public class RRInappBillingCallback : MonoBehaviour
{
	public static RRInappBillingCallback Instance = null;

	/// <summary>
	/// Filled one at a time by the *Verification callbacks. The coroutines read m_itemID, m_orderID
	/// and m_purchaseTime, and productPurchased reads m_signedData and m_signature, so those
	/// callbacks must arrive before productPurchased.
	/// </summary>
	public string m_nonce; 
	public string m_itemID;
	public string m_notificationID;
	public string m_orderID;
	public string m_purchaseTime;
	public string m_developerPayload;
	public string m_signedData;
	public string m_signature;
	public bool   m_bverification;
	/// <summary>
	/// Set by itemIdVerification while RRInappBillingPluginKit.IsRestore is true, and cleared by
	/// productPurchased after routing, so it only marks the transaction being delivered.
	/// </summary>
	public bool   m_IsRestoreTracsaction = false;

	/// <summary>
	/// Renames the object to the class name and keeps it across scene loads. The restore flag
	/// starts cleared, so a delivery takes the purchase path unless itemIdVerification sets the
	/// flag.
	/// </summary>
	void Awake() 
	{
		gameObject.name   = this.GetType().ToString(); 
		DontDestroyOnLoad(gameObject);
		Instance = this;
		m_IsRestoreTracsaction = false;
	}

	#region DELEGATE_EVENT
	/// The event that is fired when an in-App Purchase has an error
	public static event StoreKitErrorEventHandler purchaseFailed;
	/// The event that is fired when an in-App Purchase is cancelled
	public static event StoreKitErrorEventHandler purchaseCancelled;
	/// The event that is fired when an in-App Purchase has completed successfully
	public static event ProductPurchasedEventHandler purchaseSuccessful;
	/// The event that is fired when previous completed transactions are being restored
	public static event RestoreCompletedTransactionEventHandler restoreTransaction;
	#endregion
	
	#region INVOKE_FUNCTION
	/// <summary>
	/// Restore-path check for the given profile. The request hash covers user, transactionId, bimil
	/// (client salt), shegan (purchase time), paymentItemId, product_id, dollar and appleProductId.
	/// The form sends some of these with the hash, plus restore=1 and the player's crystals, money,
	/// last stage and character levels.
	/// </summary>
	IEnumerator Co_RestorePurchase(string receiptData, Profile_IAP profile)
	{
		WWWForm form = new WWWForm();
		
		string productIdentifier = m_itemID ;
		string receipt = m_signature;
		string transactionId = m_orderID;
		string date = m_purchaseTime;
		string paymentItemID = KeyChain.IntKeyToStringKey(profile.ID);
		string dollar = DataDB.IAPPricing[profile.ID].Price.ToString();
		string product_id = DataDB.IAPPricing[profile.ID].PaymentID;
		
		//paymentUUID,transactionId,paymentItemId(--->product_id), dollar(price?) paymentTime(date),  appleProductId(productIdentifier), SALT
		string shaString = string.Empty;
		Dictionary<string,string> superString = new Dictionary<string, string>();
		superString.Add("user",IAPHandler.PaymentUUID);
		superString.Add("transactionId",transactionId);
		superString.Add("bimil", IAPHandler.SaltKey);
		superString.Add("shegan", date);
		superString.Add("paymentItemId",paymentItemID);
		superString.Add("product_id",product_id);
		superString.Add("dollar", dollar);
		superString.Add("appleProductId", productIdentifier);
		
		// SortedDictionary orders the keys with the default string comparer, so insertion order
		// does not matter. Here the order is appleProductId, bimil, dollar, paymentItemId,
		// product_id, shegan, transactionId, user.
		SortedDictionary<string, string> sorted = new SortedDictionary<string, string>(superString);
		shaString = GetSha256(GetString(sorted));
		form.AddField("paymentUUID", IAPHandler.PaymentUUID);
		form.AddField("paymentItemId", product_id);
		form.AddField("paymentTime", date);
		form.AddField("transactionId", transactionId);
		
		// A US location sends GoogleEn for En_US players and GoogleGl for any other language;
		// every other location sends Amazon.
		if( GameConstants.Location == Market.US )
		{
			if( UserStatus.Language == LanguageType.En_US )
				form.AddField("paymentGateway", (int)GameDefines.PaymentGateway.GoogleEn);
			else
				form.AddField("paymentGateway", (int)GameDefines.PaymentGateway.GoogleGl);
		}
		else
		{
			form.AddField("paymentGateway", (int)GameDefines.PaymentGateway.Amazon);
		}

		form.AddField("restore", 1);
		form.AddField("receiptData", receiptData);
		form.AddField("superString", shaString);
		//stage 정보
		form.AddField("userCrystal", UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal));
		form.AddField("userMoney", UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin));
		form.AddField("userLastStage",    KeyChain.IntKeyToStringKey(UserStatus.LastClearedStageID));
		form.AddField("userCharacterLevel", JSON.JsonEncode(GetPCLevels()));
		
		// Server에서 영수증 검증
		WWW www = new WWW(IAPHandler.url, form);
		yield return www;
		if(www.isDone == false)
		{
			// 타임아웃..
			Debug.Log("error = " + www.error);
		}
		
		if( www.text != string.Empty )
		{
			Hashtable decodeData = JSON.JsonDecode( www.text ) as Hashtable;
			// Convert.ChangeType turns the decoded status value into an int before
			// IsPurchaseSuccess checks it.
			int status = (int)System.Convert.ChangeType(decodeData["status"], typeof(int));
			if(IsPurchaseSuccess(status))
			{
				string receive = decodeData["superString"] as string;
				// Builds the expected reply hash. It drops user, shegan and bimil, then adds qlalf
				// (server salt), purchaseDate, app_auth (the request hash just sent) and
				// bokwon="ne". The result is sorted and hashed again.
				superString.Remove("user");
				superString.Remove("shegan");
				superString.Remove("bimil");
				superString.Add("qlalf", IAPHandler.SaltKey_Server);
				superString.Add("purchaseDate", date);
				superString.Add("app_auth", shaString);
				superString.Add("bokwon", "ne");
				sorted = new SortedDictionary<string, string>(superString);
				shaString = GetSha256(GetString(sorted));
				// Only an exact match of the lowercase hex raises restoreTransaction. A mismatch
				// reports "hacking?", which StoreKitEventListener leaves out of its analytics.
				if (shaString.Equals(receive))
				{
					restoreTransaction(productIdentifier, receiptData);
				}
				else
				{
					purchaseFailed("hacking?");                    
				}
			}
			else
			{
				purchaseFailed("Failed Massage : " + decodeData["err_msg"]);
			}
		}
		else
		{
			// 타임아웃..
			purchaseFailed("www.text == empty");
		}
		yield return null;
	}
	
	/// <summary>
	/// Purchase-path counterpart of Co_RestorePurchase. It builds the same request hash and form,
	/// but takes the profile from IAPHandler.IAPProfile, sends no restore field, and leaves bokwon
	/// out of the reply hash.
	/// </summary>
	IEnumerator Co_ProductPurchase(string receiptData)
	{
		WWWForm form = new WWWForm();
		
		string productIdentifier = m_itemID ;
		string receipt = m_signature;
		string transactionId = m_orderID;
		string date = m_purchaseTime;
		string paymentItemID = KeyChain.IntKeyToStringKey(IAPHandler.IAPProfile.ID);
		string dollar = DataDB.IAPPricing[IAPHandler.IAPProfile.ID].Price.ToString();
		string product_id = DataDB.IAPPricing[IAPHandler.IAPProfile.ID].PaymentID;
		//paymentUUID,transactionId,paymentItemId(--->product_id), dollar(price?) paymentTime(date),  appleProductId(productIdentifier), SALT

		string shaString = string.Empty;
		Dictionary<string,string> superString = new Dictionary<string, string>();
		superString.Add("user",IAPHandler.PaymentUUID);
		superString.Add("transactionId",transactionId);
		superString.Add("bimil", IAPHandler.SaltKey);
		superString.Add("shegan", date);
		superString.Add("paymentItemId",paymentItemID);
		superString.Add("product_id",product_id);
		superString.Add("dollar", dollar);
		superString.Add("appleProductId", productIdentifier);
		
		SortedDictionary<string, string> sorted = new SortedDictionary<string, string>(superString);
		shaString = GetSha256(GetString(sorted));

		form.AddField("paymentUUID", IAPHandler.PaymentUUID);
		form.AddField("paymentItemId", product_id);
		form.AddField("paymentTime", date);
		form.AddField("transactionId", transactionId);
		
		if( GameConstants.Location == Market.US )
		{
			if( UserStatus.Language == LanguageType.En_US )
				form.AddField("paymentGateway", (int)GameDefines.PaymentGateway.GoogleEn);
			else
				form.AddField("paymentGateway", (int)GameDefines.PaymentGateway.GoogleGl);
		}
		else
		{
			form.AddField("paymentGateway", (int)GameDefines.PaymentGateway.Amazon);
		}

		form.AddField("receiptData", receiptData);
		form.AddField("superString", shaString);
		//stage 정보
		form.AddField("userCrystal", UserStatus.GetGameItemCount(KeyChain.CURRENCY_Crystal));
		form.AddField("userMoney", UserStatus.GetGameItemCount(KeyChain.CURRENCY_Coin));
		form.AddField("userLastStage",    KeyChain.IntKeyToStringKey(UserStatus.LastClearedStageID));
		form.AddField("userCharacterLevel", JSON.JsonEncode(GetPCLevels()));
		
		// Server에서 영수증 검증
		WWW www = new WWW(IAPHandler.url, form);
		yield return www;
		if(www.isDone == false)
		{
			// 타임아웃..
			Debug.Log("error = " + www.error);
		}
		
		if( www.text != string.Empty )
		{
			Hashtable decodeData = JSON.JsonDecode( www.text ) as Hashtable;
			int status = (int)System.Convert.ChangeType(decodeData["status"], typeof(int));
			if(IsPurchaseSuccess(status))
			{
				string receive = decodeData["superString"] as string;
				superString.Remove("user");
				superString.Remove("shegan");
				superString.Remove("bimil");
				superString.Add("qlalf", IAPHandler.SaltKey_Server);
				superString.Add("purchaseDate", date);
				superString.Add("app_auth", shaString);
				sorted = new SortedDictionary<string, string>(superString);
				shaString = GetSha256(GetString(sorted));
				// Every failure on this path reports "hacking?": a hash mismatch, a non-success
				// status or an empty body. None of them reach StoreKitEventListener's failure
				// analytics.
				if (shaString.Equals(receive))
				{
					purchaseSuccessful(productIdentifier, receiptData);
				}
				else
				{
					// hack
					purchaseFailed("hacking?");                    
				}
			}
			else
			{
				purchaseFailed("hacking?");
			}
		}
		else
		{
			// 타임아웃..
			purchaseFailed("hacking?");
		}
		yield return null;
	}
	#endregion

	#region UTILITY
	/// <summary>
	/// Maps each released PC profile's string key to the count held of its GrowthLinkedItemID.
	/// Unreleased ones are skipped, so an empty table is sent when none are released.
	/// </summary>
	public Hashtable GetPCLevels()
	{
		Hashtable hash = new Hashtable();
		foreach(Profile_PC profile in ProfileDB.PCProfile.Values)
		{
			GameItem pc = UserStatus.GetGameItem(profile.GrowthLinkedItemID);
			if(pc.Profile.IsReleased == true)
			{
				hash.Add(KeyChain.IntKeyToStringKey(profile.ID), UserStatus.GetGameItemCount(profile.GrowthLinkedItemID));
			}
		}
		return hash;
	}

	/// <summary>
	/// Encodes the text with Encoding.Default and hashes it with SHA-256. The 32 bytes are returned
	/// as 64 lowercase hex characters, where "x2" pads each byte, e.g. 10 becomes "0a".
	/// </summary>
	public string GetSha256(string hashString)
	{
		System.Security.Cryptography.HashAlgorithm algorithm = new System.Security.Cryptography.SHA256Managed();
		byte[] bytes = System.Text.Encoding.Default.GetBytes(hashString);
		byte[] hash = algorithm.ComputeHash(bytes);
		string hex = string.Empty;
		
		foreach(byte temp in hash)
		{
			hex += string.Format("{0:x2}", temp);
		}
		return hex;
	}

	/// <summary>
	/// Joins entries in sorted order as key::value, separated by || with nothing after the last
	/// one. For example, {a:1, b:2} gives "a::1||b::2", and an empty dictionary gives an empty
	/// string.
	/// </summary>
	public string GetString(SortedDictionary<string, string> dic)
	{
		string temp = string.Empty;
		int i = 0;
		foreach (var item in dic)
		{
			temp = temp + item.Key + "::" + item.Value;
			if (i < dic.Count - 1)
				temp += "||";
			i++;
		}
		return temp;
	}


	// 결제 완료 여부...(구매 영수증 전송 요청을 넣는 시점에만 성공여부로 처리되는 상태...)
	public bool IsPurchaseSuccess(int val)
	{
		//HttpStatusCode
		if(val == 200)
		{
			Debug.Log("IAP Success  " + val);
			return true;
		}
		// Both coroutines accept 200 and 201 alike; any other status counts as failure.
		if(val == 201)
		{
			Debug.Log("restore Success  " + val);
			return true;
		}
		Debug.Log("Purchase Fail  " + val);
		return false;
	}
	#endregion

    #region RECEIPT
	/// <summary>
	/// Takes the first pricing entry whose IAP_ID equals the delivered item ID. If that entry or
	/// its Profile_IAP is missing, it returns without raising any event.
	/// </summary>
	private void restoreTransaction_Server(string orderId, string receiptData)
	{
		Profile_IAP profile = null;
		foreach(var item in DataDB.IAPPricing)
		{
			var temp = item.Value;
			if( temp.IAP_ID == orderId )
			{
				Profile_IAP outProfile = null;
				if( ProfileDB.IAPProfiles.TryGetValue(temp.ProductID, out outProfile) == true )
				{
					profile = outProfile;
				}
				break;
			}
		}
		if(profile == null)	return;
		StartCoroutine(Co_RestorePurchase(receiptData, profile));
	}
	
	/// <summary>
	/// A profile already set in IAPHandler.IAPProfile is used as is. Only when none is set is it
	/// resolved from the item ID and stored there, and a failed lookup ends silently.
	/// </summary>
	private void purchaseSuccessful_Server(string orderId, string receiptData)
	{
		if(IAPHandler.IAPProfile == null)
		{
			foreach(var item in DataDB.IAPPricing)
			{
				var temp = item.Value;
				if( temp.IAP_ID == orderId )
				{
					Profile_IAP outProfile = null;
					if( ProfileDB.IAPProfiles.TryGetValue(temp.ProductID, out outProfile) == true )
					{
						IAPHandler.IAPProfile = outProfile;
					}
					break;
				}
			}
            if (IAPHandler.IAPProfile == null)
                return;
		}
		Debug.Log("Fucking what?: " + orderId);
		StartCoroutine(Co_ProductPurchase(receiptData));
	}
	#endregion

	#region NSNOTIFICATION_CALLBACK
	/// <summary>
	/// The receipt is the signed data and signature joined by "|", so "abc" and "xyz" give
	/// "abc|xyz". Both restore flags are cleared after routing; the restore coroutine already holds
	/// its profile.
	/// </summary>
	public void productPurchased(string productID)
	{
		string receiptData = m_signedData + "|" + m_signature;
		Debug.Log("ReceipData : " + receiptData);
		Debug.Log("                         IsRestore : " + m_IsRestoreTracsaction);

		if( m_IsRestoreTracsaction == true )
			restoreTransaction_Server(productID, receiptData);
		else 
			purchaseSuccessful_Server(productID, receiptData);
		m_IsRestoreTracsaction = false;
		RRInappBillingPluginKit.IsRestore = false;
	} 
	
	public void productPurchaseFailed(string error)
	{
		if(purchaseFailed != null)
		{
			purchaseFailed(error);
		}
	}
	
	public void productPurchaseCancelled(string error)
	{
		if(purchaseCancelled != null)
		{
			purchaseCancelled(error);
		}
	}

	public void nonceVerification(string nonce)
	{
		m_nonce = nonce;
		Debug.Log("m_nonce================="+m_nonce);
	}

	/// <summary>
	/// Ends plugin restore mode only when no restored item was flagged. If one was,
	/// productPurchased clears the mode after handling that item.
	/// </summary>
	public void restoreTransactionsResponse(string mRequestId)
	{
		if(m_IsRestoreTracsaction == false)
			RRInappBillingPluginKit.IsRestore = false;
		Debug.Log(" mRequestId ============ "+mRequestId);
	}
	
	/// <summary>
	/// Must arrive before productPurchased, since this is where a delivery during plugin restore
	/// mode is marked as a restore.
	/// </summary>
	public void itemIdVerification(string itemID)
	{
		m_itemID = itemID;
		if(RRInappBillingPluginKit.IsRestore)
			m_IsRestoreTracsaction = true;
		Debug.Log("m_itemID================="+m_itemID);
	}

	public void notificationIdVerification(string noti)
	{
		m_notificationID = noti;
		Debug.Log("m_notificationID============="+m_notificationID);
	}

	public void orderIdVerification(string orderID)
	{
		m_orderID = orderID;
		Debug.Log("m_orderID================="+m_orderID);
	}

	public void purchasetimeVerification(string purchaseTime)
	{
		m_purchaseTime = purchaseTime;
		Debug.Log("m_purchaseTime================"+m_purchaseTime);
	}

	public void purchasePayloadVerification(string developerPayload)
	{
		Debug.Log(" developerPayload ======================"+developerPayload);
	}
	
	public void purchaseStateVerification(string purchaseState)
	{
		Debug.Log("purchaseState================"+purchaseState);
	}

	public void signedDataVerification(string signedData)
	{
		m_signedData = signedData;
		Debug.Log("signedData" + m_signedData);
	}

	public void signatureVerification(string signature)
	{
		m_signature = signature;
		Debug.Log("signature : " + m_signature);
	}

	#endregion

	public void StartRRInApp()
	{
		ShopUIListener.m_Wait = false;
	}

	/// <summary>
	/// Both coroutines pass the item ID (m_itemID) as the first argument, not m_orderID.
	/// </summary>
	public delegate void ProductPurchasedEventHandler(string orderId, string receiptData);
	public delegate void RestoreCompletedTransactionEventHandler (string productIdentifier, string receiptData);
	public delegate void StoreKitErrorEventHandler(string error);
}
