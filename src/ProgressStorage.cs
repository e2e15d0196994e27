using System.Collections.Generic;

/// <summary>
/// The progress save record. Every public field is saved by LocalProgressSerializer: the lists as
/// Item elements, Version as an attribute, the rest as one element holding the value's text.
/// A new record holds what a new game starts with (UserStatus.Init's flags, empty keys, no team).
/// </summary>
public class ProgressStorage : IKeyValueStorage
{
	public KeyValueVersion Version;

	public int Language = 0;
	public float AccumulatedPayment = 0;

	public string LastClearedStageID = string.Empty;
	public string LastStageID = string.Empty;
	public string LastEpisodeID = string.Empty;

	public int KakaoEventDate = 0;
	public int DailyEventDate = 0;
	public int DailyEventCount = 0;

	public bool IsBuyEpisodeTutorial = true;
	public bool IsGambleTutorial = true;
	public bool IsFirstStart = true;
	public bool IsGetFaceBookReward = false;
	public bool IsUseRestore = false;

	public string LCRankingAuthID = string.Empty;
	public string LCRankingNickName = string.Empty;

	public Dictionary<int, GameItem> GameItemList = new Dictionary<int, GameItem>();
	public Dictionary<int, EpisodeStatus> EpisodeStatusList = new Dictionary<int, EpisodeStatus>();
	public Dictionary<int, StageStatus> StageProgressList = new Dictionary<int, StageStatus>();

	/// <summary>
	/// One slot per team place; -1 marks an empty slot.
	/// </summary>
	public int[] SelectedPlayerCharacterList = new int[] { -1, -1, -1 };

	public KeyValueType Type
	{
		get { return KeyValueType.Progress; }
	}

	/// <summary>
	/// Returns null for a version that has no record class.
	/// </summary>
	public static ProgressStorage Create(KeyValueVersion version)
	{
		switch (version)
		{
		case KeyValueVersion.Version1:	return new ProgressStorageVersion1();
		}

		return null;
	}
}
