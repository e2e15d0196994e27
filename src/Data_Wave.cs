using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Wave (row of "Data_Wave")
// =============================================================================

public class Data_Wave
{
	public int ID;
	public int Score;
	public bool IsBossWave;
	public bool IsFleeWave;
	public float FleeTime;
	public bool IsTimer;
	public float ExpireTime;

	/// <summary>
	/// Looked up in DataDB's wave handler table, which is loaded just before the waves; "NULL"
	/// leaves the handler null.
	/// </summary>
	public Data_WaveHandler PreWaveHandler;
	public Data_WaveHandler WaveHandler;
	public Data_WaveHandler TimerHandler;
	public Data_WaveHandler PostWaveHandler;

	/// <summary>
	/// Filled by DataDB from Binder_Wave_Spawn; both lists share the binder's priority, so the same
	/// index belongs to the same spawn.
	/// </summary>
	public OrderedList<Data_Spawning> SpawnDatas = new OrderedList<Data_Spawning>();
	public OrderedList<float> SpawnLeastSpawnTime = new OrderedList<float>();

	public string XML_u_id				{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_score				{ set { Score = value; } }
	public bool XML_isBossWave			{ set { IsBossWave = value; } }
	public bool XML_isFleeWave			{ set { IsFleeWave = value; } }
	public float XML_fleeTime			{ set { FleeTime = value; } }
	public bool XML_isTimer				{ set { IsTimer = value; } }
	public float XML_expireTime			{ set { ExpireTime = value; } }
	public string XML_preWaveHandler	{ set { PreWaveHandler = DataDB.FindWaveHandler(KeyChain.StringKeyToIntKey(value)); } }
	public string XML_waveHandler		{ set { WaveHandler = DataDB.FindWaveHandler(KeyChain.StringKeyToIntKey(value)); } }
	public string XML_timerHandler		{ set { TimerHandler = DataDB.FindWaveHandler(KeyChain.StringKeyToIntKey(value)); } }
	public string XML_postWaveHandler	{ set { PostWaveHandler = DataDB.FindWaveHandler(KeyChain.StringKeyToIntKey(value)); } }
}
