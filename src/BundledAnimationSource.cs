/*
 * Runtime form of one bundled prop or particle effect, with its names resolved to scene objects.
 */
using UnityEngine;

[System.Serializable]
public class BundledAnimationSource :  System.IComparable {
	
	public string bundledAnimationName;
	public GameObject bundledAnimationObject;
	public int order;
	public string clip;
	//For particlesEffect
	public GameObject particlesName;
	public int particlesType;
	public int particlesStartFrame;
	public int particlesEndFrame;
	public bool needHideObject;
	public bool useCallBack;
	
	/// <summary>
	/// Sorts ascending by order; the controller plays order 0 at once and queues the others.
	/// </summary>
	public int CompareTo(object obj) {
		return order - (obj as BundledAnimationSource).order;
	}
	
	public bool getNeedHideGameObject(){
		return needHideObject;
	}
}
