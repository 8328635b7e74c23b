/*
 * Raw record of one animation: name, sound, clip, completion flag and bundled props.
 */
using UnityEngine;

public class PrimaryAnimationData{
	public string animationName;
	public bool needCompleteAnimation;
	
	public string audioName;
		
	public string primaryClip;
	public int animationLength;
	public BundledAnimationDataInfo[] bundledAnimationDataInfo;
}
