/*
 * Shows one of three prepared confirmation popups and runs the caller's confirm or cancel callback
 * after the popup finishes closing. Each static Open method fills that popup's texts and icons,
 * records the current dialog name, enters popup mode, re-arms clicking, stores both callbacks and
 * asks DialogController to open the popup. A button click reaches clickedBtn, which starts the
 * close and notes the choice. The chosen callback runs later, from onDialogClosed, when
 * DialogController reports a finished close.
 */
using UnityEngine;

public class ConfirmDialogController : MonoBehaviour {

	////Sys2
	public TextMesh sys2TitleText;
	public TextMesh sys2DescText;
	public TextMesh sys2ObjectText;
	public TextMesh sys2SubjectText;
	
	public Renderer objectRen;
	public Renderer subjectRen;
	
	public Texture coinsTex;
	public Texture pcoinsTex;
	public Texture energyTex;
	public Texture tranTex;
 
	public TextMesh sys2ConfirmBtnText;
	public TextMesh sys2CancelBtnText;
	
	
	////Sys1
	public TextMesh sys1TitleText;
	public TextMesh sys1DescText;
	public TextMesh sys1ConfirmBtnText;
	public TextMesh sys1CancelBtnText;
	
	////Sys3	
	public TextMesh sys3TitleText;
	public TextMesh sys3DescText;
	public TextMesh sys3BossNameText;
	public TextMesh sys3ConfirmBtnText;
	public TextMesh sys3CancelBtnText;
	
	public Renderer enemyIconRen;
	
	
	/// <summary>
	/// Name used to open and later close the popup; set by whichever Open method was called last.
	/// </summary>
	string _currentDialog;
	
	static ConfirmDialogController _Instance;
	
	public static event System.Action onClickedConfirm;
	public static event System.Action onClickedCancel;	
	
	public delegate void EmptyDelegate();
	
	public EmptyDelegate confirmFunciton;
	public EmptyDelegate cancelFunction;
	
