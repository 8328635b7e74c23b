/*
 * Keeps quest definitions and per-player progress: definitions come from an XML asset under
 * Resources and progress from an XML save in the document directory, merged so each defined quest
 * has exactly one entry. Three static views share the same Quest objects: all quests, the active
 * ones and those not yet completed. Game code advances progress by type with a sub-type or target
 * ID; only active quests move, and a completed quest leaves the active set while a random
 * replacement is drawn from its quest group. The static API goes through _Instance, so a
 * QuestSystem must have woken before Init or any other call.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class QuestSystem : MonoBehaviour
{
    /// <summary>
    /// Definitions keyed by ID; Quest.questInfo reads from here, so this must be loaded before any
    /// quest is queried.
    /// </summary>
    public static SerializableDictionary<string, QuestInfo> QuestInfos = new SerializableDictionary<string, QuestInfo>();
	
	private static SerializableDictionary<string, Quest> _AllQuests = new SerializableDictionary<string, Quest>();
	/// <summary>
	/// Quests whose isActive flag is set; rebuilt on load and changed when quests complete or are
	/// refreshed.
	/// </summary>
	private static SerializableDictionary<string, Quest> _ActiveQuests = new SerializableDictionary<string, Quest>();
	/// <summary>
	/// Quests not counted as completed; once-only quests leave it on completion, while repeatable
	/// ones stay because their steps are reset.
	/// </summary>
	private static List<Quest>_UncompletedQuests = new List<Quest>();

    /// <summary>
    /// Maps a quest type to target IDs that replacement draws must skip.
    /// </summary>
    private static Dictionary<string, List<string>> _FilteredQuestID = new Dictionary<string,List<string>>();

    public string defaultResDataPath = "XML/DefaultQuestInfoData";
    public string saveFileName = "QuestSaveData_versioned.xml";
    public bool initOnWake;

    public QuestGroup[] activeQuestGroups;

    public bool showQuestsInOrder;

    public delegate bool boolDelegeate();
    /// <summary>
    /// Optional global gate: while set and returning false, IsQuestCompleted reports every quest as
    /// not completed.
    /// </summary>
    private boolDelegeate _additionalQuestCompleteCheck;

    private static QuestSystem _Instance;

    public static event Action<Quest> OnQuestCompleted;
    public static event Action<Quest> OnQuestProgressAdvanced;
    public static event Action<SerializableDictionary<string, Quest>> OnActiveQuestsUpdated;

    
    /// <summary>
    /// Clears progress state only; definitions and registered filters survive.
    /// </summary>
    public static void Reset()
	{
        _AllQuests = new SerializableDictionary<string, Quest>();
        _ActiveQuests = new SerializableDictionary<string, Quest>();
        _UncompletedQuests = new List<Quest>();
    }

	#region BASE

    void Awake()
    {
        // The count includes this object, so a second system destroys its own game object and
        // leaves _Instance untouched.
        if (FindObjectsOfType(typeof(QuestSystem)).Length > 1)
        {
            Debug.LogWarning("More than one Quest System is not allowed, destroy.");
            DestroyImmediate(gameObject);
            return;
        }
        _Instance = this;


        if (initOnWake)
        {
            Init();
        }
    }


    public static void Init()
    {
        // Each load of the main scene starts again from empty lists (SetAllQuests fills without
        // clearing).
        Reset();

        // Rewrites the save unless the saved file was unreadable; that one is left as it was
        // until progress changes.
        if (Load())
        {
            Save();
        }

        ListQuests();
    }

    public static void Save()
    {
        // Only _AllQuests is written; the active and uncompleted sets are rebuilt from each
        // quest's isActive flag and steps on the next Load.
        XMLSerializer.SerializeObject(_AllQuests, GameData.DocumentDirectory()+ _Instance.saveFileName, true);
    }

    public static bool Load()
    {
        // Becomes false only when a save file exists but does not deserialize; a missing file
        // counts as success, so Init writes the defaults out.
        bool hasQuestSaveData = true;

        
        QuestInfos = XMLSerializer.DeserializeObject2<SerializableDictionary<string, QuestInfo>>(((TextAsset)Resources.Load(_Instance.defaultResDataPath)).text);

        SerializableDictionary<string, Quest> questDatas = new SerializableDictionary<string, Quest>();
        // Fresh state is built from the definitions' ID fields, with isActive taken from
        // isPresetActive; the first definition per ID wins.
        foreach (KeyValuePair<string, QuestInfo> pair in QuestInfos)
        {
            if (!questDatas.ContainsKey(pair.Value.ID))
            {
                Quest newQuest = new Quest(pair.Value.ID, pair.Value.isPresetActive);
                questDatas.Add(newQuest.ID, newQuest);
            }
        }

        if (File.Exists(GameData.DocumentDirectory() + _Instance.saveFileName))
        {
            _AllQuests = XMLSerializer.DeserializeObject<SerializableDictionary<string, Quest>>(GameData.DocumentDirectory() + _Instance.saveFileName, true);
            if (_AllQuests == null)
            {
                // An unreadable save falls back to the defaults and logs a recovery event.
                _AllQuests = questDatas;
                hasQuestSaveData = false;
                FlurryController.LogEvent("Data Recovery", "Data Type", "Quest Data");
            }
            else
            {
                // Definitions added since the save was written get default entries.
                foreach (KeyValuePair<string, Quest> pair in questDatas)
                {
                    if (!_AllQuests.ContainsKey(pair.Value.ID))
                    {
                        _AllQuests.Add(pair.Value.ID, pair.Value);
                    }
                }

                // Saved quests whose ID is no longer defined are collected first and removed
                // afterward, since the dictionary cannot change while it is being enumerated.
                List<string> removedKeys = new List<string>();
                foreach (KeyValuePair<string, Quest> pair in _AllQuests)
                {
                    if (!questDatas.ContainsKey(pair.Value.ID))
                    {
                        Debug.Log("- remove quest: " + pair.Value.ID);
                        removedKeys.Add(pair.Key);
                    }
                }
                foreach (string key in removedKeys)
                {
                    _AllQuests.Remove(key);
                }
            }
            SetAllQuests(_AllQuests);
        }
        else {
            SetAllQuests(questDatas);
        }

        return hasQuestSaveData;
    }

	static void SetAllQuests(SerializableDictionary<string, Quest> quests)
	{

		_AllQuests = quests;

        // Both fills hold the same Quest objects as _AllQuests, so later step or flag changes show
        // in every view.
        PopulateUncompletedQuestsFromAllQuests();
		PopulateActiveQuestsFromAllQuests();
	}

	private static void PopulateActiveQuestsFromAllQuests()
	{
        foreach (KeyValuePair<string, Quest> pair in _AllQuests)
        {
			if (IsQuestActive(pair.Value.ID))
            {
                _ActiveQuests[pair.Value.ID] = pair.Value;
			}
		}
	}

    private static void PopulateUncompletedQuestsFromAllQuests()
    {
        foreach (KeyValuePair<string,Quest> pair in _AllQuests)
        {
			if (!IsQuestCompleted(pair.Value.ID))
            {
                _UncompletedQuests.Add(pair.Value);
			}
		}
	}



	#endregion
	
	#region public
    public static void SetAdditionalQuestCompleteCheck(boolDelegeate dele)
    {
        _Instance._additionalQuestCompleteCheck = dele;
    }

    /// <summary>
    /// Unknown IDs are logged and reported as inactive.
    /// </summary>
    public static bool IsQuestActive(string questID)
	{
		if (!_AllQuests.ContainsKey (questID)) {
			Debug.LogWarning ("No quest: " + questID + " is registered");
			return false;
		}
		return _AllQuests [questID].isActive;
	}

	public static bool IsQuestCompleted(string questID)
	{
        if (_Instance._additionalQuestCompleteCheck != null && !_Instance._additionalQuestCompleteCheck()) {
            return false;
        }
        // Exact equality holds when steps equal the total, e.g. 3 of 3 gives 1; an unknown ID
        // gives -1 and so counts as not completed.
        return (GetQuestProgress(questID) == 1);
	}

	public static float GetQuestProgress(string questID)
	{
		if (!_AllQuests.ContainsKey (questID)) {
			Debug.LogWarning("No quest: " + questID + " is registered");
			return -1;
		}
		return _AllQuests [questID].getProgress ();
	}

    public static void AdvanceActiveQuestsProgress(string questType, string subType, int byAmount)
    {
        bool hasModified = false;

        // Active quests are copied first because a completion removes the quest from _ActiveQuests
        // and may add a replacement while the loop runs; a replacement added this way is not in
        // the copy and is not advanced in the same call.
        List<Quest> copiedQuestList = new List<Quest>();
        foreach(KeyValuePair<string,Quest> pair in _ActiveQuests)
        {
            copiedQuestList.Add(pair.Value);
        }

        foreach (Quest q in copiedQuestList)
        {
            if (q.questInfo.type == questType && q.questInfo.subType == subType)
            {
                AdvanceActiveQuestProgress(q.ID, byAmount);
                hasModified = true;
            }
        }

        // One save covers every quest changed by this call.
        if (hasModified)
        {
            Debug.Log("save quest ");
            Save();
        }
    }

    /// <summary>
    /// Same flow as AdvanceActiveQuestsProgress, but matching on target ID instead of sub-type.
    /// </summary>
    public static void AdvanceActiveQuestsProgressWithTargetID(string questType, string targetID, int byAmount)
    {
        bool hasModified = false;

        List<Quest> copiedQuestList = new List<Quest>();
        foreach (KeyValuePair<string, Quest> pair in _ActiveQuests)
        {
            copiedQuestList.Add(pair.Value);
        }

        foreach (Quest q in copiedQuestList)
        {
            if (q.questInfo.type == questType && q.questInfo.targetID == targetID)
            {
                Debug.Log(questType + "       " + targetID);

                AdvanceActiveQuestProgress(q.ID, byAmount);
                hasModified = true;
            }
        }

        Debug.Log("hasModified "+hasModified);

        if (hasModified)
        {
            Debug.Log("save quest ");
            Save();
        }
    }

    private static void AdvanceActiveQuestProgress(string questID, int byAmount)
    {
        // Quests that are not active are skipped.
        if (!_ActiveQuests.ContainsKey(questID))
        {
            return;
        }

		float progress = AdvanceQuestProgress(questID, byAmount);
        // Only a completing step frees the active slot and draws a replacement.
        if (progress == 1)
        {
            FlurryController.LogEvent("Quest System - Complete Quest", "Quest ID", questID);
			UpdateActiveQuestList(questID);
		}
	}
	
	/// <summary>
	/// Returns -1 for an unknown ID, and 1 without any change when steps are already at or above
	/// the total.
	/// </summary>
	private static float AdvanceQuestProgress(string questID, int byAmount)
    {
		if (!_AllQuests.ContainsKey (questID)) {
			Debug.LogWarning("No quest: " + questID + " is registered");
			return -1;
		}
		
		//Also handle the Quest Complete Function here
		if(_AllQuests[questID].numCompletedSteps < _AllQuests[questID].questInfo.totalSteps)	{
			
			// Worked case: total 3, steps 2, byAmount 5 gives 7, clamped to 3, so progress is 1.
			_AllQuests[questID].numCompletedSteps += byAmount;
			
			//If overflow, set to max
			if(_AllQuests[questID].numCompletedSteps > _AllQuests[questID].questInfo.totalSteps)	{			
				_AllQuests[questID].numCompletedSteps = _AllQuests[questID].questInfo.totalSteps;
            }

            float progress = _AllQuests[questID].getProgress();
			// Progress is computed before a repeatable quest is reset, so the caller still sees 1
			// and treats it as completed, while subscribers to both events see the steps already
			// back at 0.
			if (progress == 1) {
				_AllQuests [questID].numCompletedTimes++;
				// Once-only quests leave the uncompleted list and so are never drawn again;
				// repeatable ones restart from zero steps and stay drawable.
				if (_AllQuests [questID].questInfo.canBeCompletedOnceOnly) {
					if (_UncompletedQuests.Contains(_AllQuests[questID])) {
						_UncompletedQuests.Remove (_AllQuests [questID]);
					} else {
						Debug.LogWarning("To be completed quest not registered");
					}
				} else {
					_AllQuests [questID].reset ();
				}

                // OnQuestCompleted fires before OnQuestProgressAdvanced.
                if (OnQuestCompleted != null) {
                    OnQuestCompleted(_AllQuests[questID]);
                }
			}

            if (OnQuestProgressAdvanced != null)
            {
                OnQuestProgressAdvanced(_AllQuests[questID]);
            }

            return progress;
		}
		else // Should not come to this case. Just for safe
        {
			return 1;
		}
	}
	
	/// <summary>
	/// Deactivates the finished quest and may activate one replacement. Active quests are normally
	/// also uncompleted, so equal counts mean no uncompleted quest is left outside the active set.
	/// </summary>
	private static void UpdateActiveQuestList(string toBeRemovedQuestID)
    {
        Quest toBeRemovedQuest = _ActiveQuests[toBeRemovedQuestID];

        toBeRemovedQuest.isActive = false;
        _ActiveQuests.Remove(toBeRemovedQuestID);

        if (_UncompletedQuests.Count < _ActiveQuests.Count)
        {
            Debug.LogWarning("Error: no. of uncompleted quests < no. of active quests");
            return;
		}
		else if (_UncompletedQuests.Count == _ActiveQuests.Count)
        {
            Debug.Log("All uncompleted quests are in active, no new entry is updated to active list");
            return;
		}
		else
		{
         
            Dictionary<string, List<Quest>> validList = new Dictionary<string, List<Quest>>();
            
			
            // Candidates must be inactive, within the player's current level range, and not carry
            // a filtered target ID for their type.
            foreach (Quest q in _UncompletedQuests)
            {
                if (_ActiveQuests.ContainsKey(q.ID))
                    continue;

                if (!q.isLvInRange(GameController.GetPlayerCurrentLevel()))
                    continue;

				//Filtered Quests
				if (_FilteredQuestID.ContainsKey(q.questInfo.type))
				{
					if (_FilteredQuestID[q.questInfo.type].Contains(q.questInfo.targetID))
						continue;
				}									

                // Types outside every group get the empty group ID, so they share one bucket.
                string groupID = GetBelongingQuestGroup(q.questInfo.type);

                // With ordering on, only a quest whose order is one above the finished quest's
                // qualifies, e.g. finishing order 2 allows only order 3.
                if (_Instance.showQuestsInOrder && toBeRemovedQuest.questInfo.order + 1 != q.questInfo.order)
                    continue;

                if (!validList.ContainsKey(groupID))
                {
                    validList.Add(groupID, new List<Quest>());
                }

                validList[groupID].Add(q);
            }

            string removedQuestGroupID = GetBelongingQuestGroup(toBeRemovedQuest.questInfo.type);

            // Only the finished quest's group is drawn from; candidates in other groups are
            // ignored.
            if (validList.ContainsKey(removedQuestGroupID) && validList[removedQuestGroupID].Count > 0)
            {
                // A repeatable quest can be a candidate for its own slot; it is dropped when
                // others exist, so it returns only when it is the sole choice.
                if (validList[removedQuestGroupID].Count > 1)
                {
                    validList[removedQuestGroupID].Remove(toBeRemovedQuest);
                }

                // Random.Range with ints excludes the upper bound, so the index is always valid.
                Quest q = validList[removedQuestGroupID][UnityEngine.Random.Range(0, validList[removedQuestGroupID].Count)];
                q.isActive = true;
                _ActiveQuests.Add(q.ID, q);
            }

            // Raised whenever this branch runs, even when no replacement was found.
            if (OnActiveQuestsUpdated != null)
            {
                OnActiveQuestsUpdated(_ActiveQuests);
            }

		}
		
	}

    /// <summary>
    /// Filters only affect which quests are drawn as replacements; quests already active keep
    /// advancing. Duplicate registrations are ignored.
    /// </summary>
    public static void RegisterFilteredQuestTargetID(string questType, string targetID)
	{
		if (!_FilteredQuestID.ContainsKey(questType)) {
			_FilteredQuestID.Add(questType, new List<string>());	
		}
		if (!_FilteredQuestID[questType].Contains(targetID)) {
			_FilteredQuestID[questType].Add (targetID);	
		}
	}
    public static void RefleshActiveQuests()
    {
        FlurryController.LogEvent("Quest System - Refresh Quests");		
		// Each active quest has its steps cleared and is swapped out one at a time; a quest
		// dropped earlier in the loop is no longer active, so it can be drawn for a later slot.
		List<Quest> copiedQuestList = new List<Quest>();
		
		foreach (KeyValuePair<string,Quest> pair in _ActiveQuests)
		{
			copiedQuestList.Add(pair.Value);
		}
		
		foreach (Quest q in copiedQuestList)
		{
			q.reset();			
			UpdateActiveQuestList(q.ID);
		}
		 
		// One save after all swaps.
		Save();
	}
	
	/// <summary>
	/// Index of the first group listing the type, or -1 when none does.
	/// </summary>
	public static int GetQuestGroupOrder(string questType)
	{
		for (int i = 0; i < _Instance.activeQuestGroups.Length; i++)
		{
			if (_Instance.activeQuestGroups[i].isQuestTypeInGroup(questType))
			{
				return i;
			}
		}
		return -1;
	}
	
	public static SerializableDictionary<string, Quest> GetActiveQuests()
	{
		// Returns the live dictionary, so callers that change it change the system's state.
		return _ActiveQuests;
	}
	
	#endregion
	
	private static string GetBelongingQuestGroup(string questType)
	{
		foreach (QuestGroup qGroup in _Instance.activeQuestGroups)
		{
			if (qGroup.isQuestTypeInGroup(questType))
			{
				return qGroup.ID;
			}
		}
		Debug.LogWarning("QuestType: " + questType + " doesn't exist in active quest list");
		return string.Empty;
	}

    /// <summary>
    /// Debug dump of the active and all quests with their progress fractions.
    /// </summary>
    private static void ListQuests()
    {
        Debug.Log("*** Active Quests ***");
        foreach (KeyValuePair<string, Quest> pair in _ActiveQuests)
        {
            Debug.Log("- " + pair.Value.ID + "(" + pair.Value.getProgress() + ")");
        }
        Debug.Log("*** All Quests ***");
        foreach (KeyValuePair<string, Quest> pair in _AllQuests)
        {
            Debug.Log("~ " + pair.Value.ID + " : " + pair.Value.questInfo.targetID + "(" + (float)pair.Value.numCompletedSteps / (float)pair.Value.questInfo.totalSteps + ")");
        }
    }
}
