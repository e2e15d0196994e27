/*
 * Holds the shared progress and mission storages and moves them to and from disk. In this code's
 * naming, a serializer's Serialize reads data into these storages and Deserialize writes them out,
 * so Load calls Serialize and Save calls Deserialize. Save first runs every registered save
 * callback on both storages, then writes. Load reads first, then runs the load callbacks. Only the
 * Local source creates serializers; for any other source both calls skip disk access.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyValueManager
{
	private static MissionStorage InnerMissionStorage = null;

	private static ProgressStorage InnerProgressStorage = null;
	public static ProgressStorage ProgressStorage
	{
		get { return InnerProgressStorage; }
		set { InnerProgressStorage = value; }
	}

	public static MissionStorage MissionStorage
	{
		get { return InnerMissionStorage; }
		set { InnerMissionStorage = value; }
	}
	
	public static KeyValueSerializeSource Source;

	public static void Init()
	{
		// Init fixes the source to Local before loading, so Load always has serializers to run.
		Source = KeyValueSerializeSource.Local;
		
		Load();
	}

	public static void Save()
	{
		// Until both storages exist, Save does nothing, including its callbacks.
		if (InnerProgressStorage == null || InnerMissionStorage == null)
			return;
		
		IKeyValueSerializer progressSerializer = null;
		IKeyValueSerializer missionSerializer = null;
		
		switch (Source)
		{
		case KeyValueSerializeSource.Local:
			progressSerializer = new MergedLocalProgressSerializer();
			missionSerializer = new MergedLocalMissionSerializer();
			break;
		}
		
		// Callbacks run before the write so they can copy live state into the storages; each
		// callback is called twice, once with progress and once with mission storage.
		if (SaveCallbacks != null)
		{
			foreach (KeyValueDelegate callback in SaveCallbacks)
			{
				callback(InnerProgressStorage);
				callback(InnerMissionStorage);
			}
		}
		
		if (progressSerializer != null && missionSerializer != null)
		{
			progressSerializer.Deserialize();
			missionSerializer.Deserialize();
		}
	}
	
	public static void Load()
	{
		IKeyValueSerializer progressSerializer = null;
		IKeyValueSerializer missionSerializer = null;
		
		switch (Source)
		{
		case KeyValueSerializeSource.Local:
			progressSerializer = new MergedLocalProgressSerializer();
			missionSerializer = new MergedLocalMissionSerializer();
			break;
		}
		
		if (progressSerializer != null && missionSerializer != null)
		{
			progressSerializer.Serialize();
			missionSerializer.Serialize();
		}
		
		// Guarded on progress storage only, so a callback can receive a null mission storage.
		if (InnerProgressStorage != null && LoadCallbacks != null)
		{
			foreach (KeyValueDelegate callback in LoadCallbacks)
			{
				callback(InnerProgressStorage);
				callback(InnerMissionStorage);
			}
		}
	}

	public static ProgressStorage CreateProgressStorage(KeyValueVersion version)
	{
		InnerProgressStorage = global::ProgressStorage.Create(version);
		return InnerProgressStorage;
	}

	public static MissionStorage CreateMissionStorage(KeyValueVersion version)
	{
		InnerMissionStorage = global::MissionStorage.Create(version);
		return InnerMissionStorage;
	}
	

	static List<KeyValueDelegate> LoadCallbacks;
	static List<KeyValueDelegate> SaveCallbacks;
	
	public static void RegisterSaveCallback(KeyValueDelegate saveDelegate)
	{
		if (SaveCallbacks == null)
			SaveCallbacks = new List<KeyValueDelegate>();
		
		SaveCallbacks.Add(saveDelegate);

		// A new callback runs at once, but only with the progress storage, not the mission
		// storage.
		if (InnerProgressStorage != null)
			saveDelegate(InnerProgressStorage);
	}

	public static void RegisterLoadCallback(KeyValueDelegate loadDelegate)
	{
		if (LoadCallbacks == null)
			LoadCallbacks = new List<KeyValueDelegate>();
		
		LoadCallbacks.Add(loadDelegate);

		if (InnerProgressStorage != null)
			loadDelegate(InnerProgressStorage);
	}
	
	
	/// <summary>
	/// Only 1 maps to a version; any other number, such as 0 or 2, returns KeyValueVersion.Count as
	/// a no-match result.
	/// </summary>
	public static KeyValueVersion IntToVersion(int value)
	{
		switch (value)
		{
		case 1:		return KeyValueVersion.Version1;
		}
		
		return KeyValueVersion.Count;
	}
}
