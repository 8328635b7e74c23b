/*
 * Drives one pet's behaviour as a two-level state machine: an autonomous mode that cycles random
 * walk, run, idle and sleep behaviours on a NavMeshAgent with coroutine timers, and a player game
 * mode that brings the pet to a fixed spot facing the camera before it plays idle, petting or item
 * clips. Update polls the current state each frame once init has run. Most transitions, though,
 * are driven from outside it: AnimationController's end event and the petting detector's events
 * arrive through listeners added in Start. Shared flags tie the parts together.
 * _isPlayingAnimation is set on every play and cleared on every clip end, _canMove defers agent
 * moves while a blocking clip plays, and _isReadyToBackToZero and _isFacingCam sequence the return
 * to the camera spot.
 */
using System;
using System.Collections;
using UnityEngine;

public class PetBehaviourController : MonoBehaviour
{
    /// <summary>
    /// Raised by backToGameModeMenu after the camera reset and the switch to the Idle game-mode
    /// state.
    /// </summary>
    public static event Action OnBackToGameMode;
    /// <summary>
    /// Raised by checkFaceCam once the pet has reached the spot and its yaw has been snapped to
    /// face the camera.
    /// </summary>
    public static event Action OnReadyPosition;
    public static event Action OnFinishedHapyAnimation;
    /// <summary>
    /// Carries the item's full name, built by GameData.GetFullName from the stored item type and
    /// index.
    /// </summary>
    public static event Action<string> OnFinishTask;

    public PetState currentPetState;
    public PetOwnBehaviourState currentPetOwnBehaviourState;
    public PetBehaviour currentPetBehaviour;
    public PetBehaviour previousPetBehaviour;
    public PetGameModeState currentPetGameModeState;

    public PetHappyEffController petHappyEffController;

    public AnimationController animationController;

    private bool _isInited;
    /// <summary>
    /// False while an idle clip, the sleep entry clip or a must-complete clip plays;
    /// moveToTargetPoint stores destinations asked for meanwhile, and animationEnd replays them.
    /// </summary>
    private bool _canMove = true;
    public bool isAtZeroAlready;
    public NavMeshAgent agent;

    private string _previousAnimation = string.Empty;

    /// <summary>
    /// Random.Range(int, int) excludes its upper bound, so randomPetBehaviour casts 0–3 straight to
    /// PetBehaviour; this count must match the enum values meant to be picked.
    /// </summary>
    private int _numOfPetBehaviour = 4;
    /// <summary>
    /// With the exclusive upper bound, the walk cycle is 0 or 1 and the run cycle is always 0.
    /// </summary>
    private int _numOfWalkCycle = 2;
    private int _numOfRunCycle = 1;
    /// <summary>
    /// playIdle picks a random unlocked idle only when its call counter is a multiple of this
    /// value, and plays idle0 otherwise.
    /// </summary>
    private int _numOfIdle = 4;

    /// <summary>
    /// Set by every playAnimation call and cleared at the end of animationEnd; the per-frame checks
    /// use it to know when a new clip may start.
    /// </summary>
    private bool _isPlayingAnimation = false;
    private bool _isMoving = false;

    private bool _isTurning = false;

    public float rotateSpeed = 3f;
    private bool _isFacingCam = false;

    /// <summary>
    /// Seconds that countPettingIdleTime waits, in Petting mode, before it returns to the menu.
    /// </summary>
    private int _pettingWaitTime = 4;

    private bool _isPetting = false;
    /// <summary>
    /// Empty means that playPetting must roll a new clip; it is reset when a petting stroke starts
    /// and when it finishes, so each session keeps one clip.
    /// </summary>
    private string _currentPettingClip;

    /// <summary>
    /// Destination held back while _canMove is false; a later request overwrites an earlier one.
    /// </summary>
    private Vector3 _toTargetPosition;
    /// <summary>
    /// Gates checkFaceCam; it stays false while toGameMode waits for the sleep exit clip or a
    /// must-complete clip.
    /// </summary>
    private bool _isReadyToBackToZero;

    private bool _needMoveToTarget = false;
    private bool _needBackToZeroAfterAnimation = false;

    /// <summary>
    /// Type and index stored by playGameModeAnimation; GetFullName combines them into the key for
    /// the shop clip and item data lookups.
    /// </summary>
    private string currentPlayItemType;
    private string currentPlayItemIndex;

    private bool _isChangingPet;

    private int _currentNumOfIdle;
    private int _currentWalkCycle;
    private int _currentRunCycle;

