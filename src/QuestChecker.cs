/*
 * Bridges GameController's hunger and happiness events to the quest system: a level of 60 or more
 * advances active Tutorial quests with the matching target by one step, and each such event does
 * so again, up to each quest's total.
 */
using UnityEngine;

public class QuestChecker : MonoBehaviour {

	void Start () {
		addListener ();
	}
	
	
	void OnDestroy() {
		removeListener ();
	}
	
	private void addListener()
	{
        GameController.OnAddHungry += onAddHungry;
        GameController.OnAddHappiness += onAddHappiness;
	}
	
	private void removeListener()
	{
        GameController.OnAddHungry -= onAddHungry;
		GameController.OnAddHappiness -= onAddHappiness;
	}
	
	private void onAddHungry(int foodLv)
	{
        if (foodLv >= 60)
        {
            QuestSystem.AdvanceActiveQuestsProgressWithTargetID("Tutorial", "Feed_To_Sixty", 1);
        }
    }
	
	private void onAddHappiness(int happyLv)
	{
        if (happyLv >= 60)
        {
            QuestSystem.AdvanceActiveQuestsProgressWithTargetID("Tutorial", "Happy_To_Sixty", 1);
        }
	}
}
