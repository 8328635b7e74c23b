/*
 * Names a set of quest types; membership is an exact string match.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class QuestGroup {
	public string ID;
	public List<string> questTypes;
	
	public bool isQuestTypeInGroup(string questType)
	{
		return questTypes.Contains(questType);
	}
}
