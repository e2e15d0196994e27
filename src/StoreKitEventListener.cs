/*
 * Turns store results into game actions for whichever Android market is configured. OnEnable
 * subscribes the same four handlers to the static events of that market's callback class, and
 * OnDisable removes them, so both must see the same GameConstants.MarketType. The success and
 * restore handlers make sure the delivered ID maps to IAPHandler.IAPProfile, or adopt its profile
 * when none is set, before calling IAPHandler. The cancel and failure handlers end the pending
 * transaction on the shop and episode listeners and record analytics through GA.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StoreKitTransaction
{
}

// Google, NaverStore
public class StoreKitEventListener : MonoBehaviour
{
	public static bool m_IsFirst = true;
	/// <summary>
	/// Listeners told when a transaction ends; a null one is skipped.
	/// </summary>
	public static ShopUIListener m_UIListener = null;
	public static EpisodeUIListener m_EpisodeListener = null;
	
	void OnEnable()
	{
		if( GameConstants.MarketType == AndroidMarketType.GooglePlay )
		{
			RRInappBillingCallback.purchaseSuccessful += purchaseSuccessful;
			RRInappBillingCallback.restoreTransaction += restoreTransaction;
			RRInappBillingCallback.purchaseCancelled  += purchaseCancelled;
			RRInappBillingCallback.purchaseFailed     += purchaseFailed;
		}
		else if( GameConstants.MarketType == AndroidMarketType.OllehMarket )
		{
            InappOllehCallback.purchaseSuccessful += purchaseSuccessful;
            InappOllehCallback.restoreTransaction += restoreTransaction;
            InappOllehCallback.purchaseCancelled += purchaseCancelled;
            InappOllehCallback.purchaseFailed += purchaseFailed;
		}
        else if (GameConstants.MarketType == AndroidMarketType.TStore)
        {
            InappTStoreCallback.purchaseSuccessful += purchaseSuccessful;
            InappTStoreCallback.restoreTransaction += restoreTransaction;
            InappTStoreCallback.purchaseCancelled += purchaseCancelled;
            InappTStoreCallback.purchaseFailed += purchaseFailed;
        }
        else if (GameConstants.MarketType == AndroidMarketType.NaverStore)
        {
            InappNStoreCallback.purchaseSuccessful += purchaseSuccessful;
            InappNStoreCallback.restoreTransaction += restoreTransaction;
            InappNStoreCallback.purchaseCancelled += purchaseCancelled;
            InappNStoreCallback.purchaseFailed += purchaseFailed;
        }
	}

	void OnDisable()
	{
		if( GameConstants.MarketType == AndroidMarketType.GooglePlay )
		{
			RRInappBillingCallback.purchaseSuccessful -= purchaseSuccessful;
			RRInappBillingCallback.restoreTransaction -= restoreTransaction;
			RRInappBillingCallback.purchaseCancelled  -= purchaseCancelled;
			RRInappBillingCallback.purchaseFailed     -= purchaseFailed;
		}
		else if( GameConstants.MarketType == AndroidMarketType.OllehMarket )
		{
            InappOllehCallback.purchaseSuccessful -= purchaseSuccessful;
            InappOllehCallback.restoreTransaction -= restoreTransaction;
            InappOllehCallback.purchaseCancelled -= purchaseCancelled;
            InappOllehCallback.purchaseFailed -= purchaseFailed;
		}
        else if (GameConstants.MarketType == AndroidMarketType.TStore)
        {
            InappTStoreCallback.purchaseSuccessful -= purchaseSuccessful;
            InappTStoreCallback.restoreTransaction -= restoreTransaction;
            InappTStoreCallback.purchaseCancelled -= purchaseCancelled;
            InappTStoreCallback.purchaseFailed -= purchaseFailed;
        }
        else if (GameConstants.MarketType == AndroidMarketType.NaverStore)
        {
            InappNStoreCallback.purchaseSuccessful -= purchaseSuccessful;
            InappNStoreCallback.restoreTransaction -= restoreTransaction;
            InappNStoreCallback.purchaseCancelled -= purchaseCancelled;
            InappNStoreCallback.purchaseFailed -= purchaseFailed;
        }
	}

	// Massage Recved
	private void restoreTransaction(string orderId, string receiptData)
	{
		// With no current profile, the first pricing entry whose IAP_ID equals orderId supplies
		// it. With one, that entry's ProductID must equal the current profile ID. Either failure
		// returns silently, so no restore is applied.
		if(IAPHandler.IAPProfile == null)
		{
			for(IEnumerator iter = DataDB.IAPPricing.Values.GetEnumerator(); iter.MoveNext();)
			{
				Data_IAPPricing temp = (Data_IAPPricing)iter.Current;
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
		else
		{
			Data_IAPPricing outProfile = null;
			
			for(IEnumerator iter = DataDB.IAPPricing.Values.GetEnumerator(); iter.MoveNext();)
			{
				Data_IAPPricing temp = (Data_IAPPricing)iter.Current;
				if( temp.IAP_ID == orderId )
				{
					outProfile = temp;
					break;
				}
			}
            if (outProfile == null || outProfile.ProductID != IAPHandler.IAPProfile.ID)
                return;
		}
		// IAPHandler에서 복구된 처리 해 줘야 함.
		UserStatus.IsUseRestore = true;
		IAPHandler.IAP_RestoreSuccess();	//restore
	}
	
	private void purchaseSuccessful(string orderId, string receiptData)
	{
		if(IAPHandler.IAPProfile == null)
		{
			for(IEnumerator iter = DataDB.IAPPricing.Values.GetEnumerator(); iter.MoveNext();)
			{
				Data_IAPPricing temp = (Data_IAPPricing)iter.Current;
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
		else
		{
			Data_IAPPricing outProfile = null;
			
			for(IEnumerator iter = DataDB.IAPPricing.Values.GetEnumerator(); iter.MoveNext();)
			{
				Data_IAPPricing temp = (Data_IAPPricing)iter.Current;
				if( temp.IAP_ID == orderId )
				{
					outProfile = temp;
					break;
				}
			}
            if (outProfile == null || outProfile.ProductID != IAPHandler.IAPProfile.ID)
                return;
		}
		
		// A null receipt, or one containing "(null)" such as "(null)|sig", skips the analytics
		// event, TransactionEnd and the popup, and only calls IAP_Success.
		if (receiptData != null && !receiptData.Contains("(null)"))
		{
			GA.API.Design.NewEvent("InApp:Success:" + KeyChain.IntKeyToStringKey(IAPHandler.IAPProfile.ID));
			receiptValidationSuccessful();
		}
		else
		{
			IAPHandler.IAP_Success();	//purchase
		}
	}
	
	private void purchaseCancelled(string error)
	{
		// TransactionEnd runs before the profile check, so the shop and episode UI stop waiting
		// even when no profile is set.
		TransactionEnd();
        if (IAPHandler.IAPProfile == null)
            return;
        GA.API.Design.NewEvent("InApp:Cancel:" + KeyChain.IntKeyToStringKey(IAPHandler.IAPProfile.ID));
	}
	
	private void purchaseFailed(string error)
	{
		TransactionEnd();
        if (IAPHandler.IAPProfile == null)
            return;
        // RRInappBillingCallback sends "hacking?" for hash mismatches and for every purchase-path
        // failure, and these are left out of analytics. Other errors log InApp:Failed:<profile
        // key>:<error>.
        if (error.Equals("hacking?") == true)
            return;
        GA.API.Design.NewEvent("InApp:Failed:" + KeyChain.IntKeyToStringKey(IAPHandler.IAPProfile.ID) + ":" + error);
	}
	
	private void receiptValidationSuccessful()
	{
		// Removes the reserved product and receipt entries from PlayerPrefs before granting. It
		// then ends the transaction UI, calls IAP_Success and shows the purchase-complete popup
		// over the shop listener.
		if (PlayerPrefs.HasKey("ReservedProduct") == true)
			PlayerPrefs.DeleteKey("ReservedProduct");
		
		if (PlayerPrefs.HasKey("ReservedReceipt") == true)
			PlayerPrefs.DeleteKey("ReservedReceipt");
		
		TransactionEnd();

		IAPHandler.IAP_Success();	//receipt
		PopupUIManager.CreateErrorPopup(m_UIListener, TextDB.FindText(KeyChain.TEXT_UI_Shop_Purchase_Complete));
	}

	private void TransactionEnd()
	{
		if(m_UIListener != null)
		{
			m_UIListener.TransactionEnd();
		}
		
		if(m_EpisodeListener != null)
		{
			m_EpisodeListener.TransactionEnd();
		}
	}
	
	/// <summary>
	/// Like TransactionEnd, but also passes the error text to each listener's TransactionEnd_Error.
	/// </summary>
	private void TransactionError(string error)
	{
		if(m_UIListener != null)
		{
			m_UIListener.TransactionEnd();
			m_UIListener.TransactionEnd_Error(error);
		}
		
		if(m_EpisodeListener != null)
		{
			m_EpisodeListener.TransactionEnd();
			m_EpisodeListener.TransactionEnd_Error(error);
		}
	}
}
