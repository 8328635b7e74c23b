/*
 * Runs the main scene through one live instance. On wake it hooks game and pet events, refreshes
 * the status bar and builds the owned pet. On start it plays music, restores the saved camera
 * distance and picks the starting state. Static methods reach the scene through the stored
 * instance, so they need Awake to have run first. ChangeGameState records the last state and
 * switches orbit control, UI set and pet mode together, while a static counter tracks open
 * pop-ups.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainSceneController : MonoBehaviour
{
	public delegate void EmptyDelegate();
	public EmptyDelegate		confirmFunciton;
	public EmptyDelegate		cancelFunction;
	
	public GameViewController				gameViewController;
	public PetInteractiveController			petInteractiveController;
	public PetSizeAndTextureController		petSizeAndTextureController;
	public ShowResultDialogViewController	showResultDialogViewController;
	public TouchOrbit						touchOrbit;
	
	/// <summary>
	/// Static, so these outlive the scene; OnDestroy resets both to InOwnBehaviourMode for the next
	/// load.
	/// </summary>
	public static GameState		PreviousGameState;
	public static GameState		CurrentGameState = default(GameState);
	public  TouchOrbitControl		touchOrbitControl;
	
	/// <summary>
	/// Size the current pet body was built for; -1 makes the first createOwnedPet call rebuild
	/// unless the reported size is also -1.
	/// </summary>
	public int	currentPetSize = -1;
	private bool	_isInited = false;
	
	private static MainSceneController _Instance;
	
	/// <summary>
	/// Count of open pop-up dialogs, kept at zero or above by LeavePopUpDialog and reset in
	/// OnDestroy.
	/// </summary>
	public static int	inPopUpDialog = 0;
	
	private List<string>					openingShowResult = new List<string>();
	#region Unity events	
	private void Awake()
	{
		// A second controller destroys its own object and skips all set-up, so the first instance
		// keeps its listeners and _Instance.
		if ( FindObjectsOfType( typeof(MainSceneController) ).Length > 1 )
		{
			Debug.LogWarning( "More than 1 MainScene Controller" );
			DestroyImmediate( gameObject );
			return;
		}
		_Instance	= this;
		
		addListener();
		
		UpdatePlayerInfo();
		
		createOwnedPet();
	}
	
	private void Start()
	{
		GameController.askForRanking();
		
		// Music already playing is left running, so the BGM does not restart.
		if ( !AudioController.GetBGMAudioSource().isPlaying )
		{
			AudioController.PlayMusic( BGM.MainBGM );
		}
		
		checkingPreviousScene();
		
		
		// The orbit angle starts at 0, and the distance comes from the value saveCamDistance last
		// stored.
		touchOrbit.x	= 0;
		touchOrbit.setDistance( GameData.CurrentPlayerData.defaultCamDistance );
		
		_isInited	= true;
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so the take-over is shown only once that
		// flag holds a nonzero value.
		if ( PlayerPrefs.GetInt( "canShowAd" ) == 0 ) return;
		
		GameController.showTakeOver( true );
	}
	
	private void OnDestroy()
	{
		removeListener();
		
		CurrentGameState = GameState.InOwnBehaviourMode;
		PreviousGameState = GameState.InOwnBehaviourMode;
		
		GameData.LastLoginTime = System.DateTime.Now;
		
		inPopUpDialog	= 0;
	}
	
	private void OnApplicationPause( bool b )
	{
		if ( b )
		{
			saveCamDistance();
		}
		else
		{
		}
	}
	
	private void OnApplicationQuit()
	{
		saveCamDistance();
	}
	#endregion
	
	#region States
	public static void ChangeGameState( GameState gs )
	{
		// The outgoing state is kept first, so calling twice with one state leaves both fields
		// equal.
		PreviousGameState	= CurrentGameState;
		
		CurrentGameState	= gs;
		
		// Every branch sets orbit control: it is enabled for interactive, game and own-behaviour
		// modes and disabled for the instant-finish dialog, petting and any other state. Uses
		// _Instance, so it throws if no controller has woken.
		switch ( gs )
		{
			case GameState.InInteractive:
				_Instance.touchOrbitControl.enabled		= true;
				GameViewController.DisplayUISet( GameViewMode.HideAll );
				break;
			case GameState.InGameMode:
				_Instance.petInteractiveController.toGameMode( true );
				_Instance.touchOrbitControl.enabled	= true;
				break;
			case GameState.InOwnBehaviourMode:
				GameViewController.DisplayUISet( GameViewMode.CallMainMenuBtn );
				_Instance.touchOrbitControl.enabled		= true;
				_Instance.petInteractiveController.toGameMode( false );
				break;
			case GameState.InInstantFinishDialog:
				_Instance.touchOrbitControl.enabled		= false;
				GameViewController.DisplayUISet( GameViewMode.HideAll );
				_Instance.petInteractiveController.toGameMode( true );
				break;
			case GameState.InPettingMode:
				_Instance.touchOrbitControl.enabled		= false;
				_Instance.petInteractiveController.changePetGameState( PetGameModeState.Petting );
				break;
			default:
				_Instance.touchOrbitControl.enabled		= false;
				break;
		}
	}
	#endregion
	
	#region UpdatePlayerInfo
	public static void UpdateStateBar()
	{
		UpdatePlayerInfo();
		UpdatePetInfo();
	}
	
	public static void UpdatePlayerInfo()
	{
		_Instance.gameViewController.updatePlayerInfo();
	}
	
	public static void UpdatePetInfo()
	{
		_Instance.gameViewController.updatePetInfo();
	}
	
	private void addListener()
	{
		GameController.OnUpdatePlayerInfo					+= onUpdatePlayerInfo;
		
		GameController.OnShopLevelUp						+= onShopLevelUp;
		GameController.OnBeautyLevelUp						+= onBeautyLevelUp;
		PetSizeAndTextureController.OnFinishGen				+= onFinishGen;
		PetSizeAndTextureController.OnRemovePet				+= onRemovePet;
		
		TitleScreen.OnFinishLoadingFadeOut					+= onFinishLoadFadeOut;
	}
	
	private void removeListener()
	{
		GameController.OnUpdatePlayerInfo					-= onUpdatePlayerInfo;
		
		GameController.OnShopLevelUp						-= onShopLevelUp;
		GameController.OnBeautyLevelUp						-= onBeautyLevelUp;
		PetSizeAndTextureController.OnFinishGen				-= onFinishGen;
		PetSizeAndTextureController.OnRemovePet				-= onRemovePet;
		
		TitleScreen.OnFinishLoadingFadeOut					-= onFinishLoadFadeOut;
	}
	#endregion
	
	/// <summary>
	/// Rebuilds only when the generated size differs from the last one built. For example, going
	/// from size 1 to 2 stores 2 and calls changePet, while a second call at size 2 returns at
	/// once.
	/// </summary>
	private void createOwnedPet()
	{
		if ( currentPetSize == GameController.GetPetGenSize() ) return;
		
		currentPetSize	= GameController.GetPetGenSize();
		petSizeAndTextureController.changePet();
	}
	
	#region Notice
	private void onShopLevelUp( int shopLv )
	{
		AudioController.PlayOneShot( "CatRunway_levelUp_v1" );
		NoticeDialogController.OpenShopLvUpDialog( GameData.CurrentPlayerData.playerLv );
	}
	
	private void onBeautyLevelUp( int beautyLv )
	{
		AudioController.PlayOneShot( "CatRunway_beautyUp_v1" );
		NoticeDialogController.OpenBeautyLvUpDialog( GameData.CurrentPetData.beautyLv );
		// A beauty level-up that leaves the size unchanged ends here; otherwise the grow notice
		// plays and createOwnedPet rebuilds the body.
		if ( currentPetSize == GameController.GetPetGenSize() ) return;
		
		NoticeDialogController.OpenNoticeDialog2( "Look!","Your cat grew!","OK" );
		AudioController.PlayOneShot( "CatRunway_statsUp_v1" );
		
		createOwnedPet();
	}
	
	private void onUpdatePlayerInfo()
	{
		UpdateStateBar();
	}
	
	private void onFinishLoadFadeOut()
	{
		// A missing key reads as 0, so the first quest pop-up opens once and the stored flag stops
		// it from opening again.
		if ( PlayerPrefs.GetInt( "newPlayer" ) == 0 )
		{
			PopUpSystem.StartPopUp( "FirstQuest1" );
			PlayerPrefs.SetInt( "newPlayer",1 );
		}
	}
	
	// The pet's behaviour runs only between init and changePet: it pauses while its body is
	// rebuilt and starts (or, after a rebuild, resumes) once the new body is there.
	private void onRemovePet() { petInteractiveController.getPet().changePet(); }
	
	private void onFinishGen() { petInteractiveController.getPet().init(); }
	#endregion

	private void checkingPreviousScene()
	{
		// Every arrival shows the main menu and enters InGameMode; only a return from the
		// mini-game also opens its result page, using the region and index ToMiniGameScene stored.
		GameViewController.DisplayUISet( GameViewMode.MainMenuDisplay );

		ChangeGameState( GameState.InGameMode );
		
		if ( GameController.PreviousScene == "MiniGame" )
		{
			showResultDialogViewController.showResultPage( MiniGameController.CurrentCompRegion, MiniGameController.CurrentCompIndex );
			petInteractiveController.toGameMode( true );
		}
	}
	
	private void showInstateFinishShowResultPage() { }

	public static void ToMiniGameScene( string compRegion, string compIndex )
	{
		// Kept in static fields before the load, so they survive into the mini-game and back to
		// checkingPreviousScene.
		MiniGameController.CurrentCompRegion	= compRegion;
		MiniGameController.CurrentCompIndex		= compIndex;
		
		LoadScene.LoadLevel( "MiniGame" );
		
		GameController.ToMiniGame();
	}
	
	#region inPopUpDialog
	public static void CountPopUpDialog( int i )
	{
		// Adds any amount without clamping, so a negative i can take the count below zero, unlike
		// LeavePopUpDialog.
		inPopUpDialog	+= i;
	}
	
	public static void InPopUpDialog()
	{
		inPopUpDialog++;
	}
	
	public static void LeavePopUpDialog()
	{
		inPopUpDialog--;
		if ( inPopUpDialog < 0 )
		{
			inPopUpDialog	= 0;
		}
	}
	#endregion
	
	public static void RefreshMiniGameNoticeDialogList()
	{
		// Replaces the list with a new empty one rather than clearing the old one.
		_Instance.openingShowResult	= new List<string>();
	}
	
	public static void SaveCamDistance()
	{
		_Instance.saveCamDistance();
	}
	
	public void saveCamDistance()
	{
		// Nothing is saved before Start has set the camera. Afterwards the live distance becomes
		// the default that Start restores next time.
		if ( _isInited )
		{
			GameData.CurrentPlayerData.defaultCamDistance	= PetInteractiveController.GetPlayerCamDistance();
			GameData.SavePlayerData();
		}
	}
}
