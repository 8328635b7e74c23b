/*
 * Handles the end of a competition. It can buy an instant finish with premium coins, and it ranks
 * the saved score against the competition's AI marks. It then updates win and placing statistics
 * and pays rewards that shrink with the ranking. getRanking reads the competition's entry in
 * CompFinishTimeData, so winComp or getGift has to run before finishComp removes that entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowController : MonoBehaviour {

    public ShowResultDialogViewController showResultDialogViewController;
    public ShowViewController showViewController;

    // Use this for initialization
    void Start () {
    
    }

    /*
     * check if the instant finish windows is closed by user or not
     */
    public void changeToDisplayInstantFinishState() {
        // Showing the instant-finish window hides the main UI and puts the game in
        // InShowSelection.
        GameViewController.DisplayUISet(GameViewMode.HideMainShowStatus);
        MainSceneController.ChangeGameState(GameState.InShowSelection);
    }

    public void changeToCancelInstantFinishState() {
        // When the map dialog is still open, the state is left unchanged.
        if (DialogController.CheckDialogIsActive("MapDialog") == false){
            MainSceneController.ChangeGameState(GameState.InGameMode);
            GameViewController.DisplayUISet(GameViewMode.MainMenuDisplay);
            GameViewController.UpdateMenuBtnIcon(true);
        }
    }

    /* if the user click instant finish windows ok!
     * this function is where to process the event befor finish the comp
     * in this senario, price is the sample show the confirm window, replace by itself
     * assert to call the instant finish comp function (finishComp);
     */
    public bool boughtInstantFinish(string compRegion, string compIndex) {
        string compName=GameData.GetRankFullName(compRegion, compIndex);
        // Price comes from the competition's instantFinishPrice, always in premium coins.
        int price=GameData.MiniGameDatas[compName].instantFinishPrice;

        if(GameController.CanSpend(CurrencyType.PremiumCoin, price)) {
            GameController.SpendCoins(CurrencyType.PremiumCoin, price);
            // Records the current time as the finish time and saves, then returns true; a
            // shortfall opens the purchase dialog and returns false.
            GameData.CompFinishTimeData[compName].finishTime=System.DateTime.Now;
            GameController.SaveMiniGameData();
            return true;
        } else {
            notEnoughtMoneyDialog(CurrencyType.PremiumCoin);
            return false;
        }
    }

    public void notEnoughtMoneyDialog(CurrencyType ct) {
        if(ct==CurrencyType.BasicCoin) {
            DialogController.OpenDialog("ConvertCoins");
        } else {
            DialogController.OpenDialog("InAppPurchase");
        }
    }

    /* main function to do finish a comp
     * process called several function to handle the award, result status by ranking
     */
    public void finishComp(string compName) {
        // Game Stastics
        if(!GameData.WonCompDatas.ContainsKey(compName)) {
            // New entries start at 4, the worst ranking, so the Min below keeps the best ranking
            // ever reached.
            GameData.WonCompDatas.Add(compName, 4);
        }
        if(!GameData.MiniGameStatisticsDatas.ContainsKey(compName)) {
            GameData.MiniGameStatisticsDatas.Add(compName, new MiniGameStatistics());
        }
        // getRanking must run before the Remove below because it reads this competition's finish
        // data.
        GameData.WonCompDatas[compName]=Mathf.Min(getRanking(compName), GameData.WonCompDatas[compName]);
        switch(getRanking(compName)) {
            case 1:
                GameData.MiniGameStatisticsDatas[compName].numOfGetChampion++;
                break;
            case 2:
                GameData.MiniGameStatisticsDatas[compName].numOfGetSecond++;
                break;
            case 3:
                GameData.MiniGameStatisticsDatas[compName].numOfGetThird++;
                break;
            case 4:
                GameData.MiniGameStatisticsDatas[compName].numOfFinishGame++;
                break;
        }

        // remove Compdata
        Debug.Log("show controller remove data");
        GameData.CompFinishTimeData.Remove(compName);

        GameData.UpdateOwnedRank();
    }

    public void winComp(string compName) {
        getGift(compName);
    }

    public void getGift(string compName) {
        int ranking=getRanking(compName);

        MiniGameData mgd=GameData.MiniGameDatas[compName];
        for(int i=0; i<mgd.expInfo.Count; i++) {
            switch(mgd.expInfo[i].expType) {
                case ExpType.BeautyExp:
                    // The reward is divided by the ranking and rounded up; for example, 10
                    // experience at rank 3 gives ceil(3.33) = 4.
                    GameController.SetBeautyExp((int)Mathf.Ceil(mgd.expInfo[i].getExp/(float)ranking));
                    break;
                case ExpType.Happiness:
                    GameController.SetHappy((int)Mathf.Ceil(mgd.expInfo[i].getExp/(float)ranking));
                    break;
                case ExpType.ShopExp:
                    GameController.SetShopExp((int)Mathf.Ceil(mgd.expInfo[i].getExp/(float)ranking));
                    break;
                case ExpType.Coins:
                    GameController.AddCoins(CurrencyType.BasicCoin, (int)Mathf.Ceil(mgd.expInfo[i].getExp/(float)ranking));
                break;
            }
        }
    }

    public int getRanking(string compName) {

        // Rank 4 is the result when the score beats none of the marks.
        int ranking=4;

        int[] aiRank= getCurrentGameAIRank(compName);
        int score=(GameData.CompFinishTimeData)[compName].totalMark;

        // Marks are scanned in order and the first one below the score sets the rank; for example,
        // marks {90,70,50} and score 75 give rank 2.
        for ( int i =0; i < aiRank.Length; i ++){
            if (aiRank[i]<score){
                ranking=i+1;
                break;
            }
        }
        return ranking;
    }

    public int[] getCurrentGameAIRank(string compName) {
        return GameData.MiniGameDatas[compName].rankMark;
    }
}
