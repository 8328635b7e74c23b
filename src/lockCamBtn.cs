using UnityEngine;

public class lockCamBtn : MonoBehaviour
{
	public TouchOrbitControl toc;
	public TextMesh displayState;
	
	// Use this for initialization
	void Start ()
	{
		// Starts with the real enabled state of toc.
		displayState.text = toc.enabled ? "On" : "Off";
	}
	
	private void FingerBegin(FingerTouch fingerTouch)
	{
		ClickButton();
	}
	
	private void ClickButton()
	{
		// Toggles orbit control; the label follows the new state.
		toc.enabled = !toc.enabled;
		
		if (toc.enabled){
			displayState.text = "On";
		}else{
			displayState.text = "Off";
		}
	}
}
