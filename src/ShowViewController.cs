using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Singleton for the competition map dialog: paging by region, entering a competition and the
/// notice-dialog guard.
/// </summary>
public class ShowViewController : MonoBehaviour {
    public ScrollBarController scrollBarController; 
    public static ShowViewController _Instance;
    public ShowResultDialogViewController showResultDialogViewController;
    public PetInteractiveController petInteractiveController;
    public GameViewController gameViewController;

    private string _currentCompRegion;
    private string _currentCompIndex;

    private bool _inNoticeDialog;

    void Awake() {
        if(FindObjectsOfType(typeof(ShowViewController)).Length>1) {
            Debug.LogWarning("More than 1 Show Page Controller");
            DestroyImmediate(this.gameObject);
            return;
        }

        _Instance=this;
        init();
    }

    private void init() {
        addListener();
    }

    void OnDestroy() {
        removeListener();
    }

    private void addListener() {
        NoticeDialogController.OnClickedCloseNoticeDialog += onClickedCloseNoticeDialog;
        NoticeDialogController.OnOpenNoticeDialog += onOpenNoticeDialog;
    }

    private void removeListener() {
        NoticeDialogController.OnClickedCloseNoticeDialog -= onClickedCloseNoticeDialog;
        NoticeDialogController.OnOpenNoticeDialog -= onOpenNoticeDialog;
    }

    /*
     * game event set
     */
    private void cancelShow() {
        if(MainSceneController.CurrentGameState!=GameState.InShowSelection) {
            return;
        }
    }

    private void confirmShow() {
        if(MainSceneController.CurrentGameState!=GameState.InShowSelection) {
            return;
        }
    }

    /// <summary>
    /// The flag is cleared one frame later so the same tap that closed the notice cannot also
    /// trigger a map button.
    /// </summary>
    private void onClickedCloseNoticeDialog() {
        if(MainSceneController.CurrentGameState!=GameState.InShowSelection) {
            return;
        }
        StartCoroutine(leaveNoticeDialog());
    }

    private void onOpenNoticeDialog() {
        if(MainSceneController.CurrentGameState!=GameState.InShowSelection) {
            return;
        }
        _inNoticeDialog=true;
    }

    /*
     * Interface UI method
     * after triggerring call method, program will call corresponding menthods and fetch data to generate page
     */
    public static void OpenShowPage() {
        OpenShowPage(0);
    }

    /*
     * Interface UI method
     * after triggerring call method, program will call corresponding menthods and fetch data to generate page
     */
    public static void OpenShowPage(int page) {

        // The region name is looked up from the page number and becomes null when no region maps
        // to that page; refreshShowMap later uses it as a key.
        _Instance._currentCompRegion=_Instance.checkCurrentRegion(page);
        DialogController.OpenDialog("MapDialog");
        _Instance.enableScrollBar(true);
        _Instance.genScrollBarItem(page);
        _Instance.petInteractiveController.changePetGameState(PetGameModeState.Show);
        DialogBtnController.UpdateCurrentDialogType("Show");

        GameController.showAD(true);
    }

    public static void CloseShowPage(bool needBackMenu) {
        if ( DialogController.GetCurrentNumOfOpenedDialog() > 1 ){
            return;
        }

        DialogController.CloseDialog("MapDialog");
        _Instance.enableScrollBar(false);

        if(needBackMenu) {
            MainSceneController.ChangeGameState(GameState.InGameMode);
            GameViewController.DisplayUISet(GameViewMode.MainMenuDisplay);
        }
        GameController.showAD(false);

    }

    public void enableScrollBar(bool b) {
        scrollBarController.callEnableScrollBar(b);
    }

    private void genScrollBarItem(int page) {
        GenScrollController.GenMap(this, page);
    }

    //when the function call, prepare to prompt msg box i.e.(spend coin)
    //when request confirm function control the spend coin, call private method to do changing, or called the not shop msg box
    public static void ClickedFood(string itemType, string itemIndex) {



    }

    /*
     * click comp btn
     * there is three kind of situation:
     * 1. status: finished or not finished
     * 2. has or has not reached comp requirement
     * 3. enough or not enough resources
     */
    public void clickedMapBtn(string compRegion, string compIndex, MiniGameDialogBtnType mdbt) {
        _currentCompIndex=compIndex;
        _currentCompRegion=compRegion;

        switch(mdbt) {
            case MiniGameDialogBtnType.Lock:
                AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
                openNotEnoughLvMsg();
                break;
            case MiniGameDialogBtnType.Wait:
                AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
                openInstantFinishDialog();
                break;
            case MiniGameDialogBtnType.Finished:
                AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
                openFinishNotice();
                break;
            default:
                AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
                joinComp(compRegion, compIndex);
                break;
        }
    }

