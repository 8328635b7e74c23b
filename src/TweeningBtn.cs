/*
 * Pulses the object without end by ping-pong tweening its local x and y scale toward scaleToSize,
 * each half taking tweenTime.
 */
using UnityEngine;

public class TweeningBtn : MonoBehaviour
{
  public Vector3 scaleToSize;
  public float tweenTime = 0.3f;
  // Use this for initialization
  void Start ()
  {
    iTween.ScaleTo(this.gameObject , iTween.Hash( "x", scaleToSize.x, "y", scaleToSize.y, "islocal", true, "time", tweenTime, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
  }
}
