/*
 * Turns finger touches on the pet into petting events. A move raises OnPettingPet and moves the
 * reference point to the current hit point, so each move is measured from the last one; the end or
 * cancel of a touch raises OnFinishPetting and resets the reference point.
 */
using System;
using UnityEngine;

public class PetPettingDetector : MonoBehaviour
{
    public static event Action OnPettingPet;
    public static event Action OnFinishPetting;

    private Vector3 lastClickStartPlace;

    private void FingerBegin(FingerTouch fingerTouch)
    {
        lastClickStartPlace = fingerTouch.hitPt;
    }

    private void FingerMove(FingerTouch fingerTouch)
    {
        float distance = fingerTouch.hitPt.x - lastClickStartPlace.x;

        if((distance > .1f || distance < .1f))
        {
            if(OnPettingPet != null) OnPettingPet();
            lastClickStartPlace = fingerTouch.hitPt;
        }
        else
        {
            if (OnFinishPetting != null) OnFinishPetting();
        }
    }

    private void FingerEnd(FingerTouch fingerTouch)
    {
        if (OnFinishPetting != null) OnFinishPetting();
        lastClickStartPlace = Vector3.zero;
    }

    private void FingerCancel()
    {
        if (OnFinishPetting != null) OnFinishPetting();
        lastClickStartPlace = Vector3.zero;
    }
}
