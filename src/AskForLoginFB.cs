/*
 * Offers a one-time reward of 10 premium coins for logging in to the social network. Awake keeps a
 * single instance and subscribes to shop level-ups and login results, but only while the saved
 * reward flag is unset. If a login already exists at that point, the reward is granted at once.
 * Every fifth shop level opens the login pop-up. A successful login closes the dialog, refreshes
 * the option buttons, then pays the reward and sets and saves the flag, so the reward is given
 * only once.
 */
using UnityEngine;

public class AskForLoginFB : MonoBehaviour 
{
	private static AskForLoginFB _Instance;
	
	void Awake()
	{
		// A duplicate destroys itself; its OnDestroy then unsubscribes handlers it never added,
		// which C# event removal allows.
		if(FindObjectsOfType(typeof(AskForLoginFB)).Length>1)
		{
			Debug.LogWarning("more than 1 AskForLoginFB");
			DestroyImmediate(gameObject);
		}
		else
		{
			_Instance=this;
			addListener();
			
			checkForFBReward();
		}
	}
	
	void checkForFBReward()
	{
		if(GameData.GameStatisticsDatas.getLoginFBGetReward)
			return;
		
		if(SocialNetworkingController.IsLoggedIn())
		{
			onSuccessedLogin();
		}
	}
	
	//-----
	
	private void addListener()
	{		
		if(GameData.GameStatisticsDatas.getLoginFBGetReward)
			return;
		
		GameController.OnShopLevelUp+=onLevelUp;
		
		SocialNetworkingController.OnSuccessedLogin+=onSuccessedLogin;
		SocialNetworkingController.OnFailedLogin+=onFailedLogin;
	}
	private void removeListener()
	{
		GameController.OnShopLevelUp-=onLevelUp;
		
		SocialNetworkingController.OnSuccessedLogin-=onSuccessedLogin;
		SocialNetworkingController.OnFailedLogin-=onFailedLogin;
	}
	
	void OnDestroy()
	{
		removeListener();
	}
	
	//-----
	
	private void onLevelUp(int shopLv)
	{
		if(shopLv%5==0&&!GameData.GameStatisticsDatas.getLoginFBGetReward)
		{
			OpenAskForLoginFBDialog();
		}
	}
	
	//-----
	
	private void onSuccessedLogin()
	{
		Debug.Log("Success login return");
		Debug.Log("havent get fb reward yet");
		
		PopUpSystem.CloseDialog();
		OptionsController.UpdateBtnsDisplay();
		
		if(GameData.GameStatisticsDatas.getLoginFBGetReward)
			return;
		
		PopUpSystem.StartPopUpMsg("Connect to Facebook now and receive 10 Paws!");
		GameController.AddCoins(CurrencyType.PremiumCoin,10);
		GameData.GameStatisticsDatas.getLoginFBGetReward=true;
		GameData.SaveGameStatisticsData();
	}
	
	private void onFailedLogin()
	{
		PopUpSystem.CloseDialog();
	}
		
	//----static
	
	public static void OpenAskForLoginFBDialog()
	{
		FlurryController.LogEvent("Ask for Login facebook at Level 5");
		PopUpSystem.StartPopUp("LoginFacebook");
	}
}
