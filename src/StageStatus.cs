/// <summary>
/// Holds one stage's play record: tries, clears, best score and rating, and two flags. ToString
/// writes it as a tab-separated line and the string constructor reads that line back, accepting
/// shorter lines with defaults. Merge combines two records for the same stage, and State works out
/// whether the stage is cleared, unlocked or locked from its profile's reverse links and the last
/// episode's initial stage.
/// </summary>
public class StageStatus {
	// default variables
	public int StageID;
	public int TrialCount = 0;		// 시도 횟수
	public int ClearCount = 0;		// 클리어 횟수
	public int HighScore = 0;		// 하이 스코어
	public int HighRating = 0;		// 최고 레이팅
	public bool IsTeamMissionCleared = false;
    public bool IsClearEffect = false;

	public StageStatus(int key) {
		StageID = key;
		TrialCount = 0;
		ClearCount = 0;
		HighScore = 0;
		HighRating = 0;
		IsTeamMissionCleared = false;
        IsClearEffect = false;
	}

	public StageStatus(StageStatus progress) {
		Init(progress);
	}
	
	public StageStatus(string str) {
		// Defaults are set first so that an early return leaves StageID at -1, the marker
		// ProcessList uses to drop bad lines.
		StageID = -1;
		TrialCount = 0;
		ClearCount = 0;
		HighScore = 0;
		HighRating = 0;
		IsTeamMissionCleared = false;
        IsClearEffect = false;
		
		string[] strs = str.Split('\t');
		if(strs.Length < 4) return;
		else {
			StageID = KeyChain.StringKeyToIntKey(strs[0]);
			TrialCount = int.Parse(strs[1]);
			ClearCount = int.Parse(strs[2]);
			HighScore = int.Parse(strs[3]);
			// With exactly four fields, e.g. HighScore 500, HighRating becomes 500 and both flags
			// stay false; a malformed number makes int.Parse throw.
			if(strs.Length > 4) HighRating = int.Parse(strs[4]);
			else HighRating = HighScore;
			if(strs.Length > 5) IsTeamMissionCleared = bool.Parse(strs[5]);
			else IsTeamMissionCleared = false;
			if(strs.Length > 6) IsClearEffect = bool.Parse(strs[6]);
			else IsClearEffect = false;
		}
	}

    // ========================================
    // Properties
    // ========================================
    public bool IsCleared { get { return (ClearCount > 0); } }
	public bool IsNew { get { return (TrialCount == 0); } }
    public StageState State {
		get {
			// A cleared stage is reported as Cleared before any profile lookup.
			if(IsCleared) return StageState.Cleared;
			
			Profile_Stage stageProfile = ProfileDB.FindStageProfile(StageID);
			if(stageProfile == null) return StageState.Locked;
			
			int clearedLinks = 0;
			
			foreach (Profile_Stage linkProfile in stageProfile.ReverseLinks) {
			    if (linkProfile == null) continue;

				StageStatus stageStatus = UserStatus.GetStageStatus(linkProfile.ID);
				if(stageStatus != null && stageStatus.ClearCount > 0) clearedLinks += 1;
			}
			
			// A single cleared linked stage is enough to unlock this one.
			if(clearedLinks >= 1) return StageState.Unlocked;
			else {
				// With no cleared links, only the initial stage of the last episode is unlocked.
				Profile_Episode episodeProfile = ProfileDB.FindEpisodeProfile(UserStatus.LastEpisodeID);
				if(StageID == episodeProfile.InitialStageID)  return StageState.Unlocked;
			}
	
			return StageState.Locked;
		}
	}

	// ========================================
	// public methods
	// ========================================
	public void Init(StageStatus progress) {
		StageID = progress.StageID;
		TrialCount = progress.TrialCount;
		ClearCount = progress.ClearCount;
		HighScore = progress.HighScore;
		HighRating = progress.HighRating;
		IsTeamMissionCleared = progress.IsTeamMissionCleared;
        IsClearEffect = progress.IsClearEffect;
    }
	
	/// <summary>
	/// Writes seven fields in the same order the string constructor reads them, so the output
	/// parses back into the same values.
	/// </summary>
	public override string ToString () {
		return ( 
			KeyChain.IntKeyToStringKey(StageID) + "\t"
			+ TrialCount.ToString() + "\t"
			+ ClearCount.ToString() + "\t"
			+ HighScore.ToString() + "\t"
			+ HighRating.ToString() + "\t"
			+ IsTeamMissionCleared.ToString() + "\t"
            + IsClearEffect.ToString() );
	}
	
	public void Merge(StageStatus otherItem) {
		// Records for a different stage are ignored.
		if(StageID != otherItem.StageID) return;
		// Counts add up while the best values take the maximum, e.g. trials 2 and 3 give 5, and
		// high scores 300 and 500 give 500.
		TrialCount += otherItem.TrialCount;
		ClearCount += otherItem.ClearCount;
		if(HighScore < otherItem.HighScore) HighScore = otherItem.HighScore;
		if(HighRating < otherItem.HighRating) HighRating = otherItem.HighRating;
	}
}
