/*
 * Editor tool that writes the inspector's quest definitions to an XML file keyed by ID; the
 * default path lies under Resources and matches the path QuestSystem.Load reads.
 */
using UnityEngine;
using System;
using System.IO;

public class GenDefaultQuestInfoFile : MonoBehaviour
{
    public QuestInfo[] questInfos;
    public string defaultResDataPath = "Assets/Resources/XML/DefaultQuestInfoData.xml";


    [ContextMenu("Sort QuestsWithInfo")]
    void sort()
    {
        // Orders definitions by ID through QuestInfo.CompareTo.
        Array.Sort(questInfos);
    }

    [ContextMenu("Generate DefaultQuestInfo File")]
    void genDefault()
    {
        SerializableDictionary<string, QuestInfo> questInfoDict = new SerializableDictionary<string, QuestInfo>();

        foreach (QuestInfo qInfo in questInfos)
        {
            // Unlike the quest generator, there is no duplicate check here; entries go in through
            // Add.
            questInfoDict.Add(qInfo.ID, qInfo);
        }

        if (!File.Exists(defaultResDataPath))
        {
            File.Create(defaultResDataPath).Close();
        }
        XMLSerializer.SerializeObject(questInfoDict, defaultResDataPath, false);
    }
}
