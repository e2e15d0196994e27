// Stands in for the AppDriver reward-ad SDK's tracker settings.
namespace AppDriver.Android
{
	public static class AppDriverTracker
	{
		public static int siteID = 0;
		public static string secretKey = string.Empty;
		public static int rewardID = 0;
	}
}
