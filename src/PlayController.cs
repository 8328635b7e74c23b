/*
 * Runs the play dialog. Opening it fills the scroll bar with play shop items, sets the pet's play
 * state and shows an ad. Tapping an item tries to buy it. An affordable item is charged, reported
 * as a finished play task and played as a pet animation, and the dialog closes without returning
 * to the menu. A failed purchase shows a dialog for the first lacking resource, plus the refill
 * tip when energy is short. Static methods act through _Instance, set in Awake for the first
 * controller only.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayController : MonoBehaviour {

    /// <summary>
    /// Raised with the item type after a successful purchase; skipped when nobody has subscribed.
    /// </summary>
    public static System.Action<string> OnFinishPlayTask;	                // item type

    public ScrollBarController scrollBarController;
	public static PlayController _Instance;

    public PetInteractiveController petInteractiveController;
    public PetBehaviourController petBehaviourController;
    public GameViewController gameViewController;

    //======================================================================================

    void Awake() {
        if (FindObjectsOfType(typeof(PlayController)).Length > 1){
            Debug.LogWarning("More than 1 Play Controller");
            DestroyImmediate(gameObject);
        } else {
            _Instance = this;
            init ();
        }
    }

    private void init() {

    }

    private void addListener() {

    }

    private void removeListener() {

    }

    //=======================================================================================

    public static void OpenPlayPage() {
        DialogController.OpenDialog("PlayDialog");
        _Instance.enableScrollBar( true );
        _Instance.genScrollBarItem( GameData.PlayShopItemDatas );
        _Instance.petInteractiveController.changePetGameState(  PetGameModeState.Play );

        // display control btn type
        DialogBtnController.UpdateCurrentDialogType( "Play" );

        GameController.showAD(true);
    }

    public static void ClosePlayPage( bool needBackMenu ) {
        // Returns early while any other dialog is also open, leaving the play dialog, scroll bar
        // and ad in place.
        if (DialogController.GetCurrentNumOfOpenedDialog() > 1) {
            return;
        }

        DialogController.CloseDialog("PlayDialog");
        _Instance.enableScrollBar( false );
        
        // The close button passes true to return to main game mode and the menu UI; false after a
        // purchase leaves both unchanged.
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

    public static void ClickedPlay( string itemType, string itemIndex ) {

        string id = GameData.GetFullName( itemType, itemIndex );

        bool hasFinishedTask = false;
        // The unlock check uses the player level; below it the tap does nothing, with no charge
        // and no dialog.
        if ( GameData.CurrentPlayerData.playerLv >= GameData.GenericItemDatas[id].unlockLevel) {
            // enough money => purchase item
            if ( GameController.CanSpendRequire( GameData.GenericItemDatas[ id ] ) ) {

                // deduct money
                GameController.SpendRequire( GameData.GenericItemDatas[ id ] );

                _Instance.gameViewController.updateStateBar();
                
                hasFinishedTask = true;

                FlurryController.LogEvent( "Playing With Pet" );
                FlurryController.LogEvent( "Play", "Play Type", id );
            } else {
                // price is not the same

                // basic coin
                if ( !GameController.CanSpend( CurrencyType.BasicCoin, GameData.GenericItemDatas[ id ].getRequestPrice( RequestType.Coins ) ) ) {
                    // The full price failed; the checks look at basic coins, then premium coins,
                    // then energy, and only the first shortfall gets a dialog.
                    CurrencyViewController.OpenNotEnoughCoinsDialog( GameData.GenericItemDatas[ id ].getRequestPrice( RequestType.Coins ) );
                } else if ( !GameController.CanSpend( CurrencyType.PremiumCoin, GameData.GenericItemDatas[ id ].getRequestPrice( RequestType.PremiumCoins ) ) ) {
                    CurrencyViewController.OpenNotEnoughPCoinsDialog();
                } else if ( !GameController.CanSpendEnergy(  GameData.GenericItemDatas[ id ].getRequestPrice( RequestType.Energy )   ) ) {

                    // OK calls GameController.RecoverEnergy; Cancel has no callback.
                    ConfirmDialogController.OpenConfirmDialogSet2( "Oh NO!", "You've not enough energy!", RequestType.Energy, 100, RequestType.PremiumCoins, 10, "OK", GameController.RecoverEnergy, "Cancel", null );
                    TipsSystem.ShowGameTips( TipsType.RefillEnergy );
                }

                hasFinishedTask = false;
            }

            // The task bubble reward, event, animation and close run only after a successful
            // charge.
            if ( hasFinishedTask ) {
                BubbleController.FinishedTask( BubbleType.Play );

                if ( OnFinishPlayTask != null ) {
                    OnFinishPlayTask( itemType );
                }

                _Instance.petBehaviourController.playGameModeAnimation( itemType, itemIndex ); 
                ClosePlayPage( false );
            }

        } else {
            // player not enough level
        }
    }

	public static void ClickedBtn(PlayBtnType pbt) {

        // The close button is ignored while the purchase view is open.
        if ( PurchaseViewController.HaveOpenedPurchaseView() ) {
            return;
        }

		switch ( pbt ) {
	        case PlayBtnType.Close:
                AudioController.PlayOneShot(AudioClipID.SFX_Close_Button);
				ClosePlayPage( true );
				break;
		}
	}
}
