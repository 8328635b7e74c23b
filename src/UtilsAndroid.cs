/*
 * Forwards status bar notification calls to a Java singleton fetched once in the static
 * constructor; off Android every method returns without doing anything.
 */
using UnityEngine;

public class UtilsAndroid
{
	private static AndroidJavaObject _plugin;
	static UtilsAndroid ()
	{
		// Off Android _plugin stays null, which is why each method repeats this check before using
		// it.
		if (Application.platform != RuntimePlatform.Android) 
		{
			return;
		}
		// The class wrapper is disposed here, while _plugin keeps the returned instance for later
		// calls.
		using (var pluginClass = new AndroidJavaClass("com.dratero.UtilsAndroid"))
		{
			_plugin = pluginClass.CallStatic<AndroidJavaObject>("instance");		
		}		
	}
	public static void ShowStatusBarNotification(string title, string message, int timeInSecAfter, string notificationType)
	{
		if (Application.platform != RuntimePlatform.Android) 
		{
			return;
		}
		_plugin.Call("showStatusBarNotification", title, message, timeInSecAfter, notificationType);
	}
	
	public static void StopAllStatusBarNotifications()
	{
		if (Application.platform != RuntimePlatform.Android) 
		{
			return;
		}
		_plugin.Call("stopAllStatusBarNotifications");
	}
}
