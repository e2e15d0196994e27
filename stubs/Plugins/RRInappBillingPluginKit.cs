// Stands in for the Google Play in-app billing plugin kit: answers unpaid through the game's RRInappBillingCallback.
using System.Collections;
using UnityEngine;

public static class RRInappBillingPluginKit
{
	// Only a test sets this; while it is false every purchase ends in the store's failure callback.
	public static bool AnswerPaid = false;

	public static bool IsRestore = false;

	public static void InitInAppBillingSupport()
	{
		Debug.Log("RRInappBillingPluginKit.InitInAppBillingSupport");
	}

	// The request is accepted; the store's answer reaches the callback object on the next frame, as UnitySendMessage does.
	public static bool BuyProduct(string productID)
	{
		Debug.Log("RRInappBillingPluginKit.BuyProduct " + productID);
		if (RRInappBillingCallback.Instance != null)
		{
			RRInappBillingCallback.Instance.StartCoroutine(Co_AnswerPurchase(productID, AnswerPaid));
		}
		return true;
	}

	// Nothing is restored: the store only reports that the restore request has finished.
	public static void Restore()
	{
		Debug.Log("RRInappBillingPluginKit.Restore");
		IsRestore = true;
		if (RRInappBillingCallback.Instance != null)
		{
			RRInappBillingCallback.Instance.StartCoroutine(Co_AnswerRestore());
		}
	}

	public static void Escape()
	{
		Debug.Log("RRInappBillingPluginKit.Escape");
	}

	private static IEnumerator Co_AnswerPurchase(string productID, bool paid)
	{
		yield return null;
		if (paid)
		{
			RRInappBillingCallback.Instance.productPurchased(productID);
		}
		else
		{
			RRInappBillingCallback.Instance.productPurchaseFailed("purchase not paid");
		}
	}

	private static IEnumerator Co_AnswerRestore()
	{
		yield return null;
		RRInappBillingCallback.Instance.restoreTransactionsResponse("0");
	}
}
