/*
 * Runs the main game HUD. It slides four UI groups in and out, fills the player and pet status
 * texts and bars from GameData, and turns menu button presses into game-state changes and page
 * openings. Awake keeps one instance in a static field for the static helpers and subscribes to
 * pet, quest and purchase events, which OnDestroy removes. clickedBtn first returns if a purchase
 * view, quest dialog or pop-up is open. Most buttons then require InGameMode before they switch
 * state, change the HUD mode and open their page.
 */
using UnityEngine;

public class GameViewController : MonoBehaviour {
	public GameObject callMainMenuSet;
	public GameObject botUISet;
	public GameObject topUIStatus;
	public PetInteractiveController petInteractiveController;
	public ClockController clockController;
	
	static GameViewController _Instance;
	/// <summary>
	/// Last mode passed to displayUISet; GetCurrentState reports it.
	/// </summary>
	GameViewMode currentGameViewMode;
	public Renderer callMainIcon;
	public Texture mainIcon;
	public Texture backIcon;
	public GameObject questBtn;
	public TextMesh hungryText;
	public TextMesh happinessText;
	public TextMesh playerLvText;
	public TextMesh energyText;
	public TextMesh coinsText;
	public TextMesh pcoinsText;
	public TextMesh beautyText;
	public BarViewController happyBarController;
	public BarViewController hungryBarController;
	/// <summary>
	/// Groups by fixed index: 0 main menu, 1 call-main-menu button, 2 top status, 3 side buttons.
	/// At least four entries are required.
	/// </summary>
	public TweenElement[] tweenElement;
	
	
	void Awake(){
		// Destroys only this component and leaves the GameObject in place; listeners are added
		// only for the instance that is kept.
		if(FindObjectsOfType(typeof(GameViewController)).Length>1){
			Debug.LogWarning("more than 1 Game View Controller");
			DestroyImmediate(this);
		}else{
			_Instance= this;
			addListener();
		}	
	}
	
	/// <summary>
	/// Removing a handler that was never added has no effect in C#, so the destroyed duplicate also
	/// passes through here without error.
	/// </summary>
	void OnDestroy(){
		removeListener();
	}
	
	/// <summary>
	/// Fills the status bar and shows the quest button only if active quests exist.
	/// </summary>
	void Start () {
		updateStateBar();	
		questBtnChecking();
	}
	
	void addListener(){
		PetBehaviourController.OnReadyPosition += onReadyPosition;
		// Both pet events share one handler, which restores the HUD for game mode.
		PetBehaviourController.OnBackToGameMode += onReadyPosition;
		QuestViewController.OnQuestDialogActive += onQuestDialogActive;
		QuestViewController.OnFinishedAllQuest += onFinsihAllQuest;
		PurchaseViewController.OnPurchaseDialogActive += onPurchaseDialogActive;
	}
	
	void removeListener(){
		PetBehaviourController.OnReadyPosition -= onReadyPosition;
		PetBehaviourController.OnBackToGameMode -= onReadyPosition;
		QuestViewController.OnQuestDialogActive -= onQuestDialogActive;
		QuestViewController.OnFinishedAllQuest -= onFinsihAllQuest;
		PurchaseViewController.OnPurchaseDialogActive -= onPurchaseDialogActive;
	}
	
	/// <summary>
	/// Cleared while a purchase or quest dialog reports any entries, and set again when the
	/// reported list is empty.
	/// </summary>
	bool _canClickBtn = true;
	void onPurchaseDialogActive(System.Collections.Generic.List<string> ls){
		if(ls.Count > 0){
			_canClickBtn = false;
		}else{
			_canClickBtn = true;
		}
	}
	
	void onReadyPosition(){
		// Ignored outside InGameMode. If any pop-up dialog is counted, the whole HUD is hidden
		// instead of the main menu being shown.
		if(MainSceneController.CurrentGameState != GameState.InGameMode)return;
		
		if(MainSceneController.inPopUpDialog > 0){
			displayUISet( GameViewMode.HideAll );
		}else{
			displayUISet( GameViewMode.MainMenuDisplay );
		}
	}
	
	void onQuestDialogActive(System.Collections.Generic.List<string> ls){
		if(ls.Count > 0){
			_canClickBtn = false;
		}else{
			_canClickBtn = true;
		}
	}
	
