/*
 * Queues on-screen toast messages and shows them one at a time; on Android, ShowToast hands the
 * message to the native toast instead. The queue rejects a message that is already waiting or
 * showing. Update builds a toast for the first queued message whenever none is displayed. The
 * destoryToast coroutine destroys it after displayTime and dequeues it, freeing the slot for the
 * next message. DisplayToastMsg hides or shows the current toast and remembers the choice for
 * later toasts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ToastController : MonoBehaviour
{
  public GameObject toastObject;
  public GameObject toastObjSlot;
  public GameObject toastTextSlot;
  public List<string> displayWords;
  public string currentDisplayWords;
  public float displayTime = 5f;
  public Transform displayToastTran;
  /// <summary>
  /// Toast width per character, counted up to wordWrap characters.
  /// </summary>
  public float wordWidth = 0.21f;
  
  private bool _isDisplaying = false;
  private bool _canDisplay = true;
  
  private int wordWrap = 60;
  
  public static ToastController _Instance;
  
  
  public void Awake()
  {
    // The surviving instance is kept across scene loads.
    if (FindObjectsOfType(typeof(ToastController)).Length > 1){
  		Debug.LogWarning("More than 1 Toast Controller");
  		DestroyImmediate(this.gameObject);
  		return;
   	}
  	DontDestroyOnLoad(this.gameObject);
  	_Instance = this;
  	displayWords = new List<string>();
  }
  
  public void Start()
  {
  	DisplayToastMsg(true);
  }
  
  
  public static void ShowToast(string msg)
  {
    if (Application.platform == RuntimePlatform.Android){
    	EtceteraAndroid.showToast(msg, false);
  	} else {
      _Instance.showToast(msg);
    }
  }
  
  public void showToast(string msg)
  {
  	for(int i=0; i<displayWords.Count; i++){
  		if (msg == displayWords[i]){
  			return;
  		}
  	}
    displayWords.Add(msg);
  }
  
  public void createToast()
  {
  	 // The text object is moved under displayToastTran, so it is tracked and destroyed separately
  	 // as toastTextSlot.
  	 toastObjSlot = (GameObject)Instantiate(toastObject); //use toast message object
  	 toastObjSlot.transform.position = displayToastTran.position;
  	 TextMesh tm = toastObjSlot.GetComponentInChildren<TextMesh>();
  	 
  	 toastTextSlot = tm.gameObject;
  	 
  	 toastObjSlot.transform.parent = displayToastTran;
  	 tm.gameObject.transform.parent = displayToastTran;
  	 
     if (tm != null){
    	tm.text = TextUtils.WordWrap(displayWords[0], wordWrap); 
     }
     // Width follows message length up to wordWrap, and height follows the wrapped line count: an
     // 80-character message is 0.21 × 60 = 12.6 wide and, if it wraps to two lines, twice the
     // prefab height.
     toastObjSlot.transform.localScale = new Vector3(wordWidth * ((int)Mathf.Round((float)displayWords[0].Length/1) > wordWrap ? wordWrap : (int)Mathf.Round(displayWords[0].Length/1)), 
     toastObjSlot.transform.localScale.y * TextUtils.GetNumOfWordWrapLine(displayWords [0], wordWrap), toastObjSlot.transform.localScale.z);
     _isDisplaying = true;
     
     // A toast created while display is off is hidden at once but still times out.
     if (!_canDisplay){
     	DisplayToastMsg(false);
     }
     StartCoroutine("destoryToast", displayTime);
  }
  
  public IEnumerator destoryToast(float displayTime)
  {
  	yield return new WaitForSeconds(displayTime);
  	if (toastObjSlot != null){
  		DestroyImmediate(toastObjSlot);
  	}
  	
  	if (toastTextSlot != null){
  		DestroyImmediate(toastTextSlot);
  	}
  	// Index 0 holds the message this toast showed, so removing it advances the queue.
  	displayWords.RemoveAt(0);
  	_isDisplaying = false;
  }
  
  public void Update()
  {
    if (displayWords.Count > 0 && !_isDisplaying){
    	createToast();
    }
  }
  
  public static void DisplayToastMsg(bool isDisplay)
  {
  	_Instance._canDisplay = isDisplay;
  	
  	if (_Instance.toastObjSlot != null){
  		_Instance.toastObjSlot.SetActiveRecursively(isDisplay);
  	}
  	
  	if (_Instance.toastTextSlot != null){
  		_Instance.toastTextSlot.SetActiveRecursively(isDisplay);
  	}
  }
}
