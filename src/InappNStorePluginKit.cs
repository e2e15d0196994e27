/*
 * Forwards store purchase and restore requests to a native Android activity through static Java
 * calls. Init and Dispose do nothing, and IsRestore is not read or written here.
 */
using System;
using UnityEngine;

public class InappNStorePluginKit : IDisposable
{
	public static bool IsRestore = false;
	
	void IDisposable.Dispose () {}
	
	public static void Init() {}
	
	public static void BuyProduct(string productId, int price) 
	{
		// The Java method gets the product id and the price as two separate arguments, so they are
		// packed into an object array.
		object[] args = new object[2];
		args[0] = productId;
		args[1] = price;
		
		AndroidJavaClass cls = new AndroidJavaClass("com.fenvora.alienvspeopleplugin.AlienVsPeopleActivity");
		cls.CallStatic("purchaseItem_NStore", args);
	}
	
	public static void Restore()
	{
		Debug.Log("NStore ! ======================= restore");
		// Restore always asks for this one fixed product id.
		string productID = "1000000338";
		
		AndroidJavaClass cls = new AndroidJavaClass("com.fenvora.alienvspeopleplugin.AlienVsPeopleActivity");
		cls.CallStatic("restoreItem_NStore", productID);
	}
	
	public static bool ForceBuyProduct(string productId) 
	{
		// Returns true for any id and never calls the native side.
		return true;
	}
}