	/// <summary>
	/// Once every quest is finished, the quest button is hidden.
	/// </summary>
	void onFinsihAllQuest(){
		enableQuestBtn(false);
	}
	
	//---Update UI view

	public void updateStateBar(){
		updatePlayerInfo();
		updatePetInfo();
	}
	
	public void updatePlayerInfo(){
		playerLvText.text= getPlayLvText();
		energyText.text= GameData.CurrentPlayerData.energy.ToString();
		coinsText.text= GameData.CurrentPlayerData.coins.ToString();
		pcoinsText.text= GameData.CurrentPlayerData.premiumCoins.ToString();
		beautyText.text= getBeautyLvText();
	}
	
	/// <summary>
	/// Builds "Lv" plus the level and a percent toward the next level. The percent is omitted when
	/// the next level is the end of the table.
	/// </summary>
	string getPlayLvText(){
		string np;
		int nextLv;
		
		int lv = GameData.CurrentPlayerData.playerLv;
		// nextLv is clamped to [1, Count]. With Count 10 and level 9, nextLv is 10, so there is no
		// percent.
		nextLv = Mathf.Clamp(GameData.CurrentPlayerData.playerLv + 1,1,GameData.ShopLevelUpDatas.Count);
		if(nextLv >= GameData.ShopLevelUpDatas.Count){
			np = string.Empty;
		}else{
			// Worked example: needs of 100 at lv and 200 at nextLv with exp 150 give
			// Ceil(50)/100*100 = 50, so the text is "Lv3(50%)". The clamp caps the value at 99%.
			np = "(" + Mathf.Clamp( (int)(Mathf.Ceil((float)(GameData.CurrentPlayerData.playerExp - GameData.ShopLevelUpDatas[lv].levelUpExpNeed))/(GameData.ShopLevelUpDatas[nextLv].levelUpExpNeed - GameData.ShopLevelUpDatas[lv].levelUpExpNeed) *100), 0, 99) +"%)";
		}
		
		return "Lv" + lv.ToString() + np;
	}
	
	/// <summary>
	/// Same calculation as the player level, using the pet's beauty data and the BeautyLevelUpDatas
	/// table.
	/// </summary>
	string getBeautyLvText(){
		string np;
		int nextLv;
		
		int lv = GameData.CurrentPetData.beautyLv;
		nextLv = Mathf.Clamp(GameData.CurrentPetData.beautyLv + 1,1,GameData.BeautyLevelUpDatas.Count);
		if(nextLv >= GameData.BeautyLevelUpDatas.Count){
			np = string.Empty;
		}else{
			np = "(" + Mathf.Clamp( (int)(Mathf.Ceil((float)(GameData.CurrentPetData.beautyExp - GameData.BeautyLevelUpDatas[lv].levelUpExpNeed))/(GameData.BeautyLevelUpDatas[nextLv].levelUpExpNeed - GameData.BeautyLevelUpDatas[lv].levelUpExpNeed) *100), 0, 99) +"%)";
		}
		
		return "Lv" + lv.ToString() + np;
	}
	
	/// <summary>
	/// Happiness and food are divided by 100 to give bar fractions, e.g. 75 fills 0.75. The texts
	/// show the values truncated to integers.
	/// </summary>
	public void updatePetInfo(){
		happyBarController.updateBarView(GameData.CurrentPetData.happiness / 100f);
		hungryBarController.updateBarView(GameData.CurrentPetData.food / 100f );
		happinessText.text = ((int)GameData.CurrentPetData.happiness).ToString();
		hungryText.text = ((int)GameData.CurrentPetData.food).ToString();
	}

	/// <summary>
	/// Static access through the singleton set in Awake.
	/// </summary>
	public static void DisplayUISet (GameViewMode gvm) {
		_Instance.displayUISet(gvm);
	}
	
