/*
 * Holds one touch, a moved flag and a list of colliders.
 */
using System.Collections;
using UnityEngine;

public class Finger
{
	public Touch touch;
	public bool moved = false;
	
	public ArrayList colliders = new ArrayList();
}
