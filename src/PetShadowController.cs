/*
 * Each frame, copies the follow point's x and z onto this object and keeps this object's own
 * height.
 */
using UnityEngine;

public class PetShadowController : MonoBehaviour
{
    public Transform followPt;

    void Update()
    {
        gameObject.transform.position = new Vector3(followPt.position.x, gameObject.transform.position.y, followPt.position.z);
    }
}
