/*
 * Places collectable coins on start according to the time since the last login. createReward turns
 * the elapsed time into batches, and each batch coroutine spawns at most one coin at a random spot
 * with a small random push. _currentGenCoin caps how many coins exist at once; clickedCoins pays
 * out, shows a "+" label and frees a slot.
 */
using UnityEngine;
using System.Collections;

public class RewardController : MonoBehaviour {
	
	public GameObject[] go_Coins;
	public GameObject go_AddCoinsDisplay;
	
	public int perCoinsAmount = 1;
	public int maxCoinsAppear = 20;
	public int perCoinGenTime = 180;
	public float minCoinGenX = -5f;
	public float maxCoinGenX = 5f;
	public float minCoinGenZ = -5f;
	public float maxCoinGenZ = 5f;
	
	public int YPower = 25;
	
	private int _currentGenCoin = 0;
	
	public void Start(){
		createReward();
	}
	
	public void createReward(){
		//How many batch should gen by last login time
		int usedTime = TimeManager.GetUsedTime(GameData.LastLoginTime);
		// Only whole periods count: a used time of 400 with perCoinGenTime 180 gives 2 batches,
		// and 179 gives none.
		int totalBatches = (int) Mathf.Floor((float)usedTime / (float)perCoinGenTime);
		
		for(int i = 0; i < totalBatches; i ++){
			StartCoroutine(genCoins());
		}
	}
	
	public IEnumerator genCoins(){
		yield return null;
		
		// Each coroutine checks the cap after a one-frame wait, so with maxCoinsAppear at 20,
		// batches beyond the twentieth live coin spawn nothing and are dropped.
		if(_currentGenCoin < maxCoinsAppear){
			GameObject go = (GameObject)Instantiate(go_Coins[Random.Range(0, go_Coins.Length)]);
			go.transform.position = new Vector3(Random.Range(minCoinGenX, maxCoinGenX), 0, Random.Range(minCoinGenZ, maxCoinGenZ));
			RewardBtnInfo rbi = go.GetComponent<RewardBtnInfo>();
			rbi.initCoin(this);
			
			// The integer Random.Range excludes its upper bound, so these values are -1, 0 or 1.
			int randomXPower = Random.Range(-1,2);
			int randomZPower = Random.Range(-1,2);
			Vector3 randomPop = new Vector3(randomXPower, YPower, randomZPower);
			go.rigidbody.AddForce(randomPop);
			_currentGenCoin ++;
		}
	}
	
	public void GenerateEff(Vector3 v, int amount){
		GameObject go = (GameObject)Instantiate(go_AddCoinsDisplay);
		go.transform.position = v;
		
		CoinsDisplayInfo cdi = go.GetComponent<CoinsDisplayInfo>();
		cdi.gainOrSpendIconText.text = "+";
		cdi.coinsText.text = amount.ToString();
		
		Vector3 force = new Vector3(0,YPower,0);
		go.rigidbody.AddForce(force);
		cdi.init();
	}
	
	public void clickedCoins(Vector3 v){
		GameController.AddCoins(CurrencyType.BasicCoin, perCoinsAmount);
		GenerateEff(v, perCoinsAmount);
		
		// Freeing the slot lets later batch coroutines spawn again, though none run after Start.
		_currentGenCoin --;
	}
}
