/*
 * Persistent singleton that holds the pet's food, happiness, energy, currencies, experience and
 * levels, working on the static GameData and saving it after changes. On Start it runs setup once
 * per process, subtracts food and happiness and adds energy for the time since
 * GameData.LastLoginTime, then starts two one-second timers for live energy gain and stat decay.
 * Pausing stamps the login time, schedules notifications, stops the timers and saves. Resuming
 * cancels the notifications, repeats the offline catch-up and restarts the timers. Purchases, item
 * and mini-game costs and rewards go through the Set* and currency helpers, then save and raise
 * OnUpdatePlayerInfo. Scene transitions record PreviousScene before loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; every static helper that calls an instance method or reads an instance
    /// field dereferences it, so a surviving GameController must have run Awake first.
    /// </summary>
    private static GameController _Instance;
	
	// means Mono initiate two times, you know initiate two. I want initiate once.
	private static bool _IsInit = false;
	
	/// <summary>
	/// Each transition method sets a label for the scene being left before loading the next one, so
	/// the new scene can read where it came from.
	/// </summary>
	public static string PreviousScene = string.Empty;

	/// <summary>
	/// Start points of the live energy and decay timers; each is reset to now when its tick applies
	/// a change.
	/// </summary>
	public static DateTime LastTimeGetEnergyTime;
	public static DateTime LastTimeDecreasePetState;
	
	/// <summary>
	/// These intervals serve both the live timers and the offline catch-up, where elapsed time is
	/// divided by them: 1000 elapsed at 100 per point drops food by 10.
	/// </summary>
	public int perFoodDecreaseSeconds = 100;
	public int perHappinessDecreaseSeconds = 100;
	public int perEnergyIncreaseSeconds = 120;

	public static int smallCatAge = 3;
	public static int midCatAge = 6;
	public static int bigCatAge = 10;

	/// <summary>
	/// GetPetGenSize needs the pet's beauty level to be at least these values, alongside midCatAge
	/// or bigCatAge.
	/// </summary>
	public static int midCatRequestLv = 5;
	public static int bigCatRequestLv = 10;

	public static int addEnergyPerTime = 1;

	public static event Action OnUpdatePlayerInfo;
	public static event Action<int> OnShopLevelUp;
	public static event Action<int> OnBeautyLevelUp;

	public static event Action<int> OnAddHappiness;
	public static event Action<int> OnAddHungry;
	
	/// <summary>
	/// The daily notification picks one entry at random.
	/// </summary>
	private string[] backNotificationSentence = new string[]{"Your cat has made a mess in the room to get your attention! Come visit your cat now!"};
	
	public string miniGameRegion = "USA";
	public string miniGameIndex = "0";
	
	/// <summary>
	/// Once a takeover has been loaded, showTakeOver ignores every later call while this instance
	/// lives.
	/// </summary>
	private bool _showTakeOver = false;

	public static GameController GetInstance()
	{
		return _Instance;	
	}

	/// <summary>
	/// When another GameController already exists, this one destroys its own game object and
	/// returns before setting _Instance or subscribing.
	/// </summary>
	private void Awake()
	{
		if(FindObjectsOfType(typeof(GameController)).Length > 1)
		{
			Debug.LogWarning("More than 1 Game Controller");
			DestroyImmediate(gameObject);
			return;
		}
		
		_Instance = this;

		// Keeps the controller, its repeating invokes and its event subscriptions alive across
		// LoadLevel calls.
		DontDestroyOnLoad(this);
		
		addListener();
	}

	// Use this for initialization
	void Start () {
	
		// Offline catch-up runs before the timers start and reads LastLoginTime, which is only
		// written on pause or quit, so it measures the time since the last session.
		init();
		
		calPetUpdateStats();
		
		calPetAge();
		
		AddEnergyRecoverInOffline();
		
		startCountAddEnergy();
		startDecreasePetState();
		
		CheckTheSecondDay();
		
		CheckMunerisGetPoint();
	}

	/// <summary>
	/// Unsubscribes from the static events so they do not call back into a destroyed controller.
	/// </summary>
	private void OnDestroy()
	{
		removeListener();
		stopCountAddEnergy();
		
		removeListener();
	}

	private void init()
	{
		if(_IsInit)
		{
			return;
		}	
		
		// Seeds CurrencyController with the saved balances; from then on onFinishUpdateCoins
		// copies its balances back into player data.
		CurrencyController.InitAmount (GameData.CurrentPlayerData.coins, GameData.CurrentPlayerData.premiumCoins);
		
		_IsInit = true;
		
		FlurryController.LogEvent("Game Start");
	}

	private void addListener()
	{
		CurrencyController.OnFinishUpdateCoins += onFinishUpdateCoins;
		PurchaseManager.OnPurchaseLoading += onPurchaseLoading;
		
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;

		EtceteraAndroidManager.askForReviewDontAskAgainEvent += androidAskForReviewDontAskAgain; 
        EtceteraAndroidManager.askForReviewRemindMeLaterEvent += androidAskForReviewRemindLater;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent += androidAskForReviewOpenMarket;
	}

	private void removeListener()
	{
		CurrencyController.OnFinishUpdateCoins -= onFinishUpdateCoins;
		PurchaseManager.OnPurchaseLoading -= onPurchaseLoading;
		
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
		
		EtceteraAndroidManager.askForReviewDontAskAgainEvent -= androidAskForReviewDontAskAgain; 
        EtceteraAndroidManager.askForReviewRemindMeLaterEvent -= androidAskForReviewRemindLater;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= androidAskForReviewOpenMarket;
	}
	
	/// <summary>
	/// Closes the loading dialog that onPurchaseLoading opened, then maps the product name to a
	/// currency and amount: "3" gives 460 PremiumCoin and shows "You've got 460 Paws!". A name not
	/// in the switch leaves BasicCoin and 0, so 0 coins are added and "You've got 0 Coins!" is
	/// shown.
	/// </summary>
	public void OnPurchaseProductDone (string itemName)
	{
		DialogController.CloseDialog("LoadingDialog");
		
		CurrencyType ct = CurrencyType.BasicCoin;
		int getAmount = 0;
		switch(itemName)
		{
		case "1":
			ct = CurrencyType.PremiumCoin;
			getAmount = 100;
			break;
		case "2":
			ct = CurrencyType.PremiumCoin;
			getAmount = 210;
			break;
		case "3":
			ct = CurrencyType.PremiumCoin;
			getAmount = 460;
			break;
		case "4":
			ct = CurrencyType.PremiumCoin;
			getAmount = 1250;
			break;
		case "5":
			ct = CurrencyType.PremiumCoin;
			getAmount = 3000;
			break;
		case "6":
			ct = CurrencyType.BasicCoin;
			getAmount = 1000;
			break;
		case "7":
			ct = CurrencyType.BasicCoin;
			getAmount = 2100;
			break;
		case "8":
			ct = CurrencyType.BasicCoin;
			getAmount = 4600;
			break;
		case "9":
			ct = CurrencyType.BasicCoin;
			getAmount = 12500;
			break;
		case "10":
			ct = CurrencyType.BasicCoin;
			getAmount = 30000;
			break;
		}
		
		AddCoins(ct, getAmount);
		
		PopUpSystem.StartPopUpMsg("You've got " + getAmount + " " + (ct == CurrencyType.PremiumCoin ? "Paws" : "Coins") + "!");
	}	

    //This function is used when players finished PPA dailies and  pick the prize they would like to receive  in Muneris' popup.
	public void getVenderPoints(int i)
	{
		// The amount is added as PremiumCoin as given, with no cap.
		AddCoins(CurrencyType.PremiumCoin, i);
		
		PopUpSystem.StartPopUpMsg("You've got " + i + " Paws!");
	}
	
	// This function is used for showing Ad on the title screen 
	public static void showAD(bool b)
	{
		if(b)
			Muneris.LoadAds("adZone", new MunerisADDelegate(), Muneris.AdAlignment.TOP);
		else
			Muneris.CloseAds();
	}
	
	// This function is used for playing some video on the screen, now are Splash and get coins popup
	public static void showTakeOver(bool b)
	{	
		// Reads _Instance, so a GameController must exist; passing false does nothing.
		if(_Instance._showTakeOver)
		{return;}
		
		if(b)
		{
			Muneris.LoadTakeover("featured", new MunerisTakeoverDelegate());
			_Instance._showTakeOver = true;
		}
	}	
	
	/// <summary>
	/// Copies both balances from CurrencyController into player data, saves, then tells listeners
	/// to refresh.
	/// </summary>
	private void onFinishUpdateCoins()
	{
		GameData.CurrentPlayerData.coins = CurrencyController.PlayerOwnedCurrency[CurrencyType.BasicCoin];
		GameData.CurrentPlayerData.premiumCoins = CurrencyController.PlayerOwnedCurrency[CurrencyType.PremiumCoin];
		SavePlayerData();
		
		if(OnUpdatePlayerInfo != null)
			OnUpdatePlayerInfo();
	}
	
	private void onPurchaseLoading()
	{
		DialogController.OpenDialog("LoadingDialog");
	}
	
	private void androidAskForReviewDontAskAgain()
	{
		neverRemind();
		FlurryController.LogEvent("Ask For Review", "Android", "No");
	}
	
	private void androidAskForReviewRemindLater()
	{
		remindLater();
		FlurryController.LogEvent("Ask For Review", "Android", "Remind Later");
	}
	
	private void androidAskForReviewOpenMarket()
	{
		reviewed();
		FlurryController.LogEvent("Ask For Review", "Android", "Rated");
	}
	
	private void neverRemind()
	{
		// Indexer assignment adds the version key if it is missing; once true, askForRanking stops
		// prompting for this version.
		GameData.GameStatisticsDatas.isAskedForRate[CurrentPlatformSetting.version] = true;
		GameData.SaveGameStatisticsData();
	}
	
	private void reviewed()
	{
		GameData.GameStatisticsDatas.isAskedForRate[CurrentPlatformSetting.version] = true;
		GameData.SaveGameStatisticsData();
		
		// Only on Android does a completed review also save player data and show a thank-you
		// popup.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		else
		if(Application.platform == RuntimePlatform.Android)
		{
			SavePlayerData();
			
			PopUpSystem.StartPopUpMsg("Thank you for your support!");
		}
			
	}
	
	private void remindLater()
	{
		// askForRanking stays silent until the remaining time to this moment reaches zero.
		GameData.GameStatisticsDatas.nextDisplayAskForReviewTime = TimeManager.GetTargetDateTime(28800);
		GameData.SaveGameStatisticsData();
	}
	
	/// <summary>
	/// Checks the balances in GameData rather than CurrencyController; any other currency type
	/// returns false.
	/// </summary>
	public static bool CanSpend(CurrencyType ct, int amount)
	{
		if(ct == CurrencyType.BasicCoin)
		{
			if(GameData.CurrentPlayerData.coins >= amount)
				return true;
			return false;		
		}
		
		if(ct == CurrencyType.PremiumCoin)
		{
			if(GameData.CurrentPlayerData.premiumCoins >= amount)
				return true;
			return false;		
		}
		
		return false;
	}
	
	public static bool CanSpendEnergy(int amount)
	{
		if(amount <= GameData.CurrentPlayerData.energy)
			return true;
		return false;		
	}

	public static void SpendCoins(CurrencyType ct, int amount)
	{
		CurrencyController.SpendCoins(ct, amount);
	}
	
	public static void AddCoins(CurrencyType ct, int amount)
	{
		CurrencyController.AddCoins(ct, amount);
	}

	/// <summary>
	/// Adds the experience first so checkLevelUp compares the new total; needs _Instance.
	/// </summary>
	public static void SetShopExp(int amount)
	{
		GameData.CurrentPlayerData.playerExp += amount;
		
		_Instance.checkLevelUp();
	}

	public static void SetBeautyExp(int amount)
	{
		GameData.CurrentPetData.beautyExp += amount;
		
		_Instance.checkBeautyLevelUp();
	}

	/// <summary>
	/// The result is clamped to 0..100, so food 95 plus 10 gives 100; listeners get the value
	/// truncated to int.
	/// </summary>
	public static void SetHungry(float amount)
	{
		GameData.CurrentPetData.food = Mathf.Clamp(GameData.CurrentPetData.food + amount, 0, 100);
		
		if(OnAddHungry != null)
			OnAddHungry((int)GameData.CurrentPetData.food);
	}

	public static void SetHappy(float amount)
	{
		GameData.CurrentPetData.happiness = Mathf.Clamp(GameData.CurrentPetData.happiness + amount, 0, 100);
		
		if(OnAddHappiness != null)
			OnAddHappiness((int)GameData.CurrentPetData.happiness);
	}	
	
	/// <summary>
	/// Clamped to 0..100 with no event; callers run UpdateStats themselves when the display must
	/// refresh.
	/// </summary>
	public static void SetEnergy(int amount)
	{
		GameData.CurrentPlayerData.energy = Mathf.Clamp(GameData.CurrentPlayerData.energy + amount, 0, 100);
	}

	public static void UpdateStats()
	{
		if(OnUpdatePlayerInfo != null)
			OnUpdatePlayerInfo();
	}
	
	/// <summary>
	/// Leaving a mini game clears _InMiniGame so the next resume can show the rating prompt and
	/// check messages again.
	/// </summary>
	public static void QuitMiniGameToMain()
	{
		PreviousScene = "QuitMini";
		_InMiniGame = false;
		
		BufferSceneToNextScene("MainScene");
	}
	
	public static void TitleToComicPage()
	{
		PreviousScene = "Title";
		LoadLevel("ComicScene");
	}
	
	public static void MiniGameToTitle()
	{
		PreviousScene = "MiniGame";
		_InMiniGame = false;
		BufferSceneToNextScene ("TitleScreen");
	}

	public static void MiniGameToComic()
	{
		PreviousScene = "MiniGame";
		LoadLevel ("ComicScene");
	}

	public static void InitToTitle()
	{
		PreviousScene = "Init";
		LoadLevel ("TitleScreen");
	}

	public static void TitleToMainScene()
	{
		PreviousScene = "Title";
		LoadLevel ("MainScene");
	}
	
	public static void MiniGameToMainScene()
	{
		PreviousScene = "MiniGame";
		_InMiniGame = false;
		
		BufferSceneToNextScene ("MainScene");
	}

	public static void ComicToTitle()
	{
		PreviousScene = "ComicPage";
		LoadLevel ("TitleScreen");
	}

	/// <summary>
	/// Loads bufferScene with the real target stored in BufferController.nextScene.
	/// </summary>
	public static void BufferSceneToNextScene(string nextScene)
	{
		BufferController.nextScene = nextScene;
		LoadLevel("bufferScene");
	}
	
	public static void LoadLevel(string sceneName)
	{
		LoadScene.LoadLevel(sceneName);
	}

	/// <summary>
	/// Spends the type's price once for each request entry, so two entries of the same type charge
	/// that price twice. It does not check balances; callers use CanSpendRequire first, and energy
	/// simply clamps at 0.
	/// </summary>
	public static void SpendRequire(GenericItemData gid)
	{
		for(int i = 0 ; i < gid.requestInfo.Count ; i++)
		{
			switch (gid.requestInfo[i].requestType)
			{
			case RequestType.Coins:
				SpendCoins(CurrencyType.BasicCoin, gid.getRequestPrice(RequestType.Coins));
				break;
			case RequestType.PremiumCoins:
				SpendCoins(CurrencyType.PremiumCoin, gid.getRequestPrice(RequestType.PremiumCoins));
				break;
			case RequestType.Energy:
				SetEnergy(-gid.getRequestPrice(RequestType.Energy));
				break;
			}
		}
		SavePlayerData();
	}

	/// <summary>
	/// Counts the request entries the player can afford and returns true only when every entry is
	/// met. An empty list gives 0 == 0 and returns true; an entry of any other request type never
	/// counts, so its presence makes the result false.
	/// </summary>
	public static bool CanSpendRequire(GenericItemData gid)
	{
		bool b = false;

		int require = gid.requestInfo.Count;
		int currentCan = 0;
		for(int i = 0 ; i < require ; i++)
		{
			switch (gid.requestInfo[i].requestType)
			{
			case RequestType.Coins:
				if(gid.getRequestPrice(RequestType.Coins) <= GameData.CurrentPlayerData.coins)
				{
					currentCan++;
				}
				break;
			case RequestType.PremiumCoins:
				if(gid.getRequestPrice(RequestType.PremiumCoins) <= GameData.CurrentPlayerData.premiumCoins)
				{
					currentCan++;
				}
				break;
			case RequestType.Energy:
				if(gid.getRequestPrice(RequestType.Energy) <= GameData.CurrentPlayerData.energy)
				{
					currentCan++;
				}
				break;
			}
		}
		if(currentCan == require)
		{
			b = true;
		}
		return b;
	}
	
	/// <summary>
	/// Same rule as the GenericItemData overload, applied to a mini game's entry requirements.
	/// </summary>
	public static bool CanSpendRequire(MiniGameData mgd)
	{
		bool b = false;

		int require = mgd.requestInfo.Count;
		int currentCan = 0;
		for(int i = 0 ; i < require ; i++)
		{
			switch (mgd.requestInfo[i].requestType)
			{
			case RequestType.Coins:
				if(mgd.getRequestPrice(RequestType.Coins) <= GameData.CurrentPlayerData.coins)
				{
					currentCan++;
				}
				break;
			case RequestType.PremiumCoins:
				if(mgd.getRequestPrice(RequestType.PremiumCoins) <= GameData.CurrentPlayerData.premiumCoins)
				{
					currentCan++;
				}
				break;
			case RequestType.Energy:
				if(mgd.getRequestPrice(RequestType.Energy) <= GameData.CurrentPlayerData.energy)
				{
					currentCan++;
				}
				break;
			}
		}
		if(currentCan == require)
		{
			b = true;
		}
		return b;
	}	
	
	/// <summary>
	/// Unlike the GenericItemData overload, this also refreshes listeners after saving.
	/// </summary>
	public static void SpendRequire(MiniGameData mgd)
	{
		for(int i = 0 ; i < mgd.requestInfo.Count ; i++)
		{
			switch (mgd.requestInfo[i].requestType)
			{
			case RequestType.Coins:
				SpendCoins(CurrencyType.BasicCoin, mgd.getRequestPrice(RequestType.Coins));
				break;
			case RequestType.PremiumCoins:
				SpendCoins(CurrencyType.PremiumCoin, mgd.getRequestPrice(RequestType.PremiumCoins));
				break;
			case RequestType.Energy:
				SetEnergy(-mgd.getRequestPrice(RequestType.Energy));
				break;
			}
		}
		SavePlayerData();
		UpdateStats();
	}

	/// <summary>
	/// Applies each reward entry by type, where shop or beauty experience can trigger a level-up.
	/// Player and pet data are then saved and listeners refreshed once.
	/// </summary>
	public static void GetExp(GenericItemData gid)
	{
		for(int i = 0 ; i < gid.expInfo.Count ; i++)
		{
			switch (gid.expInfo[i].expType)
			{
			case ExpType.BeautyExp:
				SetBeautyExp(gid.getExpAmount(ExpType.BeautyExp));
				break;
			case ExpType.Coins:
				AddCoins(CurrencyType.BasicCoin, gid.getExpAmount(ExpType.Coins));
				break;
			case ExpType.Food:
				SetHungry(gid.getExpAmount(ExpType.Food));
				break;
			case ExpType.Happiness:
				SetHappy(gid.getExpAmount(ExpType.Happiness));
				break;
			case ExpType.ShopExp:
				SetShopExp(gid.getExpAmount(ExpType.ShopExp));
				break;
			}
		}
		
		SavePlayerData();
		SavePetData();
		UpdateStats();
	}
	
	public static void GetExp(MiniGameData mgd)
	{
		for(int i = 0 ; i < mgd.expInfo.Count ; i++)
		{
			switch (mgd.expInfo[i].expType)
			{
			case ExpType.BeautyExp:
				SetBeautyExp(mgd.getExpAmount(ExpType.BeautyExp));
				break;
			case ExpType.Coins:
				AddCoins(CurrencyType.BasicCoin, mgd.getExpAmount(ExpType.Coins));
				break;
			case ExpType.Food:
				SetHungry(mgd.getExpAmount(ExpType.Food));
				break;
			case ExpType.Happiness:
				SetHappy(mgd.getExpAmount(ExpType.Happiness));
				break;
			case ExpType.ShopExp:
				SetShopExp(mgd.getExpAmount(ExpType.ShopExp));
				break;
			}
		}
		
		SavePlayerData();
		SavePetData();
		UpdateStats();
	}	
	
	/// <summary>
	/// Walks ShopLevelUpDatas upward from the current level while experience meets levelUpExpNeed,
	/// keeping the last index met and stopping at the first miss. Example: level 2 with 500 exp and
	/// needs of 300, 450 and 600 at indices 2 to 4 gives level 3. newLevel starts at 0, so nothing
	/// changes when the current index is not met. Player data is saved whether or not the level
	/// rose.
	/// </summary>
	private void checkLevelUp()
	{
		int currentLv = GameData.CurrentPlayerData.playerLv;
		int newLevel = 0;
		for(int i = currentLv ; i < GameData.ShopLevelUpDatas.Count ; i++)
		{
			if(GameData.CurrentPlayerData.playerExp >= GameData.ShopLevelUpDatas[i].levelUpExpNeed)
			{
				newLevel = i;
			}
			else
				break;
		}
		
		if(currentLv < newLevel)
		{
			GameData.CurrentPlayerData.playerLv = newLevel;
			if(OnShopLevelUp != null)
				OnShopLevelUp(newLevel);
			
			askForRanking();
			
			// Level milestones are reported before the analytics event.
			CheckLevelForFinsihPPA(newLevel);
			
			FlurryController.LogEvent("Level Up", "Cat Level", newLevel.ToString());
		}
		
		SavePlayerData();
	}
	
	/// <summary>
	/// Same upward scan over BeautyLevelUpDatas using pet beauty experience; it saves pet data and
	/// reports no actions.
	/// </summary>
	private void checkBeautyLevelUp()
	{
		int currentLv = GameData.CurrentPetData.beautyLv;
		int newLevel = 0;
		for(int i = currentLv ; i < GameData.BeautyLevelUpDatas.Count ; i++)
		{
			if(GameData.CurrentPetData.beautyExp >= GameData.BeautyLevelUpDatas[i].levelUpExpNeed)
			{
				newLevel = i;
			}
			else
				break;
		}
		
		if(currentLv < newLevel)
		{
			GameData.CurrentPetData.beautyLv = newLevel;
			if(OnBeautyLevelUp != null)
				OnBeautyLevelUp(newLevel);
			
			askForRanking();
			
			FlurryController.LogEvent("Level Up", "Star Level", newLevel.ToString());
		}
		
		SavePetData();
	}

	public static void SaveAll()
	{
		SavePetData();
		SavePlayerData();
		SaveMiniGameData();
	}

	public static void SavePetData()
	{
		GameData.SavePetData();
	}

	public static void SavePlayerData()
	{
		GameData.SavePlayerData();
	}	
	
	public static void SaveBuyProduct()
	{
		GameData.SaveOwnedToys();
		GameData.SaveOwnedDressData();
	}
	
	public static void SaveMiniGameData()
	{
		GameData.SaveMiniGameStatisticsData();
		GameData.SaveCompFinishTimeData();
		GameData.SaveWonCompData();
	}

	private void updateLastLoginTime()
	{
		// This stamp is the reference for the offline catch-up in calPetUpdateStats and
		// AddEnergyRecoverInOffline.
		GameData.LastLoginTime = System.DateTime.Now;
		GameData.SaveLastTimeLogin();
	}
	
	/// <summary>
	/// Elapsed time is divided as a float and floored: 350 at 100 per point removes 3 from food and
	/// from happiness, stopping at 0.
	/// </summary>
	private void calPetUpdateStats()
	{
		int t = TimeManager.GetUsedTime(GameData.LastLoginTime);
		int updateFood = (int)Mathf.Floor(t / (float)perFoodDecreaseSeconds);
		int updateH = (int)Mathf.Floor(t / (float)perHappinessDecreaseSeconds);
		
		GameData.CurrentPetData.happiness = Mathf.Max(GameData.CurrentPetData.happiness - updateH, 0f);
		GameData.CurrentPetData.food = Mathf.Max(GameData.CurrentPetData.food - updateFood, 0f);
		
		SavePetData();
	}
	
	/// <summary>
	/// Costs 10 PremiumCoin and sets energy straight to 100, whatever the current value; the
	/// balance check reads GameData.
	/// </summary>
	public static void RecoverEnergy()
	{
		if(CanSpend(CurrencyType.PremiumCoin, 10))
		{
			GameData.CurrentPlayerData.energy = 100;
			
			SpendCoins(CurrencyType.PremiumCoin, 10);
			
			FlurryController.LogEvent("Recover enegry by paws");
		}	
		else
		{
			CurrencyViewController.OpenNotEnoughPCoinsDialog();
		}
	}
	
	// to hide some error.
	void Update()
	{
		// Each frame the screen follows a device tilted into either landscape direction; any other
		// device orientation leaves the screen orientation unchanged.
		if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
			Screen.orientation = ScreenOrientation.LandscapeRight;
		else
		if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
			Screen.orientation = ScreenOrientation.LandscapeLeft;		
	}

	public void LateUpdate()
	{
		// In Unity the Android back button arrives as Escape; the user's choice comes back through
		// alertButtonClickedEvent.
		if(Input.GetKeyUp(KeyCode.Escape))
		{	
			EtceteraAndroid.showAlert("Quit", "You're leaving? Remember to come back and look after your cat! We still got a lot to do!", "Quit", "Cancel");
		}
	}

	private void registerAlertListener()
	{
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;	
	}

	private void removeAlertListener()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;			
	}
	
	private void alertButtonClickedEvent(string n)
	{
		Debug.Log(n);
		
		// Matches the label given to the first button of the quit alert; Cancel does nothing.
		if(n == "Quit")
		{
			StartCoroutine(quitGame());
		}
	}
	
	IEnumerator quitGame()
	{
		// Runs the save path first and waits one frame before ending the process.
		OnApplicationQuit();
		yield return null;
		
		System.Diagnostics.Process.GetCurrentProcess().Kill();
	}
	
	private void OnApplicationQuit()
	{
		// Only an initialised controller stamps the login time, schedules notifications and saves.
		if(_IsInit)
		{
			updateLastLoginTime();
			setNotification();
			SaveAll();
		}
		
		FlurryController.LogEvent("Game Quit");
	}

	private void OnApplicationPause(bool b)
	{
		if(!_IsInit)
			return;		
		
		// On pause the login time is stamped before saving, and both timers are stopped so that
		// offline time is counted only once, on resume.
		if(b)
		{
			FlurryController.LogEvent("Game Pause");
			OptimizationUtils.UnloadResourceAssets(260);

			setNotification();
			
			updateLastLoginTime();
			
			stopCountAddEnergy();
			stopDecreasePetState();
			SaveAll();
			
			
		}
		else
		{	
			FlurryController.LogEvent("Game Resume");
			
			// The rating prompt and message check are skipped while a mini game is running.
			if(!_InMiniGame)
			{
				askForRanking();
				CheckMunerisGetPoint();
			}
			
			stopNotification();
			
			CheckTheSecondDay();
			
			startDecreasePetState();
			// Energy catch-up runs before startCountAddEnergy resets its timestamp, and both
			// catch-ups use the login time stamped at pause.
			AddEnergyRecoverInOffline();
			startCountAddEnergy();
			
			calPetUpdateStats();
		}
	}

	public static void updatePetAge()
	{
		_Instance.calPetAge();
	}

	private void calPetAge()
	{
		// Whole days since birth, truncated; age only ever increases here, so moving the clock
		// back never lowers it.
		int age = (int)(TimeManager.GetCurrentDateTime() - GameData.CurrentPetData.bornTime).TotalDays;
		if(age > GameData.CurrentPetData.age)
		{
			GameData.CurrentPetData.age = age;
			GameData.SavePetData();
		}
	}
	
	/// <summary>
	/// Age must be strictly above the threshold and beauty level at or above it. Age 7 with level 5
	/// gives 1; age 11 with level 7 also gives 1, since size 2 needs level 10; age 6 gives 0.
	/// </summary>
	public static int GetPetGenSize()
	{
		int size = 0;
		int age = GameData.CurrentPetData.age;
		int beautyLv = GameData.CurrentPetData.beautyLv;
		if(age > bigCatAge && beautyLv >= bigCatRequestLv)
		{
			size = 2;
		}
		else
		if(age > midCatAge && beautyLv >= midCatRequestLv)
		{
			size = 1;
		}
		else
			size = 0;
		
		return size;
	}

	public static void AddEnergyRecoverInOffline()
	{
		// Does nothing while the pet has no name.
		if(GameData.CurrentPetData.petName == string.Empty)
			return;
		
		// 600 elapsed at 120 per point adds 5 energy, clamped to 100.
		int n = (int)Mathf.Floor(TimeManager.GetUsedTime(GameData.LastLoginTime) / (float)_Instance.perEnergyIncreaseSeconds);
		
		GameData.CurrentPlayerData.energy = Mathf.Clamp(GameData.CurrentPlayerData.energy + n, 0, 100);
		
		SavePlayerData();
	}
	
	public void startCountAddEnergy()
	{
		LastTimeGetEnergyTime = System.DateTime.Now;
		// The first check runs after one second, then every second.
		InvokeRepeating("checkGetEnergy", 1f, 1f);
	}
	
	public void checkGetEnergy()
	{
		// Needs strictly more than the interval, then adds one step and resets the timestamp, so
		// time beyond the interval is not carried over.
		if(TimeManager.GetUsedTime(LastTimeGetEnergyTime) > perEnergyIncreaseSeconds)
		{
			Debug.Log("---------------------add energry---------------------");
			SetEnergy(addEnergyPerTime);
			SavePlayerData();
			UpdateStats();
			LastTimeGetEnergyTime = System.DateTime.Now;
		}
	}
	
	public void stopCountAddEnergy()
	{
		// Cancelling is skipped while the pet has no name.
		if(GameData.CurrentPetData.petName == string.Empty)
			return;
		
		CancelInvoke ("checkGetEnergy");
	}
	
	public void startDecreasePetState()
	{
		LastTimeDecreasePetState = System.DateTime.Now;
		InvokeRepeating("checkDecreasePetState", 1f, 1f);
	}
	
	public void checkDecreasePetState()
	{
		bool update = false;
		// Both stats compare against the same timestamp, which resets when either one changes;
		// with equal intervals they drop together.
		if(TimeManager.GetUsedTime(LastTimeDecreasePetState) > perFoodDecreaseSeconds)
		{
			SetHungry(-1);
			update = true;
		}
		if(TimeManager.GetUsedTime(LastTimeDecreasePetState) > perHappinessDecreaseSeconds)
		{
			SetHappy(-1);
			update = true;
		}
		
		if(update)
		{
			SavePetData();
			UpdateStats();
			LastTimeDecreasePetState = System.DateTime.Now;
		}
	}
	
	public void stopDecreasePetState()
	{
		if(GameData.CurrentPetData.petName == string.Empty)
			return;
		
		CancelInvoke ("checkDecreasePetState");
	}
	
	public static string GetFirstGameRegion()
	{
		return _Instance.miniGameRegion;
	}
	
	public static string GetFirstGameIndex()
	{
		return _Instance.miniGameIndex;
	}

	public static int GetPlayerCurrentLevel()
	{
		return GameData.CurrentPlayerData.playerLv;
	}

	public static void askForRanking()
	{
		// Only players at level 4 or above are considered, and a missing version key is added as
		// not yet asked.
		if(GameData.CurrentPlayerData.playerLv >= 4)
		{
			if(!GameData.GameStatisticsDatas.isAskedForRate.ContainsKey(CurrentPlatformSetting.version))
			{
				GameData.GameStatisticsDatas.isAskedForRate.Add(CurrentPlatformSetting.version, false);
			}
		
			// Prompts when this version has not been asked, loginTimes is a multiple of 3 and the
			// remind-later time has passed. loginTimes rises on every call at level 4 or above, so
			// counts 0, 3 and 6 can prompt while 1 and 2 cannot.
			if(!GameData.GameStatisticsDatas.isAskedForRate[CurrentPlatformSetting.version] && GameData.GameStatisticsDatas.loginTimes % 3 == 0 && TimeManager.GetRemainingTime(GameData.GameStatisticsDatas.nextDisplayAskForReviewTime) <= 0f)
			{
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
				}
				else
				{
					EtceteraAndroid.askForReviewNow("Rating", "If you like it, please support us by rating Cat Runway! Thank you!", CurrentPlatformSetting.bundleID);
				}
			}
			GameData.GameStatisticsDatas.loginTimes ++;
			GameData.SaveGameStatisticsData();
		}	
	}

	public static void CheckTheSecondDay()
	{
		int d = TimeManager.GetUsedTime(GameData.GameStatisticsDatas.firstLoginTime);
		// Completes action "4" only when the elapsed value from GetUsedTime since first login is
		// between 86400 and 172800 inclusive.
		if(d >= 86400 && d <= 172800)
			Muneris.CompleteAction("4");
	}
	
	/// <summary>
	/// Thresholds are cumulative: level 5 completes "5", "1" and "2".
	/// </summary>
	public static void CheckLevelForFinsihPPA(int lv)
	{
		if(lv >= 2)
			Muneris.CompleteAction("5");
		if(lv >= 3)
			Muneris.CompleteAction("1");
		if(lv >= 5)
			Muneris.CompleteAction("2");
		if(lv >= 10)
			Muneris.CompleteAction("3");	
	}
	
	public static void CheckMunerisGetPoint()
	{
		Debug.Log("- Get Messages -");
		// The one-element array holds the default MessageType value.
		Muneris.CheckMessages(new Muneris.MessageType[1], new MunerisMessageDelegate());	
	}

	/// <summary>
	/// Set by ToMiniGame and cleared by the transitions out of a mini game.
	/// </summary>
	private static bool _InMiniGame  = false;
	public static void ToMiniGame()
	{
		_InMiniGame = true;
	}
	
	private static Dictionary<string, int> az;
	private void setNotification()
	{
		if(!NotificationViewController.IsNotificationOn())
			return;
		
		// Time until energy is full: energy 80 needs 20 steps of 120, so 2400; energy 95 gives
		// 600, which is raised to the 900 minimum.
		int n = (int)Mathf.Ceil((100 - GameData.CurrentPlayerData.energy) / (float)addEnergyPerTime) * perEnergyIncreaseSeconds;
		int sec = 88640;
		if(n <= 900)
			n = 900;
		
		string sn = backNotificationSentence[UnityEngine.Random.Range(0, backNotificationSentence.Length)];
		Debug.Log("Recover Energy notification after " + n + " sec");
		NotificationController.ScheduleLocalNotification(n, "Cat Runway", "Your cat's energy is full! Time for more Cat Runway!", "OK", "EnergyRecoverNotification");
		NotificationController.ScheduleLocalNotification(sec, "Cat Runway", sn, "OK", "DailyNotification");
	}

	private void stopNotification()
	{
		// Cancels both notifications that setNotification scheduled.
		NotificationController.CancelAllLocalNotifications();
	}
}
