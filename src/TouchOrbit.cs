/*
 * Orbits the camera around a target, easing toward goal values every frame. TouchOrbitControl
 * calls computeXY for angles, setDistance for zoom and setOffset for pan, and these only change
 * the goal fields. While the control's test passes, LateUpdate lerps rotation, distance,
 * orthographic size and screen offset toward those goals and places the camera. reset restores the
 * goals stored in Awake, and enableCamRotate and disableCamRotate switch the control and the pan
 * agent together.
 */
using UnityEngine;

[RequireComponent (typeof (TouchOrbitControl))]
[AddComponentMenu("Camera-Control/Touch Orbit")]
public class TouchOrbit : MonoBehaviour {
	
	/// <summary>
	/// Multiplies every easing rate, so 2 doubles the rotate, zoom and pan catch-up speeds.
	/// </summary>
	public static float NavigationSpeedScaler = 1.0f;
	
	public bool enableCamRototion = true;
	
	public float translateSensitivity = 0.1f;
	public float translateSpeed = 10f;
	public float distance = 10f;
	
	public Transform target;
	public TouchOrbitControl toc;
	public TouchLocalMovement cameraPanAgent;
	
	public float minDistance = 5f;
	public float maxDistance = 15f;
	
	/// <summary>
	/// Goal screen offset; setOffset clamps it between minOffset and maxOffset.
	/// </summary>
	public Vector2 offset = new Vector2();
	public Vector2 minOffset = new Vector2(5f, 5f);
	public Vector2 maxOffset = new Vector2(5f, 5f);
	
	// for ortho
	public float distance_orthographic = 9f;
	public float minDistance_orthographic = 5f;
	public float maxDistance_orthographic = 13f;
	
	private Vector2 _currentOffset;
	private Vector2 _initialOffset;
	
	private float _currentDistance;
	private float _currentDistance_orthographic;
	private float _initialDistance;
	private float _initialDistance_orthographic; // for ortho
	
	public float zoomSensitivity = 0.1f;
	public float zoomSpeed = 15f;
	
	[HideInInspector]
	public bool canRotate = true;
	[HideInInspector]
	public Quaternion rotation;
	
	public float xSensitivity = 250f;
	public float ySensitivity = 120f;
	
	public float xMinLimit = -20f;
	public float xMaxLimit = 20f;
	
	public float yMinLimit = -20f;
	public float yMaxLimit = 20f;
	public float initialX = 0f;
	public float initialY = 0f;
	/// <summary>
	/// Yaw (x) and pitch (y) in degrees, added to the target's own angles.
	/// </summary>
	[HideInInspector]
	public float x = 0f;
	[HideInInspector]
	public float y = 0f;
	
	public bool lockXRotation = false;
	public bool lockYRotation = false;
	
	public float rotateSpeed;
	private Quaternion _targetRotation = new Quaternion();
	
	void Awake(){
		x = initialX;
		y = initialY;
		_currentDistance = distance;
		_currentDistance_orthographic = distance_orthographic;
		_initialOffset = offset;
		_initialDistance = distance;
		_initialDistance_orthographic = distance_orthographic;
		initialX = x;
		initialY = y;
		
		// Runs after the initial values are stored, so reset has them to restore.
		reset();
		
        if (rigidbody) {
			rigidbody.freezeRotation = true;
		}
		
		toc = GetComponent<TouchOrbitControl>();
	}
	
	void LateUpdate () {
		if( toc.canPassFingerManagerSystemTest() ){
			updateAttributes();
		}
	}
	
	public void updateAttributes(){
		if (target) {
			// Angles are relative to the target: y adds to its pitch and x to its yaw.
			_targetRotation = Quaternion.Euler(y + target.eulerAngles.x, x + target.eulerAngles.y, 0);
			// Slerp clamps its factor, so a deltaTime times speed of 1 or more snaps straight to
			// the goal.
			rotation = Quaternion.Slerp(transform.rotation, _targetRotation, Time.deltaTime * rotateSpeed * NavigationSpeedScaler);
			
			_currentDistance = Mathf.Lerp(_currentDistance, distance, Time.deltaTime * zoomSpeed * NavigationSpeedScaler);
			_currentDistance_orthographic = Mathf.Lerp(_currentDistance_orthographic, distance_orthographic, Time.deltaTime * zoomSpeed * NavigationSpeedScaler);
			
			_currentOffset = Vector2.Lerp(_currentOffset, offset, Time.deltaTime * translateSpeed * NavigationSpeedScaler);
			
			transform.rotation = rotation;
			// Places the camera _currentDistance behind the target along the camera's forward
			// axis, before the offset moves it in its local plane.
			transform.position = rotation * new Vector3(0.0f, 0.0f, -_currentDistance) + target.position;
			
			// Move camera in 
			transform.Translate(_currentOffset.x, _currentOffset.y, 0.0f);
			
			// Orthographic size follows the orthographic distance, so zoom works in either
			// projection.
			camera.orthographicSize = _currentDistance_orthographic;
		}
	}
	
	// rotate with screen touch
	public void computeXY(float xDir, float yDir){
		if(canRotate){
			if(!lockXRotation){
				x += xDir * xSensitivity;
				x = ClampAngle(x, xMinLimit, xMaxLimit);
			}
				
			if(!lockYRotation){
				// Subtracted, so a positive vertical delta lowers the pitch value.
				y -= yDir * ySensitivity;
				y = ClampAngle(y, yMinLimit, yMaxLimit);
			}
		}
	}
	
	public void setDistance(float v){
		distance = Mathf.Clamp(v, minDistance, maxDistance);
		// Maps distance linearly onto the orthographic range; with the defaults 5–15 and 5–13,
		// distance 10 gives (10-5)/10*8+5 = 9.
		distance_orthographic = (distance - minDistance) / (maxDistance - minDistance) * (maxDistance_orthographic - minDistance_orthographic) + minDistance_orthographic;
	}
	
	public void setOffset(Vector2 v){
		offset = new Vector2( Mathf.Clamp(v.x, minOffset.x, maxOffset.x), Mathf.Clamp(v.y, minOffset.y, maxOffset.y) );
	}
	
	public float currentDistance{
		get{
			return _currentDistance;
		}
	}
	
	public float initialDistance{
		get{
			return _initialDistance;
		}
	}
	
	public float initialDistance_orthographic{
		get{
			return _initialDistance_orthographic;
		}
	}
	
	public void reset(){
		offset = _initialOffset;
		distance = _initialDistance;
		distance_orthographic = _initialDistance_orthographic;
		x = initialX;
		y = initialY;
		
	}
	
	// for general purpose touch input manupulation
	public void enableCamRotate(){
		toc.enabled = true;
		cameraPanAgent.setEnabled(true);
	}
	
	public void disableCamRotate(){
		toc.enabled = false;
		cameraPanAgent.setEnabled(false);
	}
	
	private static float ClampAngle(float angle, float min, float max) {
		// Wraps by 360 once before clamping; -380 becomes -20, which is inside the default limits.
		if (angle < -360)
		   angle += 360;
		if (angle > 360)
		   angle -= 360;
		
		return Mathf.Clamp(angle, min, max);
	}
}
