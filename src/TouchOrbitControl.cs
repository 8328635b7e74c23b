/*
 * Turns touch events into orbit, zoom and pan requests for the TouchOrbit on the same object. Each
 * move picks a mode from modeWithTouchCount by finger count minus one, so entry 0 covers one
 * finger. Pan and zoom compare against values kept from the previous move. They start applying
 * only after a move in which every finger (pan) or the first two fingers (zoom) reported Moved.
 * renewData reseeds those values when a touch begins and when the component is enabled.
 */
using UnityEngine;

public class TouchOrbitControl : UIViewController
{
	public bool isDependentOnFingerManagerSys = false;
	public int failureFingerManagerSysStatus = 0;
	
	public bool adjustPanSpeedWithZoom = true;
	/// <summary>
	/// Pixels a finger must travel on one axis before rotation starts.
	/// </summary>
	public float ignoreRotateFactor = 5f;
	
	public enum ManiputeMode{
		Zoom,
		Rotate,
		Pan,
		None
	};
	/// <summary>
	/// Indexed by touch count minus one; larger touch counts do nothing.
	/// </summary>
	public ManiputeMode[] modeWithTouchCount = new ManiputeMode[3];
	
	[HideInInspector]
	public bool canZoom = false;
	
	[HideInInspector]
	public bool canPan = false;
	
	// TouchOrbit Attributes
	private TouchOrbit _to;
	
	// Pan Attributes
	private Vector2 _previousMeanFingersPos;
	
	// Zoom Attributes
	private float _previousTouchSqrDist;
	private float _maxPreviousTouchSqrDist;
	
	private float _maxTouchDelta;
	
	private Vector2 _startTouchPoint;
	private Vector2 _currentTouchPoint;
	
	// Use this for initialization
	void Start () {
		_to = GetComponent<TouchOrbit>();
		// Square of the screen diagonal, used to normalise pinch changes; its square root
		// normalises pan deltas.
		_maxPreviousTouchSqrDist = Screen.height * Screen.height + Screen.width * Screen.width;
		_maxTouchDelta = Mathf.Sqrt(_maxPreviousTouchSqrDist);
	}
	
	public override void OnTouchBegan(UITouch touch){
		_to.canRotate = true;
		_startTouchPoint = touch.position;
		// Clearing these skips the first move, whose stored previous values may be stale.
		canZoom = canPan = false;
		renewData();
	}
	
	public override void OnTouchMoved(UITouch touch){
		_currentTouchPoint = touch.position;
		if(Input.touchCount > 0)
			handleTouch(touch, Input.touchCount-1);
	}
	
	public bool canPassFingerManagerSystemTest(){
		return !isDependentOnFingerManagerSys || FingerManagerSystem.CanPassTest( failureFingerManagerSysStatus );
	}
	
	private void handleTouch(UITouch touch, int modeIndex) {
		if(canPassFingerManagerSystemTest() && enabled && modeIndex < modeWithTouchCount.Length)
		switch(modeWithTouchCount[modeIndex]){
			case ManiputeMode.Pan:
				Vector2 curMeanFingerPos = getMeanFingerPos();
				
				if(canPan)
				{
					Vector2 screenDeltaVec = _previousMeanFingersPos - curMeanFingerPos;
					// Dividing by the diagonal makes the delta a fraction of the screen size.
					Vector2 normalizedDeltaVec = screenDeltaVec/_maxTouchDelta;
					
					// With zoom adjustment, pan sensitivity scales by
					// currentDistance/initialDistance, capped at translateSensitivity; at half the
					// initial distance, panning is half as fast.
					if(adjustPanSpeedWithZoom)
						_to.setOffset(_to.offset + normalizedDeltaVec * Mathf.Clamp(_to.translateSensitivity * _to.currentDistance/_to.initialDistance, 0f, _to.translateSensitivity));
					else
						_to.setOffset(_to.offset + normalizedDeltaVec * _to.translateSensitivity);
				}
				// Pan is armed for the next move only if every current touch is in the Moved
				// phase.
				canPan = true;
					
				foreach(Touch t in Input.touches)
				{
					if(t.phase != TouchPhase.Moved)
					{
						canPan = false;
						break;
					}
				}
					
				_previousMeanFingersPos = curMeanFingerPos;
				
				break;
			case ManiputeMode.Zoom:
				
				// Squared distance between the first two touches.
				float currentTouchSqrDist = Vector3.SqrMagnitude(Input.touches[0].position - Input.touches[1].position); 
				
				// Closing a pinch raises the distance (the camera moves away) by the change as a
				// fraction of the squared diagonal, times zoomSensitivity.
				if(canZoom)
					_to.setDistance(_to.distance + ((_previousTouchSqrDist - currentTouchSqrDist)/_maxPreviousTouchSqrDist)*_to.zoomSensitivity);
				
				if(Input.touches[0].phase == TouchPhase.Moved && Input.touches[1].phase == TouchPhase.Moved)
					canZoom = true;
				
				_previousTouchSqrDist = currentTouchSqrDist;
				
				break;
			case ManiputeMode.Rotate:
				// Rotation waits until the finger has travelled ignoreRotateFactor pixels on either
				// axis from its start.
				if(Mathf.Abs(_startTouchPoint.x - _currentTouchPoint.x) < ignoreRotateFactor && Mathf.Abs(_startTouchPoint.y - _currentTouchPoint.y) < ignoreRotateFactor)
					return;
				
				// The finger's movement since the last frame drives the angles.
				_to.computeXY(touch.deltaPosition.x, touch.deltaPosition.y);
				
				break;
			case ManiputeMode.None:
				break;
		}
	}
	
	private void OnEnable(){
		renewData();
	}
	
	private void renewData(){
		if(Input.touchCount > 0)
			_previousMeanFingersPos = getMeanFingerPos();
		if(Input.touchCount > 1)
			_previousTouchSqrDist = Vector3.SqrMagnitude(Input.touches[0].position - Input.touches[1].position);
	}
	
	/// <summary>
	/// Averages the positions of all current touches.
	/// </summary>
	private Vector2 getMeanFingerPos(){
		Vector2 summingPos = Vector2.zero;
		for(int i=0; i<Input.touches.Length; i++)
		{
			summingPos += Input.touches[i].position;
		}
			
		summingPos /= Input.touches.Length;
			
		return summingPos;
	}
	
	public override void OnTouchEnded(UITouch touch){
		// Rotation stays off until the next touch begins.
		_to.canRotate = false;
	}
}
