/*
 * Raw record of one prop or particle effect tied to a primary animation; AnimationDataSource
 * resolves its names into scene objects.
 */
using UnityEngine;

public class BundledAnimationDataInfo {
	public string bundledAnimationName;
	public string ObjectName;
	public int order;
	public string clip;
	//For particlesEffect
	public string particlesName;
	public int particlesType;
	public int particlesStartFrame;
	public int particlesEndFrame;

	public bool needHideObject;
	public bool useCallBack;
}
