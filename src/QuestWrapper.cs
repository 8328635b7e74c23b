/*
 * Turns gameplay events into quest progress. Task-finish events from the job, play, feed, shop,
 * mini-game and pet-behaviour controllers pass their target ID straight through, and hunger or
 * happiness reaching 60 reports a fixed ID. Every report goes to QuestSystem with the "Tutorial"
 * argument and one step. CheckFinishedQuestOrNot lets QuestViewController complete quests whose
 * target the player already owns.
 */
using UnityEngine;

public class QuestWrapper : MonoBehaviour
{
	private static QuestWrapper _Instance;
	
	void Awake()
	{
		// Only one instance keeps its listeners, and the static CheckFinishedQuestOrNot uses the
		// one that stays.
		if (FindObjectsOfType(typeof(QuestWrapper)).Length > 1){
			Debug.LogWarning("more than 1 QuestWrapper");
			DestroyImmediate(this.gameObject);
			return;
		}
		
		_Instance = this;
		
		addListener();
	}
	
	void OnDestroy()
	{
		removeListener();
	}
	
	private void addListener()
	{
		JobController.OnFinishJobTask += onFinishJobTask;
		PlayController.OnFinishPlayTask += onFinishPlayTask;
		FeedController.OnFinishFeedTask += onFinishFeedTask;
		ShopController.OnFinishShopTask += onFinishShopTask;
		ShowResultDialogViewController.OnFinishMiniGame += onFinishMiniGame;
		PetBehaviourController.OnFinishTask += onFinishTask;
		
		GameController.OnAddHungry += onAddHungry;
		GameController.OnAddHappiness += onAddHappiness;
		GameController.OnBeautyLevelUp += onBeautyLevelUp;
		GameController.OnShopLevelUp += onShopLevelUp;
	}
	
	private void removeListener()
	{
		JobController.OnFinishJobTask -= onFinishJobTask;
		PlayController.OnFinishPlayTask -= onFinishPlayTask;
		FeedController.OnFinishFeedTask -= onFinishFeedTask;
		ShopController.OnFinishShopTask -= onFinishShopTask;
		ShowResultDialogViewController.OnFinishMiniGame -= onFinishMiniGame;
		PetBehaviourController.OnFinishTask -= onFinishTask;
		
		GameController.OnAddHungry -= onAddHungry;
		GameController.OnAddHappiness -= onAddHappiness;
		GameController.OnBeautyLevelUp -= onBeautyLevelUp;
		GameController.OnShopLevelUp -= onShopLevelUp;
	}
		
	#region FInish Taks Callback
	private void onFinishJobTask(string targetID)
	{
		finishTask(targetID);
	}
	
	private void onFinishPlayTask(string targetID)
	{
		finishTask(targetID);
	}
	
	private void onFinishFeedTask(string targetID)
	{
		finishTask(targetID);
	}
	
	private void onFinishShopTask(string targetID)
	{
		finishTask(targetID);
	}
	
	private void onFinishMiniGame(string targetID)
	{
		finishTask(targetID);
	}
	
	private void onFinishTask(string targetID)
	{
		finishTask(targetID);
	}
	
	
	private void finishTask(string targetID)
	{
		// Advances active quests matching targetID by a single step each time it is called.
		QuestSystem.AdvanceActiveQuestsProgressWithTargetID("Tutorial", targetID, 1);
	}
	#endregion
	
	#region Special Tasks Callback
	private void onAddHungry(int foodLv)
	{
		// Every hunger update at 60 or above reports again, so 60 and then 75 report twice; below
		// 60 nothing is sent.
		if (foodLv >= 60){
			finishTask("Feed_To_Sixty");
		}
	}
	
	private void onAddHappiness(int happyLv)
	{
		if (happyLv >= 60){
			finishTask("Happy_To_Sixty");
		}
	}
	
	private void onShopLevelUp(int lv)
	{
	}
	
	private void onBeautyLevelUp(int lv)
	{
	}
	#endregion
	
	public static bool CheckFinishedQuestOrNot(Quest q)
	{
		bool ret = false;
		
		// Dress items are checked before toys; a match in either advances the quest and returns
		// true, otherwise it returns false and adds no progress.
		ret = GameData.OwnedDressItem.Contains(q.questInfo.targetID);
		
		if(ret)
		{
			_Instance.finishTask(q.questInfo.targetID);
			return ret;
		}
		
		ret = GameData.OwnedToys.Contains(q.questInfo.targetID);
		
		if(ret)
		{
			_Instance.finishTask(q.questInfo.targetID);
			return ret;
		}
		
		
		return ret;		
	}

}
