/*
 * Shows the current time and date on text meshes while the clock is switched on; that choice is
 * stored in player data and saved on each toggle.
 */
using UnityEngine;

public class ClockController : MonoBehaviour
{
	public TextMesh displayTime;
	public TextMesh displayDate;
	public GameObject timeObj;
	// Use this for initialization
	void Start () {
		init();
	}
	
	public void init(){
		timeObj.SetActiveRecursively(GameData.CurrentPlayerData.switchONClock);
	}
	
	public void switchTimer(){
		GameData.CurrentPlayerData.switchONClock = !GameData.CurrentPlayerData.switchONClock;
		timeObj.SetActiveRecursively(GameData.CurrentPlayerData.switchONClock);
		GameController.SavePlayerData();
	}
	
	void Update(){
		// Text is refreshed every frame, but only in InOwnBehaviourMode and while the clock object
		// is active.
		if(MainSceneController.CurrentGameState != GameState.InOwnBehaviourMode){
			return;
		}
		if(!timeObj.active){
			return;
		}
		updateTime();
	}
	
	private void updateTime(){
		displayTime.text = System.DateTime.Now.ToLongTimeString();
		displayDate.text = System.DateTime.Now.ToLongDateString();
	}
}
