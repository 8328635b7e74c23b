/*
 * Points at the quest's own menu button with a bouncing arrow when the quest dialog closes. It
 * subscribes to QuestViewController.OnCloseQuestDialog in Start and unsubscribes in OnDestroy. The
 * handler walks the active quests and, for each of Quest_0 to Quest_4, creates an arrow under the
 * matching button. Only one arrow is tracked in arrowObj, so each creation destroys the previous
 * one. A coroutine removes each arrow after arrowBouncingTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorArrowController : MonoBehaviour {

	public GameObject arrowPrefab;
    private GameObject arrowObj;
	private string arrowPrefabPath = "prefab/GenBtn/TutorArrowIcon";

	public GameObject feedBtnObj;
	public GameObject jobBtnObj;
	public GameObject shopBtnObj;
	public GameObject showBtnObj;
	public GameObject toysBtnObj;
    private static Dictionary<string, int> bm;
    public float arrowBouncingTime = 3f;

	void Awake() {


	}

	// Use this for initialization
	void Start () {
		addListener();
	}
	
	void addListener() {
		// The event is static, so the handler must be removed in OnDestroy, or the event would
		// keep a reference to this destroyed controller.
		QuestViewController.OnCloseQuestDialog += onCLoseQuestDialog;
	}
	
	void removeListener() {
		QuestViewController.OnCloseQuestDialog -= onCLoseQuestDialog;
	}
	
	void OnDestroy () {
		removeListener();
	}


    void onCLoseQuestDialog() {
        //give tutorial based on quest 0-4

		SerializableDictionary<string,Quest> dicQuest = QuestSystem.GetActiveQuests();
        // When several of these quests are active, each createArrow call destroys the arrow made
        // before it, so only the arrow for the last quest reached in the loop remains.
        foreach (KeyValuePair<string, Quest> q in dicQuest) {
            if (q.Key == "Quest_0" || q.Key == "Quest_1"
                || q.Key == "Quest_2" || q.Key == "Quest_3" || q.Key == "Quest_4") {
            createArrow(q.Key);
            }
        }

    }

    void createArrow(string questKey) {

        if (arrowObj != null)
        {
            // Only the arrow kept in arrowObj is replaced; the coroutine of the old arrow later
            // finds it destroyed and does nothing.
            destroyArrow(arrowObj);
        }


        // Resources.Load returns an Object, so the result is cast; the arrow starts unparented and
        // the switch attaches it to the button for its quest.
        arrowObj = (GameObject)Instantiate(Resources.Load(arrowPrefabPath));
        switch (questKey)
        {
            case "Quest_0":
                arrowObj.transform.parent = feedBtnObj.transform;
                break;
            case "Quest_1":
                arrowObj.transform.parent = toysBtnObj.transform;
                break;
            case "Quest_2":
                arrowObj.transform.parent = jobBtnObj.transform;
                break;
            case "Quest_3":
                arrowObj.transform.parent = showBtnObj.transform;
                break;
            case "Quest_4":
                arrowObj.transform.parent = shopBtnObj.transform;
                break;
        }
        // The position is zeroed after parenting, so the arrow sits on the button's origin.
        arrowObj.transform.localPosition = Vector3.zero;
        arrowObj.GetComponent<TutorArrowInfo>().bouncingIcon();
        StartCoroutine(bouncingArrow(arrowObj));
    }

    void destroyArrow(GameObject go) {
        // A Unity object that has been destroyed compares equal to null, so a late coroutine call
        // on a replaced arrow skips Destroy.
        if (go != null)
            Destroy(go);
    }



    IEnumerator bouncingArrow(GameObject go)
    {
        // The arrow is removed after arrowBouncingTime seconds, 3 by default; a newer arrow keeps
        // its own time.
        yield return new WaitForSeconds(arrowBouncingTime);
        destroyArrow(go);
    }



}