    /// <summary>
    /// Set by toHappyMode; the reward steps run at the end of happy0 only when this is non-null.
    /// </summary>
    public GenericItemData currentGenericItemData;

    /// <summary>
    /// Happiness thresholds that playWalk uses to choose the walk clip.
    /// </summary>
    private int _sadHappiness = 30;
    private int _normalHappiness = 60;
    private int _happyHappiness = 90;

    /// <summary>
    /// The listeners are on static events, so OnDestroy removes them; otherwise the events would
    /// keep calling into the destroyed component.
    /// </summary>
    void Start()
    {
        addListener();
    }

    /// <summary>
    /// At the end of a pet change, the state reset is skipped: the agent is re-enabled and the
    /// current behaviour restarted, so its timer that changePet stopped runs again.
    /// </summary>
    public void init()
    {
        // Update does nothing until this flag is set, so init must follow construction and every
        // changePet call.
        agent.enabled = true;
        _isInited = true;

        if (!_isChangingPet)
        {
            // On a first init, the game-mode state is cleared and Walk is set before the state
            // switch; if the pet is already in OwnBehaviourMode, changePetState returns early and
            // the Walk set here is what runs.
            changePetGameModeState(PetGameModeState.None);
            changePetBehaviours(PetBehaviour.Walk);
            changePetState(PetState.OwnBehaviourMode);
        }
        else
        {
            changePetBehaviours(currentPetBehaviour);
        }
        _isChangingPet = false;
    }

    /// <summary>
    /// Pauses the pet during a swap: the agent is disabled, Update stops through _isInited, and the
    /// behaviour timers are stopped until init resumes them.
    /// </summary>
    public void changePet()
    {
        _isChangingPet = true;
        agent.enabled = false;
        _isInited = false;

        stopOwnBehaviour();
    }

    private void addListener()
    {
        AnimationController.Animation_End += animationEnd;

        PetPettingDetector.OnPettingPet += onPetting;
        PetPettingDetector.OnFinishPetting += onFinishPetting;
    }

    private void removeListener()
    {
        AnimationController.Animation_End -= animationEnd;

        PetPettingDetector.OnPettingPet -= onPetting;
        PetPettingDetector.OnFinishPetting -= onFinishPetting;
    }

    void OnDestroy()
    {
        removeListener();
    }

    // ani
    private void animationEnd(string animationName)
    {
        if(animationName == "happy0")
        {
            if(currentGenericItemData != null)
            {
                Debug.Log("gen happy eff");
                genHappyModeEff(currentGenericItemData);

                // After the happy effect, experience is granted, a sound plays and both events
                // fire; only then does backToGameModeMenu reset the camera and the game state.
                GameController.GetExp(currentGenericItemData);

                AudioController.PlayOneShot("CatRunway_statsUp_v1");

                if (OnFinishedHapyAnimation != null)
                {
                    OnFinishedHapyAnimation();
                }

                if (OnFinishTask != null)
                {
                    OnFinishTask(GameData.GetFullName(currentPlayItemType, currentPlayItemIndex));
                }

                backToGameModeMenu();
            }
        }

        // sleep2 is the sleep exit clip; in game mode, its end is what allows checkFaceCam to
        // begin the return, since toGameMode left _isReadyToBackToZero false.
        if(animationName == "sleep2")
        {
            _canMove = true;

            if(currentPetState == PetState.PlayerGameMode)
            {
                _isReadyToBackToZero = true;
                changePetBehaviours(PetBehaviour.None);
            }
        }

        // Finishes a return that toGameMode deferred: it fires only when the same clip that was
        // playing at that moment ends.
        if(currentPetState == PetState.PlayerGameMode && _needBackToZeroAfterAnimation && animationName == _previousAnimation)
        {
            _canMove = true;
            _previousAnimation = string.Empty;
            _isReadyToBackToZero = true;
            changePetBehaviours(PetBehaviour.None);
            _needBackToZeroAfterAnimation = false;
        }

        // Only clips listed in UnlockedIdleAnimationDatas unlock movement here.
        for(int i = 0; i < GameData.UnlockedIdleAnimationDatas.Count; i++)
        {
            if(animationName == GameData.UnlockedIdleAnimationDatas[i])
            {
                _canMove = true;
            }
        }

        // Replays a destination stored while movement was locked.
        if(_needMoveToTarget)
        {
            _needMoveToTarget = false;
            moveToTargetPoint(_toTargetPosition);
        }

        _isPlayingAnimation = false;
    }