    /// <summary>
    /// Only one competition can be pending at a time: with any finish data present, the result page
    /// for it is shown instead of the join dialog.
    /// </summary>
    public void joinComp(string compRegion, string compIndex) {
        // if in notice dialog, then leave here
        if(_inNoticeDialog) {
            return;
        }

        // check whether need to open window, otherwise will pass the information to dialog game
        
        if(GameData.CompFinishTimeData.Count<1) {
            // check whether enough resource, otherwise will pop up the message dialog

            int energyPrice = GameData.MiniGameDatas[GameData.GetRankFullName(compRegion, compIndex)].getRequestPrice(RequestType.Energy);
            MiniGameData gmd=GameData.MiniGameDatas[GameData.GetRankFullName(compRegion, compIndex)];
            // need to show the notice dialog
            // modify dialog type
            ConfirmDialogController.OpenConfirmDialogSet3(gmd.name, energyPrice.ToString(), gmd.bossName, gmd.enemyIconPath, "GO", startMiniGame, "Cancel", null);
            
        } else {
            foreach ( KeyValuePair<string, MiniGameCompleteGameData> pair in GameData.CompFinishTimeData)
            {
                showResultDialogViewController.showResultPage(pair.Value.compRegion, pair.Value.compIndex);
            }
        }
    }

    /* 
     * start game check! current game State == should inside show Page
     * basical, it will set the data , including mini game data, pet data, ui set, game state
    */
    public void startMiniGame() {
        // Uses the fields stored by clickedMapBtn, because the confirm dialog calls this with no
        // arguments.
        MiniGameData gmd=GameData.MiniGameDatas[GameData.GetRankFullName(_currentCompRegion, _currentCompIndex)];

        int energyPrice=gmd.getRequestPrice(RequestType.Energy);
        if(GameController.CanSpendRequire(gmd)) {
            // Energy is spent and the notice list refreshed before the scene changes, and the map
            // is closed without returning to the main menu.
            GameController.showAD(false);

            BubbleController.FinishedTask(3);

            GameController.SpendRequire(gmd);

            MainSceneController.RefreshMiniGameNoticeDialogList();

            FlurryController.LogEvent("Mini Game", "Play", GameData.GetFullName(_currentCompRegion,_currentCompIndex));
            // paramater of routine: mini-game type and item name
            MainSceneController.ToMiniGameScene(_currentCompRegion, _currentCompIndex);

            // could be called after back to menu successfully
            CloseShowPage(false);
        } else {

            // need to show the notice dialog
            // modify dialog type

            ConfirmDialogController.OpenConfirmDialogSet2(GameData.MiniGameDatas[GameData.GetRankFullName(_currentCompRegion, _currentCompIndex)].name, TextUtils.WordWrap("Oh no! You don't have enough energy! Recover?", 30), RequestType.Energy,100, RequestType.PremiumCoins,10,"OK", GameController.RecoverEnergy, "Cancel",
                null);
            TipsSystem.ShowGameTips(TipsType.RefillEnergy);
        }
    }

    /*
     * click btn function
     */
    public static void ClickedBtn(ShowBtnType sbt) {
        if ( PurchaseViewController.HaveOpenedPurchaseView()){
            return;
        }

        switch(sbt) {
            case ShowBtnType.Close:
            AudioController.PlayOneShot(AudioClipID.SFX_Close_Button);
            CloseShowPage(true);
            break;
        }
    }

    /*
     * public operation
     */
    public void openInstantFinishDialog() {
        if(_inNoticeDialog) {
            return;
        }

        showResultDialogViewController.showInstantFinishPage(_currentCompRegion, _currentCompIndex);
    }

    /// <summary>
    /// Returns the first region whose page number matches.
    /// </summary>
    private string checkCurrentRegion(int page) {
        foreach ( KeyValuePair<string,int> pair in GameData.MinigameNavigationDatas )
        {
            if (pair.Value == page )
            {
                return pair.Key;
            }
        }

        return null;
    }

    public void openFinishNotice() {
        showResultDialogViewController.showResultPage(_currentCompRegion, _currentCompIndex);
    }

    public void openNotEnoughLvMsg() {
        if(_inNoticeDialog) {
            return;
        }

        MiniGameData mgd=GameData.MiniGameDatas[GameData.GetRankFullName(_currentCompRegion, _currentCompIndex)];
        int requireLv = GameData.MiniGameDatas[GameData.GetRankFullName(_currentCompRegion, _currentCompIndex)].unlockLv;

        NoticeDialogController.OpenNoticeDialog(mgd.name, "Unlock By Star Lv " + requireLv.ToString(), "OK");
    }

    public void closeInstantFinishDialog() {

    }

    public void refreshShowMap() {
        Debug.Log(_currentCompRegion);
        genScrollBarItem(GameData.MinigameNavigationDatas[_currentCompRegion]);

    }

    public IEnumerator leaveNoticeDialog() {
        yield return null;
        _inNoticeDialog=false;
    }
}
