/*
 * Runs two dialogs for a mini-game competition. showInstantFinishPage opens the instant-finish
 * dialog and sets _inDialog, so Update calls updateTimer each frame and shows the countdown. When
 * the countdown runs out or a purchase succeeds, the dialog closes and the show page opens.
 * showResultPage ranks the stored score against the AI scores, lights stars, lists rewards on a
 * win, tells ShowController the result and logs analytics events; closing it raises
 * OnFinishMiniGame. The current competition's region, index and full name persist between these
 * calls.
 */
using UnityEngine;

public class ShowResultDialogViewController : MonoBehaviour {
	
	#region public var
	public ShowController 	showController;
	public GameViewController gameViewController;

	/// <summary>
	/// Receives the full competition name when the result dialog closes; as a plain static field it
	/// can be assigned from anywhere.
	/// </summary>
	public static System.Action<string> OnFinishMiniGame;
	
	public TextMesh titleText;
	public TextMesh timerText;
	public TextMesh instantFinishText;
	#endregion
	
	#region private var
	/// <summary>
	/// Set by showInstantFinishPage or showResultPage and read by every later step; the full name
	/// is the key into MiniGameDatas and CompFinishTimeData.
	/// </summary>
	private string _currentCompRegion;
	private string _currentCompIndex;
	private string _currentCompFullName;
	#endregion
	
	#region Pic
	public Transform 	giftPos;
	public Material		whiteWordMaterial;
	public Material		yellowWordMaterial;
	public Texture		happinessTex;
	public Texture		beautyTex;
	public Texture		expTex;
	public Texture		coinTex;
	public string		shareDisplayInfoPath = "prefab/GenBtn/DisplayInfo";
	public GameObject[]	starObj;
	public TextMesh		resultDialogBtnText;
	public TextMesh		stageNameText;
	public TextMesh		scoreText;
	public GameObject	giftWordingObj;
	
	private float getExpInfoDisplayDistance = 0.5f;
	
	/// <summary>
	/// With 3 stars, a rank r lights the first 3 - r stars.
	/// </summary>
	public int 			totalStar = 3;							// 總共星星數
	#endregion
	
	public string[]		userName = new string[10]{"Rowan", "Mira", "Tobin", "Lysa", "Quill", "Dara", "Fenn", "Juno", "Pax", "Selby"};
    /// <summary>
    /// True only while the instant-finish dialog is open; it gates the per-frame timer.
    /// </summary>
    private bool _inDialog = false;
    public bool inDialog{get{return _inDialog;}}
	
	public void showInstantFinishPage(string compRegion, string compIndex)
	{
        _inDialog = true;
		_currentCompRegion = compRegion;
		_currentCompIndex = compIndex;
		_currentCompFullName = GameData.GetRankFullName(_currentCompRegion, _currentCompIndex);		
		titleText.text = GameData.MiniGameDatas[_currentCompFullName].name;
		instantFinishText.text = GameData.MiniGameDatas[_currentCompFullName].instantFinishPrice.ToString();
		DialogController.OpenDialog("ShowInstantFinishDialog");
		
		showController.changeToDisplayInstantFinishState();
	}
	
	public void closeInstantFinishPage()
	{
		DialogController.CloseDialog("ShowInstantFinishDialog");
        _inDialog = false;
	}
	
	public void showResultPage(string compRegion, string compIndex) 
    {
        _currentCompRegion = compRegion;
        _currentCompIndex = compIndex;
		
		_currentCompFullName = GameData.GetRankFullName(compRegion, compIndex);	// 存檔是用cute_get_01B等用03123會存不到資料
		AudioController.PlayOneShot("CatRunway_showResults_v1");
        DialogController.OpenDialog("ShowResultDialog");	// Dialog打開
        updateResultDialogInfo(_currentCompFullName);		// 更新ResultDialogInfo
		
		showController.finishComp(_currentCompFullName);	// 設定Show View狀態
		
		FlurryController.LogEvent("Mini Game", "Finish", GameData.GetFullName(_currentCompRegion, _currentCompIndex));
		
	}
	
	public void closeResultPage()
	{
		DialogController.CloseDialog("ShowResultDialog");
		
		if(OnFinishMiniGame != null)
		{
			OnFinishMiniGame(_currentCompFullName);
		}
	}
    
    public void updateTimer()
    {   
		// The cast truncates to whole units, so a remainder below one counts as finished.
		int remainTime = (int)TimeManager.GetRemainingTime(GameData.CompFinishTimeData[_currentCompFullName].finishTime);
		
        if(remainTime <= 0)
        {
			// Closing first clears _inDialog, so Update stops calling this before the show page
			// opens.
			closeInstantFinishPage();
			
			// 直接打開比賽的動畫
			showCompPage();
        }
        else
        {
			timerText.text = TimeUtils.ToTimeFormat(remainTime);
        }

    }
	
	private void showCompPage()
	{
		ShowViewController.OpenShowPage(GameData.MinigameNavigationDatas[_currentCompRegion]);
	}
	
	void Update()
	{
		if(_inDialog)
		{
			updateTimer();
		}
	}
	
