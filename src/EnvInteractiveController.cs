/*
 * Turns taps on scene objects into pet interaction animations. A tap counts only when no purchase,
 * quest or pop-up dialog is open, the pet is at zero size and the game is in its normal mode.
 * Handlers are attached to static events in Start and detached in OnDestroy. An accepted tap
 * switches the game and pet into interactive state, plays the item's animation and blocks further
 * taps. The block lifts a set time after the pet reports that its happy animation has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnvInteractiveController : MonoBehaviour {

    public PetBehaviourController petBehaviourController;

    /// <summary>
    /// Set on the first accepted tap and not reset by this class, so after that each
    /// happy-animation finish starts the countdown.
    /// </summary>
    private bool _isActiveAnimation  = false;
    private bool _canClick = true;

    /// <summary>
    /// Seconds that taps stay blocked after the happy animation ends; read by countDownBtnActive.
    /// </summary>
    private float _countForUnclickableTime = 1f;
    /// <summary>
    /// False from an accepted tap until the countdown finishes; while it is false, taps are
    /// ignored.
    /// </summary>
    private bool _finishCountDown = true;

    //=================================================================================

    void Start() {
        addListener ();
    }

    void OnDestroy() {
        removeListener ();
    }

    private void addListener() {
        EnvInteractiveDetector.OnClickedInteractiveDetector += onClickedInteractiveDetector;

        QuestViewController.OnQuestDialogActive += onQuestDialogActive;
        PurchaseViewController.OnPurchaseDialogActive += onPurchaseDialogActive;

        PetBehaviourController.OnFinishedHapyAnimation += onFinishedHappyAnimation;
    }

    private void removeListener() {
        EnvInteractiveDetector.OnClickedInteractiveDetector -= onClickedInteractiveDetector;

        QuestViewController.OnQuestDialogActive -= onQuestDialogActive;
        PurchaseViewController.OnPurchaseDialogActive -= onPurchaseDialogActive;

        PetBehaviourController.OnFinishedHapyAnimation -= onFinishedHappyAnimation;
    }

    //=================================================================================

    private void onPurchaseDialogActive( List<string> ls ) {
        if ( ls.Count > 0 ) {
            _canClick = false;
        } else {
            _canClick = true;
        }
    }

    private void onFinishedHappyAnimation() {
        if ( _isActiveAnimation ) {
            StartCoroutine(countDownBtnActive());
        }
    }

    private void onClickedInteractiveDetector( string itemType, string itemIndex ) {
        
        // check if purchase dialog is open
        if ( PurchaseViewController.HaveOpenedPurchaseView() ) {
            return;
        }

        // check if the quest dialog is open
        if ( QuestViewController.HaveOpenQuestDialog() ) {
            return;
        }
        
        if ( PopUpSystem.HaveOpenPopUpDialog() ) {
            return;
        }

        // the detector is at the count down state which cannot be clickable
        if ( !_finishCountDown ) {
            return;
        }

        // at first prevent clicking detector when the pet bigger than small size
        if ( !petBehaviourController.isAtZeroAlready ) {
            return;
        }

        // change state
        if ( MainSceneController.CurrentGameState == GameState.InGameMode ) {
            // Reached only from the normal game mode; in other states the tap is dropped and the
            // countdown flag stays true.
            MainSceneController.ChangeGameState( GameState.InInteractive );
            petBehaviourController.changePetGameModeState( PetGameModeState.Interactive );
                
            // perform animation
            petBehaviourController.playGameModeAnimation( itemType, itemIndex ); 

            _isActiveAnimation = true;
                
            _finishCountDown = false;

            // Logs the played item's display name, looked up by the full id built from type and
            // index.
            FlurryController.LogEvent( "Environment Interactive", "Played", GameData.GenericItemDatas[ GameData.GetFullName( itemType, itemIndex ) ].itemName );
        }
    }

    private void onQuestDialogActive( List<string> ls ) {
        if ( ls.Count > 0 ) {
            _canClick = false;
        } else {
            _canClick = true;
        }
    }

    /// <summary>
    /// Waits _countForUnclickableTime seconds, 1 by default, and then lets taps through again.
    /// </summary>
    private IEnumerator countDownBtnActive() {
        yield return new WaitForSeconds( _countForUnclickableTime );
        _finishCountDown = true;
    }
}