	bool _isClickedBtn;
	bool _isClickedConfirm;
	/// <summary>
	/// Reset to true by each Open method; the first click sets it false, so further clicks on the
	/// same popup are ignored until the next open.
	/// </summary>
	bool _canClickBtn = true;
	
	
	void Awake(){
		
		// Only one controller may exist; when more are found this one destroys itself instead of
		// taking _Instance, which every static Open method relies on.
		if(FindObjectsOfType(typeof(ConfirmDialogController)).Length > 1)
		{
			Debug.LogWarning("More than 1 ConfirmDialogController");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;	
	}
	
	// Use this for initialization
	void Start () {
		addListener();
	}
	
	void OnDestroy () {	
		removeListener();
	}
	
	void addListener(){
		DialogController.OnDialogClosed += onDialogClosed;
	}
	
	void removeListener(){
		DialogController.OnDialogClosed -= onDialogClosed;
	}
	
	public static void OpenConfirmDialogSet1(string title, string desc, string confirm, EmptyDelegate confirmf,string cancel,EmptyDelegate cancelf)
	{
		_Instance.sys1TitleText.text = title;
		_Instance.sys1DescText.text = TextUtils.WordWrap(desc,20);
		_Instance.sys1ConfirmBtnText.text = confirm;
		_Instance.sys1CancelBtnText.text = cancel;
		
		_Instance._currentDialog = "SysDialog";
		_Instance.inPopUpDialog(true);
		_Instance._canClickBtn = true;
		
		_Instance.confirmFunciton = confirmf;
		_Instance.cancelFunction = cancelf;
		
		DialogController.OpenDialog(_Instance._currentDialog);	
	}
	
	public static void OpenConfirmDialogSet2(string title, string desc, RequestType rt, int requestPrice, RequestType toRt, int toRequestPrice, 
		string confirm, EmptyDelegate confirmf,
		string cancel, EmptyDelegate cancelf)
	{
		_Instance.sys2TitleText.text = title;
		_Instance.sys2DescText.text = desc;
		_Instance.sys2ConfirmBtnText.text = confirm;
		_Instance.sys2CancelBtnText.text = cancel;
		
		_Instance.sys2ObjectText.text = requestPrice.ToString();
		_Instance.sys2SubjectText.text = toRequestPrice.ToString();
		// Each price gets its icon from its own RequestType through getUsingDisplayTexture.
		_Instance.objectRen.material.mainTexture = _Instance.getUsingDisplayTexture(rt);
		_Instance.subjectRen.material.mainTexture = _Instance.getUsingDisplayTexture(toRt);
		
		_Instance._currentDialog = "Sys2Dialog";
		
		DialogController.OpenDialog(_Instance._currentDialog);
		
		_Instance.inPopUpDialog(true);
		
		_Instance._canClickBtn = true;
		_Instance.confirmFunciton = confirmf;
		_Instance.cancelFunction = cancelf;
	}
	
	public static void OpenConfirmDialogSet3(string title, string desc,string desc2,string iconPath, 
		string confirm, EmptyDelegate confirmf,
		string cancel, EmptyDelegate cancelf)
	{
		_Instance.sys3TitleText.text = title;
		_Instance.sys3DescText.text = desc;
		_Instance.sys3BossNameText.text = desc2;
		_Instance.sys3ConfirmBtnText.text = confirm;
		_Instance.sys3CancelBtnText.text = cancel;
		
		_Instance._currentDialog = "Sys3Dialog";
		
		// The boss icon is loaded from Resources by path and cast to Texture, so iconPath must
		// name a texture asset.
		_Instance.enemyIconRen.material.mainTexture = (Texture)Resources.Load(iconPath);
		
		DialogController.OpenDialog(_Instance._currentDialog);
		
		_Instance.inPopUpDialog(true);
		
		_Instance._canClickBtn = true;
		_Instance.confirmFunciton = confirmf;
		_Instance.cancelFunction = cancelf;
	}
	
	Texture getUsingDisplayTexture(RequestType rt)
	{
		// tranTex is the fallback for any RequestType other than Coins, Energy and PremiumCoins;
		// for example, RequestType.Energy returns energyTex.
		Texture returnTex = tranTex;
		switch(rt)
		{
			case RequestType.Coins:
				returnTex = coinsTex;
				break;
			case RequestType.Energy:
				returnTex = energyTex;
				break;
			case RequestType.PremiumCoins:
				returnTex = pcoinsTex;
				break;
		}
		return returnTex;
	}
	
	public void clickedBtn(bool isConfirm)
	{
		if(!_canClickBtn)
		{
			return;
		}
		
		// The callback does not run here: closing plays a bounce first, and the choice is stored
		// for onDialogClosed to act on when that finishes.
		inPopUpDialog(false);
		DialogController.CloseDialog(_currentDialog);
		_canClickBtn = false;
		_isClickedConfirm = isConfirm;
		_isClickedBtn = true;
	}
	
	void onDialogClosed()
	{
		// DialogController raises this for every finished close, so it does nothing unless a click
		// is pending.
		if(!_isClickedBtn)
		{
			return;
		}
		
		if(_isClickedConfirm)
		{
			// Both callbacks are cleared before the chosen one runs, so if it opens another
			// confirm popup, the callbacks that popup stores are kept and the old one cannot run
			// again.
			EmptyDelegate confirmFunctionCache = confirmFunciton;
			confirmFunciton = null;
			cancelFunction = null;
			if(confirmFunctionCache != null)
			{
				confirmFunctionCache();
			}
		}
		else
		{
			EmptyDelegate cancelFunctionCache = cancelFunction;
			confirmFunciton = null;
			cancelFunction = null;
			if(cancelFunctionCache != null)
			{
				cancelFunctionCache();
			}
		}
		_isClickedBtn = false;
	}
	
	public void inPopUpDialog(bool b){
		if(b){
			MainSceneController.InPopUpDialog();
		}else{
			MainSceneController.LeavePopUpDialog();
		}
	}
}
