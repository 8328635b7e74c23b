/*
 * Shows the feedback for a tap mini-game: combo digits, rank textures, colored button particles,
 * combo banners and stage-result effects. Awake keeps a single instance in a static field. Start
 * subscribes handlers to MiniGameController's static events, and OnDestroy removes them. Combo
 * events build one TextMesh per digit under comboObj, and a combo break destroys them. Rank,
 * result and pet-stage calls play the particle systems listed in a ParticleInfo component, then
 * schedule coroutines that stop or destroy them after fixed delays. The two tap-target types hold
 * per-target data: a size, timing values, the current judging zone and a used flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plain data for one tap target: its size, the seconds it takes to reach the end point, and the
/// time it was generated.
/// </summary>
public class ActionTapTarget{
	public TapTargetSize tapTargetSize;
	public float toEndPointSec;
	public float genTime;
}

/// <summary>
/// Tracks which judging collider zone the target is in, and whether it has been consumed.
/// </summary>
public class ActionTapTargetBody : MonoBehaviour{
	public TapTargetType currentTapTargetType;
	public string colorType;
	bool _isUsed;
	public BoxCollider missBox;
	public BoxCollider goodBox;
	public BoxCollider prefectBox;
	public Renderer btnRen;
	
	/// <summary>
	/// Raises the zone only when the entered value is higher in TapTargetType order, so overlapping
	/// colliders keep the highest value reached.
	/// </summary>
	public void inTapCollider(TapTargetType ttt){
		if(ttt > currentTapTargetType) currentTapTargetType = ttt;
	}
	
	/// <summary>
	/// Sets the zone to the exited value only when that value is lower than the current one;
	/// exiting an equal or higher zone leaves it unchanged.
	/// </summary>
	public void outTapCollider(TapTargetType ttt){
		if(ttt < currentTapTargetType) currentTapTargetType = ttt;
	}
	
	public bool getIsUsed(){
		return _isUsed;
	}
	
	/// <summary>
	/// Only flags the target as used; nothing here destroys the object, and resetUse clears the
	/// flag again.
	/// </summary>
	public void goToDestroy(){
		_isUsed = true;
	}
	
	public void resetUse(){
		_isUsed = false;
	}
}

public class GameEffViewController : MonoBehaviour {
	public GameObject textObj;
	public GameObject comboObj;
	/// <summary>
	/// Horizontal spacing between combo digit objects, in comboObj's local units.
	/// </summary>
	public float textDisance = 0.7f;
	
	/// <summary>
	/// One digit object per decimal place, with index 0 leftmost. It grows when the combo gains a
	/// digit, and breakCombo replaces it.
	/// </summary>
	public List<GameObject> textMeshObj = new List<GameObject>();
	
	/// <summary>
	/// Assigned in Awake to the surviving instance; the static ClickedBeatBtn depends on it.
	/// </summary>
	static GameEffViewController _Instance;
	
	public GameObject rankGUI;
	public Transform genRankTran;
	public Transform genHitBlueBtnTran;
	public Transform genHitRedBtnTran;
	public Transform genStageResultTran;
	public Transform genPetStageEffTran;
	public Texture perfectT;
	public Texture goodT;
	public Texture missT;
	public GameObject genRankParticle;
	public GameObject genHitBtnParticle;
	public GameObject genSuccessParticle;
	public GameObject genFailParticle;
	public GameObject genPerfectHitParticle;
	public GameObject genGoodHitParticle;
	public GameObject genPetStageEff;
	public GameObject genSuccessPerfectParticle;
	/// <summary>
	/// Latest instantiated stage-result effect. closeStageResultEff stops it and destroys it later;
	/// showing a new result overwrites the reference.
	/// </summary>
	private GameObject genedResultEff;
	public GameObject comboTenEff;
	public GameObject comboFeverEff;
	public float comboBgTweenTime= 1f;
	public float comboBgHoldTime= 1f;
	public Vector3 displayComboBgEff;
	public Vector3 hideComboBgEff;
	/// <summary>
	/// Blocks a second banner animation while one is shown; set when a banner slides in and cleared
	/// only after a banner finishes hiding.
	/// </summary>
	bool _isDisplayingComboBgEff;
	public AudioClip playShoutEff;
	
	/// <summary>
	/// Delays in seconds before the rank, hit and pet-stage particles are stopped or destroyed by
	/// the coroutines below.
	/// </summary>
	float rankBtnDisplayTime = 0.5f;
	float hitBtnDispalyTime = 0.5f;
	float rankEffDisplayTime = 0.5f;
	float petStageEffTime = 0.5f;
	
	public GameObject screenEff;
	public ParticleInfo blueBtnParticleInfo;
	public ParticleInfo redBtnParticleInfo;
	public Color blueScreenColor;
	public Color redScreenColor;
	
	void Awake() {
		// Keeps a single instance: an extra copy destroys its whole GameObject at once, so its
		// Start never subscribes.
		if(FindObjectsOfType(typeof(GameEffViewController)).Length>1){
			Debug.LogWarning("More than 1 Game Eff View Controller");
			DestroyImmediate(this.gameObject);
		}else{
			_Instance= this;
		}	
	}
	
	/// <summary>
	/// Subscribing here and removing in OnDestroy keeps the static events from calling into a
	/// destroyed controller.
	/// </summary>
	void Start() {
		addListener();
	}
	
	void test(){
	}
	
	void OnDestroy(){
		removeListener();
	}
	
	void addListener(){
		MiniGameController.OnGetCombo += onGetCombo;
		MiniGameController.OnComboBreak += onBreakCombo;
		MiniGameController.OnClickedBeatBtn += onClickedBeatBtn;
		MiniGameController.OnDisplayRank += onDisplayRank;
		MiniGameController.OnFinishStagePose += onFinishStagePose;
		MiniGameController.OnPlayStageResultPose += onPlayStageResult;
	}
	
	void removeListener(){
		MiniGameController.OnGetCombo -= onGetCombo;
		MiniGameController.OnComboBreak -= onBreakCombo;
		MiniGameController.OnClickedBeatBtn -= onClickedBeatBtn;
		MiniGameController.OnDisplayRank -= onDisplayRank;
		MiniGameController.OnFinishStagePose -= onFinishStagePose;
		MiniGameController.OnPlayStageResultPose -= onPlayStageResult;
	}
	
	void onGetCombo(int currentCombo){
		// A combo of 1 or less shows nothing, so digits first appear at a combo of 2.
		if(currentCombo <= 1) return;
		
		if(!comboObj.active){
			comboObj.SetActiveRecursively(true);
		}
		StartCoroutine("getCombo",currentCombo);
	}
	
	/// <summary>
	/// Hides the digits first, then destroys them and retracts a showing fever banner.
	/// </summary>
	void onBreakCombo(){
		if(comboObj.active){
			comboObj.SetActiveRecursively(false);
		}
		
		breakCombo();
	}
	
	void onClickedBeatBtn(string colorType){
		hitBtn(colorType);
		clickScreenEff(colorType);
	}
	
	/// <summary>
	/// Static entry through the singleton; it runs only the screen effect, not the button particles
	/// that the event handler also plays.
	/// </summary>
	public static void ClickedBeatBtn(string colorType){
		_Instance.StartCoroutine(_Instance.clickScreenEff(colorType));
	}
	
	void onDisplayRank(TapTargetType ttt){
		getRank(ttt);
	}
	
	void onFinishStagePose(){
		closeStageResultEff();
	}
	
	void onPlayStageResult(int i){
		showStageResultEff(i);
	}
	
	/// <summary>
	/// Splits the combo into decimal digits, places one TextMesh per digit around comboObj's
	/// origin, and starts a banner at the milestones.
	/// </summary>
	public void getCombo(int currentCombo){
		if(currentCombo <= 1) return;
		
		// Digit count from log10, e.g. 125 gives floor(2.096) + 1 = 3.
		int tLength = IntLength(currentCombo);
		int[] combos = new int[tLength];
		float totalWidth = tLength * textDisance;
		// With textDisance 0.7: for 3 digits, totalWidth is 2.1 and startPosX is -0.7, placing the
		// digits at -0.7, 0 and 0.7; for 2 digits, startPosX is -0.35, placing them at ±0.35.
		float startPosX = 0;
		if(tLength != 1){
			if(tLength % 2 == 0){
				startPosX = -totalWidth / tLength / 2;
			}else{
				startPosX = -totalWidth / tLength;
			}
		}
		// Layout is redone only when the digit count changes: objects are added until there are
		// enough, then each is reparented and repositioned.
		if(textMeshObj.Count != tLength){
			while(textMeshObj.Count < tLength){
				GameObject newTextO = (GameObject)Instantiate(textObj);
				textMeshObj.Add(newTextO);
			}
			
			for(int j = tLength - 1; j>=0; j--){
				textMeshObj[j].transform.parent = comboObj.transform;
				textMeshObj[j].transform.localPosition = new Vector3(startPosX + j * textDisance,0,0);
			}
		}
		
		// combos[i] holds the digit for 10^i; e.g. 125 gives combos[2] = 125/100 = 1, combos[1] =
		// 125%100/10 = 2, combos[0] = 125%10%10 = 5.
		for(int i = tLength - 1; i>=0; i--){
			if(i == tLength-1){
				combos[i] = currentCombo/(int)(Mathf.Pow( 10,i));
			}else if(i != 0){
				combos[i] = currentCombo%(int)(Mathf.Pow( 10,i+1))/(int)(Mathf.Pow( 10,i));
			}else{
				combos[i] = currentCombo%(int)(Mathf.Pow( 10,i+1))%10;
			}
		}
		
		// Index 0 sits leftmost, so it shows the most significant digit and the number reads left
		// to right.
		for(int k = 0; k < tLength; k++){
			TextMesh tm = textMeshObj[k].GetComponent<TextMesh>();
			tm.text = combos[tLength - 1 - k].ToString();
		}
		// Exactly 10 starts the ten banner. Every update from 20 up tries the fever banner, which
		// the guard blocks while any banner is showing.
		if(currentCombo == 10 && !_isDisplayingComboBgEff){
			displayComboTen(true);
		}
		if(currentCombo >= 20 && !_isDisplayingComboBgEff){
			displayComboFever(true);
		}
	}
	
	/// <summary>
	/// Slides the ten banner in local y to the show or hide height. iTween then calls
	/// finishDisplayComboTen on this GameObject with the same flag.
	/// </summary>
	void displayComboTen(bool b){
		float tweenTo = 0;
		if(b){
			tweenTo= displayComboBgEff.y;
			comboTenEff.SetActiveRecursively(b);
			_isDisplayingComboBgEff = true;
			// The shout sound plays only when the banner is shown.
			AudioController.PlayOneShot(playShoutEff);
		}else{
			tweenTo= hideComboBgEff.y;
		}
		iTween.MoveTo(comboTenEff, iTween.Hash("y", tweenTo,"time", comboBgTweenTime, "islocal",true, "oncomplete", "finishDisplayComboTen", "oncompletetarget", this.gameObject, "oncompleteparams", b));
	}
	
	/// <summary>
	/// After showing, it waits comboBgHoldTime and slides the banner back. After hiding, it clears
	/// the guard and deactivates the banner.
	/// </summary>
	void finishDisplayComboTen(bool b){
		if(b){
			StartCoroutine(countTimeToHide());
		}else{
			_isDisplayingComboBgEff = false;
			comboTenEff.SetActiveRecursively(false);
		}
	}
	
	IEnumerator countTimeToHide(){
		yield return new WaitForSeconds(comboBgHoldTime);
		displayComboTen(false);
	}
	
	/// <summary>
	/// Same slide as the ten banner, but finishing the show schedules no hide, so the fever banner
	/// stays until breakCombo retracts it.
	/// </summary>
	void displayComboFever(bool b){
		float tweenTo = 0;
		if(b){
			tweenTo= displayComboBgEff.y;
			comboFeverEff.SetActiveRecursively(b);
			_isDisplayingComboBgEff = true;
			AudioController.PlayOneShot(playShoutEff);
		}else{
			tweenTo= hideComboBgEff.y;
		}
		iTween.MoveTo(comboFeverEff, iTween.Hash("y", tweenTo,"time", comboBgTweenTime, "islocal",true, "oncomplete", "finishDisplayComboFever", "oncompletetarget", this.gameObject, "oncompleteparams", b));
	}
	
	void finishDisplayComboFever(bool b){
		if(!b){
			_isDisplayingComboBgEff = false;
			comboFeverEff.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Destroys the digit objects but keeps their entries in the list; breakCombo replaces the list
	/// right after.
	/// </summary>
	void resetTextObj(){
		for(int i=0; i<textMeshObj.Count; i++){
			Destroy(textMeshObj[i]);
		}
	}
	
	void breakCombo(){
		resetTextObj();
		textMeshObj = new List<GameObject>();
		
		// Only the fever banner is retracted here; a showing ten banner hides on its own timer.
		if(comboFeverEff.active){
			displayComboFever(false);
		}
	}
	
	/// <summary>
	/// Number of decimal digits for i ≥ 1, e.g. 9 gives 1 and 10 gives 2.
	/// </summary>
	public int IntLength(int i) {
	  return Mathf.FloorToInt(Mathf.Log10(i)) + 1;
	}
	
	/// <summary>
	/// Puts the rank texture on the shared rank particle. For Perfect or Good it also plays the
	/// matching hit particle; Miss has no hit particle and shifts the rank particle to z -0.5.
	/// </summary>
	public void getRank(TapTargetType ttt){
		Texture tt= null;
		GameObject go = null;
		Vector3 v= Vector3.zero;
		// Cancels the pending stop from an earlier rank, so it cannot cut the new display short.
		StopCoroutine("completeRankEff");
		switch(ttt){
		case TapTargetType.Perfect:
			tt= perfectT;
			go= genPerfectHitParticle;
			break;
		case TapTargetType.Good:
			tt= goodT;
			go= genGoodHitParticle;
			break;
		case TapTargetType.Miss:
			tt= missT;
			v= new Vector3(0,0,-0.5f);
			break;
		}
		
		genRankParticle.transform.localPosition= v;
		ParticleInfo pi = genRankParticle.GetComponent<ParticleInfo>();

		for(int i=0; i<pi.ownedParticleSystem.Length; i++){
			// Only the first particle system receives the rank texture; the others play unchanged.
			if(i==0){
				pi.ownedParticleSystem[i].renderer.material.mainTexture= tt;
			}
			pi.ownedParticleSystem[i].Play();
			StartCoroutine("completeRankEff");
		}
		
		if(go != null){
			// The referenced object itself is reparented and replayed, not an instance.
			// completeHitRankEff later stops it but does not destroy it.
			go.transform.parent=genRankTran;
			go.transform.localPosition= v;
			ParticleInfo prpi = go.GetComponent<ParticleInfo>();
			for(int j=0; j<prpi.ownedParticleSystem.Length; j++){
				prpi.ownedParticleSystem[j].Play();
			}
			StartCoroutine("completeHitRankEff",go);
		}
	}
	
	/// <summary>
	/// Restarts each particle system of the matching color, so rapid taps replay from the
	/// beginning. Colors other than "blue" and "red" do nothing.
	/// </summary>
	public void hitBtn(string colorType){
		if(colorType == "blue"){
			for(int i=0; i<blueBtnParticleInfo.ownedParticleSystem.Length; i++){
				if(blueBtnParticleInfo.ownedParticleSystem[i].isPlaying){
					blueBtnParticleInfo.ownedParticleSystem[i].Stop();
				}
				blueBtnParticleInfo.ownedParticleSystem[i].Play();
			}
		}else if(colorType == "red"){
			for(int i=0; i<redBtnParticleInfo.ownedParticleSystem.Length; i++){
				if(redBtnParticleInfo.ownedParticleSystem[i].isPlaying){
					redBtnParticleInfo.ownedParticleSystem[i].Stop();
				}
				redBtnParticleInfo.ownedParticleSystem[i].Play();
			}
		}
	}
	
	/// <summary>
	/// Rank 0 and rank 1 pick the two success effects and share one sound; any other value picks
	/// the fail effect. The copy is placed at the result anchor.
	/// </summary>
	public void showStageResultEff(int rank){
		GameObject go = null;
		if(rank == 0){
			go=genSuccessPerfectParticle;
			AudioController.PlayOneShot(4);
		}else if(rank == 1){
			go=genSuccessParticle;
			AudioController.PlayOneShot(4);
		}else{
			go=genFailParticle;
			AudioController.PlayOneShot(3);
		}
		
		genedResultEff= (GameObject)Instantiate(go);
		genedResultEff.transform.parent=genStageResultTran;
		genedResultEff.transform.localPosition= Vector3.zero;
		
		ParticleInfo pi = genedResultEff.GetComponent<ParticleInfo>();
		for(int i=0; i<pi.ownedParticleSystem.Length; i++){
			pi.ownedParticleSystem[i].Play();
		}
	}
	
	/// <summary>
	/// Stops emission first, then destroys the instance one second later through destroyResultEff,
	/// so live particles can finish.
	/// </summary>
	public void closeStageResultEff(){
		if(genedResultEff != null){
			ParticleInfo pi = genedResultEff.GetComponent<ParticleInfo>();
			for(int i=0; i<pi.ownedParticleSystem.Length; i++){
				pi.ownedParticleSystem[i].Stop();
			}
			StartCoroutine(destroyResultEff());
		}
	}
	
	/// <summary>
	/// Instantiates the pet-stage effect. completePetStageEff stops it after 1 s and destroys it
	/// petStageEffTime later.
	/// </summary>
	public void showPetStageEff(){
		GameObject go = (GameObject)Instantiate(genPetStageEff);
		go.transform.parent=genPetStageEffTran;
		go.transform.localPosition= Vector3.zero;
		ParticleInfo pi = go.GetComponent<ParticleInfo>();
		for(int i=0; i<pi.ownedParticleSystem.Length; i++){
			pi.ownedParticleSystem[i].Play();
		}
		StartCoroutine("completePetStageEff",go);
	}
	
	/// <summary>
	/// Destroys whatever genedResultEff holds when the wait ends, which is a newer effect if
	/// another result was shown in the meantime.
	/// </summary>
	public IEnumerator destroyResultEff (){
		yield return new WaitForSeconds(1f);
		if(genedResultEff != null){
			Destroy(genedResultEff);
		}
	}
	
	/// <summary>
	/// The shared rank particle is only stopped, never destroyed, so later ranks can reuse it.
	/// </summary>
	public IEnumerator completeRankEff(){
		
		yield return new WaitForSeconds(rankBtnDisplayTime);
		
		ParticleInfo pi = genRankParticle.GetComponent<ParticleInfo>();
		for(int i=0; i<pi.ownedParticleSystem.Length; i++){
			pi.ownedParticleSystem[i].Stop();
		}
	}
	
	/// <summary>
	/// Destroys the given object after hitBtnDispalyTime; a null object is skipped.
	/// </summary>
	public IEnumerator completeHitBtnEff(GameObject go){
		
		yield return new WaitForSeconds(hitBtnDispalyTime);
		
		if(go != null){
			Destroy(go);
		}
	}
	
	public IEnumerator completeHitRankEff(GameObject go){
		
		yield return new WaitForSeconds(rankEffDisplayTime);
		
		ParticleInfo rankpi = go.GetComponent<ParticleInfo>();
		for(int i=0; i<rankpi.ownedParticleSystem.Length; i++){
			rankpi.ownedParticleSystem[i].Stop();
		}
	}
	
	public IEnumerator completePetStageEff(GameObject go){
		yield return new WaitForSeconds(1);
		ParticleInfo pi = go.GetComponent<ParticleInfo>();
		for(int i=0; i<pi.ownedParticleSystem.Length; i++){
			pi.ownedParticleSystem[i].Stop();
		}
		
		yield return new WaitForSeconds(petStageEffTime);
		
		if(go != null){
			Destroy(go);
		}
	}
	
	/// <summary>
	/// Stops any running tween on screenEff and waits one frame before reading its current material
	/// color.
	/// </summary>
	public IEnumerator clickScreenEff(string colorType){
		iTween.Stop(screenEff); yield return null;
		
		Color tween = screenEff.renderer.material.color;
		
		if(colorType == "blue"){
			
		}else if(colorType == "red"){
			
		}
		
	}
	
	public static void EnableGameIntroEff(bool b){
	}
	
	public void startGameIntroEff(){
	}
	
	public void endGameIntroEff(){
	}
	
	public void finishedIntroEff(){
	}
}
