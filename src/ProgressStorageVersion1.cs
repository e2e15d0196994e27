/// <summary>
/// Progress storage whose constructor sets its version to Version1.
/// </summary>
public class ProgressStorageVersion1 : ProgressStorage {
	public ProgressStorageVersion1() {
		Version = KeyValueVersion.Version1;
	}
}
