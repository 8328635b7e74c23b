/// <summary>
/// Settings of this build. The IDs are placeholders, not real store or app IDs.
/// </summary>
public static class CurrentPlatformSetting
{
	public static Platform currentPlatform = Platform.Android;
	// Key of GameStatisticsData.isAskedForRate, so the rating prompt is asked once per version.
	public static string version = "1.0";
	public static string bundleID = "com.example.catgame";
	public static string facebookID = "0";
}
