/*
 * Turns FingerManager messages and mouse clicks on this object into gui3DButtonPressBegin,
 * PressEnd and PressCancel messages. These go, with this GameObject as the argument, to the shared
 * static buttonDelegate, and only while isEnabled is true. With enablingDisplayAdjustmnet set,
 * changing isEnabled switches the material between its starting _Color and a half-bright copy.
 */
using UnityEngine;

public class GUI3DButton : GUI3D
{
	public static MonoBehaviour buttonDelegate;
	
	private Color enablingColor;
	private Color disablingColor;
	
	private bool _enablingDisplayAdjustmnet = false;
	public bool enablingDisplayAdjustmnet
	{
		get { return this._enablingDisplayAdjustmnet; }
		set
		{
			if (this._enablingDisplayAdjustmnet == value)
				return;
					
			this._enablingDisplayAdjustmnet = value;
			updateColor();
		}
	}
	
	private bool canChangeColor = true;
	
	private bool _isEnabled = true;
	public bool isEnabled
	{
		get { return this._isEnabled; }
		set
		{
			// Returns early when the value is unchanged, so updateColor runs only on a real
			// change.
			if (this._isEnabled == value)
				return;
				
			this._isEnabled = value;
			updateColor();
		}
	}
	
	protected void Awake()
	{
		// This Awake hides GUI3D's, so the base layout step has to be called explicitly.
		base.Awake();
		// A material without a _Color property skips every colour change.
		this.canChangeColor = this.renderer.material.HasProperty("_Color");
			
		if (this.canChangeColor) {
			this.enablingColor = this.renderer.material.GetColor("_Color");
			// Halves the RGB values but keeps alpha, so (1, 0.8, 0.4, 1) becomes (0.5, 0.4, 0.2,
			// 1).
			this.disablingColor = this.enablingColor * .5f;
			this.disablingColor.a = this.enablingColor.a;
		}
	}
	
	private void updateColor()
	{
		if (!this.canChangeColor)
			return;
		
		if (this._enablingDisplayAdjustmnet){	
			this.renderer.material.SetColor("_Color", this._isEnabled ? this.enablingColor : this.disablingColor);
		}
	}

	
	private void FingerBegin(FingerTouch touch)
	{
		sendPressBegin();		
	}
	
	private void OnMouseDown()
	{
		sendPressBegin();
	}
	
	private void sendPressBegin()
	{
		this.sendDelegateCallback("gui3DButtonPressBegin");
	}	
	
	private void FingerEnd(FingerTouch touch)
	{
		sendPressEnd();		
	}
	
	private void OnMouseUp()
	{
		sendPressEnd();
	}
	
	private void sendPressEnd()
	{
		this.sendDelegateCallback("gui3DButtonPressEnd");
	}	
	
	private void FingerCancel()
	{
		sendPressCancel();		
	}

	
	private void sendPressCancel()
	{
		this.sendDelegateCallback("gui3DButtonPressCancel");		
	}
	
	private void sendDelegateCallback(string message)
	{	
		if (this._isEnabled){			
			buttonDelegate.SendMessage(message, this.gameObject, SendMessageOptions.DontRequireReceiver);

		}
	}
}
