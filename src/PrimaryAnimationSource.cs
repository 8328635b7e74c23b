/*
 * Runtime form of one animation record, keyed by name in AnimationDataSource, with its bundled
 * entries resolved.
 */
using UnityEngine;

[System.Serializable]
public class PrimaryAnimationSource {
	public string animationName;
	public string primaryAnimation;
	public bool needCompleteAnimation;

	public string audioClip;
	public int animationLength;
	public BundledAnimationSource[] bundledAnimationSource;
}
