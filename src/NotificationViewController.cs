using UnityEngine;

/// <summary>
/// The player's notifications switch, kept in PlayerPrefs beside AudioController's IsSoundOn and
/// IsMusicOn, in the same "1"/"0" form and on by default. GameController schedules nothing when off.
/// </summary>
public static class NotificationViewController {

	private const string Key = "IsNotificationOn";

	public static bool IsNotificationOn() {
		return PlayerPrefs.GetString(Key, "1") == "1";
	}

	public static void ToggleNotification() {
		PlayerPrefs.SetString(Key, IsNotificationOn() ? "0" : "1");
	}
}
