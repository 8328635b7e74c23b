using UnityEngine;

/// <summary>
/// Hands the main scene's game modes on to the pet and moves the main camera (TouchOrbit) for
/// them. The static helpers reach the scene instance through _Instance, so they fail if called
/// before Awake has run.
/// </summary>
public class PetInteractiveController : MonoBehaviour
{
	// Limits for the camera settings an item animation asks for (GenericItemData camDistance,
	// camAngle, camTargetPosY); the distance range matches TouchOrbit's default zoom range.
	public static float		camDistanceMin		= 5f;
	public static float		camDistanceMax		= 15f;
	public static float		camRotationMin		= -20f;
	public static float		camRotationMax		= 20f;
	public static float		camTargetPosYMin	= 0f;
	public static float		camTargetPosYMax	= 2f;
	
	public PetBehaviourController	petBehaviourController;
	public TouchOrbit				touchOrbit;
	
	// One zoom button press moves the camera this far.
	public float	camDistanceStep	= 2f;
	
	private static PetInteractiveController _Instance;
	
	// The player's own distance, kept while an item animation has the camera.
	private bool	_isCamMoved = false;
	private float	_savedCamDistance;
	
	#region Unity events
	private void Awake()
	{
		// A second controller destroys itself before setting _Instance, so the first one stays the
		// one every static method uses.
		if ( FindObjectsOfType( typeof(PetInteractiveController) ).Length > 1 )
		{
			Debug.LogWarning( "More than 1 Pet Interactive Controller" );
			DestroyImmediate( gameObject );
			return;
		}
		
		_Instance	= this;
	}
	#endregion
	
	#region Game modes
	/// <summary>
	/// true: the pet stops its own behaviour and walks back to face the camera (it reports Idle and
	/// raises OnReadyPosition when there); false: back to free behaviour, with no game mode state.
	/// </summary>
	public void toGameMode( bool b )
	{
		if ( b )
		{
			getPet().toGameMode();
		}
		else
		{
			getPet().backOwnBehivourMode();
			getPet().changePetGameModeState( PetGameModeState.None );
		}
	}
	
	/// <summary>
	/// A state the pet already holds is not handed on again: pressing Petting sets it twice (the
	/// button and ChangeGameState), which would otherwise start a second petting timer.
	/// </summary>
	public void changePetGameState( PetGameModeState pgms )
	{
		if ( getPet().currentPetGameModeState == pgms ) return;
		
		getPet().changePetGameModeState( pgms );
	}
	
	/// <summary>
	/// The pet holds the mode itself and moves it on (Run while walking back, Idle once it faces
	/// the camera or an animation has ended), so it is read from there.
	/// </summary>
	public static PetGameModeState GetCurrentPetGameMode()
	{
		return _Instance.getPet().currentPetGameModeState;
	}
	
	/// <summary>
	/// The menu button of free mode: enters game mode and hides the HUD; the main menu comes back
	/// when the pet is in place (GameViewController.onReadyPosition).
	/// </summary>
	public void clickedOpenMenuBtn()
	{
		if ( PurchaseViewController.HaveOpenedPurchaseView() ) return;
		if ( QuestViewController.HaveOpenQuestDialog() ) return;
		if ( PopUpSystem.HaveOpenPopUpDialog() ) return;
		if ( MainSceneController.CurrentGameState != GameState.InOwnBehaviourMode ) return;
		
		MainSceneController.ChangeGameState( GameState.InGameMode );
		TipsSystem.ShowGameTips( TipsType.CommandMode );
		GameViewController.DisplayUISet( GameViewMode.HideAll );
	}
	#endregion
	
	#region Camera
	/// <summary>
	/// true zooms in (shorter distance), false zooms out, one step within the distance limits.
	/// </summary>
	public void changeCamDistance( bool isZoomIn )
	{
		float d	= getTouchOrbit().distance + ( isZoomIn ? -camDistanceStep : camDistanceStep );
		
		getTouchOrbit().setDistance( Mathf.Clamp( d, camDistanceMin, camDistanceMax ) );
	}
	
	/// <summary>
	/// Frames the pet for an item animation: the orbit goes back to its front view at the given
	/// distance. The player's distance is kept (only the first time, if called again before
	/// BackToDefaultCam) for BackToDefaultCam.
	/// </summary>
	public static void UpdateCamPositionAndAngle( float distance )
	{
		TouchOrbit to	= _Instance.getTouchOrbit();
		
		if ( !_Instance._isCamMoved )
		{
			_Instance._isCamMoved		= true;
			_Instance._savedCamDistance	= to.distance;
		}
		
		to.reset();
		to.setDistance( Mathf.Clamp( distance, camDistanceMin, camDistanceMax ) );
	}
	
	/// <summary>
	/// Back to the game mode camera: the orbit's front view at the player's distance, the one kept
	/// by UpdateCamPositionAndAngle or else the current one.
	/// </summary>
	public static void BackToDefaultCam()
	{
		TouchOrbit to	= _Instance.getTouchOrbit();
		
		float distance	= to.distance;
		if ( _Instance._isCamMoved )
		{
			_Instance._isCamMoved	= false;
			distance				= _Instance._savedCamDistance;
		}
		
		to.reset();
		to.setDistance( distance );
	}
	
	/// <summary>
	/// The player's own distance, for the save on pause and quit: the kept one while an item
	/// animation has the camera, else the current one.
	/// </summary>
	public static float GetPlayerCamDistance()
	{
		return _Instance._isCamMoved ? _Instance._savedCamDistance : _Instance.getTouchOrbit().distance;
	}
	#endregion
	
	/// <summary>
	/// The scene fields are used when set; otherwise the pet and the main camera's orbit are found
	/// (the pet is rebuilt when it grows, so a lost reference is looked up again).
	/// </summary>
	public PetBehaviourController getPet()
	{
		if ( petBehaviourController == null )
		{
			petBehaviourController	= FindObjectOfType( typeof(PetBehaviourController) ) as PetBehaviourController;
		}
		return petBehaviourController;
	}
	
	private TouchOrbit getTouchOrbit()
	{
		if ( touchOrbit == null )
		{
			touchOrbit	= Camera.main.GetComponent<TouchOrbit>();
		}
		return touchOrbit;
	}
}
