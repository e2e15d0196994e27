/*
 * Forwards purchase and restore requests to static Java methods on the native Android activity.
 * Init and Dispose do nothing.
 */
using System;
using UnityEngine;

public class InappOllehPluginKit : IDisposable
{
	public static bool IsRestore = false;
	
	void IDisposable.Dispose () {}
	
	public static void Init() {}
	
	public static void BuyProduct(string productId) 
	{
		AndroidJavaClass cls = new AndroidJavaClass("com.fenvora.alienvspeopleplugin.AlienVsPeopleActivity");
		cls.CallStatic("purchaseItem_Olleh", productId);
	}
	
	public static void Restore()
	{
		Debug.Log("olleh ! ======================= restore");
		// Restore asks only for the product stored under the doubler key in the pricing table.
		// That key must be present in DataDB.IAPPricing.
		string productId = DataDB.IAPPricing[KeyChain.IAP_COIN_Doubler].IAP_ID;	//Doubler
		
		AndroidJavaClass cls = new AndroidJavaClass("com.fenvora.alienvspeopleplugin.AlienVsPeopleActivity");
		cls.CallStatic("restoreItem_Olleh", productId);
	}
	
	public static bool ForceBuyProduct(string productId) 
	{
		// Returns true for any id without a native call.
		return true;
	}
}
