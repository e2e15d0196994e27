// Stands in for the T store in-app purchase plugin kit: answers unpaid through the game's InappTStoreCallback.
using System.Collections;
using UnityEngine;

public static class InappTStorePluginKit
{
	// Only a test sets this; while it is false every purchase ends in the store's failure callback.
	public static bool AnswerPaid = false;

	// The store's answer reaches the callback object on the next frame, as UnitySendMessage does.
	public static void BuyProduct(string productID)
	{
		Debug.Log("InappTStorePluginKit.BuyProduct " + productID);
		if (InappTStoreCallback.Instance != null)
		{
			InappTStoreCallback.Instance.StartCoroutine(Co_AnswerPurchase(productID, AnswerPaid));
		}
	}

	// Nothing is restored: the store answers with no product.
	public static void Restore()
	{
		Debug.Log("InappTStorePluginKit.Restore");
		if (InappTStoreCallback.Instance != null)
		{
			InappTStoreCallback.Instance.StartCoroutine(Co_AnswerRestore());
		}
	}

	private static IEnumerator Co_AnswerPurchase(string productID, bool paid)
	{
		yield return null;
		if (paid)
		{
			InappTStoreCallback.Instance.productPurchased(productID);
		}
		else
		{
			InappTStoreCallback.Instance.productFailed("purchase not paid");
		}
	}

	private static IEnumerator Co_AnswerRestore()
	{
		yield return null;
		InappTStoreCallback.Instance.productRestore("None");
	}
}
