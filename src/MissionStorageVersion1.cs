public class MissionStorageVersion1 : MissionStorage
{
	public MissionStorageVersion1()
	{
		// LocalMissionSerializer.ObjectToXML writes this value as the version attribute.
		Version = KeyValueVersion.Version1;
	}
}