    // petting
    private void onPetting()
    {
        if (currentPetGameModeState != PetGameModeState.Petting)
        {
            return;
        }

        if(!_isPetting)
        {
            BubbleController.FinishedTask(4);
            _isPetting = true;
            _currentPettingClip = string.Empty;
            StopCoroutine("countPettingIdleTime");
        }
    }

    /// <summary>
    /// Ends a petting session: the pet goes back to the menu state and plays an idle right away
    /// instead of waiting for the next poll.
    /// </summary>
    private void onFinishPetting()
    {
        if (currentPetGameModeState != PetGameModeState.Petting)
        {
            return;
        }

        if (_isPetting)
        {
            _isPetting = false;
            _currentPettingClip = string.Empty;

            backToGameModeMenu();
            playIdle();
        }
    }

    /// <summary>
    /// A no-op when the state is unchanged, so the entry actions run only on a real transition.
    /// </summary>
    private void changePetState(PetState ps)
    {
        if(currentPetState == ps)
        {
            return;
        }

        currentPetState = ps;
        switch (currentPetState)
        {
            case PetState.OwnBehaviourMode:
                randomPetBehaviour();
                isAtZeroAlready = false;
                break;

            case PetState.PlayerGameMode:
                // Clearing the facing flag makes checkFaceCam align the pet again after it
                // arrives.
                _isFacingCam = false;
                isAtZeroAlready = false;
                stopOwnBehaviour();
                // A sleeping pet keeps Sleep here so that toGameMode can see it and play the sleep
                // exit clip.
                if (currentPetBehaviour != PetBehaviour.Sleep)
                {
                    changePetBehaviours(PetBehaviour.None);
                }
                break;
        }
    }

    private void changePetOwnBehaviourState(PetOwnBehaviourState pwbs)
    {
        currentPetOwnBehaviourState = pwbs;
        switch (currentPetOwnBehaviourState)
        {
            case PetOwnBehaviourState.MoveByBehaviour:
                randomPetBehaviour();
                break;

            case PetOwnBehaviourState.MoveToTarget:
                // Range(0, 2) returns 0 or 1; 0 picks Walk and 1 picks Run.
                changePetBehaviours(UnityEngine.Random.Range(0, 2) % 2 == 0 ? PetBehaviour.Walk : PetBehaviour.Run);
                break;
        }
    }

    /// <summary>
    /// Outside OwnBehaviourMode, both behaviour fields are forced to None and nothing plays. That
    /// is how changePetState and animationEnd park the pet in game mode.
    /// </summary>
    private void changePetBehaviours(PetBehaviour pb)
    {
        previousPetBehaviour = currentPetBehaviour;
        currentPetBehaviour = pb;

        if(currentPetState != PetState.OwnBehaviourMode)
        {
            previousPetBehaviour = PetBehaviour.None;
            currentPetBehaviour = PetBehaviour.None;
            return;
        }

        // Leaving sleep for any other behaviour first plays the sleep exit clip.
        if (previousPetBehaviour == PetBehaviour.Sleep && currentPetBehaviour != PetBehaviour.Sleep)
        {
            playEndSleep();
        }

        switch (currentPetBehaviour)
        {
            case PetBehaviour.Idle:
                playIdle();
                // Started by name so that stopOwnBehaviour can stop it with StopCoroutine(string).
                StartCoroutine("idleTimer");
                break;

            case PetBehaviour.Run:
                agent.speed = 2f;
                agent.acceleration = 2f;
                agent.angularSpeed = 720f;
                // Picks and applies a random destination at once, or stores it if movement is
                // locked.
                randomTargetPoint();

                _currentRunCycle = UnityEngine.Random.Range(0, _numOfRunCycle);
                break;

            case PetBehaviour.Sleep:

                // When Sleep is chosen again while the pet is already asleep, for example by a
                // random pick or on init after changePet, the entry clip is skipped and only the
                // timer restarts.
                if (previousPetBehaviour != PetBehaviour.Sleep)
                {
                    playStartSleep();
                }

                StartCoroutine("sleepTimer");
                break;

            case PetBehaviour.Walk:
                agent.speed = 0.4f;
                agent.acceleration = 0.4f;
                agent.angularSpeed = 360f;
                randomTargetPoint();

                _currentWalkCycle = UnityEngine.Random.Range(0, _numOfWalkCycle);
                break;
        }
    }

