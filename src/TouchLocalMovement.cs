/*
 * Moves a target transform smoothly toward a goal position built up from finger drags. The finger
 * messages track the last hit point. FingerMove adds each hit-point delta to the goal once the
 * drag passes a small threshold, and setTargetPosition clamps the goal to bounds. LateUpdate eases
 * the target toward that goal each frame, or toward referenceDestinationPt when one is set.
 */
using UnityEngine;

public class TouchLocalMovement : MonoBehaviour {
	
	public bool isDependentOnFingerManagerSys = false;
	/// <summary>
	/// Status passed to FingerManagerSystem.CanPassTest when the dependency flag is on.
	/// </summary>
	public int failureFingerManagerSysStatus = 0;
	
	public bool mirrorMovement = false;
	public int numTouchesToMove = 1;
	public Transform target;
	public Transform referenceDestinationPt;
	
	public float moveSensitivity = 0.1f;
	public float minSqrMagToPan = 0.01f;
	
	private bool _isEnabled = false;
	private Vector3 _targetPos;
	private Vector3 _currentPos;
	
	private Vector3 _previousHitPos;
	private Vector3 _startPos;
	
	private bool _isMoving;
	
	/// <summary>
	/// Infinite extents leave movement unclamped by default.
	/// </summary>
	public Bounds bounds = new Bounds(Vector3.zero, new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity));
	
	// Use this for initialization
	void Start () {
		_currentPos = _targetPos = target.position;
	}
	
	public bool canPassFingerManagerSystemTest(){
		return !isDependentOnFingerManagerSys || FingerManagerSystem.CanPassTest( failureFingerManagerSysStatus );
	}
	 
	public void setBounds(Bounds b){
		bounds = b;
	}
	
	public void setEnabled(bool b){
		_isEnabled = b;
	}

	// Update is called once per frame
	void LateUpdate () {
		if(canPassFingerManagerSystemTest() && target)
		{
			if(referenceDestinationPt)
			{
				_targetPos = referenceDestinationPt.position;
			}
			// Closes a fixed fraction of the gap each frame; at 0.1, a 10-unit gap becomes 9, so
			// the speed depends on frame rate.
			_currentPos = Vector3.Lerp(_currentPos, _targetPos, moveSensitivity);
			target.position = _currentPos;
		}
	}
	
	void FingerBegin(FingerTouch fingerTouch){
		_previousHitPos = fingerTouch.hitPt;
		_startPos = _previousHitPos;
	}
	
	void FingerStay(FingerTouch fingerTouch){
		_previousHitPos = fingerTouch.hitPt;
	}
	
	void FingerEnd(FingerTouch fingerTouch){
		_isMoving = false;
	}
	
	void FingerMove(FingerTouch fingerTouch){
		if(Input.touchCount == numTouchesToMove && _isEnabled)
		{
			// Once moving, every delta applies; before that, the finger must move more than
			// minSqrMagToPan (a squared distance) from its start point.
			if(_isMoving || (fingerTouch.hitPt - _startPos).sqrMagnitude > minSqrMagToPan)
			{
				addTargetPositionBy(fingerTouch.hitPt - _previousHitPos);
				_isMoving = true;
			}
		}
		// Updated even when not panning, so the next delta is measured from here.
		_previousHitPos = fingerTouch.hitPt;
	}
	
	public void addTargetPositionBy(Vector3 amount){
		// Mirrored movement goes the opposite way at twice the delta.
		if(mirrorMovement)
			_targetPos -= amount*2;
		else
			_targetPos += amount;
		
		
		setTargetPosition(_targetPos);
	}
	
	public void setTargetPosition(Vector3 pos){
		// Each axis is clamped to the bounds' center plus or minus its extents.
		float xx = Mathf.Clamp(pos.x, bounds.center.x - bounds.extents.x, bounds.center.x + bounds.extents.x);
		float yy = Mathf.Clamp(pos.y, bounds.center.y - bounds.extents.y, bounds.center.y + bounds.extents.y);
		float zz = Mathf.Clamp(pos.z, bounds.center.z - bounds.extents.z, bounds.center.z + bounds.extents.z);
		_targetPos = new Vector3(xx,yy,zz);
	}
	
	public void setReferenceDestination(Transform t){
		referenceDestinationPt = t;
	}
}
