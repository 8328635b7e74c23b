/*
 * Runs the title screen and the new-cat setup that follows it. On a first run the Game button goes
 * to the comic. Otherwise it goes to the main scene, or, on a device with no saved pet name, into
 * a three-step wizard: pick a cat skin, pick a gender, then type a name on the on-screen keyboard.
 * _currentTitleScreenState tracks the wizard step; the title buttons act only in the Title state
 * and while no pop-up is open. NamingOK saves the new pet and its owned skin, then loads the main
 * scene.
 */
using UnityEngine;
using System.Collections;

public class TitleScreenController : MonoBehaviour
{
	/// <summary>
	/// Raised from Start when the title is reached from the comic page.
	/// </summary>
	public static System.Action OnFinishFirstMiniGame;
	
	public TextMesh startBtnText;
	public TextMesh nameLabel;
	
	/// <summary>
	/// Mirrors the keyboard text; finishNewGameSetting refuses to finish while it is empty.
	/// </summary>
	private string _currentCatName = string.Empty;
	private TitleScreenState _currentTitleScreenState;
	/// <summary>
	/// Cleared while a pop-up is open; only clickedBtn checks it, not the dialog buttons.
	/// </summary>
	private bool _canClickBtn = true;
	
	//------------
	public OptionsController optionsController;
	public GameObject selectCatPage;
	public GameObject selectSexPage;
	public GameObject inputNamePage;
	public GameObject warningPage;
	public GameObject optionsPage;
		
	//-------
	public GameObject[] selectCatBtn;
	public GameObject genderMBtn,genderMIcon;
	public GameObject genderFBtn,genderFIcon;
	/// <summary>
	/// Index into selectCatBtn of the highlighted cat; it is reset to 0 each time the cat dialog
	/// opens.
	/// </summary>
	private int _currentCatNum;
	private string _currentCatSkin;
	private string _currentGender;
	
	//------
	public Texture enableBtnTex;
	public Texture disableBtnTex;
	public Texture genderMEnableTex;
	public Texture genderMDisableTex;
	public Texture genderFEnableTex;
	public Texture genderFDisableTex;
	
	//-------
	private bool _isDisplayKeyboard;
	//-------
	private static TitleScreenController _Instance;
	
	// Use this for initialization
	void Awake()
	{
		// Keeps one controller; the one that survives becomes _Instance for StartNewGame.
		if(FindObjectsOfType(typeof(TitleScreenController)).Length>1)
		{
			Debug.LogWarning("More than 1 Title Screen Controller");
			DestroyImmediate(gameObject);
		}
		else
		{
			_Instance=this;
			addListener();
		}
	}
	
	void Start()
	{
		AudioController.PlayMusic(Background_Music_List.Title_Screen);
		
		updateGameBtnText();
		// Returning from the comic marks the first game as done, so the next Game tap skips the
		// comic.
		if(GameController.PreviousScene=="ComicPage")
		{
			if(PlayerPrefs.GetInt("firstGame")==0)
			{
				PlayerPrefs.SetInt("firstGame",1);
			}
			
			if(OnFinishFirstMiniGame!=null)
				OnFinishFirstMiniGame();
		}
	}
	 
	void OnDestroy()
	{
		removeListener();
	}
	
	private void addListener()
	{
		PopUpSystem.OnOpenPopUpDialog+=onOpenPopUpDialog;
		PopUpSystem.OnClosePopUpDialog+=onClosePopUpDialog;
	}
	
	private void removeListener()
	{
		PopUpSystem.OnOpenPopUpDialog-=onOpenPopUpDialog;
		PopUpSystem.OnClosePopUpDialog-=onClosePopUpDialog;
	}
	
	//==========================================
	
	private void onOpenPopUpDialog()
	{
		_canClickBtn=false;
	}
	
	private void onClosePopUpDialog(string s)
	{
		_canClickBtn=true;
	}
	
	//==========================================
	
	private void updateGameBtnText()
	{
		// A saved pet name means a game exists, so the button reads Continue.
		if(GameData.CurrentPetData.petName!=string.Empty)
		{
			startBtnText.text="Continue";
		}
		else
		{
			startBtnText.text="Start";
		}
	}
	
	public void clickedBtn(TitleScreenBtnType tsbt)
	{
		if(!_canClickBtn)
			return;
				
		FlurryController.LogEvent("Title Screen Button","Title Button",tsbt.ToString());
		
		switch(tsbt)
		{
			// The click sound plays before the state check, so a tap outside the Title state is
			// heard but ignored.
			case TitleScreenBtnType.Game:
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(_currentTitleScreenState!=TitleScreenState.Title)
					return;
				
				startGame();
			
				break;
			case TitleScreenBtnType.MoreGame:
				
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(_currentTitleScreenState!=TitleScreenState.Title)
					return;
				
				Muneris.ShowMoreApps();
				
				break;
			case TitleScreenBtnType.Options:
			
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				if(_currentTitleScreenState!=TitleScreenState.Title)
					return;
				
				openOptionsPage(true);
			
				break;
			// Close has no state check, so the options page can be closed from any state.
			case TitleScreenBtnType.CloseOptionsBtn:
				
				AudioController.PlayOneShot(AudioClipID.SFX_Close_Button);
				
				openOptionsPage(false);
			
				break;
		}
	}
	
