/*
 * GameData is set up in Awake, before any Start runs; Start then clears notifications, shows a
 * tip, starts the social network and opens the title.
 */
using UnityEngine;

public class Initialization : MonoBehaviour 
{
	public LoadScene sceneLoader;
	public TextMesh tm_tips;

	void Awake()
	{
		GameData.Init();
	}
	
	// Use this for initialization
	void Start () 
	{
		NotificationController.CancelAllLocalNotifications();
		showRandomTips();
		
		SocialNetworkingController.Init(CurrentPlatformSetting.facebookID);

		GameController.InitToTitle();

	}
	
	//-----
	private void showRandomTips()
	{
		// Integer Random.Range excludes its upper bound; an empty loadingTips array would throw
		// here.
		LoadScene.LoadingTip lt=sceneLoader.loadingTips[Random.Range(0,sceneLoader.loadingTips.Length)];
		tm_tips.text=TextUtils.WordWrap(lt.tipText,60);
	}
}
