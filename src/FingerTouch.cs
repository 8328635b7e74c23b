/*
 * Carries a 3D hit point together with its 2D on-screen point.
 */
using UnityEngine;

public class FingerTouch
{
	public Vector3 hitPt;
	public Vector2 mousePt; // on screen
	
	public FingerTouch (Vector3 hitPt, Vector2 mousePt)
	{
		this.hitPt = hitPt;
		this.mousePt = mousePt;
	}
}
