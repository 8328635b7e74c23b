using System;

/// <summary>
/// Time spans against the device clock. Local time (DateTime.Now), as the saved times in GameData
/// and GameController are.
/// </summary>
public static class TimeManager
{
	public static DateTime GetCurrentDateTime()
	{
		return DateTime.Now;
	}

	/// <summary>
	/// Whole seconds from fromTime until now; negative when fromTime is in the future.
	/// </summary>
	public static int GetUsedTime(DateTime fromTime)
	{
		return (int)(GetCurrentDateTime() - fromTime).TotalSeconds;
	}

	/// <summary>
	/// Seconds from now until targetTime; 0 or less once it has passed.
	/// </summary>
	public static float GetRemainingTime(DateTime targetTime)
	{
		return (float)(targetTime - GetCurrentDateTime()).TotalSeconds;
	}

	/// <summary>
	/// The time seconds from now, e.g. 28800 gives eight hours later.
	/// </summary>
	public static DateTime GetTargetDateTime(int seconds)
	{
		return GetCurrentDateTime().AddSeconds(seconds);
	}
}
