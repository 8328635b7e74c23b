/*
 * Tracks buttons as they pass through a trigger. A TriggerCheck detector tells each button which
 * zone it entered or left and queues it for getCurrentGameBtn, dropping it when it leaves the Miss
 * zone. Any other detector reports buttons that were not used through OnMissingTarget and unqueues
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MiniGameDetector : MonoBehaviour 
{
	public DetectorType detectorType;
	
	List<GameObject> currentBtn = new List<GameObject>();
	
	
	
	public static event Action<ActionTapTargetBody> OnMissingTarget;
	
	void OnTriggerEnter(Collider c)
	{
		TapBtnType tbt = c.GetComponent<TapBtnType>();
		ActionTapTargetBody attb = tbt.orgGameObject.GetComponent<ActionTapTargetBody>();
		
		// A button with several zone colliders is queued only once.
		if (!currentBtn.Contains(tbt.orgGameObject))
		{
			currentBtn.Add(tbt.orgGameObject);
		}
		
		if (detectorType == DetectorType.TriggerCheck)
		{
			attb.inTapCollider(tbt.tapTargetType);
		}
		else
		{
			if (OnMissingTarget != null && attb.getIsUsed() == false)
			{
				OnMissingTarget(attb);
				attb.goToDestroy();
			}
			
			if (currentBtn.Contains(tbt.orgGameObject))
			{
				currentBtn.Remove(tbt.orgGameObject);
			}
		}
		
		
	}
	
	
	void OnTriggerExit(Collider c)
	{
		if (detectorType == DetectorType.TriggerCheck)
		{
			TapBtnType tbt = c.GetComponent<TapBtnType>();
			ActionTapTargetBody attb = tbt.orgGameObject.GetComponent<ActionTapTargetBody>();
			
			attb.outTapCollider(tbt.tapTargetType);
			if (tbt.tapTargetType == TapTargetType.Miss)
			{
				if (currentBtn.Contains(tbt.orgGameObject))
				{
					currentBtn.Remove(tbt.orgGameObject);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Takes the oldest button in range, so each tap uses up one button. Returns null when nothing
	/// is queued.
	/// </summary>
	public GameObject getCurrentGameBtn()
	{
		GameObject go = null;
		if (currentBtn.Count > 0)
		{
			go = currentBtn[0];
			currentBtn.RemoveAt(0);
		}
		
		return go;
	}
}
