// Stands in for the iOS StoreKit binding: restoring finds nothing to restore.
using UnityEngine;

public static class StoreKitBinding
{
	public static bool canMakePayments()
	{
		return true;
	}

	// Nothing is restored; the game's StoreKitManager has no callback for a finished restore.
	public static void restoreCompletedTransactions()
	{
		Debug.Log("StoreKitBinding.restoreCompletedTransactions: nothing to restore");
	}
}
