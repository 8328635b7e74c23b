/*
 * Reward coin that spins about its Y axis every frame once initCoin has run. On touch it plays a
 * sound, reports its position to the RewardController and destroys itself.
 */
using UnityEngine;

public class RewardBtnInfo : GUI3D {
	public float rotateSpeed = 100;

	public bool _canRotate;
	
	private RewardController _rewardController;
	
	private bool _canClick;

	public void initCoin(RewardController rc){
		_canRotate = true;
		_canClick = true;
		_rewardController = rc;

	}
	
	private void FingerBegin(FingerTouch fingerTouch){
		clickedReward();
	}

	void Update(){
		if(!_canRotate){
			return;
		}
		
		rotateCoin();
	}
	
	private void rotateCoin(){
		gameObject.transform.Rotate(new Vector3(0,1,0), Time.deltaTime * rotateSpeed);
	}
	
	private void clickedReward(){
		if(!_canClick){
			return;
		}
		
		AudioController.PlayOneShot("npc_shop_sell_v2");
		_rewardController.clickedCoins(gameObject.transform.position);
		// Clearing _canClick stops a second touch from paying out again before the deferred
		// Destroy removes the object.
		_canClick = false;
		
		destroy();
	}
	
	private void destroy(){
		Destroy(gameObject);
	}
}
