/*
 * Shows a hint bubble over the pet's head on a repeating timer and picks its icon from the pet's
 * and player's state. Start waits genBubbleSec, openBubble attaches a fresh bubble to the pet's
 * head and closes it after bubbleAppearSec, and closeBubble schedules the next open. With the
 * defaults, the bubble is hidden for 300 s and then shown for 120 s. FinishedTask lets other code
 * close the bubble early once the shown task is done. currentBubbleType is static and holds the
 * last type drawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class BubbleController : MonoBehaviour {
	public PetSizeAndTextureController petSizeTextureController;
	public GameObject bubbleObj;
	public Texture feedTex;
	public Texture playTex;
	public Texture groomTex;
	public Texture catShowTex;
	public Texture pettingTex;
	public Texture shopTex;

	/// <summary>
	/// A task is due when food or happiness is below these targets, energy is above 5 (above 9 for
	/// type 3), or a shop item is affordable.
	/// </summary>
	public int feedTarget = 80;
	public int happyTarget = 80;
	public int genBubbleSec = 300;
	public int bubbleAppearSec = 120;
	
	private bool _isShowing;
	private GameObject genedBubble;
	public static int currentBubbleType;
	public Dictionary<string,GenericItemData> availableShopListDatas = new Dictionary<string, GenericItemData>();
	
	private static BubbleController _Instance;
	void Awake()
	{
		if (FindObjectsOfType(typeof(BubbleController)).Length > 1) { 
			Debug.LogWarning("More than 1 Bubble Controller"); 
			DestroyImmediate(gameObject); 
			return; 
		}
		 
		_Instance = this; 
	}

	void Start() {
		Invoke("openBubble",genBubbleSec);	
	}
	
	public void openBubble(){
		if(genedBubble != null){
			Destroy(genedBubble);
		}
		// Without a generated pet no bubble object is made, but the icon is still chosen and tips
		// are still shown.
		if(petSizeTextureController != null && petSizeTextureController.genedPet != null){
			PetInfo petInfo = petSizeTextureController.genedPet.GetComponent<PetInfo>();
			genedBubble = (GameObject)Instantiate(bubbleObj);
			genedBubble.transform.parent = petInfo.headAsset.transform;
			genedBubble.transform.localPosition = Vector3.zero;
		}
		updateBubbleIcon();
		_isShowing = true;
		Invoke("closeBubble",bubbleAppearSec);		
	}
	
	public void closeBubble(){
		if(genedBubble != null){
			Destroy(genedBubble);
		}
		_isShowing = false;
		// Cancelling the pending close matters when FinishedTask closes early, because the old
		// timer would otherwise fire and schedule a second open.
		CancelInvoke("closeBubble");
		Invoke("openBubble",genBubbleSec);
	}
	
	public void updateBubbleIcon(){
		int feed = (int)GameData.CurrentPetData.food;
		int happy = (int)GameData.CurrentPetData.happiness;
		int energy = (int)GameData.CurrentPlayerData.energy;
		int coins = GameData.CurrentPlayerData.coins;
	
		bool finish = false;
		Texture bubbleTex = null;
		// Draws at random until a task qualifies; with none due, no icon is drawn and the bubble is
		// taken down. Type 4 is never picked.
		// Checked once: nothing in the draw changes it, and the shop check rebuilds its list.
		bool anyTaskDue = feed<feedTarget || happy<happyTarget || energy>5 || checkTheItemCanBuySmallestPrice();
		// Draws repeat until the drawn type's own condition holds; e.g. food 60, happiness 90,
		// energy 3 and no affordable item leave the food case as the only one that can end the
		// loop.
		while(!finish && anyTaskDue){
			int ran = Random.Range(0,6);
			currentBubbleType = ran;
			switch(ran){
			case BubbleType.Food:{
				if(feed<feedTarget){
					bubbleTex = feedTex;
					finish =true;
					TipsSystem.ShowGameTips(TipsType.Feed);
				}else{
					finish = false;
				}	
			}break;
			case BubbleType.Play:{
				if(happy<happyTarget){
					bubbleTex = playTex;
					finish =true;
					TipsSystem.ShowGameTips(TipsType.Play);
				}else{
					finish = false;
				}					
				}break;
			case BubbleType.Jobs:{
				if(energy>5){
					bubbleTex = groomTex;
					finish = true;
					TipsSystem.ShowGameTips(TipsType.Train);
				}else{
					finish = false;
				}					
				}break;
			case 3:{
				if(energy>9){
					bubbleTex = catShowTex;
					finish =true;
					TipsSystem.ShowGameTips(TipsType.MiniGame);
				}else{
					finish = false;
				}					
				}break;
			case 5:{
				//get share list 
				if(checkTheItemCanBuySmallestPrice()){
					bubbleTex = shopTex;
					finish =true;
					TipsSystem.ShowGameTips(TipsType.Shopping);
				}else{
					finish = false;
				}
				}break;
			default:{finish = false;}break;
			}
		}	
		if(!finish && genedBubble != null){
			Destroy(genedBubble);
		}
			
		if(genedBubble != null){
			BubbleInfo bubbleInfo = genedBubble.GetComponent<BubbleInfo>();
			bubbleInfo.displayIcon.material.mainTexture = bubbleTex;
		}
	}
	
	/// <summary>
	/// Rebuilds availableShopListDatas from the items in GameData.PetAssetDatas that the player's
	/// level unlocks and that are not owned. It then reports whether the cheapest coin item or the
	/// cheapest premium item is affordable, clearing and refilling the list on each call.
	/// </summary>
	public bool checkTheItemCanBuySmallestPrice(){
		PlayerData pd = GameData.CurrentPlayerData;
		availableShopListDatas.Clear();
		foreach(KeyValuePair<string, List<string>> assetData in GameData.PetAssetDatas){
			if(pd.playerLv >= GameData.GenericItemDatas[assetData.Key].unlockLevel){
				// Items owned as a dress item or as a toy are left out.
				if(!GameData.OwnedDressItem.Contains(assetData.Key) && !GameData.OwnedToys.Contains(assetData.Key)){
					if(!availableShopListDatas.ContainsKey(assetData.Key)){
						availableShopListDatas.Add(assetData.Key, GameData.GenericItemDatas[assetData.Key]);
					}
				}
			}
		}	
		// Zero means no price found yet; a currency with no item stays 0 and passes no check.
		int smallestCoinPrice = 0;
		int smallestPremiumCoinPrice = 0;
		foreach(KeyValuePair<string, GenericItemData> gid in availableShopListDatas){
			// An item priced in both currencies counts only toward the coin minimum; e.g. coin
			// prices 120 and 80 give 80, so a player with 100 coins gets true.
			if(gid.Value.containsRequestType(RequestType.Coins)){
				int price = gid.Value.getRequestPrice(RequestType.Coins);
				if(smallestCoinPrice == 0){
					smallestCoinPrice = price;
				}else if(smallestCoinPrice>price){
					smallestCoinPrice = price;
				}
			}else if(gid.Value.containsRequestType(RequestType.PremiumCoins)){
				int price = gid.Value.getRequestPrice(RequestType.PremiumCoins);
				if(smallestPremiumCoinPrice == 0){
					smallestPremiumCoinPrice = price;
				}else if(smallestPremiumCoinPrice>price){
					smallestPremiumCoinPrice = price;
				}				
			}
		}
		//check if have enough money
		if((smallestCoinPrice != 0 && GameData.CurrentPlayerData.coins >= smallestCoinPrice) || (smallestPremiumCoinPrice != 0 && GameData.CurrentPlayerData.premiumCoins >= smallestPremiumCoinPrice)){
			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Does nothing unless a bubble is showing and type equals the last drawn type.
	/// </summary>
	public static void FinishedTask(int type){
		if(!_Instance._isShowing){
			return;
		}
		if(currentBubbleType == type){
			_Instance.closeBubble();
		}
	}
}