	//------------cat selection---------------
	public void clickedCatBtn(int btnNum,string skinsName)
	{
		_currentCatNum=btnNum;
		_currentCatSkin=skinsName;
		updateCatSelectionBtn();
	}
	
	/// <summary>
	/// Only the selected button gets the enabled texture; if _currentCatNum is out of range, every
	/// button shows disabled.
	/// </summary>
	private void updateCatSelectionBtn()
	{
		for(int i=0;i<selectCatBtn.Length;i++)
		{
			if(i==_currentCatNum)
			{
				selectCatBtn[i].renderer.material.mainTexture=enableBtnTex;
			}
			else
			{
				selectCatBtn[i].renderer.material.mainTexture=disableBtnTex;
			}
		}	
	}
	
	//-----------------
	public void clickedGenderBtn(string gender)
	{
		_currentGender=gender;
		updateCatSelectSexBtn();
	}
	
	/// <summary>
	/// Only "M" and "F" change the textures; any other value leaves them as they were.
	/// </summary>
	private void updateCatSelectSexBtn()
	{
		switch(_currentGender)
		{
			case "M":
				genderMBtn.renderer.material.mainTexture=enableBtnTex;
				genderMIcon.renderer.material.mainTexture=genderMEnableTex;
				genderFBtn.renderer.material.mainTexture=disableBtnTex;
				genderFIcon.renderer.material.mainTexture=genderFDisableTex;
				break;
			case "F":
				genderFBtn.renderer.material.mainTexture=enableBtnTex;
				genderFIcon.renderer.material.mainTexture=genderFEnableTex;
				genderMBtn.renderer.material.mainTexture=disableBtnTex;
				genderMIcon.renderer.material.mainTexture=genderMDisableTex;
				break;
		}
	
	}
	
	//------------------------------
	
	public void clickedDialogBtn(TitleScreenDialogBtnType tsdbt)
	{
		FlurryController.LogEvent("Title Screen Button","Create Cat",tsdbt.ToString());
		
		switch(tsdbt)
		{
			case TitleScreenDialogBtnType.NamingOK:
				
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				finishNewGameSetting();
				break;
			// Each cancel steps the wizard back one page; NamingCancel also closes the keyboard
			// before hiding the name page.
			case TitleScreenDialogBtnType.NamingCancel:
				
				AudioController.PlayOneShot(AudioClipID.SFX_Close_Button);
				
				changeStage(TitleScreenState.SelectSex);
				disableKeyboard();
				enableInputNameDialog(false);
				enableSelectSexDialog(true);
				break;
			case TitleScreenDialogBtnType.SelectCatCancel:
				
				AudioController.PlayOneShot(AudioClipID.SFX_Close_Button);
				
				changeStage(TitleScreenState.Title);
				enableSelectCatDialog(false);
				break;
			case TitleScreenDialogBtnType.SelectCatOK:
				
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				
				changeStage(TitleScreenState.SelectSex);
				enableSelectCatDialog(false);
				enableSelectSexDialog(true);
				
				FlurryController.LogEvent("Create Cat","Skins Name",_currentCatSkin);
				break;
			case TitleScreenDialogBtnType.SelectSexOK:
				
				AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
				
				changeStage(TitleScreenState.Naming);
				enableSelectSexDialog(false);
				enableInputNameDialog(true);
				
				FlurryController.LogEvent("Create Cat","Gender",_currentGender);
				break;
			case TitleScreenDialogBtnType.SelectSexCancel:
				
				AudioController.PlayOneShot(AudioClipID.SFX_Close_Button);
				
				changeStage(TitleScreenState.SelectCat);
				enableSelectSexDialog(false);
				enableSelectCatDialog(true);
				break;
			case TitleScreenDialogBtnType.WarningOk:
				
				AudioController.PlayOneShot(AudioClipID.SFX_Close_Button);
				
				enableWarningDialog(false);
				break;
			case TitleScreenDialogBtnType.CancelKeyboard:
				disableKeyboard();
				break;
		}
	}
	
	public void clickedNamingBtn()
	{
	    if (KeyboardController.sharedInstance.isOpeningKeyboard())
	    {
	        return;
	    }

	    displayKeyboard();
	}
	
	public void clickedCancelKeyboard()
	{
		
	}
	
	private void changeStage(TitleScreenState tss)
	{
		_currentTitleScreenState=tss;
	}
	
