/*
 * GetUUID returns null and does not call the declared native _getUUID import.
 */
using UnityEngine;

public class LCBinding : MonoBehaviour
{
	
		
	[System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern string _getUUID();
	
	static public string GetUUID()
	{
		return null;
	}
}
