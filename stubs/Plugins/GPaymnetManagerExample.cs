// Stands in for the Android payment SDK's manager class that the game starts up.
using UnityEngine;

public static class GPaymnetManagerExample
{
	public static void init()
	{
		Debug.Log("GPaymnetManagerExample.init");
	}
}
