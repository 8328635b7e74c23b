/*
 * Collects text input for one registered MonoBehaviour and reports back to it through Unity
 * messages. One lazily created instance survives scene loads. startGettingInput sets the starting
 * text and the receiver, and on iPhone or Android it also opens the system touch keyboard. Each
 * frame, Update either applies typed characters from Input.inputString in the editor or web
 * player, or mirrors the touch keyboard's text, then sends onKeyboardValueDidChange. A newline or
 * a closed keyboard ends input through stopGettingInput, which sends onKeyboardDidStop and then
 * clears the receiver.
 */
using UnityEngine;

// This is a singleton KeyboardController class
// Sends message to delegate: onKeyboardDidStop, onKeyboardValueDidChange
public class KeyboardController : MonoBehaviour
{
    private static KeyboardController _sharedInstance;
    private MonoBehaviour controllerDelegate;
    private string _text;
    
    private TouchScreenKeyboard iphoneKeyBoard;
    
    /// <summary>
    /// A negative value means no length limit; otherwise the text is capped at this many
    /// characters.
    /// </summary>
    public int lengthMax = -1;
    
    public static KeyboardController sharedInstance
    {
        get
        {
            // The first access builds the component on a new GameObject kept across scene loads,
            // so every later access returns that same component.
            if (_sharedInstance == null) {
                GameObject theObject = new GameObject();
                _sharedInstance = theObject.AddComponent<KeyboardController>();
                DontDestroyOnLoad(theObject);
            }
            return _sharedInstance;
        }
    }
    
    public string text
    {
        get { return _text; }
    }
    
    public bool isGettingInput
    {
        get { return controllerDelegate != null; }
    }
    
    public void startGettingInput(MonoBehaviour d, string text)
    {
        // A second call only logs; it still replaces the current text and receiver.
        if (controllerDelegate != null) {
            Debug.Log("Keyboard contoller is already getting input");
        }
        _text = text;
        controllerDelegate = d;
        
        if(controllerDelegate != null) {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
                iphoneKeyBoard = TouchScreenKeyboard.Open(_text);
            }
        }
    }
    
    public void stopGettingInput()
    {
        // The stop message goes out before the receiver is cleared, because delegateCallback sends
        // nothing once the receiver is null.
        delegateCallback("onKeyboardDidStop");
        controllerDelegate = null;
    }
    
    public bool isOpeningKeyboard() {
        return iphoneKeyBoard.active;
    }
    
	// Use this for initialization
	protected void Start () {	
	}
	
	// Update is called once per frame
	protected void Update () {
        if (controllerDelegate != null) {
            if (Application.isEditor  || Application.isWebPlayer) {
                if (Input.inputString.Length > 0) {
                    foreach(char c in Input.inputString) {
                        // Backspace drops the last character and does nothing when the text is
                        // empty.
                        if (c == "\b"[0]) {
                            if (_text.Length > 0) {
                                _text = _text.Substring(0, _text.Length -1);
                            }
                        }
                        else if (c == "\n"[0] ) {
                            stopGettingInput();
                        }
                        else {
                            // With lengthMax 3 and text abc, a typed d is dropped.
                            if (lengthMax < 0 || _text.Length < lengthMax) {
                                _text += c;
                            }
                        }
                    }
                    
                    // Sent once per frame that had any input, after all of that frame's characters
                    // are applied.
                    delegateCallback("onKeyboardValueDidChange");
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
                // A keyboard the user has closed ends input.
                if (!iphoneKeyBoard.active) {
                    stopGettingInput();
                }
                else {
                    if (iphoneKeyBoard.text != null && (iphoneKeyBoard.text.Equals(_text) == false)) {
                        // Over-long text is cut on the keyboard itself, so the user also sees the
                        // capped text.
                        if (lengthMax >= 0 && iphoneKeyBoard.text.Length > lengthMax) {
                            iphoneKeyBoard.text = iphoneKeyBoard.text.Substring(0, lengthMax);
                        }
                        _text = iphoneKeyBoard.text;
                        delegateCallback("onKeyboardValueDidChange");
                    }
                }
            }
        }
	}
    
    void delegateCallback (string message)
    {
        if (controllerDelegate != null) {
            // DontRequireReceiver lets a receiver leave out either handler without an error.
            controllerDelegate.SendMessage(message, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
