/*
 * Serializable reward record; the quest dialogs truncate amount to int.
 */
using UnityEngine;

[System.Serializable]
public class RewardData 
{
	public string rewardType;
	
	public float amount;
	
	public string additionalInfo;
}
