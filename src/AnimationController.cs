using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives the pet's main Animation component as a two-slot queue: currentPlayingClips holds the
/// running clip and at most one successor, pendingToPlayClips waits behind clips flagged
/// needCompleteAnimation.
/// </summary>
public class AnimationController : MonoBehaviour
{
	/// <summary>
	/// Keyed by clip name; a repeated request overwrites the earlier entry, so crossTime and
	/// useBundle always come from the latest call.
	/// </summary>
	public Dictionary<string,PlayAnimationClass> playingOrPendingAnimationDatas = new Dictionary<string, PlayAnimationClass>(); //store all animation data here
	private static AnimationController _Instance; 
	public Animation ballAnimation;
	public List<String> currentPlayingClips; //list of current animation playing
	public List<String> pendingToPlayClips; //list of animation pending to play
	public string preivousAnimation; //record previous animation, the reason is to turn off the unncessary bundle animation
	public AnimationStates animationStates; //see if it is animation or idle
	public AnimationDataSource animationDataSource; // bundle of animation data
	public Animation animation; //default animationdata
	private bool _isAnimationing;
	public AudioSource animationAudioSource;

	//send message when animation ended
	public static event Action AnimationControllerInit;
	public static event Action<String> Animation_End;
	public static event Action<AnimationStates> Animation_States;
	
	void Awake()
	{
		// A duplicate controller destroys itself, so _Instance keeps pointing at the first one
		// created.
		if (FindObjectsOfType(typeof(AnimationController)).Length > 1) { 
			Debug.LogWarning("More than 1 Animation Controller"); 
			DestroyImmediate(gameObject); 
			return; 
		}
		 
		_Instance = this; 
	}
		
	void Update ()
	{
		if(!enabled){
			return;
		}
		//check which animation has been played
		checkCurrentPlayingClipsEnded();
		//check which pending animation is playing
		findCurrentPlayingClips();
	}
	
	// init the class,this is to be called from animation data source
	public void initAll(){
		// Must run before Update does any work: both lists are created here and Update reads them
		// every frame.
		Debug.Log("Init ALL");
		pendingToPlayClips = new List<string>();
		currentPlayingClips = new List<string>();
		_isAnimationing = false;
		FindAnimationClass();
		if(AnimationControllerInit != null){
			AnimationControllerInit();
		}
		enabled = true;
	}
	
	/// <summary>
	/// Both branches are empty, so this method has no effect.
	/// </summary>
	void checkAnimationState(){
		if(animationStates == AnimationStates.AnimationEnd && _isAnimationing){
		}else if(animationStates == AnimationStates.AnimationPlaying && !_isAnimationing){
		}
	}
	
	//check if the animation if queued already
	void findCurrentPlayingClips(){ 
		// Resolved lazily because the body under AnimationBody may be spawned after this component
		// wakes.
		if(animation == null){
			animation = gameObject.GetComponentInChildren<AnimationBody>().animation;
		}
		
		// Removing at i shifts the next item into slot i, which this pass then skips; it is seen
		// again next frame.
		for(int i = 0;i<pendingToPlayClips.Count;i++){	
			if(animation.IsPlaying(pendingToPlayClips[i])){
				Debug.Log("check pending playing clip - remove");
				pendingToPlayClips.RemoveAt(i);
			}
		}
	}
	
	//check which id animation is not playing
	void checkCurrentPlayingClipsEnded(){
		if(animation == null){
			animation = gameObject.GetComponentInChildren<AnimationBody>().animation;
		}
		// Only slot 0 is tested for having stopped; a looping clip that stopped fires no
		// Animation_End and leaves its props shown.
		if(currentPlayingClips.Count>0){
			if(!animation.IsPlaying(currentPlayingClips[0])){	
				if(animation[currentPlayingClips[0]].wrapMode == WrapMode.Loop){
				}else{
					disableBundleItem(currentPlayingClips[0]);
					if(Animation_End != null){
						Animation_End(currentPlayingClips[0]);
					}
				}			
				// With one clip left, the oldest pending clip takes over; it is added before slot
				// 0 is removed so the list never holds zero items in between.
				if(currentPlayingClips.Count<2){
					if(pendingToPlayClips.Count>0){
						currentPlayingClips.Add(pendingToPlayClips[0]);
						pendingToPlayClips.RemoveAt(0);
						currentPlayingClips.RemoveAt(0);
						playCurrentAnimation(currentPlayingClips[0]);
					}else{
						currentPlayingClips.RemoveAt(0);
					}				
				}else{
					currentPlayingClips.RemoveAt(0);
				}
				
			}
			// A second clip queued behind slot 0 starts as soon as it is not playing, and slot 0
			// is dropped without an end event.
			if(currentPlayingClips.Count>1){
				if(!animation.IsPlaying(currentPlayingClips[1])){			
					playCurrentAnimation(currentPlayingClips[1]);
					currentPlayingClips.RemoveAt(0);		
				}
			}
		}
	}
	
