/*
 * Routes purchase results to in-game rewards through a table of four static handlers, picked by
 * the integer value of a profile's handler type. IAP_Send stores the chosen profile in IAPProfile
 * and passes its product ID to the billing plugin for the configured market. A success callback
 * later reads that profile, logs a business event, runs the handler and saves. The table is filled
 * only by ConnectHandler, so it must run, directly or through the constructor, before any
 * dispatch.
 */
#region USING
using UnityEngine;
using GA;
#endregion

#region IAP Handler Delegate
public class IAPHandler
{
	#region IAP Handler
	// Store IAPHanlder
	public static Profile_IAP IAPProfile;
	
	public IAPHandler()
	{
		ConnectHandler();
	}
	
	/// <summary>
	/// Slot order matters: 0 adds currency, 1 adds a game item, 2 spends currency, 3 only logs.
	/// Slots stay null until ConnectHandler fills them.
	/// </summary>
	public static IAPHandlerDelegate[] m_IAPHandlerDelegates = new IAPHandlerDelegate[4];
	//--------------------------------------------------------------------------------------
	// Connect
	//--------------------------------------------------------------------------------------
	public static void ConnectHandler()
	{
		m_IAPHandlerDelegates[1] = new IAPHandlerDelegate(IAP_Handler_AddGameItem);
		m_IAPHandlerDelegates[0] = new IAPHandlerDelegate(IAP_Handler_AddCurrency);
		m_IAPHandlerDelegates[2] = new IAPHandlerDelegate(IAP_Handler_InGamePurchase);
		m_IAPHandlerDelegates[3] = new IAPHandlerDelegate(IAP_Handler_ShowWarning);
	}
	public static void IAP_Handler_ShowWarning( int gameItemID, int addValue)
	{
		Debug.Log("Do Nothing!!");
	}
	public static void IAP_Handler_AddGameItem( int gameItemID, int addValue)
	{
		GameItem gameItem = UserStatus.GetGameItem(gameItemID);

		gameItem.AddValue(GameItemAddReason.Purchase,addValue);

		// Buying the coin doubler also sets the global coin multiplier to 2, on top of adding the
		// item.
		if(gameItemID == KeyChain.ITEM_Coin_Doubler)
		{
			GlobalVariables.CoinDoubler = 2;	
		}
		
		PopupUIManager.EpisodeBuyWindowRefrash();
	}
	/// <summary>
	/// Item IDs other than coin or crystal fall through both branches and change nothing.
	/// </summary>
	public static void IAP_Handler_AddCurrency( int gameItemID, int addValue)
	{
		if(gameItemID == KeyChain.CURRENCY_Coin)
		{
			UIController.Instance.m_CashInfoUIListener.AddMoney(GameItemAddReason.Purchase,addValue, true);
		}
		else if(gameItemID == KeyChain.CURRENCY_Crystal)
		{
			UIController.Instance.m_CashInfoUIListener.AddCrystal(GameItemAddReason.Purchase,addValue, true);
		}
	}
	/// <summary>
	/// Here addValue is the amount to subtract. Only when the subtraction succeeds is the reward
	/// described by IAPProfile granted and saved; otherwise a not-enough popup is shown and nothing
	/// is granted.
	/// </summary>
	public static void IAP_Handler_InGamePurchase( int gameItemID, int addValue)
	{
		bool isSuccess = false;
		if(gameItemID == KeyChain.CURRENCY_Coin)
		{
			isSuccess = UIController.Instance.m_CashInfoUIListener.SubMoney(GameItemSubtractReason.Consume, addValue, true);
		}
		else if(gameItemID == KeyChain.CURRENCY_Crystal)
		{
			isSuccess = UIController.Instance.m_CashInfoUIListener.SubCrystal(GameItemSubtractReason.Consume, addValue, true);
		}
		
		if(true == isSuccess)
		{
			m_IAPHandlerDelegates[(int)IAPProfile.IAPHandlerType](IAPProfile.IAPHandlerValue1, IAPProfile.IAPHandlerValue2);
			KeyValueManager.Save();
		}
		else
		{
			PopupUIManager.CreateNotEnoughUIPopup(PopupUIManager.GetCurrentListener(), null);
		}
	}

