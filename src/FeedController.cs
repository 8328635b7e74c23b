/*
 * Runs the food dialog. Opening it fills the scroll bar with food shop items, puts the pet in feed
 * state and shows an ad. Tapping a food item tries to buy it. An affordable item is charged,
 * reported as a finished feed task and played as a pet animation, and then the dialog closes
 * without going back to the menu; otherwise a dialog for the first lacking resource appears.
 * Static methods act through _Instance, which Awake sets for the first controller only.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FeedController : MonoBehaviour {

	/// <summary>
	/// Raised with the fed item's type after a successful purchase; skipped when nobody has
	/// subscribed.
	/// </summary>
	public static System.Action<string> OnFinishFeedTask;	// item type

    public ScrollBarController scrollBarController;
	public static FeedController _Instance;

    public PetInteractiveController petInteractiveController;
	public PetBehaviourController petBehaviourController;
    public GameViewController gameViewController;

	//======================================================================================

	void Awake(){
        if (FindObjectsOfType(typeof(FeedController)).Length > 1){
            Debug.LogWarning("More than 1 Feed Controller");
            DestroyImmediate(gameObject);
        } else {
            _Instance = this;
            init ();
        }
    }

    private void init() {

    }

	private void addListener(){

	}

	private void removeListener(){

	}

	//=======================================================================================

    public static void OpenFeedPage() {
        // Runs openFeedPage as a coroutine on the stored instance; its first yield delays the
        // dialog and the list by one frame.
        _Instance.StartCoroutine( _Instance.openFeedPage() );
	}

    public IEnumerator openFeedPage() {
        yield return null;

        DialogController.OpenDialog("FoodDialog");
        _Instance.enableScrollBar( true );
        _Instance.genScrollBarItem( GameData.FoodShopItemDatas );
        _Instance.petInteractiveController.changePetGameState(  PetGameModeState.Feed );

        // display control btn type
        DialogBtnController.UpdateCurrentDialogType( "Food" );
        GameController.showAD(true);
    }

	public static void CloseFeedPage( bool needBackMenu ) {
        // With two or more dialogs open this returns early, leaving the food dialog, scroll bar
        // and ad as they are.
        if (DialogController.GetCurrentNumOfOpenedDialog() > 1) {
            return;
        }

        DialogController.CloseDialog("FoodDialog");
        _Instance.enableScrollBar( false );
        
        // The close button passes true to return to main game mode and the menu UI; the feed path
        // passes false and leaves both unchanged.
        if ( needBackMenu ) {
            MainSceneController.ChangeGameState( GameState.InGameMode );
            GameViewController.DisplayUISet( GameViewMode.MainMenuDisplay );
        }
        GameController.showAD(false);
	}

    public void enableScrollBar( bool b ) {
        scrollBarController.callEnableScrollBar( b );
    }

    private void genScrollBarItem( List<ShopItemData> lgid ) {
        GenScrollController.GenThreeBtnPerPage( lgid, true );
    }

	public static void ClickedFood( string itemType, string itemIndex) {

		string id = GameData.GetFullName( itemType, itemIndex );
		
        bool hasFinishedTask = false;
		// Below the item's unlock level the tap does nothing: nothing is charged and no dialog
		// opens.
		if ( GameData.CurrentPlayerData.playerLv >= GameData.GenericItemDatas[id].unlockLevel) {

			// enough money => purchase item
            if ( GameController.CanSpendRequire( GameData.GenericItemDatas[ id ] ) ) {

                // deduct money
                GameController.SpendRequire( GameData.GenericItemDatas[ id ] );

                _Instance.gameViewController.updateStateBar();

                hasFinishedTask = true;

                FlurryController.LogEvent( "Feed Pet" );
                FlurryController.LogEvent( "Food", "Food Type", id );
            } else {
                // price is not the same

                // basic coin
                if ( !GameController.CanSpend( CurrencyType.BasicCoin, GameData.GenericItemDatas[ id ].getRequestPrice( RequestType.Coins ) ) ) {
                    // The full price failed, so these checks look at basic coins, then premium
                    // coins, then energy, and only the first shortfall gets a dialog.
                    CurrencyViewController.OpenNotEnoughCoinsDialog( GameData.GenericItemDatas[ id ].getRequestPrice( RequestType.Coins ) );
                } else if ( !GameController.CanSpend( CurrencyType.PremiumCoin, GameData.GenericItemDatas[ id ].getRequestPrice( RequestType.PremiumCoins ) ) ) {
                    CurrencyViewController.OpenNotEnoughPCoinsDialog();
                } else if ( !GameController.CanSpendEnergy(  GameData.GenericItemDatas[ id ].getRequestPrice( RequestType.Energy )   ) ) {

                    // OK calls GameController.RecoverEnergy; Cancel has no callback.
                    ConfirmDialogController.OpenConfirmDialogSet2( "Oh NO!", "You've not enough energy!", RequestType.Energy, 100, RequestType.PremiumCoins, 10, "OK", GameController.RecoverEnergy, "Cancel", null );
                }
                
                hasFinishedTask = false;
            }

            // On success the steps run in this order: task bubble reward, event, pet animation,
            // and then the dialog closes.
            if ( hasFinishedTask ) {
                
                // give reward if it is a task
                BubbleController.FinishedTask( BubbleType.Food );

                if ( OnFinishFeedTask != null ) {
                    OnFinishFeedTask( itemType );
                }

                _Instance.petBehaviourController.playGameModeAnimation( itemType, itemIndex );
                CloseFeedPage( false );
            }
		} else {
			// player not enough level
		}
	}

	public static void ClickedBtn(FeedBtnType fbt) {

		switch ( fbt ) {
	        case FeedBtnType.Close:
                AudioController.PlayOneShot(AudioClipID.SFX_Close_Button);
				CloseFeedPage( true );
				break;
		}
	}
}
