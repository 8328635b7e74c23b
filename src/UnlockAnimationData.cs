/*
 * Plain record pairing an animation name and type with an unlock level.
 */
using UnityEngine;

public class UnlockAnimationData {
	public string animationName;
	public string animationType;
	public string displayNaming;
	public int unlockLv;
}
