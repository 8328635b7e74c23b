/*
 * Static definition of a quest loaded from XML: type, target, steps, level range, rewards and
 * display data. Instances sort by ID, and the description text is fetched through Language.Get
 * with the ID as key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class QuestInfo : IComparable
{
    public string ID;
    public string type;
    public string subType;
    public string thumbnailPath;
    public string targetID;
    public int totalSteps = 1;
    public int minLV;
    public int maxLV;
    public string desc;
    public string desc2;
    public List<RewardData> rewards;
    public bool canBeCompletedOnceOnly;
    public bool isPresetActive;

    /// <summary>
    /// Position used when QuestSystem shows quests in order; the next quest drawn must have an
    /// order one higher.
    /// </summary>
    public int order = -1;

    /// <summary>
    /// Ascending by ID, with null sorting first; an argument that is not a QuestInfo fails the
    /// cast.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj == null) return 1;
        if (String.Compare(((QuestInfo)obj).ID, this.ID) > 0)
            return -1;
        if (String.Compare(((QuestInfo)obj).ID, this.ID) == 0)
            return 0;
        else
            return 1;
    }

    public string localizedDesc {
        get {
            return Language.Get(ID, "Quest");
        }
    }
}
