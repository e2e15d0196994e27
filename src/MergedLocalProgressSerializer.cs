/// <summary>
/// The progress record in the merged file EncUserData.bytes, always encrypted. SaveDataMerger
/// writes it once from the old UserData files; KeyValueManager reads and writes it from then on.
/// Like LocalProgressSerializer, construction makes a new KeyValueManager.ProgressStorage.
/// </summary>
public class MergedLocalProgressSerializer : LocalProgressSerializer
{
	public MergedLocalProgressSerializer()
	{
		UseEncrypt = true;
		m_FilePrefix = "Enc";
	}
}
