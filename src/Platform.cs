/// <summary>
/// The store build a package is made for; see CurrentPlatformSetting.currentPlatform.
/// </summary>
public enum Platform
{
	IPad,
	IPhone3GS,
	Android,
	Kindle,
	Amazon,
}
