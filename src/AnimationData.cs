/*
 * Holds the primary animation records that AnimationDataSource reads.
 */
using UnityEngine;

public class AnimationData {	
	public PrimaryAnimationData[] primaryAnimationData;
}
