/*
 * Routes share-button clicks to the controller for the clicked item's type and remembers that
 * item's data. It takes the single-instance slot in Awake and subscribes to ShareDialogBtn's event
 * there, unsubscribing when destroyed. The static UpdateCurrentDialogType appends to a list of
 * item types shared by all callers.
 */
using UnityEngine;
using System.Collections.Generic;
public class DialogBtnController : MonoBehaviour {
	
	public static DialogBtnController _Instance;

	public static event System.Action<string, string > OnClickedShopItem;
	
	public GenericItemData currentItemData;
	
	public GameViewController gameViewController;
	
	public static List<string> CurrentItemType = new List<string>();
	
	public static event System.Action OnCancelShopMode;

	private static Dictionary<string, int> av;
	
	void Awake(){
		
		if(FindObjectsOfType(typeof(DialogBtnController)).Length > 1)
		{
			Debug.LogWarning("More than 1 Dialog Btn Controller");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
		addListener();
	}
	
	void OnDestroy(){	
		removeListener();
	}
	
	void addListener(){	
		ShareDialogBtn.OnClickShareDialogBtn += onClickedShareBtn;
	}
	
	void removeListener(){
		ShareDialogBtn.OnClickShareDialogBtn -= onClickedShareBtn;
	}

	public static void UpdateCurrentDialogType(string currentitemType)
	{
		// Every call appends, so repeated types are kept and the list grows with each call.
		CurrentItemType.Add(currentitemType);
	}
	void onClickedShareBtn(string itemType, string itemIndex)
	{
		AudioController.PlayOneShot(AUDIOCLIP.DIALOG_SOUND);
		// Job, Play and Food each go to their own controller, and the six shop categories all go
		// to ShopController. Any other string reaches no controller, yet the sound still plays and
		// the item data is still looked up.
		switch(itemType)
		{
			case "Job" : 		JobController.ClickedJob(itemType, itemIndex);
				break;
			case "Play":		PlayController.ClickedPlay(itemType, itemIndex);
				break;
			case "Food":		FeedController.ClickedFood(itemType, itemIndex);
				break;
			case "Clothes" :	ShopController.ClickedShopItem(itemType, itemIndex);
				break;
			case "Collars" : 	ShopController.ClickedShopItem(itemType, itemIndex);
				break;
			case "Skins" : 		ShopController.ClickedShopItem(itemType, itemIndex);
				break;
			case "Tails" : 		ShopController.ClickedShopItem(itemType, itemIndex);
				break;
			case "Hats" : 		ShopController.ClickedShopItem(itemType, itemIndex);
				break;
			case "Toys" : 		ShopController.ClickedShopItem(itemType, itemIndex);
				break;							
		}
		
		currentItemData = GameData.GenericItemDatas[GameData.GetFullName(itemType,itemIndex)];
	}
	
}
