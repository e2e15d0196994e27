// Stands in for the analytics SDK's GA.API (Design and Business events): logs each event.
using UnityEngine;

namespace GA
{
	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName)
			{
				Debug.Log("GA Design event: " + eventName);
			}

			public static void NewEvent(string eventName, float x, float y, float z)
			{
				Debug.Log("GA Design event: " + eventName + " at (" + x + ", " + y + ", " + z + ")");
			}
		}

		public static class Business
		{
			public static void NewEvent(string eventName, string currency, int amount)
			{
				Debug.Log("GA Business event: " + eventName + " " + currency + " " + amount);
			}
		}
	}
}
