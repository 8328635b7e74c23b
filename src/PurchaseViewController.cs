/*
 * Single scene instance that opens and closes two purchase dialogs through static calls. Opening a
 * dialog activates it, records its name in openingDialog, broadcasts that list and shows the ad.
 * Closing runs two iTween scale steps, after which closeDialog deactivates the dialog, removes its
 * name, broadcasts again and hides the ad. _toNextDialog lets one dialog close and the other open
 * once the close animation has finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class PurchaseViewController : MonoBehaviour {
	private static PurchaseViewController _Instance;
	public static System.Action<List<string>> OnPurchaseDialogActive;
	
	public GameObject purchasePetPointsDialog;
	public GameObject purchaseCoinsDialog;
	public List<string> openingDialog;
	
	public PurchaseBtn purchaseBtn;
	
	private Vector3 currentDialogOrgScale;

	private string _toNextDialog = string.Empty;

	private static Dictionary<string, int> _UnicodeCat;
	private static Dictionary<string, int> _TapjoyUnicodeCat;
	
	void Awake(){
		// The count includes this object, so any later copy destroys itself and the first one
		// stays as _Instance.
		if(FindObjectsOfType(typeof(PurchaseViewController)).Length > 1){
			Debug.LogWarning("More than 1 PurchaseViewController");
			DestroyImmediate(gameObject);
		}
		else{
			_Instance = this;
		}
	}
	
	public static void OpenPurchasePetPointDialog(){
		_Instance.openPurchasePetPointDialog();
	}
	
	public static void ClosePurchasePetPointDialog(){
		_Instance.closePurchasePetPointDialog();
	}
	
	public static void OpenPurchaseCoinsDialog(){
		_Instance.openPurchaseCoinsDialog();
	}
	
	public static void ClosePurchaseCoinsDialog(){
		_Instance.closePurchaseCoinsDialog();
	}
	
	void openPurchasePetPointDialog(){
		// Clearing the pending switch here stops the newly opened dialog from chaining into
		// another dialog when it later closes.
		_toNextDialog = string.Empty;
		
		purchasePetPointsDialog.SetActiveRecursively(true);
		purchaseBtn.intiBtn();
		
		openingDialog.Add("PurchasePetPoint");
		sendEventForActiveDialog();
		GameController.showAD(true);
	}
	
	void closePurchasePetPointDialog(){
		startCloseDialogAnimation(purchasePetPointsDialog);
	}
	
	void openPurchaseCoinsDialog(){
		_toNextDialog = string.Empty;
		
		purchaseCoinsDialog.SetActiveRecursively(true);
		
		openingDialog.Add("PurchaseCoins");
		sendEventForActiveDialog();
		GameController.showAD(true);
	}
	
	void closePurchaseCoinsDialog(){
		startCloseDialogAnimation(purchaseCoinsDialog);
	}
	
	void startCloseDialogAnimation(GameObject go){
		currentDialogOrgScale = go.transform.localScale;
		
		Vector3 ratio = DialogController.GetScaleRatio();
		iTween.ScaleTo(go, iTween.Hash("x", currentDialogOrgScale.x * ratio.x,
				"y", currentDialogOrgScale.y * ratio.y,
				"islocal", true,
				"time", DialogController.GetBouncingTime(),
				"easetype", iTween.EaseType.linear,
				"oncomplete", "endCloseDialogAnimation",
				"oncompletetarget", gameObject,
				"oncompleteparams", go));
	}
	
	/// <summary>
	/// The dialog's object name picks the string that closeDialog acts on. Any other name gives an
	/// empty string, so no dialog is deactivated or removed from the list.
	/// </summary>
	void endCloseDialogAnimation(GameObject go){
		
		string dialogName = string.Empty;
		switch(go.name){
			case "InAppPurchase":
				dialogName = "PurchasePetPoint";
				break;
			case "ConvertCoins":
				dialogName = "PurchaseCoins";
				break;
		}
		
		iTween.ScaleTo(go, iTween.Hash("x", currentDialogOrgScale.x,
				"y", currentDialogOrgScale.y,
				"islocal", true,
				"time", DialogController.GetBouncingTime(),
				"easetype", iTween.EaseType.linear,
				"oncomplete", "closeDialog",
				"oncompletetarget", gameObject,
				"oncompleteparams", dialogName));
	}
	
	void closeDialog(string s){
		switch(s){
			case "PurchasePetPoint":
				purchasePetPointsDialog.SetActiveRecursively(false);
				break;
			case "PurchaseCoins":
				purchaseCoinsDialog.SetActiveRecursively(false);
				break;
		}
		
		// List.Remove drops only one occurrence, so a dialog opened twice stays listed after a
		// single close.
		if(openingDialog.Contains(s)){
			openingDialog.Remove(s);
		}
		
		// Listeners receive the list after the removal, so an empty list means no purchase dialog
		// is open.
		sendEventForActiveDialog();
		GameController.showAD(false);
		
		
		if(_toNextDialog != string.Empty){
			if(_toNextDialog == "PurchaseCoins"){
				OpenPurchaseCoinsDialog();
			}
			else if(_toNextDialog == "PurchasePetPoint"){
				OpenPurchasePetPointDialog();
			}
		}
	}
	
	/// <summary>
	/// The close is animated, so closeDialog reads this pending target only after the assignment
	/// below and then opens the coins dialog.
	/// </summary>
	public static void PurchasePPToCoins(){
		ClosePurchasePetPointDialog();
		_Instance._toNextDialog = "PurchaseCoins";
	}
	
	public static void PurchaseCoinsToPP(){
		ClosePurchaseCoinsDialog();
		_Instance._toNextDialog = "PurchasePetPoint";
	}

	void sendEventForActiveDialog(){
		if(OnPurchaseDialogActive != null){
			OnPurchaseDialogActive(openingDialog);
		}
	}

	/// <summary>
	/// True while any dialog name is still recorded.
	/// </summary>
	public static bool HaveOpenedPurchaseView(){
		return _Instance.openingDialog.Count > 0;
	}
}
