/*
 * Editor tool whose context menu writes the inspector's quests array to an XML file as a
 * dictionary keyed by quest ID, creating the file first when it does not exist.
 */
using UnityEngine;
using System;
using System.IO;

public class GenDefaultQuestFile: MonoBehaviour
{
    public Quest[] quests;
    public string defaultResDataPath = "Assets/Resources/XML/DefaultQuestsData.xml";


    [ContextMenu("Sort Quests")]
    void sort()
    {
        Array.Sort(quests);
    }

    [ContextMenu("Generate Default Quest File")]
    void genDefault()
    {
        SerializableDictionary<string,Quest> questDict = new SerializableDictionary<string,Quest>();

        foreach (Quest q in quests)
        {
            // A duplicate ID is only logged; the indexer assignment then keeps the later quest in
            // place of the earlier one.
            if (questDict.ContainsKey(q.ID))
            {
                Debug.LogWarning("Alert. Same Quest ID: " + q.ID);
            }
            questDict[q.ID] = q;
        }

        if (!File.Exists(defaultResDataPath))
        {
            File.Create(defaultResDataPath).Close();
        }
        XMLSerializer.SerializeObject(questDict, defaultResDataPath, false);
    }
}
