/*
 * Gives a touched object a pulsing scale effect and hooks for subclasses. FingerBegin stops any
 * running ScaleTo and starts a looping tween to the original scale times scaleOffsetMultifier,
 * then calls TouchBeginAction. FingerEnd and FingerCancel tween back to the scale captured in
 * Start and call TouchEndAction or TouchCancelAction.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This class is used for image button implementation. Child button function should be defined to TouchBeginAction, etc
/// </summary>
public class GUI3D_Button : GUI3D {
	
	
	private Hashtable _scaleHash;
	private Hashtable _orgScaleHash;
	private Vector3 _orginalScale;

	public iTween.LoopType loopType=iTween.LoopType.pingPong;
	
	public Vector3 scaleOffsetMultifier=new Vector3(1.2F,1.2F,1.2F);

	public float effTime=0.5F;

	public bool useSoundEffect=true;

	void Start () {
		_orginalScale=transform.localScale;
		// ignoretimescale keeps the tweens running while Time.timeScale is 0.
		_orgScaleHash=iTween.Hash("x", _orginalScale.x,"y",_orginalScale.y,"z", _orginalScale.z,"time",effTime, "ignoretimescale",true);
		// With a multiplier of 1.2 and effTime of 0.5 on scale 1, the default ping-pong pulses
		// between 1 and 1.2, each leg taking 0.5 s.
		_scaleHash=iTween.Hash("x", _orginalScale.x*scaleOffsetMultifier.x,"y",_orginalScale.y*scaleOffsetMultifier.y,"z", _orginalScale.z*scaleOffsetMultifier.z,"time",effTime,"looptype",loopType, "ignoretimescale",true);
		
	}

	
	private void FingerBegin(FingerTouch fingerTouch) 
	{
		iTween.Stop(gameObject,"ScaleTo");
		iTween.ScaleTo(gameObject, _scaleHash);
		
	
		TouchBeginAction(fingerTouch);
	}
	public virtual void TouchBeginAction(FingerTouch fingerTouch) 
	{
	}
	
	
	private void FingerEnd(FingerTouch fingerTouch) 
	{
		touchEndAction(fingerTouch);
	}
	
	
	private void touchEndAction(FingerTouch fingerTouch)
	{
		if(useSoundEffect)
		{
		}

		returnToOriginalScale();
		
	
		TouchEndAction(fingerTouch);
	}
	

	
	public virtual void TouchEndAction(FingerTouch fingerTouch) 
	{
	}
	


	private void FingerCancel()
	{
		
		returnToOriginalScale();
		TouchCancelAction();
	}
	
	public virtual void TouchCancelAction() 
	{
	}
	
	
	private void returnToOriginalScale()
	{
		iTween.Stop(gameObject,"ScaleTo");
		iTween.ScaleTo(gameObject, _orgScaleHash);
	}
}
