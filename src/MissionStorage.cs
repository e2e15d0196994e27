using System.Collections.Generic;

/// <summary>
/// The mission save record: the all-time counters and the status of each mission, saved by
/// LocalMissionSerializer.
/// </summary>
public class MissionStorage : IKeyValueStorage
{
	public KeyValueVersion Version;

	public MissionAccumulatedData AccumulatedData = new MissionAccumulatedData();

	public Dictionary<int, MissionStatus> MissionStatusList = new Dictionary<int, MissionStatus>();

	public KeyValueType Type
	{
		get { return KeyValueType.Mission; }
	}

	/// <summary>
	/// Returns null for a version that has no record class.
	/// </summary>
	public static MissionStorage Create(KeyValueVersion version)
	{
		switch (version)
		{
		case KeyValueVersion.Version1:	return new MissionStorageVersion1();
		}

		return null;
	}
}