	/// <summary>
	/// Records the mode, then slides each of the four groups in or out. For example,
	/// HideMainShowStatus leaves only the top status visible.
	/// </summary>
	public void displayUISet (GameViewMode gvm) {
		currentGameViewMode = gvm;
		switch (gvm) {
			case GameViewMode.HideMainShowStatus:
				enableMainMenuSet(false);
				enableCallMainMenuSet(false);
				enableTopStatusSet(true);
				enableSideBtn(false);
				break;
			case GameViewMode.HideAll:
				enableMainMenuSet(false);
				enableCallMainMenuSet(false);
				enableTopStatusSet(false);
				enableSideBtn(false);
				break;
			case GameViewMode.CallMainMenuBtn:
				enableMainMenuSet(false);
				enableCallMainMenuSet(true);
				enableTopStatusSet(false);
				enableSideBtn(false);
				break;
			case GameViewMode.MainMenuDisplay:
				enableMainMenuSet(true);
				enableCallMainMenuSet(false);
				enableTopStatusSet(true);
				enableSideBtn(true);
				break;
		}
	}
	
	public void enableMainMenuSet(bool b){
		if (b) {
			TweenController.TweenMovement(tweenElement[0], TweenType.MoveDisplay);
		}else{
			TweenController.TweenMovement(tweenElement[0], TweenType.MoveHide);
		}
	}
	
	public void enableCallMainMenuSet(bool b){
		if (b) {
			TweenController.TweenMovement(tweenElement[1], TweenType.MoveDisplay);
		}else{
			TweenController.TweenMovement(tweenElement[1], TweenType.MoveHide);
		}
	}
	
	public void enableTopStatusSet(bool b){
		if (b) {
			TweenController.TweenMovement(tweenElement[2], TweenType.MoveDisplay);
		}else{
			TweenController.TweenMovement(tweenElement[2], TweenType.MoveHide);
		}
	}

	public void enableSideBtn(bool b){
		if (b) {
			TweenController.TweenMovement(tweenElement[3], TweenType.MoveDisplay);
		}else{
			TweenController.TweenMovement(tweenElement[3], TweenType.MoveHide);
		}
	}

	/// <summary>
	/// While a title is showing, the icon switches to the back texture; otherwise it shows the main
	/// icon.
	/// </summary>
	public static void UpdateMenuBtnIcon (bool showingTitle) {
		if(showingTitle){
			_Instance.callMainIcon.material.mainTexture= _Instance.backIcon;
		}else{
			_Instance.callMainIcon.material.mainTexture= _Instance.mainIcon;
		}
	}

