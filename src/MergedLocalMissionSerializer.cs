/// <summary>
/// The mission record in the merged file EncMissionData.bytes, always encrypted. SaveDataMerger
/// writes it once from the old MissionData files; KeyValueManager reads and writes it from then on.
/// Like LocalMissionSerializer, construction makes a new KeyValueManager.MissionStorage.
/// </summary>
public class MergedLocalMissionSerializer : LocalMissionSerializer
{
	public MergedLocalMissionSerializer()
	{
		UseEncrypt = true;
		m_FilePrefix = "Enc";
	}
}