	/// <summary>
	/// Presses are ignored while a quest dialog or popup is open.
	/// </summary>
	public void clickedRankBtn(ShowResultBtnType srbt)
	{
		if(QuestViewController.HaveOpenQuestDialog()){
			return;
		}
		if(PopUpSystem.HaveOpenPopUpDialog())
        {
            return;
        }

		switch(srbt)
		{
			case ShowResultBtnType.InstantFinish:
				buyInstantFinish();
				break;
			
			case ShowResultBtnType.CancelInstantFinish:
				cancelInstantFinish();
				break;
			
			case ShowResultBtnType.CloseResult:
				closeResultPage();
				break;
		}
	}
	
	public void buyInstantFinish()
	{
		// 扣錢錢 判斷錢是否足夠
		
		if (showController.boughtInstantFinish(_currentCompRegion, _currentCompIndex)){		
			closeInstantFinishPage();
			showCompPage();
		}
	}
	
	public void cancelInstantFinish()
	{
		// 取消回到Result狀態
		showController.changeToCancelInstantFinishState();
		closeInstantFinishPage();
	}
	
	private void updateResultDialogInfo(string compName)
	{
		// Rank 0 to 2 is a win with 3 to 1 stars; rank 3 is a loss with none.
		int rank = getRank(compName);
		// reset gift pos gameobj
		refreshGiftInfo();
		
		// update stage name
		stageNameText.text = GameData.MiniGameDatas[compName].name;
		scoreText.text = "Score: " + GameData.CompFinishTimeData[compName].totalMark;
		
		// update star
		for(int i=0; i<starObj.Length; i++){
			if( i < totalStar - rank ){
				starObj[i].SetActiveRecursively(true);
			}
			else{
				starObj[i].SetActiveRecursively(false);
			}
		}
		
		// Rewards are listed and winComp is called only on a win.
		if(rank < 3) {	
			updateGiftInfo(compName);
			showController.winComp(compName);
			giftWordingObj.SetActiveRecursively(true);
			resultDialogBtnText.text = "Win";
		}
		else {
			giftWordingObj.SetActiveRecursively(false);
			resultDialogBtnText.text = "Lose";
		}
		
		// update
		gameViewController.updateStateBar();
		
		string rankString = string.Empty;
		
		switch(rank)
		{
			case 0:
				rankString = "Three Star";	
				break;
				
			case 1:
				rankString = "Two Star";
				break;
			
			case 2:
				rankString = "One Star";	
				break;
			
			default:
				rankString = "Fail";
				break;
		}
		
		FlurryController.LogEvent("Mini Game Get Rank", GameData.GetFullName(_currentCompRegion, _currentCompIndex), rankString);
	}
	
	/// <summary>
	/// Removes reward rows left from an earlier result before new ones are added.
	/// </summary>
	private void refreshGiftInfo()
	{
		ShareDisplayInfo[] shareDisplayInfoChildrens = giftPos.gameObject.GetComponentsInChildren<ShareDisplayInfo>();
		int childCount = shareDisplayInfoChildrens.Length;
		if (childCount <= 0) {
			return;
		}
		
		for (int i=0; i<childCount; i++) {
			Destroy(shareDisplayInfoChildrens[i].gameObject);
		}
	}
	
	/// <summary>
	/// Returns the index of the first AI score that the stored score strictly beats, or 3 if it
	/// beats none. With AI scores {90, 70, 50}, a score of 80 gives 1, and a score of 70 gives 2
	/// because a tie does not count.
	/// </summary>
	private int getRank(string compName)
	{
		int[] rankArray = showController.getCurrentGameAIRank(compName);
		int score = GameData.CompFinishTimeData[compName].totalMark;
		int reRank = 3;
		for(int i=0; i<rankArray.Length; i++){
			if( score > rankArray[i] ){
				reRank = i;
				return reRank;
			}
		}
	
		return reRank;
	}
	
	/// <summary>
	/// Lists each reward of the mini-game under giftPos, stacked 0.5 apart. Each amount is divided
	/// by the ranking from ShowController and rounded up, so 10 with ranking 3 shows 4.
	/// </summary>
	private void updateGiftInfo(string compName)
	{
		MiniGameData mgd = GameData.MiniGameDatas[compName];
		GameObject[] displayInfo = new GameObject[mgd.expInfo.Count];
		
		for(int i = 0; i < mgd.expInfo.Count; i++)
		{
			Texture tex = null;
			string amount = string.Empty;
			
			switch(mgd.expInfo[i].expType)
			{
			// Any ExpType not listed here leaves the icon texture null.
			case ExpType.BeautyExp:		tex = beautyTex;	break;
			case ExpType.Happiness:		tex = happinessTex;	break;
			case ExpType.ShopExp:		tex = expTex;	break;
			case ExpType.Coins:			tex = coinTex;	break;
			}
			int ranking	= showController.getRanking(compName);
			displayInfo[i] = (GameObject)Instantiate(Resources.Load(shareDisplayInfoPath));
			ShareDisplayInfo sdi = displayInfo[i].GetComponent<ShareDisplayInfo>();
			sdi.iconRen.material.mainTexture = tex;
			
			sdi.amount.text = (Mathf.Ceil( (float)mgd.expInfo[i].getExp / (float)ranking )).ToString();
			
			displayInfo[i].transform.parent = giftPos;
			displayInfo[i].transform.localPosition = new Vector3(0, 0 - i * getExpInfoDisplayDistance , 0);
			sdi.amount.renderer.material = whiteWordMaterial;
		}		
	}
	
}
