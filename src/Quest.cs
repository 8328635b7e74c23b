/*
 * Holds one quest's saved state: its ID, completed steps, completion count and active flag, while
 * the static definition is looked up by ID in QuestSystem.QuestInfos on every access. The helpers
 * compute progress and search the definition's reward list.
 */
using System;
using UnityEngine;

[Serializable]
//Class that keeps track of the quest.
public class Quest
{
    public string ID;
    public int numCompletedSteps = 0; //keeps track on how many steps user has completed to receive the quest-reward
    public int numCompletedTimes = 0;
    public bool isActive;

    public Quest() { }
    public Quest(string ID, bool isActive)
    {
        this.ID = ID;
        this.isActive = isActive;
    }

    public QuestInfo questInfo {
        get {
            return QuestSystem.QuestInfos[ID];
        }
    }


    /// <summary>
    /// Fraction of steps done, e.g. 2 of 4 steps gives 0.5; QuestSystem treats exactly 1 as
    /// complete. With totalSteps 0 the float division yields NaN or infinity instead of throwing.
    /// </summary>
    public float getProgress()
    {
        return (float)numCompletedSteps / (float)questInfo.totalSteps;
    }

    /// <summary>
    /// Clears only the step count; the completion count and active flag stay.
    /// </summary>
    public void reset()
    {
        this.numCompletedSteps = 0;
    }

    /// <summary>
    /// Both level bounds are inclusive.
    /// </summary>
    public bool isLvInRange(int lv)
    {
        return lv >= questInfo.minLV && lv <= questInfo.maxLV;
    }

    public bool containsRewardType(string type)
    {
        for (int i = 0; i < questInfo.rewards.Count; i++)
        {
            if (questInfo.rewards[i].rewardType == type)
            {
                return true;
            }
        }
        return false;
    }

    public float getRewardAmount(string type)
    {
        for (int i = 0; i < questInfo.rewards.Count; i++)
        {
            if (questInfo.rewards[i].rewardType == type)
            {
                return questInfo.rewards[i].amount;
            }
        }
        // Returns -1 when no reward of that type exists; when several match, the first one wins.
        return -1f;
    }

    public RewardData getTargetReward(string type)
    {
        for (int i = 0; i < questInfo.rewards.Count; i++)
        {
            if (questInfo.rewards[i].rewardType == type)
            {
                return questInfo.rewards[i];
            }
        }
        return null;
    }
}