    /// <summary>
    /// The state is set without a same-value check, so entering the same state again reruns its
    /// entry action.
    /// </summary>
    public void changePetGameModeState(PetGameModeState ptms)
    {
        currentPetGameModeState = ptms;
        switch (currentPetGameModeState)
        {
            case PetGameModeState.Feed:
                break;

            case PetGameModeState.Idle:
                playIdle();
                break;

            case PetGameModeState.Jobs:
                break;

            case PetGameModeState.Petting:
                // Inactivity timeout: with no stroke within _pettingWaitTime seconds, the pet
                // returns to the menu.
                StartCoroutine("countPettingIdleTime");
                break;

            case PetGameModeState.Play:
                break;

            case PetGameModeState.None:
                break;

            case PetGameModeState.Run:
                // Game-mode run uses 1.5 where autonomous run uses 2, and it leaves angularSpeed
                // at whatever value it last had.
                agent.speed = 1.5f;
                agent.acceleration = 1.5f;
                _currentRunCycle = UnityEngine.Random.Range(0, _numOfRunCycle);
                break;

            case PetGameModeState.Interactive:
                break;
        }
    }

    void Update()
    {
        if (!_isInited) return;
        checkPetState();
    }

    /// <summary>
    /// Game mode checks alignment before the per-state action, so checkFaceCam can switch to Idle
    /// within the same frame.
    /// </summary>
    private void checkPetState()
    {
        switch (currentPetState)
        {
            case PetState.OwnBehaviourMode:
                checkPetOwnBehaviourState();

                break;

            case PetState.PlayerGameMode:
                checkFaceCam();

                checkGameModeState();

                checkFinishSleepToGameMode();
                break;
        }
    }

    private void checkPetOwnBehaviourState()
    {
        switch (currentPetOwnBehaviourState)
        {
            case PetOwnBehaviourState.MoveByBehaviour:
                checkPetBehaviour();
                break;

            case PetOwnBehaviourState.MoveToTarget:
                checkPetBehaviour();
                break;
        }
    }
    
    /// <summary>
    /// Coming from Walk, Idle plays once even while a clip is marked as playing. Marking the
    /// previous behaviour as Idle then makes later frames wait for the clip to end.
    /// </summary>
    private void checkPetBehaviour()
    {
        switch (currentPetBehaviour)
        {
            case PetBehaviour.Idle:
                if(_isPlayingAnimation && previousPetBehaviour != PetBehaviour.Walk)
                {
                    return;
                }

                previousPetBehaviour = PetBehaviour.Idle;
                playIdle();

                break;

            case PetBehaviour.Run:
                checkMove();
                break;

            case PetBehaviour.Sleep:
                if (_isPlayingAnimation)
                {
                    return;
                }

                // Loops the sleeping clip whenever nothing else is playing.
                playSleep();
                break;

            case PetBehaviour.Walk:
                checkMove();
                break;
        }
    }

