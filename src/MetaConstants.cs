/*
 * Holds two static string application identifiers, one of them marked for Japan.
 */
using UnityEngine;

public class MetaConstants
{
	
	public static string Japan_AppID 	= "jp.co.garrilio.hero";
	public static string AppID 		= "com.garrilio.taptaphero";

}
