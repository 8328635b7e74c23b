/*
 * Shows the active-quest dialog and the quest-finished dialog, and grants a completed quest's
 * first reward when its finish dialog opens. QuestSystem events drive it: a completion closes any
 * open quest dialog at once and opens the finish dialog. Closing the finish dialog then starts a
 * pop-up tied to the quest's target ID or reopens the quest dialog. Button closes run a two-step
 * iTween bounce, startCloseDialogAnimation then endCloseDialogAnimation, whose completion message
 * calls the matching close method. After every open or close, _openedDialog lists the dialogs on
 * screen and is broadcast through OnQuestDialogActive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QuestViewController : MonoBehaviour
{
	/// <summary>
	/// Receives the live _openedDialog list, not a copy, so a listener holding it sees later adds
	/// and removes.
	/// </summary>
	public static Action<List<string>> OnQuestDialogActive;
	public static Action OnFinishedAllQuest;
	public static Action OnCloseQuestDialog;
	
	
	public GameObject questDialog;
	public GameObject questFinishDialog;
	
	public Texture beautyExpTex;
	public Texture shopExpTex;
	public Texture coinTex;
	public Texture pcoinTex;
	
	public Renderer questGiftIconRen;
	public Renderer questFinishGiftIconRen;
	
	public GameObject[] displayQuestIcon;
	public GameObject[] displayQuestFinishIcon;

	public TextMesh questDescText;
	public TextMesh questDescTwoText;
	public TextMesh questFinishDescText;
	
	public TextMesh questGiftAmountText;
	public TextMesh questFinishGiftAmountText;
	
	public TextMesh questTitleText;
	public TextMesh questFinishTitleText;
	
	/// <summary>
	/// The close bounce grows a dialog by this ratio over dialogBoundingTime and then shrinks it
	/// back over the same time, so with the defaults the dialog hides 0.2 s after the click.
	/// </summary>
	public Vector3 dialogScaleRatio = new Vector3(1.05f, 1.05f, 1.05f);
	public float dialogBoundingTime = 0.1f;
	
	
	private static QuestViewController _Instance;
	private Quest _currentQuest;
	/// <summary>
	/// Scale each dialog had when its close bounce began, keyed by "Quest" or "QuestFinish".
	/// </summary>
	private Dictionary<string, Vector3> dialogOrgScale = new Dictionary<string, Vector3>();
	/// <summary>
	/// Key of the dialog whose close bounce is running; it blocks a second start for the same
	/// dialog, and the close methods reset it to empty.
	/// </summary>
	private string _currentClosingDialog;
	/// <summary>
	/// False while a PopUpSystem dialog is open, so clickedBtn ignores quest buttons.
	/// </summary>
	private bool _canClick = true;
	/// <summary>
	/// Keys of the dialogs on screen, "Quest" or "QuestFinish"; each is added on open and removed
	/// on close.
	/// </summary>
	private List<string> _openedDialog = new List<string>();
	
	void Awake ()
	{
		// FindObjectsOfType counts this object too, so a count above one means another controller
		// already exists, and this one removes itself before registering any listener.
		if(FindObjectsOfType(typeof(QuestViewController)).Length > 1){
			Debug.LogWarning("more than 1 QuestViewController");
			DestroyImmediate(this.gameObject);
			return;
		}
		// Static entry points such as OpenQuestDialog, CloseQuestDialog and HaveOpenQuestDialog go
		// through this reference.
		_Instance = this;
		
		addListener();
	}
	
	void OnDestroy()
	{
		removeListner();
	}
	
	private void addListener()
	{
		QuestSystem.OnQuestCompleted += onQuestCompleted;
		QuestSystem.OnActiveQuestsUpdated += onActiveQuestUpdated;
		PopUpSystem.OnOpenPopUpDialog += onOpenPopUpDialog;
		PopUpSystem.OnClosePopUpDialog += onClosePopUpDialog;
	}
	
	private void removeListner()
	{
		QuestSystem.OnQuestCompleted -= onQuestCompleted;
		QuestSystem.OnActiveQuestsUpdated -= onActiveQuestUpdated;
		PopUpSystem.OnOpenPopUpDialog -= onOpenPopUpDialog;
		PopUpSystem.OnClosePopUpDialog -= onClosePopUpDialog;
	}
	
	private void onOpenPopUpDialog()
	{
		_canClick = false;
	}
	
	private void onClosePopUpDialog(string s)
	{
		_canClick = true;
	}
	
	#region Quest Update
	private void onQuestCompleted(Quest q)
	{
		// Hides the quest dialog directly, without the close bounce, before the finish dialog
		// appears; closeQuestDialog also rechecks the remaining quests here.
		if (_openedDialog.Contains("Quest")){
			closeQuestDialog();
		}
		
		openQuestFinishDialog(q);
		
	}
	
	private void onActiveQuestUpdated(SerializableDictionary<string, Quest> dictQ)
	{
	}
	
	private void finishQuestAndGetReqard(Quest q)
	{
	}
	
	private void displayNewQuest(Quest q)
	{
	}
	
	
	/// <summary>
	/// Target IDs listed here hand off to a named pop-up instead; any other target reopens the
	/// quest dialog, which stays hidden for a new player or when no quest is active.
	/// </summary>
	private void checkPopUpDialogNeed(Quest q)
	{
		switch(q.questInfo.targetID){
		case "Feed_To_Sixty":
			PopUpSystem.StartPopUp("SecQuest");
			break;
		case "Happy_To_Sixty":
			PopUpSystem.StartPopUp("ThirdQuest1");
			break;
		case "Job_1":
			PopUpSystem.StartPopUp("FourthQuest");
			break;
		case "USA_0":
			PopUpSystem.StartPopUp("FifthQuest1");
			break;
		case "Hats_1":
			PopUpSystem.StartPopUp("SixthQuest1");
			break;
		default:
			openQuestDialog();
			break;
		}
		
	}
	
	public static void OpenQuestDialog()
	{
		_Instance.openQuestDialog();	
	}
	
	private void openQuestDialog()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so the dialog stays closed until
		// "newPlayer" holds a nonzero value.
		if (PlayerPrefs.GetInt("newPlayer") == 0){
			return;
		}
		
		if (QuestSystem.GetActiveQuests().Count == 0){
			return;
		}
		SerializableDictionary<string, Quest> dictQ = QuestSystem.GetActiveQuests();
		questDialog.SetActiveRecursively(true);
		
		// Each pass overwrites the same text and icon fields, so with several active quests the
		// dialog shows the last one enumerated, and _currentQuest points to it.
		foreach(KeyValuePair<string, Quest> kvp in dictQ){
			Texture tex = null;
			// Only the first reward is shown; a reward type not listed leaves the icon texture
			// null.
			if (kvp.Value.questInfo.rewards[0].rewardType != null){
				switch(kvp.Value.questInfo.rewards[0].rewardType){
				case "beautyLv":
					tex = beautyExpTex;
					break;
				case "shopLv":
					tex = shopExpTex;
					break;
				case "coins":
					tex = coinTex;
					break;
				case "premiumCoins":
					tex = pcoinTex;
					break;
				}	
			}
			
			_currentQuest = kvp.Value;
			
			
			questGiftIconRen.material.mainTexture = tex;
			// The float amount is truncated, so 12.7 shows as 12.
			questGiftAmountText.text = ((int)kvp.Value.questInfo.rewards[0].amount).ToString();
			// Multi-step quests get their progress appended, so 2 of 5 steps adds "2/5"; the whole
			// string wraps at 25 characters.
			questDescText.text = TextUtils.WordWrap(kvp.Value.questInfo.desc + (kvp.Value.questInfo.totalSteps > 1 ? kvp.Value.numCompletedSteps.ToString() + "/" + kvp.Value.questInfo.totalSteps.ToString() : string.Empty), 25);
			questDescTwoText.text = kvp.Value.questInfo.desc2;
			// order is zero-based: order 0 shows "Mission 1".
			questTitleText.text = "Mission " + (kvp.Value.questInfo.order + 1).ToString();
			
			string thumbnailPath = kvp.Value.questInfo.thumbnailPath;
			// A non-empty path shows every icon object with the texture loaded from Resources; an
			// empty path hides them all.
			if (thumbnailPath != string.Empty) {
				for(int i=0; i<displayQuestIcon.Length; i++){
					displayQuestIcon[i].SetActiveRecursively(true);
					displayQuestIcon[i].renderer.material.mainTexture = (Texture)Resources.Load(thumbnailPath);
				}
			} else {
				for(int i=0; i<displayQuestIcon.Length; i++){
					displayQuestIcon[i].SetActiveRecursively(false);
				}
			}
		}
		
		_openedDialog.Add("Quest");
		if (OnQuestDialogActive != null) OnQuestDialogActive(_openedDialog);
	
	}
	
	public static void CloseQuestDialog()
	{
		_Instance.startCloseDialogAnimation("Quest");
	}
	
	private void clickedCloseQuest()
	{
		startCloseDialogAnimation("Quest");
	}
	
	/// <summary>
	/// Runs as the completion message of the close bounce, and directly from onQuestCompleted.
	/// </summary>
	private void closeQuestDialog()
	{
		_openedDialog.Remove("Quest");
		questDialog.SetActiveRecursively(false);
		if (OnQuestDialogActive != null) OnQuestDialogActive(_openedDialog);
		if (OnCloseQuestDialog != null) OnCloseQuestDialog();
		SerializableDictionary<string, Quest> dictQ = QuestSystem.GetActiveQuests();
		if (dictQ.Count > 0){
			// Quests are copied to a list so that checkQuestFinished, which can advance progress
			// through QuestSystem, runs while no dictionary enumeration is open; the list is
			// walked from its end.
			List<Quest> qList = new List<Quest>();
			foreach(KeyValuePair<string, Quest> kvp in dictQ){
				qList.Add(kvp.Value);
			}
			
			for (int i=qList.Count-1; i >=0; --i){
				checkQuestFinished(qList[i]);
			}
		}
		
		// Active quests are read again because the checks above may have completed some of them.
		if(QuestSystem.GetActiveQuests().Count < 1)
		{
			Debug.Log("no quest already");
			if (OnFinishedAllQuest != null)
			{
				OnFinishedAllQuest();
			}
		}
		_currentClosingDialog = string.Empty;
	}
	
	
	private void openQuestFinishDialog(Quest q)
	{
		// The reward is granted here as the dialog opens, not when it closes, and only for
		// rewards[0]; a "coins" reward of 50 adds 50 basic coins.
		questFinishDialog.SetActiveRecursively(true);
		AudioController.PlayOneShot("CatRunway_statsUp_v1");
		
		Texture tex = null;
		if (q.questInfo.rewards[0].rewardType != null){
			switch(q.questInfo.rewards[0].rewardType){
			case "beautyLv":
				tex = beautyExpTex;
				GameController.SetBeautyExp((int)q.questInfo.rewards[0].amount);
				break;
			case "shopLv":
				tex = shopExpTex;
				GameController.SetShopExp((int)q.questInfo.rewards[0].amount);
				break;
			case "coins":
				tex = coinTex;
				GameController.AddCoins(CurrencyType.BasicCoin, (int)q.questInfo.rewards[0].amount);
				break;
			case "premiumCoins":
				tex = pcoinTex;
				GameController.AddCoins(CurrencyType.PremiumCoin, (int)q.questInfo.rewards[0].amount);
				break;
			}	
		}
		
		// Kept for closeQuestFinishDialog, which passes it to checkPopUpDialogNeed.
		_currentQuest = q;
		
		questFinishGiftIconRen.material.mainTexture = tex;
		questFinishGiftAmountText.text = ((int)q.questInfo.rewards[0].amount).ToString();
		questFinishDescText.text = TextUtils.WordWrap(q.questInfo.desc, 25);
		questFinishTitleText.text = "Mission " + (q.questInfo.order + 1).ToString();
		
		string thumbnailPath = q.questInfo.thumbnailPath;
		if (thumbnailPath != string.Empty) {
			for(int i=0; i<displayQuestFinishIcon.Length; i++){
				displayQuestFinishIcon[i].SetActiveRecursively(true);
				displayQuestFinishIcon[i].renderer.material.mainTexture = (Texture)Resources.Load(thumbnailPath);
			}
		} else {
			for(int i=0; i<displayQuestFinishIcon.Length; i++){
				displayQuestFinishIcon[i].SetActiveRecursively(false);
			}
		}
		
		_openedDialog.Add("QuestFinish");
		
		if (OnQuestDialogActive != null) OnQuestDialogActive(_openedDialog);
	
	}
	
	private void clickedCloseQuestFinish()
	{
		startCloseDialogAnimation("QuestFinish");
	}
	
	private void closeQuestFinishDialog()
	{
		_openedDialog.Remove("QuestFinish");
		questFinishDialog.SetActiveRecursively(false);
		if (OnQuestDialogActive != null) OnQuestDialogActive(_openedDialog);
		_currentClosingDialog = string.Empty;
		// Picks the follow-up for the quest just finished: a pop-up or the quest dialog.
		checkPopUpDialogNeed(_currentQuest);
	}
	#endregion
	
	/// <summary>
	/// First half of the close bounce, started by the quest buttons or by CloseQuestDialog.
	/// </summary>
	private void startCloseDialogAnimation(string s)
  {
    GameObject go = null;
    switch (s) {
      case "Quest":
        go = questDialog;
        break;
        
      case "QuestFinish":
        go = questFinishDialog;
        break;
    }
    
    // Repeated clicks on the same dialog during a running bounce are ignored until its close
    // method resets _currentClosingDialog.
    if (_currentClosingDialog == s) return;
    
    _currentClosingDialog = s;
    
    // Keeps each dialog's starting scale so its second tween can restore it exactly.
    Vector3 currentDialogOrgScale = dialogOrgScale[s] = go.transform.localScale;
    
    // Scales only x and y; with an original scale of 2, the ratio 1.05 tweens it to 2.1, and
    // oncompleteparams passes the key on to endCloseDialogAnimation.
    iTween.ScaleTo(go, iTween.Hash("x", currentDialogOrgScale.x * dialogScaleRatio.x, "y", currentDialogOrgScale.y * dialogScaleRatio.y, "islocal", true, "time", dialogBoundingTime, "easetype", iTween.EaseType.linear, "oncomplete", "endCloseDialogAnimation", "oncompletetarget", this.gameObject, "oncompleteparams", s));
  }
  
  /// <summary>
  /// Second half of the bounce: tweens back to the stored scale, for example from 2.1 to 2, before
  /// the close method runs.
  /// </summary>
  private void endCloseDialogAnimation(string s)
  {
  	string onCompleteMethod = string.Empty;
  	GameObject go = null;
  	
  	switch(s){
  		case "Quest":
  			onCompleteMethod = "closeQuestDialog";
  			go = questDialog;
  			break;
  		
  	  case "QuestFinish":
  			onCompleteMethod = "closeQuestFinishDialog";
  			go = questFinishDialog;
  			break;
  	}
  	
    // onCompleteMethod names the close method iTween calls by message on this object when the tween completes.
    Vector3 currentDialogOrgScale = dialogOrgScale[s];
    iTween.ScaleTo(go, iTween.Hash("x", currentDialogOrgScale.x, "y", currentDialogOrgScale.y, "islocal", true, "time", dialogBoundingTime, "easetype", iTween.EaseType.linear, "oncomplete", onCompleteMethod, "oncompletetarget", this.gameObject));
  }
  
  /// <summary>
  /// Entry point for the quest buttons; it does nothing while a pop-up dialog is open.
  /// </summary>
  public void clickedBtn(QuestBtnType qbt)
  {
  	if (!_canClick) return;
  	
  	switch(qbt)
  	{
  		case QuestBtnType.CloseQuestCompletedDialog:
  			clickedCloseQuestFinish();
  			break;
  		
  		case QuestBtnType.CloseQuestDialog:
  			clickedCloseQuest();
  			break;
  	}
  }
  
  /// <summary>
  /// Delegates to QuestWrapper, which advances the quest when its target ID is an owned dress item
  /// or toy.
  /// </summary>
  public bool checkQuestFinished(Quest q)
  {
  	return QuestWrapper.CheckFinishedQuestOrNot(q);
  }
  
  public static bool HaveOpenQuestDialog()
  {
  	// True while either quest dialog is listed as open.
  	return _Instance._openedDialog.Count > 0;
  }
  
	
}
