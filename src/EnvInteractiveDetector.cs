/*
 * A tappable scene object. When a touch ends on it, it raises a static event carrying its
 * configured item type and index, which EnvInteractiveController listens for. With no subscribers
 * the tap is ignored.
 */
using UnityEngine;

public class EnvInteractiveDetector : GUI3D {

    public string itemType;
    public string itemIndex;

    //=================================================================================

    public static event System.Action<string, string> OnClickedInteractiveDetector;

    //=================================================================================

    public void FingerEnd(FingerTouch fingerTouch) {
        clickButton ();
    }

    //=================================================================================

    private void clickButton() {
        if (OnClickedInteractiveDetector != null) {
            OnClickedInteractiveDetector( itemType, itemIndex );
        }
    }
}