	//static method can be called directly , 0.5f is normal crosstime
	public static void PlayAnimation(string animationName){
		// 0.5 seconds is the default cross-fade; bundled props are on unless a caller turns them
		// off.
		_Instance.playAnimation(animationName,true,0.5f);	
	}
	
	public static void PlayAnimation(string animationName, bool useBundleAnimation){
		_Instance.playAnimation(animationName,useBundleAnimation,0.5f);
	}
	
	public static void PlayAnimation(string animationName, float crossTime){
		_Instance.playAnimation(animationName,true,crossTime);	
	}
	
	public static void PlayAnimation(string animationName, bool useBundleAnimation, float crossTime){
		_Instance.playAnimation(animationName,useBundleAnimation,crossTime);
	}
	
	void playAnimation(string animationName, bool useBundledAnimation, float crossTime){	
		if(animation == null){
			animation = gameObject.GetComponentInChildren<AnimationBody>().animation;
		}
		//check if current playing clip need - compelete animation
		bool currentClip_NeedCompleted;
		if(currentPlayingClips.Count>0){
			// Only the last queued clip decides whether the new request must wait; it throws if
			// that name has no entry in primaryAnimationSource.
			currentClip_NeedCompleted = animationDataSource.primaryAnimationSource[currentPlayingClips[currentPlayingClips.Count-1]].needCompleteAnimation;
		}else{
			currentClip_NeedCompleted = false;
		}			
		
		// class for play animation data
		PlayAnimationClass playAni_Data = new PlayAnimationClass();
		playAni_Data.animationName = animationName;
		playAni_Data.useBundle = useBundledAnimation;
		playAni_Data.crossTime = crossTime;			
		
		//decide if this animation need to play directly or add to the queue pending to play
		if(currentClip_NeedCompleted){
			// Names are not duplicated in either list, so asking for an already queued clip only
			// refreshes its data.
			if(!pendingToPlayClips.Contains(animationName)){
				pendingToPlayClips.Add(animationName);}
		}else{
			if(!currentPlayingClips.Contains(animationName)){
				currentPlayingClips.Add(animationName);	
			}																								
		}
		//add data
		if(!playingOrPendingAnimationDatas.ContainsKey(playAni_Data.animationName)){
			playingOrPendingAnimationDatas.Add(playAni_Data.animationName, playAni_Data);
		}else{
			playingOrPendingAnimationDatas[playAni_Data.animationName] = playAni_Data;
		}
				
		// Starts playback only when this request made the queue one item long and nothing is
		// playing yet; otherwise Update starts it later.
		if(currentPlayingClips.Count == 1 && !animation.IsPlaying(currentPlayingClips[0])){
			playCurrentAnimation(currentPlayingClips[0]);
		}
	}
	
	//play current animation
	void playCurrentAnimation(string animationName){
		string audioClip = animationDataSource.primaryAnimationSource[animationName].audioClip;
		// Any previous clip's sound is stopped first so sounds never overlap across clips.
		AudioController.StopSoundEff(animationAudioSource);
		if(audioClip != null){
			AudioController.PlayOneShot(animationAudioSource, audioClip);
		}
		//cross fade primary animation. 
		animation.CrossFade(animationName, playingOrPendingAnimationDatas[animationName].crossTime);
		
		//turn off previous animation
		disableBundleItem(preivousAnimation);
		
		if(playingOrPendingAnimationDatas[animationName].useBundle && checkBundleAnimation(animationName)){
			//play bundled animation
			BundledAnimationSource[] bundledAnimationSource = animationDataSource.primaryAnimationSource[animationName].bundledAnimationSource;
			//playing queue
			int count = animationDataSource.primaryAnimationSource[animationName].bundledAnimationSource.Length;
			for(int i = 0;i<count;i++){
				if(bundledAnimationSource[i].particlesName != null){
					// Particle entries run on a timed coroutine and their object is never
					// activated here; entries without particles must have a bundled object.
					StartCoroutine("playParticleAnimation", bundledAnimationSource[i]);
				}else{
					bundledAnimationSource[i].bundledAnimationObject.SetActiveRecursively(true);
					Animation ani = bundledAnimationSource[i].bundledAnimationObject.GetComponentInChildren<Animation>();
					// Order 0 starts at once and replaces what runs on that prop; other orders
					// queue behind it.
					if(bundledAnimationSource[i].order == 0){
						ani.Play(bundledAnimationSource[i].clip);
					}else{
						ani.PlayQueued(bundledAnimationSource[i].clip);
					}
				}		
			}
		}
		preivousAnimation = animationName;
	}
	
