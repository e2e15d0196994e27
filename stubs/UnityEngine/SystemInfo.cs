// Stand-in for UnityEngine.SystemInfo and NetworkReachability (device facts).
namespace UnityEngine
{
	public static class SystemInfo
	{
		// One fixed device: the identifier never changes between runs.
		public static string deviceUniqueIdentifier
		{
			get { return "0000000000000000000000000000000000000000"; }
		}
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2,
	}
}
