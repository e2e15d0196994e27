/*
 * Submits stage high scores to an HTTP ranking server, queuing entries and sending them one at a
 * time from a coroutine. Entries are queued only once an auth ID exists. CheckAuthCode fetches and
 * saves that ID when it is empty, then runs CheckRankingSync, which queues the high score of every
 * stage whose Game Center category maps to a ranking index. The static wrappers forward to the
 * Instance set in Awake and do nothing before it exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LCRanking : MonoBehaviour {
		
	private class LCRankingData {
		public RankingType Type;
		public int Score;
		public int PlayingTick;
		
		public LCRankingData(RankingType type, int score, int playingTick) {
			Type = type;
			Score = score;
			PlayingTick = playingTick;
		}
	}
	
	private List<LCRankingData> m_RegisterList;
	private bool m_IsRegistering;
	private bool m_IsCheckingAuth;
	
	private static LCRanking Instance = null;
	
	void Awake() {
		Instance = this;
		
		m_RegisterList = new List<LCRankingData>();
	}
	
	public void Register_impl(RankingType type, int score, int playingTick) {
		if (UserStatus.LCRankingAuthID.Length == 0) {
			return;
		}
		
		m_RegisterList.Add(new LCRankingData(type, score, playingTick));
		
		// Only one coroutine drains the queue; entries added while it runs are picked up by its
		// loop.
		if (m_IsRegistering == false) {
			StartCoroutine ("Register_CoRoutine");
		}
	}
	
	IEnumerator Register_CoRoutine() {
		m_IsRegistering = true;
		
		while (m_RegisterList.Count > 0) {
			LCRankingData data = m_RegisterList[0];
			m_RegisterList.RemoveAt(0);
			
			
			string url = "http://db.ranking.example/DBExporter/Register.php?";
			
			url += "rankingindex=" + ((int)data.Type).ToString();
			url += "&userauthcode=" + UserStatus.LCRankingAuthID;
			url += "&score=" + data.Score.ToString();
			url += "&playingtime=" + data.PlayingTick.ToString();
			
			url += "&validationcode=" + GenerateValidationCode(data);
			
			url += "&username=" + WWW.EscapeURL(UserStatus.LCRankingNickname ?? string.Empty);
			
			WWW web = new WWW (url);
			
			

			// Each request finishes before the next is built; the response is not inspected.
			yield return web;
		}
		
		m_IsRegistering = false;
	}
	
	public void CheckAuthCode_impl() {
		// If a check is already running or the ID is known, the sync runs now; with no ID yet,
		// Register_impl drops those entries.
		if ((m_IsCheckingAuth == false) && (UserStatus.LCRankingAuthID.Length == 0)) {
			StartCoroutine ("CheckAuthCode_CoRoutine");
		}
		else {
			CheckRankingSync();
		}
	}
	
	IEnumerator CheckAuthCode_CoRoutine() {
		m_IsCheckingAuth = true;
		
		string url = "http://db.ranking.example/DBExporter/FirstContact.php";
			
		WWW web = new WWW (url);

		yield return web;

		// On failure the ID stays empty, so the sync below queues nothing.
		if (web.error == null) {
			UserStatus.LCRankingAuthID = web.text;
			KeyValueManager.Save();
		}
		
		m_IsCheckingAuth = false;
		
		CheckRankingSync();
	}
	
	public static void CheckAuthCode() {
		if (Instance == null) {
			return;
		}
		
		Instance.CheckAuthCode_impl();
	}
	
	public static void Register(RankingType type, int score, int playingTick) {
		if (Instance == null) {
			return;
		}
	
		Instance.Register_impl(type, score, playingTick);
	}
	
	public static void CheckRankingSync() {
		foreach (KeyValuePair<int, Profile_Stage> pair in ProfileDB.StageProfile) {
			Profile_Stage profile = pair.Value;
			
			int RankingIndex = GameCenterRankingIDToLCRankingIndex(profile.GameCenterRankingCategory);
			
			if (RankingIndex == -1) {
				continue;
			}
			
			StageStatus status = UserStatus.GetStageStatus(pair.Key);
			
			if (status == null) {
				continue;
			}
			
			LCRanking.Register((RankingType)RankingIndex, status.HighScore, 0);
		}
	}
	
	#region Util Functions
	
	static string GenerateValidationCode(LCRankingData data) {
		// Example: score 100, tick 0 and a type whose value is 1 give 100*1945 + 0 - 1 = 194499,
		// appended to the auth ID. That string is then MD5-hashed three times, each later round
		// hashing the lowercase hex of the previous one plus a fixed suffix.
		string first = UserStatus.LCRankingAuthID + ((data.Score * 1945) + (data.PlayingTick * 18) - ((int)data.Type)).ToString();
		
		string firstHash = MD5Core.GetHashString(first).ToLower();
		string secondHash = MD5Core.GetHashString(firstHash + "<VALIDATION_SALT_1>").ToLower();
		string finalHash = MD5Core.GetHashString(secondHash + "<VALIDATION_SALT_2>").ToLower();
		
		return finalHash;
	}
	
	public static int GameCenterRankingIDToLCRankingIndex(string gamecenterID) {
		// Only these two IDs map to a ranking; any other returns -1, which CheckRankingSync skips.
		switch (gamecenterID) {
			case "AvP_RankElephant": return (int)RankingType.Elephant;
			case "AvP_RankInfinite": return (int)RankingType.Endless;
		}
		
		return -1;
	}
	
	#endregion
}
