/*
 * Drives a set of scene dialogs from static entry points. Inspector-configured PopUpType entries
 * are registered by name in the static PopUpDatas table. Each Start call that opens a dialog sets
 * the static CurrentPopUpType before opening the matching page, so later calls such as CloseDialog
 * act on whichever type was opened last. Closing plays a short scale bounce through iTween, whose
 * completion callbacks call back into this object by method name and finally hide the page, update
 * the open list and raise OnClosePopUpDialog. Tutor dialogs also page through the prefabs listed
 * in popUpPath using the next and previous buttons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PopUpType
{
    /// <summary>
    /// Key into PopUpDatas; when a name repeats, the later entry is ignored and the first is kept.
    /// </summary>
    public string popUpTypeName;
    /// <summary>
    /// Resources paths of the tutorial page prefabs, one per page; only read for Tutor dialogs.
    /// </summary>
    public string[] popUpPath;
    /// <summary>
    /// Text for the Emma, Jamie and Oscar pages, passed to TextUtils.WordWrap with a width argument
    /// of 30.
    /// </summary>
    public string popUpMsg;
    /// <summary>
    /// Clip id passed to AudioController.PlayOneShot when the page opens; an empty string plays
    /// nothing.
    /// </summary>
    public string popUpSFX;
    public PopUpDialogType popUpDialogType;
}

public class PopUpSystem : MonoBehaviour
{
    /// <summary>
    /// Raised only after the close animation has finished, not when the close starts.
    /// </summary>
    public static Action<string> OnClosePopUpDialog;
    public static Action OnOpenPopUpDialog;

    static PopUpSystem _Instance;

    public PopUpType[] popUpType;

    /// <summary>
    /// Static, so entries outlive this component; a later instance adds only names not already
    /// present.
    /// </summary>
    public static Dictionary<string, PopUpType> PopUpDatas = new Dictionary<string, PopUpType>();
    /// <summary>
    /// Type names that have been opened and not yet fully closed; each name appears at most once.
    /// </summary>
    public static List<string> openedPopUpDialog = new List<string>();

    public GameObject tutorPage;
    public GameObject oscarPage;
    public GameObject emmaPage;
    public GameObject jamiePage;
    public GameObject catLvUpPage;
    public GameObject starLvUpPage;
    public GameObject popUpMsgDialog;
    public GameObject loginFacebookDialog;
    public GameObject loadingPage;

    public TextMesh oscarText;
    public TextMesh emmaText;
    public TextMesh jamieText;
    public TextMesh catLvUpText;
    public TextMesh starLvUpText;

    public TextMesh popUpMsgText;

    public GameObject nextPageBtn;
    public GameObject previousPageBtn;
    public GameObject closeBtn;


    /// <summary>
    /// Shared state of the dialog in focus: the tutorial page index, the active type name and the
    /// spawned tutorial prefab.
    /// </summary>
    static int CurrentPage;
    static string CurrentPopUpType;
    static GameObject TutorialObj;

    public static bool IsInTutorMode = false;

    /// <summary>
    /// The close bounce scales up by this ratio over dialogBoundingTime seconds and back over the
    /// same time. With 1.05 and 0.1, a dialog at scale 1 reaches 1.05 and returns to 1 after 0.2
    /// seconds in total.
    /// </summary>
    public Vector3 dialogScaleRatio = new Vector3(1.05f, 1.05f, 1.05f);
    public float dialogBoundingTime = 0.1f;
    /// <summary>
    /// Scale captured at the start of a close bounce and restored at its end. Because this is a
    /// single field, it holds one bounce at a time.
    /// </summary>
    Vector3 currentDialogOrgScale;

    /// <summary>
    /// Type whose close animation is running. CloseDialog sets it to block repeated closes, and the
    /// page-specific close methods reset it to empty.
    /// </summary>
    string _currentClosingDialog;

    /// <summary>
    /// Later duplicates destroy themselves before init, so _Instance and PopUpDatas come from the
    /// first system.
    /// </summary>
    void Start()
    {
        if (FindObjectsOfType(typeof(PopUpSystem)).Length > 1)
        {
            Debug.LogWarning("more than 1 pop up system");
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;
        init();
    }

    void init()
    {
        for (int i = 0; i < popUpType.Length; i++)
        {
            if (!PopUpDatas.ContainsKey(popUpType[i].popUpTypeName))
            {
                PopUpDatas.Add(popUpType[i].popUpTypeName, popUpType[i]);
            }
            else
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("popUpType repeat");
                }
            }
        }
    }

    /// <summary>
    /// Requires a PopUpDatas entry named popUpMsg, since the page reads its sound and openDialog
    /// reads its dialog type. The page itself is opened here with the given text, and openDialog
    /// only records it as open.
    /// </summary>
    public static void StartPopUpMsg(string msg)
    {
        CurrentPopUpType = "popUpMsg";
        _Instance.openPopUpMsgPage(msg);
        _Instance.openDialog();
    }

    public static void RankingLvUp()
    {
        _Instance.checkRanking();
    }

    /// <summary>
    /// An empty message opens nothing and leaves CurrentPopUpType unchanged. A StarLvUp entry must
    /// exist in PopUpDatas, as must a CatLvUp entry for the next method.
    /// </summary>
    public static void StartStarLvUp(string msg)
    {
        if (msg == string.Empty)
        {
            return;
        }
        CurrentPopUpType = "StarLvUp";
        _Instance.openStarLvUpPage(msg);
        _Instance.openDialog();
    }

    public static void StartCatLvUp(string msg)
    {
        if (msg == string.Empty)
        {
            return;
        }
        CurrentPopUpType = "CatLvUp";
        _Instance.openCatLvUpPage(msg);
        _Instance.openDialog();
    }

    /// <summary>
    /// The page index is reset so that a Tutor type starts at its first prefab.
    /// </summary>
    public static void StartPopUp(string type)
    {
        CurrentPage = 0;
        CurrentPopUpType = type;
        _Instance.openDialog();
    }

    /// <summary>
    /// Emma, Jamie, Oscar, login and Tutor pages open here. CatLvUp, StarLvUp and PopUpMsg pages
    /// are opened by their Start methods before this call, and Loading opens nothing. Every type is
    /// then added to openedPopUpDialog once, and OnOpenPopUpDialog is raised.
    /// </summary>
    public void openDialog()
    {
        switch (PopUpDatas[CurrentPopUpType].popUpDialogType)
        {
            case PopUpDialogType.Emma:
                openEmmaPage();
                break;
            case PopUpDialogType.Jamie:
                openJamiePage();
                break;
            case PopUpDialogType.Oscar:
                openOscarPage();
                break;
            case PopUpDialogType.CatLvUp:
                break;
            case PopUpDialogType.StarLvUp:
                break;
            case PopUpDialogType.PopUpMsg:
                break;
            case PopUpDialogType.FacebookLogin:
                openFacebKookPage();
                break;
            case PopUpDialogType.Loading:
                break;
            case PopUpDialogType.Tutor:
                tutorPage.SetActiveRecursively(true);
                updateTutorPage();
                IsInTutorMode = true;
                break;
        }
        if (!openedPopUpDialog.Contains(CurrentPopUpType))
        {
            openedPopUpDialog.Add(CurrentPopUpType);
        }

        if (OnOpenPopUpDialog != null)
        {
            OnOpenPopUpDialog.Invoke();
        }
    }

    /// <summary>
    /// Replaces the tutorial prefab with popUpPath[CurrentPage] of the current type, so
    /// CurrentPopUpType must name a Tutor entry.
    /// </summary>
    public void updateTutorPage()
    {

        if (TutorialObj != null)
        {
            Destroy(TutorialObj);
        }
        TutorialObj = Instantiate(Resources.Load(PopUpDatas[CurrentPopUpType].popUpPath[CurrentPage])) as GameObject;
        // The prefab is positioned and scaled relative to this object first. Assigning
        // Transform.parent keeps the world placement, so after the move under tutorPage it keeps
        // that position and scale.
        TutorialObj.transform.parent = gameObject.transform;
        TutorialObj.transform.localPosition = Vector3.zero;
        TutorialObj.transform.localScale = gameObject.transform.localScale;

        TutorialObj.transform.parent = tutorPage.transform;
        updatePageBtn();

    }

    public void openEmmaPage()
    {
        emmaPage.SetActiveRecursively(true);
        emmaText.text = TextUtils.WordWrap(PopUpDatas[CurrentPopUpType].popUpMsg, 30);

        if (PopUpDatas[CurrentPopUpType].popUpSFX != string.Empty)
        {
            AudioController.PlayOneShot(PopUpDatas[CurrentPopUpType].popUpSFX);
        }
    }

    public void openJamiePage()
    {
        jamiePage.SetActiveRecursively(true);
        jamieText.text = TextUtils.WordWrap(PopUpDatas[CurrentPopUpType].popUpMsg, 30);

        if (PopUpDatas[CurrentPopUpType].popUpSFX != string.Empty)
        {
            AudioController.PlayOneShot(PopUpDatas[CurrentPopUpType].popUpSFX);
        }
    }

    public void openOscarPage()
    {
        oscarPage.SetActiveRecursively(true);
        oscarText.text = TextUtils.WordWrap(PopUpDatas[CurrentPopUpType].popUpMsg, 30);

        if (PopUpDatas[CurrentPopUpType].popUpSFX != string.Empty)
        {
            AudioController.PlayOneShot(PopUpDatas[CurrentPopUpType].popUpSFX);
        }
    }

    public void openCatLvUpPage(string s)
    {
        catLvUpPage.SetActiveRecursively(true);
        catLvUpText.text = TextUtils.WordWrap(s, 30);

        if (PopUpDatas[CurrentPopUpType].popUpSFX != string.Empty)
        {
            AudioController.PlayOneShot(PopUpDatas[CurrentPopUpType].popUpSFX);
        }
    }

    public void openStarLvUpPage(string s)
    {
        starLvUpPage.SetActiveRecursively(true);
        starLvUpText.text = TextUtils.WordWrap(s, 30);

        if (PopUpDatas[CurrentPopUpType].popUpSFX != string.Empty)
        {
			AudioController.PlayOneShot(PopUpDatas[CurrentPopUpType].popUpSFX);
        }
    }

    public void openPopUpMsgPage(string s)
    {
        popUpMsgDialog.SetActiveRecursively(true);
        popUpMsgText.text = TextUtils.WordWrap(s, 30);

        if (PopUpDatas[CurrentPopUpType].popUpSFX != string.Empty)
        {
            AudioController.PlayOneShot(PopUpDatas[CurrentPopUpType].popUpSFX);
        }
    }

    public void openFacebKookPage()
    {
        loginFacebookDialog.SetActiveRecursively(true);
        if (PopUpDatas[CurrentPopUpType].popUpSFX != string.Empty)
        {
            AudioController.PlayOneShot(PopUpDatas[CurrentPopUpType].popUpSFX);
        }
    }

    public void openLoadingPage()
    {
        loadingPage.SetActiveRecursively(true);
    }

    /// <summary>
    /// Clearing _currentClosingDialog lets CloseDialog act again; each close method below ends with
    /// the same step.
    /// </summary>
    public void closeTutorPage()
    {
        if (TutorialObj != null)
        {
            Destroy(TutorialObj);
        }

        _currentClosingDialog = string.Empty;
        _Instance.tutorPage.SetActiveRecursively(false);
        IsInTutorMode = false;
    }

    public void closeEmmaDialog()
    {
        _currentClosingDialog = string.Empty;
        emmaPage.SetActiveRecursively(false);
    }

    public void closeJamieDialog()
    {
        _currentClosingDialog = string.Empty;
        jamiePage.SetActiveRecursively(false);
    }

    public void closeOscarDialog()
    {
        _currentClosingDialog = string.Empty;
        oscarPage.SetActiveRecursively(false);
    }

    public void closeCatlvUpDialog()
    {
        _currentClosingDialog = string.Empty;
        catLvUpPage.SetActiveRecursively(false);
    }

    /// <summary>
    /// After the star level-up page closes, checkRanking grants any achievement whose unlock level
    /// equals the current beauty level.
    /// </summary>
    public void closeStarLvUpDialog()
    {
        _currentClosingDialog = string.Empty;
        starLvUpPage.SetActiveRecursively(false);
        checkRanking();
        
    }

    public void closePopUpDialog()
    {
        _currentClosingDialog = string.Empty;
        popUpMsgDialog.SetActiveRecursively(false);
    }

    public void closeLoginFacebkookDialog()
    {
        _currentClosingDialog = string.Empty;
        loginFacebookDialog.SetActiveRecursively(false);
    }

    public void closeLoadingPage()
    {
        _currentClosingDialog = string.Empty;
        loadingPage.SetActiveRecursively(false);
    }

    /// <summary>
    /// Example with three pages: on page 0 only Next shows, on page 1 both show, and on page 2 only
    /// Previous shows, since 3 - 1 &gt; 2 is false.
    /// </summary>
    public void updatePageBtn()
    {
        if (CurrentPage == 0)
            previousPageBtn.SetActiveRecursively(false);
        else
            previousPageBtn.SetActiveRecursively(true);

        if (PopUpDatas[CurrentPopUpType].popUpPath.Length - 1 > CurrentPage)
        {
            nextPageBtn.SetActiveRecursively(true);
        }
        else
        {
            nextPageBtn.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Next and Previous clamp the page index to the valid range before rebuilding the tutorial
    /// page, so a press at either end reloads the same page.
    /// </summary>
    public static void ClickedBtn(PopUpBtnType pubt)
    {
        switch (pubt)
        {
            case PopUpBtnType.Close:
                AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
                CloseDialog();
                break;
            case PopUpBtnType.NextPage:
                AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
                CurrentPage++;
                CurrentPage = Mathf.Clamp(CurrentPage, 0, PopUpDatas[CurrentPopUpType].popUpPath.Length - 1);
                _Instance.updateTutorPage();
                break;
            case PopUpBtnType.PreviousPage:
                AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
                CurrentPage--;
                CurrentPage = Mathf.Max(CurrentPage, 0);
                _Instance.updateTutorPage();
                break;
            // The dialog starts its close bounce, and
            // SocialNetworkingController.LoginWithRequestedPermissions is then called without
            // waiting for the bounce to finish.
            case PopUpBtnType.LoginFaceBook:
                AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
                CloseDialog();
                SocialNetworkingController.LoginWithRequestedPermissions();
                break;
        }
    }

    /// <summary>
    /// Starts the close bounce for the page of CurrentPopUpType. A second call while that type is
    /// already closing returns at once, so repeated taps start only one bounce. Loading starts no
    /// bounce, so its close callbacks never run.
    /// </summary>
    public static void CloseDialog()
    {
        if (_Instance._currentClosingDialog == CurrentPopUpType)
        {
            return;
        }
        _Instance._currentClosingDialog = CurrentPopUpType;

        switch (PopUpDatas[CurrentPopUpType].popUpDialogType)
        {
            case PopUpDialogType.Tutor:
                _Instance.closeDialogAnimationStart(_Instance.tutorPage);
                break;
            case PopUpDialogType.Emma:
                _Instance.closeDialogAnimationStart(_Instance.emmaPage);
                break;
            case PopUpDialogType.Jamie:
                _Instance.closeDialogAnimationStart(_Instance.jamiePage);
                break;
            case PopUpDialogType.Oscar:
                _Instance.closeDialogAnimationStart(_Instance.oscarPage);
                break;
            case PopUpDialogType.CatLvUp:
                _Instance.closeDialogAnimationStart(_Instance.catLvUpPage);
                break;
            case PopUpDialogType.StarLvUp:
                _Instance.closeDialogAnimationStart(_Instance.starLvUpPage);
                break;
            case PopUpDialogType.PopUpMsg:
                _Instance.closeDialogAnimationStart(_Instance.popUpMsgDialog);
                break;
            case PopUpDialogType.Loading:
                break;
            case PopUpDialogType.FacebookLogin:
                // The tip is shown when the close starts, before the dialog finishes animating.
                TipsSystem.ShowGameTips(TipsType.BackToFacebook);
                _Instance.closeDialogAnimationStart(_Instance.loginFacebookDialog);
                break;
        }
    }

    /// <summary>
    /// Final iTween callback. Dispatch is by GameObject name, so the page objects must carry
    /// exactly these names. closedType is read first because each page close method resets
    /// _currentClosingDialog to empty.
    /// </summary>
    void closeDialog(GameObject dialog)
    {
        string closedType = _currentClosingDialog;
        switch (dialog.name)
        {
            case "TutorialPage":
                _Instance.closeTutorPage();
                break;
            case "EmmaPage":
                _Instance.closeEmmaDialog();
                break;
            case "JamiePage":
                _Instance.closeJamieDialog();
                break;
            case "OscarPage":
                _Instance.closeOscarDialog();
                break;
            case "CatLvUpPage":
                _Instance.closeCatlvUpDialog();
                break;
            case "StarLvUpPage":
                _Instance.closeStarLvUpDialog();
                break;
            case "PopUpPage":
                _Instance.closePopUpDialog();
                break;
            case "LoadingPage":
              
                break;
            case "FacebookLoginPage":
                _Instance.closeLoginFacebkookDialog();
                break;

        }

        // OnClosePopUpDialog receives the type that closed, so listeners can chain the next pop-up.
        if (openedPopUpDialog.Contains(closedType))
        {
            openedPopUpDialog.Remove(closedType);
        }

        if (OnClosePopUpDialog != null)
        {
            OnClosePopUpDialog.Invoke(closedType);
        }
    }

    /// <summary>
    /// Captures the current scale and tweens x and y up by dialogScaleRatio. iTween then calls
    /// closeDialogAnimationEnd on this object, passing the dialog as its parameter.
    /// </summary>
    void closeDialogAnimationStart(GameObject dialog)
    {
        currentDialogOrgScale = dialog.transform.localScale;
        iTween.ScaleTo(dialog,
           iTween.Hash("x", currentDialogOrgScale.x * dialogScaleRatio.x,
            "y", currentDialogOrgScale.y * dialogScaleRatio.y,
            "islocal", true,
            "time", dialogBoundingTime,
                        "easetype", iTween.EaseType.linear,
                        "oncomplete", "closeDialogAnimationEnd",
                        "oncompletetarget", gameObject,
                        "oncompleteparams", dialog));

    }

    /// <summary>
    /// Tweens back to the captured scale and then calls closeDialog, so the page is hidden only
    /// after the full bounce.
    /// </summary>
    void closeDialogAnimationEnd(GameObject dialog)
    {
        iTween.ScaleTo(dialog,
            iTween.Hash("x", currentDialogOrgScale.x,
            "y", currentDialogOrgScale.y,
            "islocal", true,
            "time", dialogBoundingTime,
                        "easetype", iTween.EaseType.linear,
                        "oncomplete", "closeDialog",
                        "oncompletetarget", gameObject,
                        "oncompleteparams", dialog));

    }

    /// <summary>
    /// True from openDialog until the close animation ends, so a dialog that is still closing
    /// counts as open.
    /// </summary>
    public static bool HaveOpenPopUpDialog()
    {
        return openedPopUpDialog.Count > 0;
    }

    /// <summary>
    /// Scans every achievement. Each one whose unlockLv equals the current beautyLv shows its desc
    /// through StartPopUpMsg and adds its amount in the matching currency. With two matches, both
    /// rewards are added and the message page shows the later desc.
    /// </summary>
    void checkRanking()
    {
        int currentBeautyLv = GameData.CurrentPetData.beautyLv;
        List<AchievementData> achievementDatas = GameData.AchievementDatas;
        for (int i = 0; i < achievementDatas.Count; i++)
        {
            if (currentBeautyLv == achievementDatas[i].unlockLv)
            {
                StartPopUpMsg(achievementDatas[i].desc);
                if (achievementDatas[i].currencyType == CurrencyType.PremiumCoin)
                {
                    GameController.AddCoins(CurrencyType.PremiumCoin, achievementDatas[i].amount);
                }
                else if (GameData.AchievementDatas[i].currencyType == CurrencyType.BasicCoin)
                {
                    GameController.AddCoins(CurrencyType.BasicCoin, achievementDatas[i].amount);
                }
            }
        }
    }
}