	public void startGame()
	{
		if(PlayerPrefs.GetInt("firstGame")==0)
		{
			GameController.TitleToComicPage();
			FlurryController.LogEvent("Title Screen To Comic");
		}
		else
		{
			FlurryController.LogEvent("Title Screen To Main Scene");
			// In the editor the main scene loads directly, even when there is no pet name, and the
			// wizard is skipped.
			if(Application.platform==RuntimePlatform.OSXEditor||Application.platform==RuntimePlatform.WindowsEditor)
			{
				changeStage(TitleScreenState.Continous);
				GameController.TitleToMainScene();
			}
			else
			{
			
				if(GameData.CurrentPetData.petName==string.Empty)
				{
					changeStage(TitleScreenState.SelectCat);
					enableSelectCatDialog(true);
				}
				else
				{
					changeStage(TitleScreenState.Continous);
					GameController.TitleToMainScene();
				}
			}
		}
	}
	
	public void finishNewGameSetting()
	{
		// An empty name shows the warning page and keeps the wizard on the naming step.
		if(_currentCatName!=string.Empty)
		{
			// The pet fields are set first, then the skin is recorded as owned, and all saves run
			// before the main scene is requested.
			GameData.CurrentPetData.bornTime=System.DateTime.Now;
			GameData.CurrentPetData.gender=_currentGender;
			GameData.CurrentPetData.petName=_currentCatName;
			GameData.CurrentPetData.skins=_currentCatSkin;
			
			GameData.OwnedDressItem.Add(_currentCatSkin);
			GameData.SaveOwnedDressData();
			
			GameController.SavePlayerData();
			GameController.SavePetData();
			GameController.TitleToMainScene();
		}
		else
		{
			enableWarningDialog(true);
			return;
		}
	}
	
	//--------button group---------------

	public void enableWarningDialog(bool b)
	{
		warningPage.SetActiveRecursively(b);
	}
	
	public void enableSelectCatDialog(bool b)
	{
		if(b)
		{
			// Opening the cat page resets the choice to the first button and its default skin,
			// discarding any earlier pick.
			_currentCatNum=0;
			_currentCatSkin="Skins_0";
			updateCatSelectionBtn();
		}
		
		selectCatPage.SetActiveRecursively(b);
	}
	public void enableSelectSexDialog(bool b)
	{
		if(b)
		{
			// Opening defaults the gender to M; closing keeps the current choice but still
			// refreshes the textures.
			_currentGender="M";
		}
		updateCatSelectSexBtn();
		selectSexPage.SetActiveRecursively(b);
	}
	
	public void enableInputNameDialog(bool b)
	{
		inputNamePage.SetActiveRecursively(b);
		
		if(b)
		{
		    displayKeyboard();
		}
	}
	
	public void openOptionsPage(bool b)
	{
		// Opening also calls optionsController.openOptionsPage after the page is activated;
		// closing only hides it.
		optionsPage.SetActiveRecursively(b);
		if(b)
		{
			optionsController.openOptionsPage();	
		}
	}

 
    /// <summary>
    /// The flag stops a second keyboard from being scheduled while one is pending or open;
    /// disableKeyboard and onKeyboardDidStop clear it.
    /// </summary>
    private void displayKeyboard()
    {
        if (_isDisplayKeyboard)
        {
            return;
        }

        _isDisplayKeyboard = true;
        // Started by name so that the coroutine can also be stopped by name.
        StartCoroutine("delayShowKeyboard");
    }

    private void disableKeyboard()
    {
        if (!_isDisplayKeyboard)
        {
            return;
        }

        KeyboardController.sharedInstance.stopGettingInput();
        _isDisplayKeyboard = false;
    }

    private IEnumerator delayShowKeyboard()
    {
        StopCoroutine("delayShowKeyboard");
        // Waits 0.1 seconds, then opens the keyboard with a 12-character limit, seeded with the
        // current label text.
        yield return new WaitForSeconds(0.1f);

        _isDisplayKeyboard = true;
        Debug.Log("delayShowKeyboard");
        KeyboardController.sharedInstance.lengthMax = 12;
        KeyboardController.sharedInstance.startGettingInput(this, nameLabel.text);
        // After a further 0.8 seconds the name page moves up 0.85 units; onKeyboardDidStop moves
        // it back down by the same amount.
        yield return new WaitForSeconds(0.8f);
		inputNamePage.transform.position +=new Vector3(0,0.85f,0);
    }
 
    #region Keyboard controller delegate methods
    private void onKeyboardValueDidChange(KeyboardController sender)
    {
        // Each keystroke updates both the label and the name that finishNewGameSetting checks.
        nameLabel.text = sender.text;
		_currentCatName=nameLabel.text;
    }
 
    private void onKeyboardDidStop(KeyboardController sender)
    {
		inputNamePage.transform.position -=new Vector3(0,0.85f,0);
        _isDisplayKeyboard = false;
    }
    #endregion
	//----------
	
	public static void StartNewGame()
	{
		// Goes through clickedBtn, so the pop-up gate and the Title-state check still apply; it
		// needs the instance set in Awake.
		_Instance.clickedBtn(TitleScreenBtnType.Game);
	}

}