    /// <summary>
    /// Aligns the pet at the camera spot once it has arrived: the agent must be within 0.1 of its
    /// destination, the flags must allow it, and movement must be unlocked.
    /// </summary>
    private void checkFaceCam()
    {
        if (currentPetState != PetState.PlayerGameMode) return;
        if (_isFacingCam) return;
        if (!_isReadyToBackToZero) return;
        if (!_canMove) return;

        // Once rotation disables the agent, the distance check is skipped on later frames.
        if (agent.enabled)
        {
            if (agent.remainingDistance > 0.1f) return;
        }

        // For an upright pet, right is (cos yaw, 0, −sin yaw), so the dot below reduces to −sin
        // yaw: yaw 0 gives 0, and yaw 90 gives −1.
        Vector3 toCameraRight = new Vector3(0, this.gameObject.transform.position.y, 1);
        int fixedY = 0;

        // Yaws above 180 ease toward 360, which is the same heading as 0.
        if (this.gameObject.transform.localEulerAngles.y > 180)
        {
            fixedY = 360;
        }
        
        Vector3 toPetRight = this.gameObject.transform.right;

        float dot = Vector3.Dot(toPetRight, toCameraRight);

        // fix position
        if(this.gameObject.transform.localPosition.x != 0)
        {
            // Each frame moves local x a fraction 3·deltaTime toward 0 and local z toward 1, until
            // x reaches 0.
            this.gameObject.transform.localPosition = new Vector3(Mathf.Lerp(this.gameObject.transform.localPosition.x, 0,
                                                                             Time.deltaTime * 3), this.gameObject.transform.localPosition.y,
                                                                  Mathf.Lerp(this.gameObject.transform.localPosition.z, 1,
                                                                             Time.deltaTime * 3));
        }

        // facing cam
        if (dot == 0)
        {
            // An exact zero is normally reached only after the branch below has snapped the yaw to
            // 0. The agent is then re-enabled, the flags are set, Idle starts and OnReadyPosition
            // fires.
            agent.enabled = true;
            _isFacingCam = true;
            isAtZeroAlready = true;

            this.gameObject.transform.localPosition = new Vector3(0, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
            changePetGameModeState(PetGameModeState.Idle);
            if (OnReadyPosition != null) OnReadyPosition();
        }
        else if (dot < -0.1f || dot > 0.1f)
        {
            // The agent is off while the yaw is eased, so the transform rotation is set directly.
            // For example, yaw 30 gives a dot of −0.5 and keeps easing.
            agent.enabled = false;
            this.gameObject.transform.localEulerAngles = new Vector3(this.gameObject.transform.localEulerAngles.x,
                                                                     Mathf.LerpAngle(this.gameObject.transform.localEulerAngles.y,
                                                                                               fixedY, Time.deltaTime * rotateSpeed),
                                                                     this.gameObject.transform.localEulerAngles.z);
        }
        else if(dot > -0.1f && dot < 0.1f)
        {
            // Close enough, for example yaw 4 gives a dot of about −0.07: the yaw snaps to 0, and
            // the next frame takes the exact-zero branch.
            agent.enabled = false;
            this.gameObject.transform.localEulerAngles = new Vector3(this.gameObject.transform.localEulerAngles.x,
                                                                     0,
                                                                     this.gameObject.transform.localEulerAngles.z);
        }
    }

    private void checkFinishSleepToGameMode()
    {
    }

    private void checkGameModeState()
    {
        if (currentPetState != PetState.PlayerGameMode) return;
        switch (currentPetGameModeState)
        {
            case PetGameModeState.Feed:

                break;

            case PetGameModeState.Idle:
                if (!_isPlayingAnimation)
                {
                    playIdle();
                }

                break;

            case PetGameModeState.Jobs:

                break;

            case PetGameModeState.Petting:
                // While a stroke is active, the petting clip plays again each time it ends;
                // otherwise the pet idles between clips.
                if (_isPetting && currentPetGameModeState == PetGameModeState.Petting && !AnimationController.IsPlayingAnimation())
                {
                    playPetting();
                }
                else if(!AnimationController.IsPlayingAnimation())
                {
                    playIdle();
                }

                break;

            case PetGameModeState.Play:

                break;

            case PetGameModeState.Run:
                checkMove();
                break;

            case PetGameModeState.Interactive:

                break;

            case PetGameModeState.None:
                break;
        }
    }

    private void randomPetBehaviour()
    {
        if(currentPetState == PetState.OwnBehaviourMode)
        {
            // The picked behaviour applies only in autonomous mode.
            changePetBehaviours((PetBehaviour)UnityEngine.Random.Range(0, _numOfPetBehaviour));
        }
    }

    private IEnumerator idleTimer()
    {
        // The integer Range gives 7, 8 or 9 seconds before the next random behaviour.
        yield return new WaitForSeconds(UnityEngine.Random.Range(7, 10));
        randomPetBehaviour();
    }

    private IEnumerator sleepTimer()
    {
        // The integer Range gives 8 to 14 seconds of sleep.
        yield return new WaitForSeconds(UnityEngine.Random.Range(8, 15));
        randomPetBehaviour();
    }

    /// <summary>
    /// Chooses between turn and move clips from the side the path end lies on. The dot of right
    /// with the direction to the target is positive on the right and negative on the left; a
    /// magnitude above 0.5 means the target is more than 30° off the forward-back line. For
    /// example, a target 45° to the right gives about 0.71 and turnRight.
    /// </summary>
    private void checkMove()
    {
        if (!agent.enabled)
        {
            return;
        }

        if(!_canMove)
        {
            return;
        }

        Vector3 toPetRight = this.gameObject.transform.right;
        Vector3 fromPetToTargetV3 = agent.pathEndPosition - this.gameObject.transform.position;
        float dot = Vector3.Dot(toPetRight, fromPetToTargetV3.normalized);

        if (agent.remainingDistance >= 0.1f)
        {
            if(!_isMoving)
            {
                _isMoving = true;

                if (dot > 0.5f || dot < -0.5f)
                {
                    playTurn(dot);
                    _isTurning = true;
                }
                else
                {
                    playMove();
                }

            }
            else
            {
                if(dot > 0.5f || dot < -0.5f)
                {
                    playTurn(dot);
                    _isTurning = true;
                }
            }

            // A turn ends once the target is back within the 30° cone, that is once the dot is
            // nonzero with a magnitude below 0.5.
            if(_isTurning)
            {
                if (dot > 0 && dot < 0.5f)
                {
                    _isTurning = false;
                    playMove();
                }
                else if(dot < 0 && dot > -0.5f)
                {
                    _isTurning = false;
                    playMove();
                }
            }

            if (!_isPlayingAnimation)
            {
                if (dot > 0.5f || dot < -0.5f)
                {
                    playTurn(dot);
                }
                else
                {
                    playMove();
                }
            }
        }
        else
        {
            // On arrival, within 0.1, finishMove runs once right away; after that it runs again
            // whenever no clip is playing.
            if(_isMoving) // finished
            {
                _isMoving = false;

                finishMove();
            }
            else
            {
                if(!_isPlayingAnimation)
                {
                    finishMove();
                }
            }
        }
    }

    /// <summary>
    /// In autonomous mode, arrival picks the next behaviour; a MoveToTarget trip first falls back
    /// to MoveByBehaviour, which does the same. In game mode, a pet that is not at yaw 0 is handed
    /// back to checkFaceCam.
    /// </summary>
    private void finishMove()
    {
        if (!agent.enabled)
        {
            return;
        }

        if (currentPetState == PetState.OwnBehaviourMode)
        {
            if (currentPetOwnBehaviourState == PetOwnBehaviourState.MoveToTarget)
            {
                changePetOwnBehaviourState(PetOwnBehaviourState.MoveByBehaviour);
            }
            else
            {
                randomPetBehaviour();
            }
        }
        else // player game
        {
            if (agent.transform.localEulerAngles.y != 0)
            {
                _isFacingCam = false;
                isAtZeroAlready = false;
            }
            else
            {
                changePetGameModeState(PetGameModeState.Idle);
            }
        }
    }

    /// <summary>
    /// Counter example: calls 0 and 4 roll a random unlocked idle when more than one is unlocked,
    /// and calls 1 to 3 play idle0. Every call locks movement until an unlocked idle ends.
    /// </summary>
    private void playIdle()
    {
        if(_currentNumOfIdle % _numOfIdle == 0)
        {
            string idleName = string.Empty;

            if(GameData.UnlockedIdleAnimationDatas.Count > 1)
            {
                int roll = UnityEngine.Random.Range(0, GameData.UnlockedIdleAnimationDatas.Count);
                idleName = GameData.UnlockedIdleAnimationDatas[roll];
            }
            else
            {
                idleName = "idle0";
            }

            playAnimation(idleName);
        }
        else
        {
            playAnimation("idle0");
        }


        _currentNumOfIdle++;
        _canMove = false;
    }

    private void playMove()
    {
        if (currentPetBehaviour == PetBehaviour.Walk)
        {
            playWalk();
        }
        else if(currentPetBehaviour == PetBehaviour.Run)
        {
            playRun();
        }
    }

    private void playWalk()
    {
        string wanted = "walk0";

        // Happiness 90 or more plays walk2, 60 to 89 plays walk1, and anything lower plays walk0.
        // For example, 75 gives walk1.
        if(GameData.CurrentPetData.happiness >= _happyHappiness)
        {
            wanted = "walk2";
        }
        else if(GameData.CurrentPetData.happiness >= _normalHappiness)
        {
            wanted = "walk1";
        }
        else if(GameData.CurrentPetData.happiness <= _sadHappiness)
        {
            wanted = "walk0";
        }

        playAnimation(wanted);
    }

    private void playRun()
    {
        playAnimation("run0");
    }

    /// <summary>
    /// A negative dot turns left, anything else turns right. Autonomous mode matches the walk or
    /// run variant, game mode uses the run variants, and a turn clip that is already playing is not
    /// restarted.
    /// </summary>
    private void playTurn(float dot)
    {
        if(dot < 0)
        {
            if (currentPetState == PetState.OwnBehaviourMode)
            {
                if (currentPetBehaviour == PetBehaviour.Walk)
                {
                    if (AnimationController.GetCurrentPlayingAniation() != "walk0_turnLeft")
                    {
                        playAnimation("walk0_turnLeft");
                    }
                }
                else if (currentPetBehaviour == PetBehaviour.Run)
                {
                    if (AnimationController.GetCurrentPlayingAniation() != "run0_turnLeft")
                    {
                        playAnimation("run0_turnLeft");
                    }
                }
            }
            else // player game
            {
                if (AnimationController.GetCurrentPlayingAniation() != "run0_turnLeft")
                {
                    playAnimation("run0_turnLeft");
                }
            }
        }
        else
        {
            if (currentPetState == PetState.OwnBehaviourMode)
            {
                if (currentPetBehaviour == PetBehaviour.Walk)
                {
                    if (AnimationController.GetCurrentPlayingAniation() != "walk0_turnRight")
                    {
                        playAnimation("walk0_turnRight");
                    }
                }
                else if(currentPetBehaviour == PetBehaviour.Run)
                {
                    if (AnimationController.GetCurrentPlayingAniation() != "run0_turnRight")
                    {
                        playAnimation("run0_turnRight");
                    }
                }
            }
            else // player game
            {
                if (AnimationController.GetCurrentPlayingAniation() != "run0_turnRight")
                {
                    playAnimation("run0_turnRight");
                }
            }
        }
    }

    private void playStartSleep()
    {
        playAnimation("sleep0");
        // Stays locked until sleep2 ends in animationEnd.
        _canMove = false;
    }

    private void playSleep()
    {
        playAnimation("sleep1");
    }

    private void playEndSleep()
    {
        playAnimation("sleep2");
    }

    /// <summary>
    /// Rolls a clip once per petting session; it needs at least one unlocked petting clip for the
    /// index to be valid.
    /// </summary>
    private void playPetting()
    {
        if(_currentPettingClip == string.Empty)
        {
            int roll = UnityEngine.Random.Range(0, GameData.UnlockedPettingAnimationDatas.Count);

            _currentPettingClip = GameData.UnlockedPettingAnimationDatas[roll];
        }

        playAnimation(_currentPettingClip);
    }

    /// <summary>
    /// The overloads default to no bundle and a 0.5 crossfade.
    /// </summary>
    private void playAnimation(string animationName)
    {
        playAnimation(animationName, false, 0.5f);
    }

    private void playAnimation(string animationName, bool useBundle)
    {
        playAnimation(animationName, useBundle, 0.5f);
    }

    private void playAnimation(string animationName, float crossTime)
    {
        playAnimation(animationName, false, crossTime);
    }

    private void playAnimation(string animationName, bool useBundle,float crossTime)
    {
        // Marked before delegating, so the per-frame checks treat the clip as playing until
        // animationEnd clears the flag.
        _isPlayingAnimation = true;
        AnimationController.PlayAnimation(animationName, useBundle, crossTime);
    }

    // movements

    private void randomTargetPoint()
    {
        if (!agent.enabled)
        {
            return;
        }

        // The destination is random in world space: x from −2 to 2 and z from −2 to 1, at the
        // agent's current height.
        Vector3 v = new Vector3(UnityEngine.Random.Range(-2.0f, 2.0f), agent.gameObject.transform.position.y, UnityEngine.Random.Range(-2.0f, 1.0f));
        moveToTargetPoint(v);
    }

    /// <summary>
    /// The request is dropped while the agent is disabled, and stored for animationEnd while
    /// movement is locked.
    /// </summary>
    private void moveToTargetPoint(Vector3 v)
    {
        if (!agent.enabled)
        {
            return;
        }

        if(!_canMove)
        {
            _needMoveToTarget = true;
            _toTargetPosition = v;
        }
        else
        {
            agent.destination = v;
        }
    }

    /// <summary>
    /// The order matters: switching to MoveToTarget picks Walk or Run, which sets its own random
    /// destination, and v then overrides it; the timers are stopped last, so no idle or sleep timer
    /// interrupts the trip.
    /// </summary>
    public void updateTargetPoint(Vector3 v)
    {
        changePetOwnBehaviourState(PetOwnBehaviourState.MoveToTarget);
        moveToTargetPoint(v);
        stopOwnBehaviour();
    }

    private void stopOwnBehaviour()
    {
        StopCoroutine("idleTimer");
        StopCoroutine("sleepTimer");
        StopCoroutine("countPettingIdleTime");
    }

    /// <summary>
    /// The state switch comes first, so that changePetBehaviours parks the behaviour in None. A
    /// sleeping pet waits for sleep2, and a clip flagged needCompleteAnimation defers the return
    /// until that clip ends; otherwise the return may proceed at once.
    /// </summary>
    public void toGameMode()
    {
        changePetState(PetState.PlayerGameMode);
        changePetGameModeState(PetGameModeState.Run);

        if (currentPetBehaviour == PetBehaviour.Sleep)
        {
            playEndSleep();

            _isReadyToBackToZero = false;
        }
        else
        {
            if(AnimationController.GetCurrentPlayingAniation() != string.Empty)
            {
                if (GameData.AnimationDatasInfo[AnimationController.GetCurrentPlayingAniation()].needCompleteAnimation)
                {
                    _needBackToZeroAfterAnimation = true;
                    _previousAnimation = AnimationController.GetCurrentPlayingAniation();
                    _isReadyToBackToZero = false;
                    _canMove = false;
                }
                else
                {
                    _isReadyToBackToZero = true;
                }
            }
            else
            {
                _isReadyToBackToZero = true;
            }
        }

        backToZero();
    }

    public void backOwnBehivourMode()
    {
        changePetState(PetState.OwnBehaviourMode);
    }

    private void backToZero()
    {
        if (!agent.enabled)
        {
            return;
        }

        // World target (0, y, 1), which matches the local spot that checkFaceCam settles on.
        Vector3 v = new Vector3(0, agent.gameObject.transform.position.y, 1f);
        moveToTargetPoint(v);
    }

    private void playShopAnimation()
    {
        // The shop clip and the item data are looked up under the same full name; the distance is
        // clamped to the controller's limits before the camera moves.
        string nameInList = GameData.ShopAnimationDatas[GameData.GetFullName(currentPlayItemType, currentPlayItemIndex)];

        GenericItemData gameData = GameData.GenericItemDatas[GameData.GetFullName(currentPlayItemType, currentPlayItemIndex)];

        float camDistance = Mathf.Clamp(gameData.camDistance, PetInteractiveController.camDistanceMin, PetInteractiveController.camDistanceMax);
        float camAngle = Mathf.Clamp(gameData.camAngle, PetInteractiveController.camRotationMin, PetInteractiveController.camRotationMax);
        float camTargetPosY = Mathf.Clamp(gameData.camTargetPosY, PetInteractiveController.camTargetPosYMin, PetInteractiveController.camTargetPosYMax);

        PetInteractiveController.UpdateCamPositionAndAngle(camDistance);

        // Shop clips are flagged needCompleteAnimation, so happy0 from toHappyMode waits in the
        // queue until the shop clip ends.
        playAnimation(nameInList, true);

        toHappyMode();
    }

    public void playDress()
    {
        StartCoroutine("toPlayDressMode");
    }

    private IEnumerator toPlayDressMode()
    {
        playAnimation("dress0");
        // Waits one clip length, then returns to the menu. This coroutine is not among those that
        // stopOwnBehaviour stops.
        yield return new WaitForSeconds(AnimationController.getAnimationLength("dress0"));
        backToGameModeMenu();
    }

    private void toHappyMode()
    {
        playAnimation("happy0");

        // Stored so that the end of happy0 can grant the reward for this item.
        currentGenericItemData = GameData.GenericItemDatas[GameData.GetFullName(currentPlayItemType, currentPlayItemIndex)];
    }

    private void genHappyModeEff(GenericItemData gid)
    {
        petHappyEffController.genHappyIcon(gid);
    }

    /// <summary>
    /// Resets the camera, switches to the Idle game-mode state and the InGameMode game state, then
    /// notifies listeners.
    /// </summary>
    private void backToGameModeMenu()
    {
        PetInteractiveController.BackToDefaultCam();

        changePetGameModeState(PetGameModeState.Idle);
        MainSceneController.ChangeGameState(GameState.InGameMode);

        if (OnBackToGameMode != null)
        {
            OnBackToGameMode();
        }
    }

    /// <summary>
    /// Entry point for an item action: it stores the item key, then plays the shop clip followed by
    /// happy0.
    /// </summary>
    public void playGameModeAnimation(string itemType, string itemIndex)
    {
        currentPlayItemType = itemType;
        currentPlayItemIndex = itemIndex;
        playShopAnimation();
    }

    /// <summary>
    /// Started by name from changePetGameModeState and stopped by name in onPetting and
    /// stopOwnBehaviour.
    /// </summary>
    public IEnumerator countPettingIdleTime()
    {
        yield return new WaitForSeconds(_pettingWaitTime);
        backToGameModeMenu();
    }
}
