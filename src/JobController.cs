/*
 * Runs the job dialog. Opening it fills the scroll bar with job shop items, sets the pet's jobs
 * state and shows an ad. Tapping a job charges its cost and plays it as a pet animation. Unlike
 * the feed flow, the unlock check compares the pet's beauty level rather than the player level,
 * and an energy shortfall also shows the refill tip. Static methods act through _Instance, set in
 * Awake for the first controller only.
 */
using UnityEngine;
using System.Collections.Generic;

public class JobController : MonoBehaviour {

    /// <summary>
    /// Raised with the job's item type after a successful purchase; skipped when nobody has
    /// subscribed.
    /// </summary>
    public static System.Action<string> OnFinishJobTask;                                    // item type

    public ScrollBarController scrollBarController;
    public static JobController _Instance;

    public PetInteractiveController petInteractiveController;
    public PetBehaviourController petBehaviourController;
    public GameViewController gameViewController;

    //======================================================================================

    void Awake() {
        if (FindObjectsOfType(typeof(JobController)).Length > 1){
            Debug.LogWarning("More than 1 Job Controller");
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

    public static void OpenJobPage() {
        // Opens at once in the calling frame, with no coroutine delay.
        DialogController.OpenDialog("JobDialog");
        _Instance.enableScrollBar( true );
        _Instance.genScrollBarItem( GameData.JobShopItemDatas );
        _Instance.petInteractiveController.changePetGameState(  PetGameModeState.Jobs );

        // display control btn type
        DialogBtnController.UpdateCurrentDialogType( "Job" );

        GameController.showAD(true);
    }

    public static void CloseJobPage( bool needBackMenu ) {

        // Returns early while any other dialog is also open, so nothing closes and the ad stays
        // shown.
        if (DialogController.GetCurrentNumOfOpenedDialog() > 1) {
            return;
        }

        DialogController.CloseDialog("JobDialog");
        _Instance.enableScrollBar( false );
        
        // The close button passes true to return to main game mode and the menu UI; false after a
        // job leaves both as they are.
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

    public static void ClickedJob( string itemType, string itemIndex) {

        string id = GameData.GetFullName( itemType, itemIndex );

        bool hasFinishedTask = false;
        // The check uses the pet's beauty level; below the job's unlock level the tap is ignored,
        // with no charge and no dialog.
        if ( GameData.CurrentPetData.beautyLv >= GameData.GenericItemDatas[id].unlockLevel) {
            // enough money => purchase item
            if ( GameController.CanSpendRequire( GameData.GenericItemDatas[ id ] ) ) {

                // deduct money
                GameController.SpendRequire( GameData.GenericItemDatas[ id ] );

                _Instance.gameViewController.updateStateBar();

                hasFinishedTask = true;

                FlurryController.LogEvent( "Training Pet" );
                FlurryController.LogEvent( "Training", "Training Type", id );
            } else {
                // price is not the same

                // basic coin
                if ( !GameController.CanSpend( CurrencyType.BasicCoin, GameData.GenericItemDatas[ id ].getRequestPrice( RequestType.Coins ) ) ) {
                    // The full price failed, so these checks find the first lacking resource in
                    // the order basic coins, premium coins, energy, and show one dialog for it.
                    CurrencyViewController.OpenNotEnoughCoinsDialog( GameData.GenericItemDatas[ id ].getRequestPrice( RequestType.Coins ) );
                } else if ( !GameController.CanSpend( CurrencyType.PremiumCoin, GameData.GenericItemDatas[ id ].getRequestPrice( RequestType.PremiumCoins ) ) ) {
                    CurrencyViewController.OpenNotEnoughPCoinsDialog();
                } else if ( !GameController.CanSpendEnergy(  GameData.GenericItemDatas[ id ].getRequestPrice( RequestType.Energy )   ) ) {

                    ConfirmDialogController.OpenConfirmDialogSet2( "Oh NO!", "You've not enough energy!", RequestType.Energy, 100, RequestType.PremiumCoins, 10, "OK", GameController.RecoverEnergy, "Cancel", null );
                    // Besides the energy dialog, this shortfall also shows the refill tip.
                    TipsSystem.ShowGameTips( TipsType.RefillEnergy );
                }

                hasFinishedTask = false;
            }
            
            // On success the task bubble reward, the event, the pet animation and the close with
            // needBackMenu false run in that order.
            if ( hasFinishedTask ) {
                
                // give reward if it is a task
                BubbleController.FinishedTask( BubbleType.Jobs );

                if ( OnFinishJobTask != null ) {
                    OnFinishJobTask( itemType );
                }

                _Instance.petBehaviourController.playGameModeAnimation( itemType, itemIndex );
                CloseJobPage( false );
            }
        } else {
            // player not enough level
        }
    }

    public static void ClickedBtn(JobBtnType jbt) {

        // While the purchase view is open, the close button is ignored.
        if ( PurchaseViewController.HaveOpenedPurchaseView() ) {
            return;
        }
        
		switch ( jbt ) {
	        case JobBtnType.Close:
                AudioController.PlayOneShot(AudioClipID.SFX_Close_Button);
				CloseJobPage( true );
				break;
		}
    }
}
