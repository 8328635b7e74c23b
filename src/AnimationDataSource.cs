/*
 * Builds the name-keyed animation table that AnimationController reads. Start runs three steps in
 * a fixed order. It loads raw records from game data, then turns each one into a
 * PrimaryAnimationSource whose props and particles are resolved to scene objects through
 * BundledAnimationsObject. Last, it calls initAll on the controller, which has to come after the
 * table is built because the controller looks up clips in primaryAnimationSource.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationDataSource : MonoBehaviour {
	
	public AnimationController animationController;
	public BundledAnimationsObject bundledAnimationObject;
	
	
	/// <summary>
	/// Keyed by animationName; when two records share a name, the first one is kept.
	/// </summary>
	public Dictionary<string,PrimaryAnimationSource> primaryAnimationSource = new Dictionary<string, PrimaryAnimationSource>();  //source bundle for primaryanimation
	public PrimaryAnimationData[] primaryAnimationDatas;
	
	//start setup animation data to the animation controller
	public void Start () {
		initData();		
		initAnimation();		
		animationController.initAll();
	}
	
	public void initData(){
		AnimationData animationData = GameData.GetAnimationData();
		primaryAnimationDatas = animationData.primaryAnimationData;
	} 		
		
	public void initAnimation(){
		int primaryAnimationDataCount = primaryAnimationDatas.Length;
		for(int i = 0;i<primaryAnimationDataCount;i++){
			PrimaryAnimationSource newPrimaryAnimationSource = new PrimaryAnimationSource();
			PrimaryAnimationData tempPriAnimationSource = primaryAnimationDatas[i];
			string key = tempPriAnimationSource.animationName;
			newPrimaryAnimationSource.animationName = tempPriAnimationSource.animationName;
			// An empty name leaves audioClip null, so the controller plays no sound for it.
			if(tempPriAnimationSource.animationName!=string.Empty){
				newPrimaryAnimationSource.audioClip = tempPriAnimationSource.audioName;
			}
			newPrimaryAnimationSource.needCompleteAnimation = tempPriAnimationSource.needCompleteAnimation;
			newPrimaryAnimationSource.primaryAnimation = tempPriAnimationSource.primaryClip;
			
			int count = tempPriAnimationSource.bundledAnimationDataInfo.Length;
			newPrimaryAnimationSource.bundledAnimationSource = new BundledAnimationSource[count];
			for(int j = 0;j<count;j++){// loop the bundledAnimationDataInfo to the source bundle
				//init
				newPrimaryAnimationSource.bundledAnimationSource[j] = new BundledAnimationSource();
				BundledAnimationSource bunSource = newPrimaryAnimationSource.bundledAnimationSource[j];
				BundledAnimationDataInfo bunInfo = tempPriAnimationSource.bundledAnimationDataInfo[j];
				//set value
				bunSource.bundledAnimationName = bunInfo.bundledAnimationName;
				bunSource.clip = bunInfo.clip;
				bunSource.order = bunInfo.order;
				// A particlesName of "none" leaves the particle object null, which the controller
				// reads as a prop rather than a particle effect; a name not found by
				// getAnimatioObj also gives null.
				if(bunInfo.particlesName != "none"){
					bunSource.particlesName = bundledAnimationObject.getAnimatioObj(bunInfo.particlesName);
					bunSource.particlesType = bunInfo.particlesType;
					bunSource.particlesStartFrame = bunInfo.particlesStartFrame;
					bunSource.particlesEndFrame = bunInfo.particlesEndFrame;
				}
				// The object is looked up by ObjectName; bundledAnimationName only has to be
				// non-empty.
				if(bunInfo.bundledAnimationName != string.Empty){
					bunSource.bundledAnimationObject = bundledAnimationObject.getAnimatioObj(bunInfo.ObjectName);
				}
				bunSource.needHideObject = bunInfo.needHideObject;	
				bunSource.useCallBack = bunInfo.useCallBack;
			}//end - loop the bundledAD
			
			if(!primaryAnimationSource.ContainsKey(key)){			
				primaryAnimationSource.Add(key, newPrimaryAnimationSource);
			}
		}//end-loop
	}//end - init animation function
}
