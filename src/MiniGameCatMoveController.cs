/*
 * Moves the pet through the mini-game's states using data from the controller's current
 * StageState. Ready and Stage1 play a walk animation and camera, then tween the cat along z toward
 * a target position. On arrival, arrivedTargetPlace picks either a walk clip or a start or ranking
 * pose. Arrival at a start or final pose stores that clip and waits for AnimationController to
 * report its end before telling the controller the stage finished. An arrival mid-stage reports at
 * once. The end listener is attached in Awake and detached in OnDestroy.
 */
using UnityEngine;

public class MiniGameCatMoveController : MonoBehaviour 
{
	public MiniGameController minigameController;
	public MiniGameCamController miniGameCamController;
	public Transform[] targetPosition;
	public int currentMoveTarget = 0;
	public GameObject catObj;
	
	private bool _isPosing = false;
	
	private string previousAnimationName;
	
	public GameObject cat;
	
	void Awake()
	{
		addListener();
	}
	
	
	void OnDestroy()
	{
		removeListener();
	}
	
	
	void addListener()
	{
		AnimationController.Animation_End += animationEnd;
	}
	
	void removeListener()
	{
		AnimationController.Animation_End -= animationEnd;
	}
	
	
	/// <summary>
	/// This only reacts while a pose is pending, and only to the end of the clip stored in
	/// previousAnimationName, so other clips ending do not advance the stage. The flag is cleared
	/// before finishedCurrentStage so one pose reports only once.
	/// </summary>
	void animationEnd(string name)
	{
		if (_isPosing == false)
		{
			return;
		}
		
		if (previousAnimationName == name)
		{
			_isPosing = false;
			minigameController.finishedCurrentStage();
		}
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	
	/// <summary>
	/// Ready targets position 0 with stage -1, the start walk. Stage1 targets position 1 with stage
	/// action 0. FinishPose skips the tween and calls arrivedTargetPlace(1) directly. Any other
	/// state changes nothing here.
	/// </summary>
	public void changedMiniGameState(MiniGameState mgs)
	{
		switch(mgs)
		{
		case MiniGameState.Ready:
			updateMoveTarget(0);
			updatePetMovement(-1);
			break;
		case MiniGameState.Stage1:
			updateMoveTarget(1);
			updatePetMovement(0);
			break;
			
		case MiniGameState.FinishPose:
			arrivedTargetPlace(1);
			break;
		}
	}
	
	
	void updateMoveTarget(int i)
	{
		currentMoveTarget = i;
	}
	
	
	/// <summary>
	/// The animation and camera start first, then the tween, whose duration comes from the same
	/// stage data. The tween hands the stage back to arrivedTargetPlace when it completes.
	/// </summary>
	void updatePetMovement(int stage)
	{
		playSelectedAnimationAndCam(stage);
		movePetToTarget(getToTargetTime(stage), stage);
	}

	void movePetToTarget(float floatTime, int stage)
	{
		// Only local z is tweened, linearly; x and y keep their values. The completion callback
		// goes to this GameObject with stage as its argument.
		iTween.MoveTo(catObj, iTween.Hash("z", targetPosition[currentMoveTarget].position.z, "islocal", true, "easetype", iTween.EaseType.linear, "time", floatTime, "oncomplete", "arrivedTargetPlace", "oncompleteparams", stage, "oncompletetarget", gameObject));
	}
	
	void playSelectedAnimationAndCam(int stage)
	{
		// A valid index uses that StageAction's walk clip and camera. A negative stage uses the
		// StageState's start walk and camera. An index at or past the count plays nothing.
		if (stage < minigameController.getCurrentStageState().stageAction.Count && stage >= 0)
		{
			StageAction sa = minigameController.getCurrentStageState().stageAction[stage];
			playAnimation(sa.walkAnimation);
			useSelectedCam(sa.camSelection);
		}
		else if (stage < 0)
		{
			StageState ss = minigameController.getCurrentStageState();
			playAnimation(ss.startWalkAnimation);
			useSelectedCam(ss.toStartCamSelection);
		}
	}
	
	/// <summary>
	/// This mirrors playSelectedAnimationAndCam. A negative stage gives walkToStartSecond, a valid
	/// index gives that action's walkToTargetSecond, and anything past the list gives 0.
	/// </summary>
	float getToTargetTime(int stage)
	{
		float toTargetTime = 0.0f;
		
		if (stage < 0)
		{
			StageState ss = minigameController.getCurrentStageState();
			toTargetTime = ss.walkToStartSecond;
		}
		else if(stage <  minigameController.getCurrentStageState().stageAction.Count)
		{
			StageAction sa = minigameController.getCurrentStageState().stageAction[stage];
			toTargetTime = sa.walkToTargetSecond;
		}
		else
		{
			toTargetTime = 0.0f;
		}
		
		return toTargetTime;
	}
	
	void useSelectedCam(string cam)
	{
		miniGameCamController.useSelectionCam(cam);
	}
	
	/// <summary>
	/// Picks the clip for the stage just reached. A negative stage takes a random start animation
	/// and its camera. A valid index takes the action's walk clip. An index at or past the count
	/// asks checkFullStageRanking for a result and picks the perfect (0), success (1) or fail (any
	/// other) list, with rank set to match. Rank stays 3 outside that branch.
	/// </summary>
	public void arrivedTargetPlace(int stage)
	{
		string animationClip = string.Empty;
		int rank = 3;
    ShowAnimationClass[] selectAnimation = null;
    int numOfSelection = 0;
    
		if (stage < 0)
		{
            
			selectAnimation = minigameController.getCurrentStageState().startAnimation;
            numOfSelection = 0;
            if (selectAnimation.Length > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so the index runs from
                // 0 to Length-1.
                numOfSelection = Random.Range(0, selectAnimation.Length);
            }
            else
            {
                
                Debug.Log("no start animation");
            }
            
            
            
            
            animationClip = selectAnimation[numOfSelection].showAnimationName;
            miniGameCamController.useSelectionCam(selectAnimation[numOfSelection].showCamSelection);
		}
		else if (stage < minigameController.getCurrentStageState().stageAction.Count)
		{
			animationClip = minigameController.getCurrentStageState().stageAction[stage].walkAnimation;
		}
		else
		{
			Debug.Log("finish pose");
			int result = minigameController.checkFullStageRanking();
			if (result == 0)
			{
				selectAnimation = minigameController.getCurrentStageState().perfectAnimation;
				rank = 0;
			}
			else if (result == 1)
			{
				selectAnimation = minigameController.getCurrentStageState().successAnimation;
				rank = 1;
			}
			else
			{
				selectAnimation = minigameController.getCurrentStageState().failAnimation;
				rank = 2;
			}
			
			if (selectAnimation.Length > 0)
            {
                numOfSelection = Random.Range(0, selectAnimation.Length);
            }
            else
            {
                
                Debug.Log("no "+ rank +" animation");
            }
				
			
            
            
			animationClip = selectAnimation[numOfSelection].showAnimationName;
			miniGameCamController.useSelectionCam(selectAnimation[numOfSelection].showCamSelection);
		}
		
		// The result effect fires for any stage above 0. It carries rank 3 when the ranking branch
		// was not taken.
		if (stage > 0)
		{
			minigameController.showResultEff(rank);
		}
		
		// Start and final poses wait for their clip to end through animationEnd. A walk-clip
		// arrival reports the stage finished immediately.
		if (stage < 0 || stage >= minigameController.getCurrentStageState().stageAction.Count)
		{
			previousAnimationName = animationClip;
			playAnimation(animationClip);
			_isPosing = true;
		}
		else
		{
			minigameController.finishedCurrentStage();
		}
	}
	
	public void playAnimation(string animationClip)
	{
		AnimationController.PlayAnimation(animationClip);
	}
	
	/// <summary>
	/// Any running tween on the cat stops before the cat is placed back at world position (0, 0,
	/// -9).
	/// </summary>
	public void gameReset()
	{
		iTween.Stop(catObj);
		catObj.transform.position = new Vector3(0.0f, 0.0f, -9.0f);
	}
}
