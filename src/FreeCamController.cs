/*
 * Switches a touch camera between a fixed-angle mode, where one finger pans and local movement is
 * on, and a free mode, where rotation is unlocked and one finger rotates. A single scene instance
 * is kept in _Instance, and the static methods all act through it, so Awake must have run before
 * any of them is called. In free mode a double tap raises a flag that LateUpdate consumes in the
 * same frame: a ray from the touch point picks a target on one of two layers and sends that
 * position to the local movement component. ResetCamAngle snaps the orbit to a fixed pitch and to
 * the diagonal heading of its current quadrant.
 */
using UnityEngine;

public class FreeCamController : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and read by the tap and enable handlers; in this file it changes
    /// only through EnableFreeCamMode.
    /// </summary>
    public static bool IsInFreeMode = false;
    private static FreeCamController _Instance;

    public TouchOrbit touchOrbit;
    public TouchOrbitControl touchOrbitControl;
    public TouchLocalMovement touchLocalMovement;



    /// <summary>
    /// Set by a double tap in free mode and cleared at the end of every LateUpdate, so a tap that
    /// fails the finger or touch-count test in that frame is dropped rather than kept for later.
    /// </summary>
    private bool _doMultiTapAction;


    public static bool SaveAfterEdit = true;


    #region BASE

    void Awake()
    {
        // FindObjectsOfType counts this object too, so more than one means another controller
        // already exists; this one then destroys its whole game object and returns before
        // replacing _Instance.
        if (FindObjectsOfType(typeof(FreeCamController)).Length > 1)
        {
            DestroyImmediate(gameObject);
            return;
        }

        _Instance = this;
        addListeners();
    }

    void OnDestroy()
    {
        removeListeners();
    }

    /// <summary>
    /// Gets the free cam controller instance.
    /// </summary>
    /// <returns>The free cam controller instance.</returns>
    public static FreeCamController GetInstance() {
        return _Instance;
    }

    #endregion

    #region Listeners
    void addListeners()
    {
    }
    void removeListeners()
    {
    }
    #endregion

    #region Actions

    void OnCamEnabled(bool b)
    {
        // When the camera is re-enabled while free mode is on, local movement is kept off to match
        // free mode.
        if (b && IsInFreeMode)
        {
            _Instance.touchLocalMovement.setEnabled(false);
        }
    }

    void OnMultiTapDetected(int tapCount, Vector2 lastTouchPos)
    {
        if (IsInFreeMode && tapCount == 2)
        {
            _doMultiTapAction = true;
        }
    }

    void LateUpdate()
    {
        // Acts only when the finger manager passes its check for index 0 and exactly one finger is
        // down, because the ray uses the first touch.
        if (_doMultiTapAction && FingerManagerSystem.CanPassTest(0)
            && Input.touchCount == 1)
        {

            RaycastHit hit = new RaycastHit();
            // The mask admits only layers 26 and 27, and the ray is cast from the camera on the
            // orbit object, so the target matches what is on screen.
            if (Physics.Raycast(touchOrbit.GetComponent<Camera>().ScreenPointToRay((Input.touches[0].position)), out hit, Mathf.Infinity, (1 << 26) | (1 << 27)))
            {
                // Hits on layer 26 use the exact contact point; hits on layer 27 use the hit
                // object's origin with y set to 0.
                if (hit.collider.gameObject.layer == 26)
                {
                    touchLocalMovement.setTargetPosition(hit.point);
                }
                else
                {
                    touchLocalMovement.setTargetPosition(new Vector3(hit.transform.position.x, 0, hit.transform.position.z));
                }

            }


        }
        _doMultiTapAction = false;
    }

    #endregion
    #region public functions
    public static void ToggleFreeCamMode()
    {
        EnableFreeCamMode(!IsInFreeMode);
    }

    public static void EnableFreeCamMode(bool b)
    {
        // Free mode unlocks both rotation axes and turns local movement off; leaving it does the
        // reverse.
        IsInFreeMode = b;

        _Instance.touchOrbit.lockXRotation = !b;
        _Instance.touchOrbit.lockYRotation = !b;
        _Instance.touchLocalMovement.setEnabled(!b);

        if (b)
        {
          // One-finger input rotates in free mode and pans otherwise.
          _Instance.touchOrbitControl.modeWithTouchCount[0] = TouchOrbitControl.ManiputeMode.Rotate;
        }
        else
        {
            _Instance.touchOrbitControl.modeWithTouchCount[0] = TouchOrbitControl.ManiputeMode.Pan;
        }
    }

    public void switchFreeModeToCamRotation()
    {
        touchLocalMovement.setEnabled(false);
        _Instance.touchOrbit.lockXRotation = false;
        _Instance.touchOrbit.lockYRotation = false;
        // Ends by entering free mode, which also sets one-finger input to rotate.
        EnableFreeCamMode(true);
    }

    /// <summary>
    /// Turns local movement back on and locks rotation without changing IsInFreeMode or the
    /// one-finger mode.
    /// </summary>
    public void switchFreeModeToCamPan()
    {
        touchLocalMovement.setEnabled(true);
        _Instance.touchOrbit.lockXRotation = true;
        _Instance.touchOrbit.lockYRotation = true;
    }

    #endregion

   public static void ResetCamAngle()
    {
        // Pitch is set to 30; the heading is first brought into [0, 360) because C# % keeps the
        // sign, e.g. x = -100 gives -100 % 360 = -100, plus 360 = 260, which falls in [180, 270)
        // and becomes 225.
        _Instance.touchOrbit.y = 30;

        float t = _Instance.touchOrbit.x%360;
        if (t<0) { t+=360; }

        if ( t >= 180 && t < 270)
        {
            _Instance.touchOrbit.x = 225;
        }
        else if (t >= 270 && t < 360)
        {
            _Instance.touchOrbit.x = 315;
        }
        else  if (t >= 0 && t < 90)
        {
            _Instance.touchOrbit.x = 45;
        }
        else if (t >= 90 && t < 180)
        {
            _Instance.touchOrbit.x = 135;
        }
    }


}
