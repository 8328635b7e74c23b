/*
 * Opens and closes a set of named notice and level-up dialogs through one static _Instance. Each
 * Open method writes its texts into that dialog's text meshes, marks the scene as in a popup,
 * which also raises OnOpenNoticeDialog, and opens the dialog by name via DialogController.
 * NoticeDialogBtn reports a press to clickedBtn. That method raises OnClickedCloseNoticeDialog,
 * leaves the popup state and closes the dialog that matches the button type. The level-up cases
 * then return the UI to the main menu and show the matching level-up popup.
 */
using UnityEngine;

public class NoticeDialogController : MonoBehaviour {
	public TextMesh titleText;
	public TextMesh descText;
	public TextMesh confirmBtnText;
	
	public TextMesh title2Text;
	public TextMesh desc2Text;
	public TextMesh confirmBtn2Text;
	
	public TextMesh beautyLvText;
	public TextMesh shopLvText;
	
	public TextMesh showTitleName;
	
	/// <summary>
	/// The close event is raised by clickedBtn before the dialog closes, and the open event by
	/// inPopUpDialog(true) on each open; both are skipped when nothing subscribes.
	/// </summary>
	public static event System.Action OnClickedCloseNoticeDialog;
	public static event System.Action OnOpenNoticeDialog;
	
	private static NoticeDialogController _Instance;

	// Use this for initialization
	void Awake ()
	{
		// A later instance destroys its own object before taking _Instance, so the static Open
		// methods keep writing to the one already set.
		if (FindObjectsOfType(typeof(NoticeDialogController)).Length > 1)
		{
			Debug.LogWarning("More than 1 NoticeDialogController");
			DestroyImmediate(gameObject);
			return;
		}
		
		_Instance = this;
	}
	
	public static void OpenNoticeDialog(string title, string desc, string confirm)
	{
		_Instance.titleText.text = title;
		_Instance.descText.text = TextUtils.WordWrap(desc, 20);
		_Instance.confirmBtnText.text = confirm;

		_Instance.inPopUpDialog(true);
		
		DialogController.OpenDialog("NoticeDialog");
	}
	
	public static void OpenNoticeDialog2(string title, string desc, string confirm)
	{
		_Instance.title2Text.text = title;
		_Instance.desc2Text.text = TextUtils.WordWrap(desc, 20);
		_Instance.confirmBtn2Text.text = confirm;

		_Instance.inPopUpDialog(true);
		
		DialogController.OpenDialog("NoticeDialog2");
	}
	
	public static void OpenBeautyLvUpDialog(int lv)
	{
		_Instance.beautyLvText.text = lv.ToString();
		_Instance.inPopUpDialog(true);
		DialogController.OpenDialog("BeautyLevelUpDialog");
	}
	
	public static void OpenShopLvUpDialog(int lv)
	{
		_Instance.shopLvText.text = lv.ToString();
		_Instance.inPopUpDialog(true);
		DialogController.OpenDialog("ShopLevelUpDialog");
	}
	
	public static void OpenShowFinishDialog(string title)
	{
		_Instance.showTitleName.text = title;
		_Instance.inPopUpDialog(true);
		DialogController.OpenDialog("ShowFinishNoticeDialog");
	}
	
	/// <summary>
	/// Does not clear the popup state itself; clickedBtn does that before calling it.
	/// </summary>
	public void closeLevelUpDialog()
	{
		DialogController.CloseDialog("ShopLevelUpDialog");
		GameViewController.DisplayUISet(GameViewMode.MainMenuDisplay);
	}
	
	public void closeBeautyLevelUpDialog()
	{
		DialogController.CloseDialog("BeautyLevelUpDialog");
		GameViewController.DisplayUISet(GameViewMode.MainMenuDisplay);
	}
	
	public void clickedBtn(NoticeDialogBtnType ndbt)
	{
		// Subscribers hear of the press before the popup state is cleared and the dialog closes.
		if(OnClickedCloseNoticeDialog != null)
			OnClickedCloseNoticeDialog();
		
		inPopUpDialog(false);
				
		switch(ndbt)
		{
			case NoticeDialogBtnType.CloseDialog:
				DialogController.CloseDialog("NoticeDialog");
				break;
			
			case NoticeDialogBtnType.CloseDialog2:
				DialogController.CloseDialog("NoticeDialog2");
				break;
			
			case NoticeDialogBtnType.CloseBeautyLvUpDialog:
				closeBeautyLevelUpDialog();
				// The popup shown after closing gets the level as read at close time.
				PopUpViewController.ShowBeautyLevelUp(GameData.CurrentPetData.beautyLv);
				break;
			
			case NoticeDialogBtnType.CloseShopLvUpDialog:
				closeLevelUpDialog();
				PopUpViewController.ShowShopLevelUp(GameData.CurrentPlayerData.playerLv);
				break;
			
			case NoticeDialogBtnType.CloseShowFinishNoticeDialog:
				DialogController.CloseDialog("ShowFinishNoticeDialog");
				break;
		}
	}
	
	/// <summary>
	/// Opening tells MainSceneController a popup is up and raises OnOpenNoticeDialog; closing only
	/// tells it the popup is gone.
	/// </summary>
	public void inPopUpDialog(bool b)
	{
		if(b)
		{
			MainSceneController.InPopUpDialog();
			if(OnOpenNoticeDialog != null)
				OnOpenNoticeDialog();
		}
		else
		{
			MainSceneController.LeavePopUpDialog();
		}
	}
}