	//clicked btn here~
	public void clickedBtn (GameViewBtnType gvbt) {
		// An open purchase view, quest dialog or pop-up blocks every button before anything is
		// logged.
		if(PurchaseViewController.HaveOpenedPurchaseView()) return;
		if(QuestViewController.HaveOpenQuestDialog()) return;
		if(PopUpSystem.HaveOpenPopUpDialog()) return;
		
		// Each press that passes those checks is logged through FlurryController with the button
		// name.
		FlurryController.LogEvent("Button Clicked",gvbt.ToString(),"clicked");
		switch (gvbt) {
			case GameViewBtnType.Feed :
				// For most buttons the click sound plays before the state check, so it sounds even
				// when the press is ignored; QuestDialog and Show check first.
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				
				// The HUD mode is changed before the state change and before the page opens.
				displayUISet(GameViewMode.HideMainShowStatus);
				MainSceneController.ChangeGameState(GameState.InFeedMode);
				FeedController.OpenFeedPage();
				break;
			case GameViewBtnType.Job :
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				
				displayUISet(GameViewMode.HideMainShowStatus);
				MainSceneController.ChangeGameState(GameState.InJobsMode);
				JobController.OpenJobPage();
				break;
			case GameViewBtnType.SwitchMenu :
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				// Works only from InOwnBehaviourMode. It returns to InGameMode with the whole HUD
				// hidden, the reverse of LeaveGameMode.
				if(MainSceneController.CurrentGameState != GameState.InOwnBehaviourMode) return;
				
				MainSceneController.ChangeGameState(GameState.InGameMode);
				TipsSystem.ShowGameTips(TipsType.CommandMode);
				displayUISet(GameViewMode.HideAll);
				break;
			case GameViewBtnType.Options :
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				
				displayUISet(GameViewMode.HideAll);
				MainSceneController.ChangeGameState(GameState.InOptions);
				OptionsViewController.OpenOptionsPage();
				break;
			case GameViewBtnType.Petting :
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				
				// Petting changes the game and pet modes but leaves the HUD as it is.
				MainSceneController.ChangeGameState(GameState.InPettingMode);
				petInteractiveController.changePetGameState(PetGameModeState.Petting);
				break;
			case GameViewBtnType.QuestDialog :
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				QuestViewController.OpenQuestDialog();
				break;
			case GameViewBtnType.Play :
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				
				displayUISet(GameViewMode.HideMainShowStatus);
				MainSceneController.ChangeGameState(GameState.InPlayMode);
				PlayController.OpenPlayPage();
				break;
			case GameViewBtnType.Shop :
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				
				displayUISet(GameViewMode.HideMainShowStatus);
				MainSceneController.ChangeGameState(GameState.InShop);
				ShopController.OpenShopPage();
				break;
			case GameViewBtnType.Show :
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				// Also refused while the show result dialog is still open.
				if(DialogController.IsDialogOpened("ShowResultDialog")) return;
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				displayUISet(GameViewMode.HideMainShowStatus);
				MainSceneController.ChangeGameState(GameState.InShowSelection);
				ShowViewController.OpenShowPage();
				break;
			case GameViewBtnType.Profile :
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				
				// Opens only while the pet's game mode is Idle; otherwise only the click sound
				// plays.
				if(PetInteractiveController.GetCurrentPetGameMode() == PetGameModeState.Idle){
					displayUISet(GameViewMode.HideMainShowStatus);
					MainSceneController.ChangeGameState(GameState.InProfile);
					PetInfoController.OpenInfoPage();
				}
				break;
			case GameViewBtnType.BuyPCoins :
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				
				ConvertAndPurchaseController.OpenPurchasePetPointDialog();
				break;
			case GameViewBtnType.ConvertCoins :
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				
				ConvertAndPurchaseController.OpenPurchaseCoinsDialog();
				break;
			case GameViewBtnType.LeaveGameMode:
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				
				// Leaves game mode for the pet's own-behaviour mode, shows its tip and
				// reinitialises the clock.
				MainSceneController.ChangeGameState(GameState.InOwnBehaviourMode);
				TipsSystem.ShowGameTips(TipsType.FreeMode);
				clockController.init();
				break;
			case GameViewBtnType.ZoomIn:
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				
				petInteractiveController.changeCamDistance(true);
				break;
			case GameViewBtnType.ZoomOut:
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(MainSceneController.CurrentGameState != GameState.InGameMode) return;
				
				petInteractiveController.changeCamDistance(false);
				break;
			case GameViewBtnType.FillEnergy:
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				// Has no game-state check, but is refused when more than one dialog is open. At
				// exactly 100 energy a notice is shown instead of the confirm dialog, which
				// receives the Energy 100 and PremiumCoins 10 request pairs and
				// GameController.RecoverEnergy as its OK callback.
				if(DialogController.GetCurrentNumOfOpenedDialog() > 1) return;
				
				if(GameData.CurrentPlayerData.energy == 100 ){
					NoticeDialogController.OpenNoticeDialog("Energy","You have full energy","OK");
				}else{
					ConfirmDialogController.OpenConfirmDialogSet2(
						"Energy",
						TextUtils.WordWrap("Do you wish to refill your energy?",30),
						RequestType.Energy,100,
						RequestType.PremiumCoins,10,
						"OK",
						new ConfirmDialogController.EmptyDelegate(GameController.RecoverEnergy),
						"Cancel", null);
				}
				break;
			case GameViewBtnType.Tutorial:
				// Tutorial starts the main-scene pop-ups without any game-state check.
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				PopUpSystem.StartPopUp("MainScene");
				break;
			case GameViewBtnType.OpenClock:
				// Toggles the clock timer with no sound and no state check.
				clockController.switchTimer();
				break;
		}
	}
	
	void questBtnChecking(){
		enableQuestBtn(QuestSystem.GetActiveQuests().Count > 0);
	}
	
	void enableQuestBtn(bool b){
		questBtn.SetActiveRecursively(b);
	}

	/// <summary>
	/// Reads the singleton's last recorded mode.
	/// </summary>
	public static GameViewMode GetCurrentState(){
		return _Instance.currentGameViewMode;
	}
}
