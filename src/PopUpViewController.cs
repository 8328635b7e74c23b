/*
 * Chains tutorial and story dialogs: it listens for PopUpSystem.OnClosePopUpDialog and, one frame
 * after a named dialog closes, opens the next dialog, a quest dialog or a new game. It also starts
 * the first dialog after the first mini game and turns shop or beauty level numbers into level-up
 * messages taken from its inspector lists. Listeners are added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopUpViewController : MonoBehaviour {

    static PopUpViewController _Instance;

    public List<string> starLvUpDialogues;
    public List<string> catLvUpDialogues;

	/// <summary>
	/// A duplicate destroys itself before subscribing, so each close is handled once, by the
	/// surviving instance.
	/// </summary>
	void Awake () {
        if (FindObjectsOfType(typeof(PopUpViewController)).Length > 1)
        {
            Debug.LogWarning("more than 1 PopUpViewController");
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;
        addListener();
	}

    private void OnDestroy()
    {
        removeListener();
    }

    void addListener()
    {
        PopUpSystem.OnClosePopUpDialog += onClosePopUpDialog;
        ComicController.OnFinishComic += onFinishComic;
        TitleScreenController.OnFinishFirstMiniGame+=onFinishFirstMiniGame;
    }

    void removeListener()
    {
        PopUpSystem.OnClosePopUpDialog -= onClosePopUpDialog;
        ComicController.OnFinishComic -= onFinishComic;
        TitleScreenController.OnFinishFirstMiniGame -= onFinishFirstMiniGame;
    }


    void onClosePopUpDialog(string popUpType)
    {
        Debug.Log(popUpType);
        // The coroutine is started by method name, so renaming afterCloseDialogAction breaks the
        // chain without a compile error.
        StartCoroutine("afterCloseDialogAction",popUpType);
    }

    IEnumerator afterCloseDialogAction(string popUpType)
    {
        // Waiting one frame runs the next step after the close callback and any other
        // OnClosePopUpDialog listeners have returned.
        yield return null;
        switch (popUpType)
        {
            case "BeforeExamEmma":
                
                break;
                case "BeforeExamOscar":

                break;
                // Intro chain: AfterExamEmma, AfterExamOscar, CatSelection1, CatSelection2, then
                // TitleScreenController.StartNewGame.
                case "AfterExamEmma":
                PopUpSystem.StartPopUp("AfterExamOscar");
                break;
                case "AfterExamOscar":
                PopUpSystem.StartPopUp("CatSelection1");
                break;
                case "FirstQuest1":

                PopUpSystem.StartPopUp("FirstQuest2");
                break;
                case "FirstQuest2":
                QuestViewController.OpenQuestDialog();
                break;
                case "SecQuest":
                QuestViewController.OpenQuestDialog();

                break;
                case "ThirdQuest1":

                PopUpSystem.StartPopUp("ThirdQuest2");

                break;
                case "ThirdQuest2":
                QuestViewController.OpenQuestDialog();

                break;
                case "FourthQuest":
                QuestViewController.OpenQuestDialog();
                break;
                case "FifthQuest1":
                PopUpSystem.StartPopUp("FifthQuest2");

                break;
                case "FifthQuest2":
                PopUpSystem.StartPopUp("FifthQuest3");

                break;
                case "FifthQuest3":
                QuestViewController.OpenQuestDialog();

                break;
                case "SixthQuest1":
                PopUpSystem.StartPopUp("SixthQuest2");

                break;
                case "SixthQuest2":
                PopUpSystem.StartPopUp("SixthQuest3");
                break;
                case "SixthQuest3":
                // Sets the canShowAd flag to 1 when this dialog closes; other values are left
                // alone.
                if (PlayerPrefs.GetInt("canShowAd") == 0)
                {
                    PlayerPrefs.SetInt("canShowAd", 1);
                }
                QuestViewController.OpenQuestDialog();

                break;

		case "CatSelection1":                
			PopUpSystem.StartPopUp ("CatSelection2");
		
			break;
		case "CatSelection2":

			TitleScreenController.StartNewGame();
			break;


        }
    }

    /// <summary>
    /// shopLv indexes catLvUpDialogues directly and must be in range; an empty entry shows nothing.
    /// </summary>
    public static void ShowShopLevelUp(int shopLv)
    {
        PopUpSystem.StartCatLvUp(_Instance.catLvUpDialogues[shopLv]);
    }

    /// <summary>
    /// An empty entry skips the star dialog and runs the achievement check at once. Otherwise the
    /// check runs when the star dialog closes.
    /// </summary>
    public static void ShowBeautyLevelUp(int beautyLv)
    {
        if (_Instance.starLvUpDialogues[beautyLv] == string.Empty)
        {
            PopUpSystem.RankingLvUp();
        }
        else
        {
            PopUpSystem.StartStarLvUp(_Instance.starLvUpDialogues[beautyLv]);
        }
    }

    
    void onFinishComic()
    {
    }

    /// <summary>
    /// Starts the intro chain that afterCloseDialogAction handles.
    /// </summary>
    void onFinishFirstMiniGame()
    {
        PopUpSystem.StartPopUp("AfterExamEmma");
    }

}
