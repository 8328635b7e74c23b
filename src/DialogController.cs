/*
 * Keeps a registry of dialog GameObjects keyed by object name, opens and closes them by that name,
 * and tracks which ones are open. Opening records the name and activates the object at once.
 * Closing plays an iTween bounce that grows by dialogScaleRatio and shrinks back, each half
 * lasting dialogBoundingTime. Only after the bounce does closeDialog remove the name, raise
 * OnDialogClosed, restore the saved scale and deactivate the object. Other code reaches the single
 * instance through static wrappers.
 */
using UnityEngine;
using System.Collections.Generic;
public class DialogController : MonoBehaviour {
	

	public static System.Action OnDialogClosed;
	
	public Dictionary<string, GameObject> DialogType = new Dictionary<string,GameObject>();

	List<string> currentOpenedDialog = new List<string>();
	
	public GameObject[] dialog;

	bool _isInDialog;
	
	public Vector3 dialogScaleRatio = new Vector3(1.05f,1.05f,1.05f);

	public static DialogController _Instance;
	
	public float dialogBoundingTime = 1; 

	bool _isInit;
	
	void Awake(){

        if (FindObjectsOfType(typeof(DialogController)).Length > 1)
        {
            Debug.LogWarning("More than 1 Dialog Controller");
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;

		init();
	}
	
	void OnDestroy(){
		DialogType = new Dictionary<string, GameObject>();
	}
	
	// Use this for initialization
	void Start () {
		
	}

	void init(){
		if(_isInit){
			return;
		}
		
		for(int i = 0; i < dialog.Length; i ++){

			// When two objects share a name, the first is kept and the repeat is only logged.
			if(!DialogType.ContainsKey(dialog[i].name)){
				DialogType.Add(dialog[i].name, dialog[i].gameObject);
			}else{
				Debug.Log("dialog name repeated");
			}
		}
		
		_isInit = true;
	}

	public static void OpenDialog(string dialog){
		_Instance.openDialog(dialog);
	}
	
	public void openDialog(string dialog){

		// The open list holds each name once, so opening an already open dialog only reactivates
		// it.
		if(!currentOpenedDialog.Contains(dialog))
		{
			currentOpenedDialog.Add(dialog);
		}

		if(DialogType.Count < 1){
			Debug.Log(DialogType.Count);
			init();
		}
		
		DialogType[dialog].SetActiveRecursively(true);
	}
	
	
	public static void CloseDialog(string dialog){
		// A repeated close request for the dialog already bouncing is ignored. Only one closing
		// name is tracked, so a close for another dialog replaces it.
		if(dialog == _Instance._currentClosingDialog){
			return;
		}
		_Instance.closeDialogAnimationStart(dialog);
		_Instance._currentClosingDialog = dialog;
	}
	
	public void closeDialog(string dialog){
		
		if(currentOpenedDialog.Contains(dialog))
		{
			currentOpenedDialog.Remove(dialog);
		}

		// Raised for whichever dialog closed, before its scale is restored and it is deactivated;
		// listeners are not told which one.
		if(OnDialogClosed != null)
		{
			OnDialogClosed();
		}
		
		_currentClosingDialog = string.Empty;
		
		// Restores the scale saved at the start of the bounce, so the next open starts at normal
		// size; a close without a bounce keeps the scale.
		Vector3 currentDialogOrgScale;
		if(dialogOrgScale.TryGetValue(dialog, out currentDialogOrgScale)){
			DialogType[dialog].transform.localScale = new Vector3(currentDialogOrgScale.x,currentDialogOrgScale.y,currentDialogOrgScale.z);
			dialogOrgScale.Remove(dialog);
		}

		DialogType[dialog].SetActiveRecursively(false);
	}
	
	Dictionary<string, Vector3> dialogOrgScale = new Dictionary<string, Vector3>();
	string _currentClosingDialog;
	
	void closeDialogAnimationStart(string dialog)
	{
		// Saved per dialog and kept while its bounce runs, so closes that overlap, or a close
		// restarted mid-bounce, keep each dialog's own scale.
		if(!dialogOrgScale.ContainsKey(dialog)){
			dialogOrgScale.Add(dialog, DialogType[dialog].transform.localScale);
		}
		Vector3 currentDialogOrgScale = dialogOrgScale[dialog];
		// Only x and y are scaled, and z keeps its value. For example, a 1,1 scale with ratio 1.05
		// and time 1 grows to 1.05 over one second. Then closeDialogAnimationEnd shrinks it back
		// over another second, so the close completes after about two seconds.
		iTween.ScaleTo(DialogType[dialog].gameObject, iTween.Hash( "x", currentDialogOrgScale.x * dialogScaleRatio.x,
		                                                          "y", currentDialogOrgScale.y * dialogScaleRatio.y,
		                                                          "islocal", true,
		                                                          "time", dialogBoundingTime,
		                                                          "easetype", iTween.EaseType.linear,
		                                                          "oncomplete", "closeDialogAnimationEnd",
		                                                          "oncompletetarget", this.gameObject,
		                                                          "oncompleteparams", dialog));
	}
	
	void closeDialogAnimationEnd(string dialog)
	{
		Vector3 currentDialogOrgScale = dialogOrgScale[dialog];
		// iTween calls the oncomplete method by name on the target object, so these strings must
		// keep matching closeDialogAnimationEnd and closeDialog.
		iTween.ScaleTo(DialogType[dialog].gameObject, iTween.Hash("x", currentDialogOrgScale.x, 
		                                                    "y", currentDialogOrgScale.y,
		                                                    "islocal",true,
		                                                    "time", dialogBoundingTime,
		                                                    "easetype", iTween.EaseType.linear,
		                                                    "oncomplete", "closeDialog",
		                                                    "oncompletetarget", this.gameObject,
		                                                    "oncompleteparams", dialog));
		
	}
	
	public static void CloseAllDialog(){
		_Instance.closeAllDialog();
	}
	
	public void closeAllDialog(){
		// Each pass closes the first open name at once, with no bounce, and closeDialog removes
		// it, which is what ends the loop.
		while(currentOpenedDialog.Count > 0){
			// A bounce still running is stopped, so it cannot close the dialog again later.
			iTween.Stop(DialogType[currentOpenedDialog[0]]);
			closeDialog(currentOpenedDialog[0]);
		}
	}
	
	public static bool CheckDialogIsActive(string s){
		return _Instance.checkDialogIsActive(s);
	}
	
	/// <summary>
	/// Answers from the open list, not from the object's active state, so a dialog still mid-bounce
	/// counts as open.
	/// </summary>
	public bool checkDialogIsActive(string s){
		return currentOpenedDialog.Contains(s);
	}
	
	public static Vector3 GetScaleRatio(){
		return _Instance.dialogScaleRatio;
	}
	
	public static float GetBouncingTime(){
		return _Instance.dialogBoundingTime;
	}
	
	public static bool IsDialogOpened(string s){
		return _Instance.currentOpenedDialog.Contains(s);
	}
	
	public static int GetCurrentNumOfOpenedDialog(){
		return _Instance.currentOpenedDialog.Count;
	}
}