	//turn off bundled animation
	void disableBundleItem(string animationName){
		// The argument is ignored; it always clears the props of preivousAnimation, once, and stops
		// its particle coroutines that have not ended.
		if(currentPlayingClips.Count<1){
			return;
		}
		StopCoroutine("playParticleAnimation");
		// An empty preivousAnimation (nothing played yet) is skipped by checkBundleAnimation.
		if(checkBundleAnimation(preivousAnimation)){
			int count = animationDataSource.primaryAnimationSource[preivousAnimation].bundledAnimationSource.Length;
			for(int j = 0;j<count;j++){
				//hide extra game object
				GameObject go = animationDataSource.primaryAnimationSource[preivousAnimation].bundledAnimationSource[j].bundledAnimationObject;
				if(go != null){
					go.animation.Stop();
					go.animation.Rewind();
					BundledAnimationSource bunAni = animationDataSource.primaryAnimationSource[preivousAnimation].bundledAnimationSource[j];
					// needHideObject wins over useCallBack; an object that is hidden gets no
					// OnBundleAnimationFinished message.
					if(bunAni.needHideObject){
						go.SetActiveRecursively(false);
					}else if(bunAni.useCallBack){
						//send message back if needed
						go.SendMessage("OnBundleAnimationFinished");
					}
				}
				//hide particles animation
				GameObject ps = animationDataSource.primaryAnimationSource[preivousAnimation].bundledAnimationSource[j].particlesName;
				if(ps != null){
					ParticleSystem[] pss = ps.gameObject.GetComponentsInChildren<ParticleSystem>();
					if(pss.Length>=1){
						for(int a = 0;a<pss.Length;a++){
							pss[a].enableEmission = false;
						}
					}
				}					
			}
		}
	}
	
	IEnumerator playQueuedAnimation(BundledAnimationSource bunAni){
		Animation ba = bunAni.bundledAnimationObject.GetComponentInChildren<Animation>();
		// Waits for the rest of the previous primary clip, e.g. length 2.0 s at time 0.5 s waits
		// 1.5 s.
		yield return new WaitForSeconds(animation[preivousAnimation].length - animation[preivousAnimation].time);
		ba.PlayQueued(bunAni.clip);
	}

	//play particleanimation
	public IEnumerator playParticleAnimation(BundledAnimationSource bunAni){
		ParticleSystem[] ps = bunAni.particlesName.gameObject.GetComponentsInChildren<ParticleSystem>();
		// Frames are turned into seconds at 30 fps, e.g. start frame 15 gives 0.5 s.
		float startTime = bunAni.particlesStartFrame/30f;
		float endTime = bunAni.particlesEndFrame/30f;
		yield return new WaitForSeconds(startTime);
		for(int i = 0;i<ps.Length;i++){
			ps[i].enableEmission = true;
			ps[i].Play();
		}
		// The end frame is counted from the clip's start, like the start frame.
		yield return new WaitForSeconds(endTime - startTime);
		for(int i = 0;i<ps.Length;i++){
			ps[i].enableEmission = false;
		}
	}

	//stop animation
	public static void stopAnimation(string animationName){
		_Instance.animation.Stop(animationName.ToString());
	}

	#region util
	public bool checkBundleAnimation(string animationName){
		bool needBundle = false;
		// The empty name is the "nothing played yet" value; any other name must exist in
		// primaryAnimationSource or this throws.
		if(animationName!=string.Empty){
			if(animationDataSource.primaryAnimationSource[animationName].bundledAnimationSource.Length>0){
				needBundle = true;
			}
		}
		return needBundle;
	}
	#endregion
	
	public static float getAnimationLength(string animationName){
		return _Instance.animation[animationName].length;
	}
	
	public void FindAnimationClass(){
	}
	
	public static float getCurrentAnimationLengthReduce(){
		// Seconds left of the front clip; throws when no clip is queued.
		return _Instance.animation[_Instance.currentPlayingClips[0]].length - _Instance.animation[_Instance.currentPlayingClips[0]].time;
	}
	
	public static string GetCurrentPlayingAniation(){
		// Returns string.Empty when idle, the same value checkBundleAnimation treats as no clip.
		if(_Instance.currentPlayingClips.Count>0){
			return _Instance.currentPlayingClips[0];
		}else{
			return string.Empty;
		}
	}
	
	public static bool IsPlayingAnimation(){
		return _Instance.currentPlayingClips.Count>0;
	}
}
