/*
 * Runs one-time startup from a MonoBehaviour's Awake, guarded by a static flag. On the first Awake
 * it merges old save files, loads the data tables, text and profiles, initialises user, mission,
 * key-value and preference state, sets up payment, and spawns the persistence and store-specific
 * billing prefabs. On Android Google Play it also starts a coroutine that loads the BGM asset
 * bundle from the expansion file. Any later Awake only triggers a save.
 */
using UnityEngine;
using System.Collections;

public class DataInitializer : MonoBehaviour {

	/// <summary>
	/// Static, so it stays set across scene loads for the life of the process and every later
	/// instance takes the save-only path.
	/// </summary>
	static bool IsInitialized = false;
	
	void Awake()
	{
		if (IsInitialized == true)
		{
			// Initialize는 한 번만 해야됨.
			KeyValueManager.Save();
			return;
		}
		
		// Saved Data Merger
		SaveDataMerger.MergeProgressData();
		SaveDataMerger.MergeMissionData();
		
		// 데이터 파싱
		DataDB.InitAll();
		TextDB.Init();
		ProfileDB.Init();
		KeyChain.InitSpecialKeys();
		
		UserStatus.Init();
		MissionManager.Init();
		KeyValueManager.Init();
		Preference.Init();
		
		GPaymnetManagerExample.init();
		
		// Set before the remaining steps, so an exception below still marks initialisation as
		// done.
		IsInitialized = true;
		
		// Read only after UserStatus.Init, so any positive doubler count sets the coin multiplier
		// to 2.
		if (UserStatus.GetGameItemCount(KeyChain.ITEM_Coin_Doubler) > 0)
		{
			GlobalVariables.CoinDoubler = 2;
		}
		
		// Forced after Preference.Init, so any language that initialisation set is overwritten
		// with English.
		UserStatus.Language = LanguageType.En_US;
		
		// GameCenterManager instantiate
		if (GameCenterManager.Instance == null)
		{
			GameObject gcObject = Instantiate(Resources.Load("Prefabs/Game System/PersistenceObject")) as GameObject;
			gcObject.name = "PersistenceObject";
		}
		
		StartCoroutine(wwwBGMLoader());

		// ANDROID MARKET SELECTOR
		if (GameConstants.MarketType == AndroidMarketType.GooglePlay)
		{
			GameObject bindInappBilling = Instantiate(Resources.Load("Prefabs/Game System/RRInappBillingCallback")) as GameObject;
			RRInappBillingPluginKit.InitInAppBillingSupport();
		}
		else if (GameConstants.MarketType == AndroidMarketType.OllehMarket)
		{
			GameObject ollehBilling = Instantiate(Resources.Load("Prefabs/Game System/InappOllehCallback")) as GameObject;
		}
		else if (GameConstants.MarketType == AndroidMarketType.TStore)
		{
			GameObject tStoreBilling = Instantiate(Resources.Load("Prefabs/Game System/InappTStoreCallback")) as GameObject;
		}
		else if (GameConstants.MarketType == AndroidMarketType.NaverStore)
		{
			GameObject nStoreBilling = Instantiate(Resources.Load("Prefabs/Game System/InappNStoreCallback")) as GameObject;
		}
	}
	
	public System.Collections.IEnumerator wwwBGMLoader()
	{
		Debug.Log("BGM Loader");

		if (GameConstants.MarketType == AndroidMarketType.GooglePlay)
		{
			string obbPath = GooglePlayDownloader.GetMainOBBPath(GooglePlayDownloader.GetExpansionFilePath());
			WWW www = WWW.LoadFromCacheOrDownload("jar:file://" + obbPath + "!/BGM.unity3d", 0);
			Debug.Log("jar:file://" + obbPath + "!/BGM.unity3d");
			yield return www;
			if (www.error == null)
			{
				GameConstants.bgmBundle = www.assetBundle;
				Debug.Log("BGM Loaded");
			}
			Debug.Log("www error : " + www.error);
		}
	}
	
	void OnApplicationPause(bool pause)
	{
	}
	
	void OnApplicationQuit()
	{
	}
}
