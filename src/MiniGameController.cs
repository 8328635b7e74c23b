/*
 * Runs a timed tap mini-game. Awake loads the StageState for the static region and index pair,
 * spawns the pet and background, and forces music and sound on, remembering the old settings for
 * restoreAudioSwitch. When AnimationController signals init, startStage resets per-stage results
 * and combo, enters Ready and starts music after a delay. Each call to finishedCurrentStage, made
 * by the cat controller, advances MiniGameState one step: buttons are shown and spawned for
 * Stage1, hidden at FinishPose, and totals are shown at Result. Buttons are drawn from a pool,
 * slide across the bar, and return to the pool when tapped or missed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Hit counts for one stage action. startStage creates one per StageAction, and each is indexed by
/// currentStage.
/// </summary>
public class MiniGameStageResult
{
    public int perfect;
    public int good;
    public int miss;
    
    
}

/// <summary>
/// Pairs an inspector name with a button object. initGamePlayBtn activates the object only if the
/// mini-game data lists that name.
/// </summary>
[Serializable]
public class GameBtnInfo
{
    public string btnName;
    public GameObject btnObj;
    
    
}



public class MiniGameController : MonoBehaviour 
{
	public PetSizeAndTextureController petSizeAndTextureController;
	public MiniGameState currentMiniGameState = MiniGameState.Ready;
	public MiniGameCatMoveController miniGameCatMoveController;
	public MiniGameDetector miniGameDetector;
	public MiniGameCamController miniGameCamController;
	public GameObject displayBar;
	/// <summary>
	/// These are the points for a perfect hit, a good hit and each step of the best combo.
	/// maxAdditionalPoint is the divisor that turns the summed item bonus into a multiplier in
	/// getTotalMark.
	/// </summary>
	public int perfectMark = 1000;
	public int goodMark = 600;
	public int comboMark = 300;
	public int maxAdditionalPoint = 100; 
	
	private int _gotCombo = 0;
	private int _maxCombo = 0;
	private int _currentBtnNum = 0;
	
	public int currentStage = 0;
	public GameBtnInfo[] gameBtn;
	
	/// <summary>
	/// genGameBtn is the pool of idle buttons. createBtn takes from its front, destroyBtn appends
	/// to its back, and fillGenBtn rebuilds it from btnPool's children.
	/// </summary>
	public List<ActionTapTargetBody> genGameBtn;
	public List<ActionTapTargetBody> usingGameBtn;
	
	/// <summary>
	/// assignBtnInfo reads each list as index 0 miss width, 1 good width and 2 perfect width, so a
	/// non-empty list needs at least three entries.
	/// </summary>
	public List<float> smallBtnSize;
	public List<float> midBtnSize;
	public List<float> bigBtnSize;
	
	public Texture blueBtnTex;
	public Texture redBtnTex;
	
	string _blueBigPath = "prefab/MiniGame/GameTapBtn_blueBig";
	string _blueMidPath = "prefab/MiniGame/GameTapBtn_blueMid";
	string _blueSmallPath = "prefab/MiniGame/GameTapBtn_blueSmall";
	string _redBigPath = "prefab/MiniGame/GameTapBtn_redBig";
	string _redMidPath = "prefab/MiniGame/GameTapBtn_redMid";
	string _redSmallPath = "prefab/MiniGame/GameTapBtn_redSmall";
	
	string _pointerPath = "prefab/Pointer/MinigamePointer";
	
	/// <summary>
	/// Buttons start at local x -9 on the display bar and move to x 9. createBtn adds a z offset so
	/// that buttons alternate between two rows.
	/// </summary>
	Vector3 _createBtnStartPoint = new Vector3(-9.0f, 0.0f, 0.0f);
	Vector3 _createBtnEndPoint = new Vector3(9.0f, 0.0f, 0.0f);
	
	public Transform btnPool;
	public AudioClip[] clickBtnSfx;
	
	public TextMesh perfectDisplay;
	public TextMesh goodDisplay;
	public TextMesh missDisplay;
	public TextMesh maxComboDisplay;
   
    public GameObject resultDialog;
    public GameObject pauseDialog;
	
	public StageState currentStageState;
	public MiniGameStageResult[] miniGameStageResult;
	
	public TweenElement[] tweenElement;
	
	/// <summary>
	/// init reads these in Awake, so both must be set before this component awakes. They key the
	/// lookups into GameData.
	/// </summary>
	public static string CurrentCompRegion;
	public static string CurrentCompIndex;
	
	/// <summary>
	/// This becomes true only once startMusic starts the track, and false again in showResult.
	/// Pause and resume touch the music only while it is true, and OnApplicationPause ignores
	/// pauses before it.
	/// </summary>
	bool _gameStarted = false;
	
	public GameObject pauseBtn;
	
	bool _isSwitchOnBGM;
	bool _isSwitchOnSFX;
	
	public static event Action<int> OnGetCombo;
	public static event Action OnComboBreak;
	public static event Action<TapTargetType> OnDisplayRank;
	public static event Action<string> OnClickedBeatBtn;
	
	public static event Action OnFinishStagePose;
	public static event Action<int> OnPlayStageResultPose;
	
	/// <summary>
	/// addListener runs before init, so any listened event raised while init spawns the pet or
	/// environment is already handled.
	/// </summary>
	void Awake()
	{
		addListener();
		init();
		pauseBtnDisplayChecking();
		
	}
	
	void init()
	{
		AudioController.StopMusic();
		
		getStageData(CurrentCompRegion, CurrentCompIndex);
		petSizeAndTextureController.genPet();
		
		genEnv();
		
		// The player's audio settings are saved so restoreAudioSwitch can switch back whatever is
		// forced on here.
		_isSwitchOnBGM = AudioController.GetAudioController().isMusicOn;
		_isSwitchOnSFX = AudioController.GetAudioController().isSoundOn;
		
		if (_isSwitchOnBGM == false)
		{
			AudioController.ToggleMusic();
		}
		
		
		if (_isSwitchOnSFX == false)
		{
			AudioController.ToggleSound();
		}
		
		// The track plays once per mini-game; restoreAudioSwitch turns looping back on.
		AudioController.GetBGMAudioSource().loop = false;
	}
	
	
	void OnDestroy()
	{
		removeListener();
	}
	
	
	void addListener()
	{
		MiniGameDetector.OnMissingTarget += onMissingTarget;
		PetSizeAndTextureController.OnFinishGen += onFinishedGen;
        AnimationController.AnimationControllerInit += finishAnimationControllerInit;
		
		TitleScreen.OnFinishLoadingFadeOut += onFinishLoadFadeOut;
	}
	
	void removeListener()
	{
		MiniGameDetector.OnMissingTarget -= onMissingTarget;
		PetSizeAndTextureController.OnFinishGen -= onFinishedGen;
        AnimationController.AnimationControllerInit -= finishAnimationControllerInit;
		
		
		TitleScreen.OnFinishLoadingFadeOut -= onFinishLoadFadeOut;
	}
	
	

    
    /// <summary>
    /// A button that reaches the miss detector without being used counts as a miss for the current
    /// stage, breaks the combo, shows the Miss rank and goes back to the pool.
    /// </summary>
    void onMissingTarget(ActionTapTargetBody attb)
    {
        miniGameStageResult[currentStage].miss++;
        breakCombo();
        AudioController.PlayOneShot(2); 
		
		if (OnDisplayRank != null)
		{
			OnDisplayRank(TapTargetType.Miss);
		}
		
        destroyBtn(attb);
    }
	
	void onFinishedGen()
	{
	}
	
	void finishAnimationControllerInit()
	{
		startStage();
	}
	
	void onFinishLoadFadeOut()
	{
		
	}

    /// <summary>
    /// The result array is sized to the stage action count, so currentStage must stay below that
    /// count whenever results are indexed. The combo and max combo are reset, Ready starts the
    /// cat's walk, and the music starts after startMusic's wait.
    /// </summary>
    public void startStage()
    {
		OptimizationUtils.UnloadResourceAssets(260.0f);
		
        miniGameStageResult = new MiniGameStageResult[currentStageState.stageAction.Count];

        for (int i = 0; i < miniGameStageResult.Length; i++)
        {
            miniGameStageResult[i] = new MiniGameStageResult();
        }

        breakCombo();
        _maxCombo = 0;
       
        changeMiniGameState(MiniGameState.Ready);


        AudioController.PlayOneShot("success");
		
        
		StartCoroutine(startMusic());
        
    }
	
	IEnumerator startMusic()
	{
		// The wait comes before _gameStarted is set, so a pause during it leaves the music
		// untouched. The wait uses scaled time, so it also stops while timeScale is 0.
		yield return new WaitForSeconds(10.4f);
		_gameStarted = true;
		AudioController.PlayMusic(GameData.MiniGameDatas[GameData.GetFullName(CurrentCompRegion, CurrentCompIndex)].useMusicNum);
	}
	
	
	/// <summary>
	/// currentStage is stored even when it is out of range; nothing is spawned in that case. Each
	/// tap target gets its own coroutine, which waits for its genTime and then calls createBtn.
	/// </summary>
	public void createStageAction(int stage)
    {
        currentStage = stage;
		if (stage >= currentStageState.stageAction.Count)
        {
			return;
		}
		
		StageAction sa = currentStageState.stageAction[stage];
       
        _currentBtnNum = 0;
		
		miniGameCamController.useSelectionCam(sa.camSelection);
		
        for (int i = 0; i < sa.actionTapTarget.Count; i++)
        {
            // Because the coroutine is started by its name as a string, StopCoroutine with the
            // same string can stop every pending spawn at once.
            StartCoroutine("createBtnAction", sa.actionTapTarget[i]);
        }
        
    }
    
    public IEnumerator createBtnAction(ActionTapTarget att)
    {
        yield return new WaitForSeconds(att.genTime);
        createBtn(att);
    }

    public void createBtn(ActionTapTarget att)
    {
        // The counter goes up on every spawn attempt in the stage, including when the pool is
        // empty, so row parity also counts failed attempts.
        _currentBtnNum++;

        if (genGameBtn.Count > 0)
        {
            genGameBtn[0].transform.parent = displayBar.transform;

            assignBtnInfo(genGameBtn[0], att);
            
            // zOffset is 1 for even-numbered spawns and 0 for odd ones, and the position adds it
            // to start z. With start z at 0, the first button sits at z 0, the second at z 1, the
            // third at z 0.
            float zOffset = _createBtnStartPoint.z + ((_currentBtnNum % 2 == 0) ? 1 : 0);

            genGameBtn[0].transform.localPosition = new Vector3(_createBtnStartPoint.x, _createBtnStartPoint.y, _createBtnStartPoint.z + zOffset);
            // The linear tween lasts toEndPointSec and calls onMoveComplete on this object with
            // the button as its argument. The button leaves the pool only after it has been set up
            // and launched.
            iTween.MoveTo(genGameBtn[0].gameObject, iTween.Hash("x", _createBtnEndPoint.x, "y", _createBtnEndPoint.y, "z", _createBtnEndPoint.z + zOffset, "time", att.toEndPointSec, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "onMoveComplete", "oncompleteTarget", gameObject, "oncompleteparams", genGameBtn[0].gameObject));
          
            genGameBtn.RemoveAt(0);
        }
        else
        {
            Debug.Log("not enough gen Btn");
        }
    }

    

    /// <summary>
    /// Maps the six size and colour kinds to a texture, collider widths and a colour string. A kind
    /// not listed leaves a null texture and an empty colour, and no box is resized.
    /// </summary>
    public void assignBtnInfo(ActionTapTargetBody attb, ActionTapTarget att)
    {
        List<float> colliderSize = new List<float>();
        Texture btnTex = null;
        
        string colorType = string.Empty;
        switch(att.tapTargetSize)
        {
        case TapTargetSize.BlueBig:
            btnTex = blueBtnTex;
            colliderSize = bigBtnSize;
            colorType = "blue";
            break;
        case TapTargetSize.BlueMiddle:
            btnTex = blueBtnTex;
            colliderSize = midBtnSize;
            colorType = "blue";
            break;
        case TapTargetSize.BlueSmall:
            btnTex = blueBtnTex;
            colliderSize = smallBtnSize;
            colorType = "blue";
            break;
        case TapTargetSize.RedBig:
            btnTex = redBtnTex;
            colliderSize = bigBtnSize;
            colorType = "red";
            break;
        case TapTargetSize.RedMiddle:
            btnTex = redBtnTex;
            colliderSize = midBtnSize;
            colorType = "red";
            break;
        case TapTargetSize.RedSmall:
            btnTex = redBtnTex;
            colliderSize = smallBtnSize;
            colorType = "red";
            break;
        }
		
		attb.btnRen.material.mainTexture = btnTex;
        attb.colorType = colorType;
        
        // The three boxes keep their y and z sizes; only their widths come from the list.
        if (colliderSize.Count > 0)
        {
            attb.missBox.size = new Vector3(colliderSize[0], attb.missBox.size.y, attb.missBox.size.z);
            attb.goodBox.size = new Vector3(colliderSize[1], attb.goodBox.size.y, attb.goodBox.size.z);
            attb.prefectBox.size = new Vector3(colliderSize[2], attb.prefectBox.size.y, attb.prefectBox.size.z);
        }
        else
        {
            Debug.Log("gen btn size null");
        }
		
        attb.btnRen.enabled = true;
        attb.resetUse();
        
    }


    /// <summary>
    /// Returns the resource path for each size and colour, falling back to the blue big path for
    /// any other value.
    /// </summary>
    public string getBtnPath(TapTargetSize tts)
    {
        switch (tts)
        {
            case TapTargetSize.BlueBig:
                return _blueBigPath;
            case TapTargetSize.BlueMiddle:
                return _blueMidPath;
            case TapTargetSize.BlueSmall:
                return _blueSmallPath;
            case TapTargetSize.RedBig:
                return _redBigPath;
            case TapTargetSize.RedMiddle:
                return _redMidPath;
            case TapTargetSize.RedSmall:
                return _redSmallPath;
        
        }
        return _blueBigPath;
    }
	
	

    /// <summary>
    /// Returns a button to the pool: it is hidden, moved under btnPool at its local origin, reset
    /// and queued at the back of genGameBtn. A null button is ignored.
    /// </summary>
    public void destroyBtn(ActionTapTargetBody attb)
    {
        
		if (attb != null)
        {
            attb.btnRen.enabled = false;
			attb.transform.parent = btnPool;
			attb.transform.localPosition = Vector3.zero;
            attb.resetUse();
          
            genGameBtn.Add(attb);
        }
    }

    /// <summary>
    /// Every press fires the click effect and event first, even when no button is in range. The
    /// detector's oldest queued button is then taken. A matching colour scores by the zone the
    /// button is in, and a wrong colour counts as a miss. In both cases the button returns to the
    /// pool.
    /// </summary>
    public void clicked(string colorType)
    {
        GameObject currentGameBtn = miniGameDetector.getCurrentGameBtn();
		GameEffViewController.ClickedBeatBtn(colorType);
		if (OnClickedBeatBtn != null)
		{
			OnClickedBeatBtn(colorType);
		}
        
		if (currentGameBtn == null)
        {
            return;
        }

        ActionTapTargetBody attb = currentGameBtn.GetComponent<ActionTapTargetBody>();
        if (attb.colorType == colorType)
        {

            if (attb.currentTapTargetType == TapTargetType.Perfect)
            {
                miniGameStageResult[currentStage].perfect++;
                getCombo();
            }
            else if (attb.currentTapTargetType == TapTargetType.Good)
            {
                miniGameStageResult[currentStage].good++;
                getCombo();
            }
            else if (attb.currentTapTargetType == TapTargetType.Miss)
            {
                miniGameStageResult[currentStage].miss++;
                AudioController.PlayOneShot(2); 
                breakCombo();
            }
			
			displayRank(attb.currentTapTargetType);
        }
        else
        {
            miniGameStageResult[currentStage].miss++;
            AudioController.PlayOneShot(2);
            breakCombo();
			
			displayRank(TapTargetType.Miss);
        }
        destroyBtn(attb);
    }
	
	public void displayRank(TapTargetType ttt)
	{
		if (OnDisplayRank != null)
		{
			OnDisplayRank(ttt);
		}
	}

    /// <summary>
    /// Raises the running combo and keeps _maxCombo as the best run, which getTotalMark and the
    /// result screen use.
    /// </summary>
    public void getCombo()
    {
        _gotCombo++;

        if(_gotCombo > _maxCombo)
        {
            _maxCombo = _gotCombo;
        }
		

        if (OnGetCombo != null)
        {
            OnGetCombo(_gotCombo);
        }

    }

    /// <summary>
    /// Only the running combo is cleared; _maxCombo keeps its best value.
    /// </summary>
    public void breakCombo()
    {
        _gotCombo = 0;
        

        if (OnComboBreak != null)
        {
            OnComboBreak();
        }

    }
	
	/// <summary>
	/// Finds the mini-game entry for the region and index pair and loads its StageState by the
	/// entry's xmlName.
	/// </summary>
	public void getStageData(string compRegion, string compIndex)
	{
		string rankFullName = GameData.GetRankFullName(compRegion, compIndex);
        currentStageState = GameData.GetStageState(GameData.MiniGameDatas[rankFullName].xmlName);
	}
	
	
    public MiniGameState getMiniGameState()
    {
        return currentMiniGameState;
    }

    public StageState getCurrentStageState()
    {
        return currentStageState;
    }

    /// <summary>
    /// The cat controller reacts to the new state before currentMiniGameState is updated.
    /// </summary>
    public void changeMiniGameState(MiniGameState mgs)
    {
        miniGameCatMoveController.changedMiniGameState(mgs);
        currentMiniGameState = mgs;
    }

    public void finishedCurrentStage()
    {
        // The prefix increment moves to the next declared MiniGameState value, so the enum's
        // declared order sets the flow. The switch below acts on the new state.
        changeMiniGameState(++currentMiniGameState);
		
		if (OnFinishStagePose != null)
		{
			OnFinishStagePose();
		}
		
		switch (currentMiniGameState)
		{
		case MiniGameState.Ready:
			break;
		case MiniGameState.Stage1:
			enableGamePlayBar(true);
			enableGamePlayBtn(true);
			createStageAction(0);
			break;
		case MiniGameState.FinishPose:
			enableGamePlayBar(false);
			enableGamePlayBtn(false);
			break;
		case MiniGameState.Result:
			gameFinish();
			break;
		}
    }
    

    /// <summary>
    /// Rank for the current stage: 0 when every target was perfect, 1 when perfect plus good
    /// exceeds half the target count (rounded down), otherwise 2. For example, with 7 targets
    /// failNum is 3, so 4 good hits give rank 1 and 3 give rank 2.
    /// </summary>
    public int checkStageRanking()
    {
        int rank = 2;
        int count = currentStageState.stageAction[currentStage].actionTapTarget.Count;

        int failNum = count / 2;

        int goodPerformanceNum = miniGameStageResult[currentStage].perfect + miniGameStageResult[currentStage].good;
        int perfectNum = miniGameStageResult[currentStage].perfect;
        if (count == perfectNum)
        {
            rank = 0;
        }
        else if (goodPerformanceNum > failNum)
        {
            rank = 1;
        }
        else
        {
            rank = 2;
        }

        return rank;
    }
	
	/// <summary>
	/// Applies the same rule across all stages, using the totals of targets, perfects and
	/// perfect-plus-good. With 10 targets, 10 perfect gives 0, 6 good gives 1 and 5 good gives 2.
	/// With no targets at all, 0 equals 0 and the rank is 0.
	/// </summary>
	public int checkFullStageRanking()
	{
		int rank = 2;
        int wholeCount = 0;
		int allStageCount = 0;
		
		for (int i = 0; i < currentStageState.stageAction.Count; i++)
		{
			allStageCount += currentStageState.stageAction[i].actionTapTarget.Count;
		}
		
		wholeCount = allStageCount;
		
        int totalPerfect = 0;
		for (int i = 0; i < miniGameStageResult.Length; i++)
        {
            totalPerfect += miniGameStageResult[i].perfect;
        }

		
		
        int failNum = wholeCount / 2;
		
		
		int totalGoodPerformance =0;
		
		for (int i = 0; i < miniGameStageResult.Length; i++)
        {
            totalGoodPerformance += miniGameStageResult[i].perfect + miniGameStageResult[i].good;
        }
        if (wholeCount == totalPerfect)
        {
            rank = 0;
        }
        else if (totalGoodPerformance > failNum)
        {
            rank = 1;
        }
        else
        {
            rank = 2;
        }

        return rank;
	
	}
	
	
	/// <summary>
	/// Forwards a rank to listeners. MiniGameCatMoveController sends 0 to 2 from the ranking, or 3
	/// when no ranking was made.
	/// </summary>
	public void showResultEff(int i)
	{
		if (OnPlayStageResultPose != null)
		{
			OnPlayStageResultPose(i);
		}
	}

    



    public void gameFinish()
    {
        showResult();

        AudioController.StopMusic();
    }
   
    
    /// <summary>
    /// Sums every stage's results into the dialog's text fields. It also clears _gameStarted, so
    /// later pauses leave the music alone.
    /// </summary>
    public void showResult()
    {
        resultDialog.SetActiveRecursively(true);
        int tolPerfect = 0;
        int tolGood = 0;
        int tolMiss = 0;
		_gameStarted = false;
		
        for (int i = 0; i < miniGameStageResult.Length; i++)
        {
            tolPerfect += miniGameStageResult[i].perfect;
            tolGood += miniGameStageResult[i].good;
            tolMiss += miniGameStageResult[i].miss;
        }

		
		perfectDisplay.text = tolPerfect.ToString();
		goodDisplay.text = tolGood.ToString();
		missDisplay.text = tolMiss.ToString();
		maxComboDisplay.text = _maxCombo.ToString();
    }
   
    /// <summary>
    /// A stored firstGame of 0, which GetInt also returns for a missing key, leads to the title
    /// screen without saving. Any other value saves the result and then goes to the main scene.
    /// Audio settings are restored after the scene change is requested.
    /// </summary>
    public void closeDialog()
    {
        

        resultDialog.SetActiveRecursively(false);
		
		OptimizationUtils.UnloadResourceAssets(260.0f);
		
		if (PlayerPrefs.GetInt("firstGame") == 0)
		{
			GameController.MiniGameToTitle();
		}
		else
		{		
        	addCompleteCompData();
        	GameController.MiniGameToMainScene();
		}
		
		restoreAudioSwitch();
    }

	/// <summary>
	/// Toggles back only the switches that init forced on, then stops the music and turns looping
	/// back on.
	/// </summary>
	void restoreAudioSwitch()
	{
		if (_isSwitchOnBGM == false)
		{
			AudioController.ToggleMusic();
		}
		
		if (_isSwitchOnSFX == false)
		{
			AudioController.ToggleSound();
		}
		
		AudioController.StopMusic();
		AudioController.GetBGMAudioSource().loop = true;
    }

	/// <summary>
	/// enableGamePlayBar tweens tweenElement[0] and enableGamePlayBtn tweens tweenElement[1], so
	/// the array needs at least two entries.
	/// </summary>
	private void enableGamePlayBar(bool b)
	{
		if(b)
		{
			TweenController.TweenMovement(tweenElement[0], TweenType.MoveDisplay);
		}
		else
		{
			TweenController.TweenMovement(tweenElement[0], TweenType.MoveHide);
		}
	}
	
	private void enableGamePlayBtn(bool b)
	{
		if(b)
		{
			TweenController.TweenMovement(tweenElement[1], TweenType.MoveDisplay);
			initGamePlayBtn();
		}
		else
		{
			TweenController.TweenMovement(tweenElement[1], TweenType.MoveHide);
		}
	}
	
	
	/// <summary>
	/// Sets each configured button active only if the current mini-game's data contains its name,
	/// and inactive otherwise.
	/// </summary>
	private void initGamePlayBtn()
	{
		for(int i = 0; i < gameBtn.Length; i++)
		{
			gameBtn[i].btnObj.SetActiveRecursively(GameData.MiniGameDatas[GameData.GetFullName(CurrentCompRegion, CurrentCompIndex)].containsBtnType(gameBtn[i].btnName));
		}
	}
	
    /// <summary>
    /// Builds a completion record with the current time and total mark, stores it under the rank
    /// full name and saves. Two specific rank names also report a completed action with a fixed id.
    /// </summary>
    private void addCompleteCompData()
    {
		string rankFullName = GameData.GetRankFullName(CurrentCompRegion, CurrentCompIndex);
        MiniGameCompleteGameData mgcgd = new MiniGameCompleteGameData();

        mgcgd.finishTime = getResultTime();
        mgcgd.totalMark = getTotalMark();
		mgcgd.compRegion = CurrentCompRegion;
		mgcgd.compIndex = CurrentCompIndex;
       

        GameData.CompFinishTimeData.Add(rankFullName, mgcgd);

        GameController.SaveMiniGameData();
		
		if (rankFullName == "USA_0")
		{
			Muneris.CompleteAction("6");
		}
		
		if (rankFullName == "USA_1")
		{
			Muneris.CompleteAction("7");
		}
    }

    private DateTime getResultTime()
    {
        return System.DateTime.Now;
    }

    /// <summary>
    /// Score is ceil((perfect*perfectMark + good*goodMark + maxCombo*comboMark) * (1 + food/100) *
    /// (1 + happiness/100) * (1 + bonus/maxAdditionalPoint)). The bonus sums the AdditionalBeauty
    /// amounts of clothes, tails, hats and collars. With the default marks, 2 perfect, 1 good and a
    /// max combo of 3 give 3500; food 50, happiness 0 and no bonus then give 5250.
    /// </summary>
    private int getTotalMark()
    {
        int tolPerfect = 0;
        int tolGood = 0;

        for (int i = 0; i < miniGameStageResult.Length; i++)
        {
            tolPerfect += miniGameStageResult[i].perfect;
            tolGood += miniGameStageResult[i].good;
        }
		
		int additionalPoint = 0;
		
		if (GameData.GenericItemDatas[GameData.CurrentPetData.clothes].containsExpInfo(ExpType.AdditionalBeauty))
		{
			additionalPoint += GameData.GenericItemDatas[GameData.CurrentPetData.clothes].getExpAmount(ExpType.AdditionalBeauty);
		}
		
		if (GameData.GenericItemDatas[GameData.CurrentPetData.tails].containsExpInfo(ExpType.AdditionalBeauty))
		{
			additionalPoint += GameData.GenericItemDatas[GameData.CurrentPetData.tails].getExpAmount(ExpType.AdditionalBeauty);
		}
		
		if (GameData.GenericItemDatas[GameData.CurrentPetData.hats].containsExpInfo(ExpType.AdditionalBeauty))
		{
			additionalPoint += GameData.GenericItemDatas[GameData.CurrentPetData.hats].getExpAmount(ExpType.AdditionalBeauty);
		}
		
		if (GameData.GenericItemDatas[GameData.CurrentPetData.collars].containsExpInfo(ExpType.AdditionalBeauty))
		{
			additionalPoint += GameData.GenericItemDatas[GameData.CurrentPetData.collars].getExpAmount(ExpType.AdditionalBeauty);
		}

        return (int)Mathf.Ceil(((tolPerfect * perfectMark) + (tolGood * goodMark) + (_maxCombo * comboMark)) * (1.0f + (GameData.CurrentPetData.food / 100.0f)) * (1.0f + (GameData.CurrentPetData.happiness / 100.0f)) * (1.0f + ((float)additionalPoint / (float)maxAdditionalPoint)));

    }
	
	
	/// <summary>
	/// Loads the background prefab named in the mini-game data and places it at the world origin.
	/// </summary>
	public void genEnv()
	{
		string rankFullName = GameData.GetFullName(CurrentCompRegion, CurrentCompIndex);
		GameObject go = (GameObject)Instantiate(Resources.Load(GameData.MiniGameDatas[rankFullName].bgPath));
		go.transform.position = Vector3.zero;
	}
	
	
	/// <summary>
	/// An editor context-menu action that rebuilds the pool from the active ActionTapTargetBody
	/// components on btnPool and its children.
	/// </summary>
	[ContextMenu("fill gen btn")]
	public void fillGenBtn()
	{
		ActionTapTargetBody[] btns = btnPool.GetComponentsInChildren<ActionTapTargetBody>();
		genGameBtn = new List<ActionTapTargetBody>();
		
		for (int i = 0; i < btns.Length; i++)
		{
			genGameBtn.Add(btns[i]);
		}
	}
	
	
	/// <summary>
	/// Resume hides the dialog, restarts the music only if the track has started, and sets
	/// timeScale back to 1. Quit hides the dialog, leaves through GameController and then restores
	/// the audio settings.
	/// </summary>
	public void clickedOptionsBtn(MiniGameOptionsBtnType mgobt)
	{
		switch (mgobt)
		{
		case MiniGameOptionsBtnType.Pause:
			pauseGame();
			break;
		case MiniGameOptionsBtnType.Resume:
			pauseDialog.SetActiveRecursively(false);
			if (_gameStarted)
			{
				AudioController.PlayMusic();
			}
			Time.timeScale = 1.0f;
			break;
		case MiniGameOptionsBtnType.Quit:
			pauseDialog.SetActiveRecursively(false);
			GameController.QuitMiniGameToMain();
			restoreAudioSwitch();
			break;
		}
	}
	
	/// <summary>
	/// The pause button is hidden when newPlayer reads 0, which is also what GetInt returns for a
	/// missing key.
	/// </summary>
	void pauseBtnDisplayChecking()
	{
		if (PlayerPrefs.GetInt("newPlayer") == 0)
		{
			pauseBtn.SetActiveRecursively(false);
		}		
	}
	
	/// <summary>
	/// timeScale 0 also freezes WaitForSeconds coroutines, so pending button spawns and
	/// startMusic's wait stop as well.
	/// </summary>
	void pauseGame()
	{
		pauseDialog.SetActiveRecursively(true);
		if (_gameStarted)
		{
			AudioController.PauseMusic();
		}
		Time.timeScale = 0.0f;
	}
	
	/// <summary>
	/// Both focus changes reset GL state and open the pause dialog, so returning to the app leaves
	/// the game paused until Resume is pressed.
	/// </summary>
	void OnApplicationPause(bool b)
	{
		if (_gameStarted == false)
		{
			return;
		}
		
		if (b)
		{
			GL.InvalidateState();
			pauseGame();
		}
		else
		{
			GL.InvalidateState();
			pauseGame();
		}
	}
	
	/// <summary>
	/// Spawns the pointer prefab at the button's position after a 2.5 second wait in scaled time.
	/// </summary>
	public IEnumerator createPointer(GameObject _btn)
	{
		yield return new WaitForSeconds(2.5f);
		
		GameObject go = (GameObject)Instantiate(Resources.Load(_pointerPath));
		go.transform.position = _btn.transform.position;
	}

}