	public static void IAP_Success()
	{
		// The price is multiplied by 100 and truncated to int, so a price of 2.5 is reported as
		// 250.
		GA.API.Business.NewEvent(string.Concat(
			"InApp:Suceess:",
			KeyChain.IntKeyToStringKey(IAPProfile.IAPHandlerValue1),
			":",
			IAPProfile.IAPHandlerValue2
			), DataDB.IAPPricing[IAPProfile.ID].CurrencyType.ToString(), (int)(DataDB.IAPPricing[IAPProfile.ID].Price * 100));
		m_IAPHandlerDelegates[(int)IAPProfile.IAPHandlerType](IAPProfile.IAPHandlerValue1, IAPProfile.IAPHandlerValue2);
		PopupUIManager.EpisodeBuyWindowRefrash();
		KeyValueManager.Save();
		// Clearing the profile ends the transaction, so the next purchase has to go through
		// IAP_Send again.
		IAPProfile = null;
	}

	public static void IAP_RestoreSuccess()
	{
		GA.API.Business.NewEvent(string.Concat(
			"InApp:RestoreSuceess:",
			KeyChain.IntKeyToStringKey(IAPProfile.IAPHandlerValue1),
			":",
			IAPProfile.IAPHandlerValue2
			), DataDB.IAPPricing[IAPProfile.ID].CurrencyType.ToString(), (int)(DataDB.IAPPricing[IAPProfile.ID].Price * 100));
		m_IAPHandlerDelegates[(int)IAPProfile.IAPHandlerType](IAPProfile.IAPHandlerValue1, IAPProfile.IAPHandlerValue2);
		KeyValueManager.Save();
		IAPProfile = null;
	}
	
	public static readonly string url="http://payment.example/apis/payment";
    public static readonly string SaltKey = "SALT_KEY_PLACEHOLDER";
	public static readonly string SaltKey_Server = "SERVER_SALT_KEY_PLACEHOLDER";
	public static string PaymentUUID = null;

	public static readonly bool FreeIAP = false;

	public static void IAP_Send(int iapID)
	{
		// Kept in a static field so that a later success callback knows which profile to reward.
		IAPProfile = ProfileDB.IAPProfiles[iapID];
		
		GA.API.Design.NewEvent(string.Concat(
			"InAPP:Attempt:",
			KeyChain.IntKeyToStringKey(IAPProfile.ID)));

		if(GameConstants.MarketType == AndroidMarketType.GooglePlay)
		{
			// Only this market's result is checked. On failure, billing is re-initialised, an
			// error popup is shown and the shop transaction is ended so the shop UI does not stay
			// waiting.
			if(false == RRInappBillingPluginKit.BuyProduct(DataDB.IAPPricing[iapID].IAP_ID))
			{
				RRInappBillingPluginKit.InitInAppBillingSupport();
				PopupUIManager.CreateErrorPopup(PopupUIManager.GetCurrentListener(), TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_ERROR_06")));
				PopupUIManager.GetShopUIListener().TransactionEnd();
			}
		}
		else if(GameConstants.MarketType == AndroidMarketType.OllehMarket)
		{
			InappOllehPluginKit.BuyProduct(DataDB.IAPPricing[iapID].IAP_ID);
		}
		else if(GameConstants.MarketType == AndroidMarketType.TStore)
		{
			InappTStorePluginKit.BuyProduct(DataDB.IAPPricing[iapID].IAP_ID);
		}
		else if(GameConstants.MarketType == AndroidMarketType.NaverStore)
		{
			// This market also takes the price, truncated to a whole number.
			InappNStorePluginKit.BuyProduct(DataDB.IAPPricing[iapID].IAP_ID, (int)(DataDB.IAPPricing[iapID].Price));
		}
	}
	public static void IAP_Restore()
	{
		IAPProfile = null;
		
		Debug.Log("Restore Start");
        if (StoreKitBinding.canMakePayments())
        {
			Debug.Log("StoreKitBinding.restoreCompletedTransactions()");
            StoreKitBinding.restoreCompletedTransactions();
        }
	}

	public static void GetSaleInfo()
	{
	}

	public static bool IsPlatinumOnSale()
	{
		// The first call with no stored key records 1 and reports on sale. After that, only a
		// stored value of exactly 1 counts as on sale.
		if (!PlayerPrefs.HasKey("IsPlatinumOnSale"))
		{
			PlayerPrefs.SetInt("IsPlatinumOnSale", 1);
			return true;
		}

		return PlayerPrefs.GetInt("IsPlatinumOnSale") == 1;
	}
 
	#endregion
}

#endregion
