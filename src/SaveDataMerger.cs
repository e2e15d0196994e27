/*
 * Converts old save data into the merged local format, once for progress and once for missions.
 * Each method returns at once if the merged encrypted file already exists. Otherwise it loads the
 * plain file and then the encrypted one, using KeyValueManager's shared storage as a scratch slot
 * and capturing it after each load. When both exist they are combined: flags by OR, game items
 * through GameItem.Merge, and stages through StageStatus.Merge. The result, or the single loaded
 * copy, is written by the merged serializer, and the shared storage is then reset to null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class SaveDataMerger
{
	public static void MergeMissionData()
	{
		// If the merged encrypted file exists, the merge is treated as done and nothing is read.
		if (File.Exists(Application.persistentDataPath + "/EncMissionData.bytes"))
			return;

		MissionStorage normalData = null;
		// Normal Mission Data부터 불러와서
		if (File.Exists(Application.persistentDataPath + "/MissionData.xml"))
		{
			LocalMissionSerializer serializer = new LocalMissionSerializer();
			serializer.UseEncrypt = false;
			// Serialize loads into KeyValueManager.MissionStorage, so the result is captured right
			// away before the encrypted load replaces it.
			serializer.Serialize();
			
			normalData = KeyValueManager.MissionStorage;
		}

		MissionStorage encryptedData = null;
		// Encrypted Mission Data를 불러옴
		if (File.Exists(Application.persistentDataPath + "/MissionData.bytes"))
		{
			LocalMissionSerializer serializer = new LocalMissionSerializer();
			serializer.UseEncrypt = true;
			serializer.Serialize();
			
			encryptedData = KeyValueManager.MissionStorage;
		}

		// 둘 다 비어있으면 그냥 저장하든말든 상관없으니까 리턴
		if (normalData == null && encryptedData == null)
			return;


		MissionStorage resultData = null;

		// 둘 다 있을 때만 머지한다.
		if (normalData != null && encryptedData != null)
		{
			resultData = new MissionStorageVersion1();
			
			// Accumulated Data를 넣어준다
			resultData.AccumulatedData = new MissionAccumulatedData();
			resultData.AccumulatedData.Duplicate(normalData.AccumulatedData);
			// The accumulated data starts as a copy of the plain data, then the encrypted data is
			// added on with the type's + operator.
			resultData.AccumulatedData += encryptedData.AccumulatedData;
			
			// Normal Data를 넣어준다
			foreach (KeyValuePair<int, MissionStatus> kvp in normalData.MissionStatusList)
			{
				// New MissionStatus objects are made so the result does not share entries with the
				// loaded plain storage.
				MissionStatus status = new MissionStatus(kvp.Key, kvp.Value.IsCleared, kvp.Value.IsGameCenterSynced);
				resultData.MissionStatusList.Add(status.ID, status);
			}
			
			// Encrypted 데이터의 경우 Normal에 값이 있다면 Merge하고 아니면 추가
			foreach (KeyValuePair<int, MissionStatus> kvp in encryptedData.MissionStatusList)
			{
				if (resultData.MissionStatusList.ContainsKey(kvp.Key))
				{
					// Merge
					resultData.MissionStatusList[kvp.Key].IsCleared = resultData.MissionStatusList[kvp.Key].IsCleared || kvp.Value.IsCleared;
					resultData.MissionStatusList[kvp.Key].IsGameCenterSynced = resultData.MissionStatusList[kvp.Key].IsGameCenterSynced || kvp.Value.IsGameCenterSynced;
				}
				else
				{
					MissionStatus status = new MissionStatus(kvp.Key, kvp.Value.IsCleared, kvp.Value.IsGameCenterSynced);
					resultData.MissionStatusList.Add(status.ID, status);
				}
			}
		}

		// Local로 Merge된(?) 결과를 저장한다.
		MergedLocalMissionSerializer mergedSerializer = new MergedLocalMissionSerializer();

		// Prefers the merged result and falls back to whichever single copy loaded, because the
		// merged serializer writes whatever storage is current.
		if (resultData != null)
			KeyValueManager.MissionStorage = resultData;
		else if (normalData != null)
			KeyValueManager.MissionStorage = normalData;
		else if (encryptedData != null)
			KeyValueManager.MissionStorage = encryptedData;

		mergedSerializer.Deserialize();

		// Cleared after writing so KeyValueManager.Save skips until Load fills the storages again
		// from the merged files.
		KeyValueManager.MissionStorage = null;
	}

	public static void MergeProgressData()
	{
		// 이게 있었다면 이미 작업이 끝난거다.
		if (File.Exists(Application.persistentDataPath + "/EncUserData.bytes"))
			return;
		
		ProgressStorage normalData = null;
		// Normal Data부터 불러와서
		if (File.Exists(Application.persistentDataPath + "/UserData.xml"))
		{
			LocalProgressSerializer serializer = new LocalProgressSerializer();
			serializer.UseEncrypt = false;
			serializer.Serialize();
			
			normalData = KeyValueManager.ProgressStorage;
		}

		ProgressStorage encryptedData = null;
		// Encrypted Data를 불러옴
		if (File.Exists(Application.persistentDataPath + "/UserData.bytes"))
		{
			LocalProgressSerializer serializer = new LocalProgressSerializer();
			serializer.UseEncrypt = true;
			serializer.Serialize();

			encryptedData = KeyValueManager.ProgressStorage;
		}

		ProgressStorage resultData = null;
		// 둘 다 있을 때만 머지한다.
		if (normalData != null && encryptedData != null)
		{
			resultData = new ProgressStorageVersion1();

			// 마지막으로 한 스테이지를 결정해야함.
			// Normal 값이 비어있으면 Encrypted를 쓴다.
			if (normalData.LastEpisodeID == string.Empty && encryptedData.LastEpisodeID != string.Empty)
			{
				resultData.LastEpisodeID = encryptedData.LastEpisodeID;
				resultData.LastStageID = encryptedData.LastStageID;

				for (int i = 0; i < (int)PlayerType.Count; ++i)
					resultData.SelectedPlayerCharacterList[i] = encryptedData.SelectedPlayerCharacterList[i];
			}
			else // 그 외의 경우에는 Normal을 쓴다. 어차피 둘 중에 마지막으로 한 것을 선택해야하는데 한쪽에서라도 게임을 했으면 값이 들어가있으니까 신경쓰지 않음.
			{
				resultData.LastEpisodeID = normalData.LastEpisodeID;
				resultData.LastStageID = normalData.LastStageID;

				for (int i = 0; i < (int)PlayerType.Count; ++i)
					resultData.SelectedPlayerCharacterList[i] = normalData.SelectedPlayerCharacterList[i];
			}

			// GameItem을 Merge한다

			// Normal을 넣어준다
			Dictionary<int, GameItem> itemList = new Dictionary<int, GameItem>();
			foreach (KeyValuePair<int, GameItem> kvp in normalData.GameItemList)
			{
				// Plain items are copied with GameItem's copy constructor, while items found only
				// in the encrypted data are added as the same objects.
				itemList.Add(kvp.Key, new GameItem(kvp.Value));
			}
			
			// Encrypted 데이터의 경우 Normal에 값이 있다면 Merge하고 아니면 추가
			foreach (KeyValuePair<int, GameItem> kvp in encryptedData.GameItemList)
			{
				if (itemList.ContainsKey(kvp.Key))
				{
					// Merge
					MergeGameItem(itemList[kvp.Key], kvp.Value);
				}
				else
				{
					itemList.Add(kvp.Key, kvp.Value);
				}
			}

			resultData.GameItemList = itemList;

			// Logs every merged item as its string key and remaining count.
			foreach (KeyValuePair<int, GameItem> kvp in itemList)
			{
				Debug.Log(KeyChain.IntKeyToStringKey(kvp.Key) + ": " + kvp.Value.Remain);
			}

			// StageStatus를 Merge한다.
			Dictionary<int, StageStatus> stageList = new Dictionary<int, StageStatus>();

			// Normal을 넣어준다
			foreach (KeyValuePair<int, StageStatus> kvp in normalData.StageProgressList)
			{
				// Plain stage entries are copied; a stage in both files is merged into that copy
				// with StageStatus.Merge.
				stageList.Add(kvp.Key, new StageStatus(kvp.Value));
			}

			// Encrypted 데이터의 경우 Normal에 값이 있다면 Merge하고 아니면 추가
			foreach (KeyValuePair<int, StageStatus> kvp in encryptedData.StageProgressList)
			{
				if (stageList.ContainsKey(kvp.Key))
				{
					// Merge
					stageList[kvp.Key].Merge(kvp.Value);
				}
				else
				{
					stageList.Add(kvp.Key, kvp.Value);
				}
			}

			resultData.StageProgressList = stageList;
		}

		// Local로 Merge된(?) 결과를 저장한다.
		MergedLocalProgressSerializer mergedSerializer = new MergedLocalProgressSerializer();

		if (resultData != null)
			KeyValueManager.ProgressStorage = resultData;
		else if (normalData != null)
			KeyValueManager.ProgressStorage = normalData;
		else if (encryptedData != null)
			KeyValueManager.ProgressStorage = encryptedData;

		mergedSerializer.Deserialize();

		KeyValueManager.ProgressStorage = null;
	}

	/// <summary>
	/// Does nothing when the IDs differ. Otherwise it picks the merge rule from the string form of
	/// the ID: a key starting with "CURRENCY_" merges as Currency, one starting with
	/// "ITEM_CHARACTER_LEVEL_" as Character, and anything else as Flag. Item1 is changed in place.
	/// </summary>
	public static void MergeGameItem(GameItem item1, GameItem item2)
	{
		if (item1.ID != item2.ID)
			return;

		string stringID = KeyChain.IntKeyToStringKey(item1.ID);
		
		GameItemMergeType type = GameItemMergeType.Count;
		
		if (stringID.StartsWith("CURRENCY_"))
		{
			type = GameItemMergeType.Currency;
		}
		else if (stringID.StartsWith("ITEM_CHARACTER_LEVEL_"))
		{
			type = GameItemMergeType.Character;
		}
		else
		{
			type = GameItemMergeType.Flag;
		}

		item1.Merge(item2, type);
	}
}
