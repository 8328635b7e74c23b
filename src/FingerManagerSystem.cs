/*
 * Runs an ordered list of FingerManagers from a single Update, so earlier entries get first claim
 * on each touch; a manager whose touch hits a collider ends the loop for the rest of that frame.
 */
using UnityEngine;

/// <summary>
/// Manage FingerMangers.
/// </summary>
public class FingerManagerSystem : MonoBehaviour
{
	
	
	public static int CurrentStatus;
	

	public FingerManager[] fingerManager;
	
	private bool _updateBreak=false;
	
	void Awake()
	{
		if(FindObjectsOfType(typeof(FingerManagerSystem)).Length>1)
		{
			Debug.LogWarning("More than 1 FingerManagerSystem");
			
			DestroyImmediate(gameObject);
			
			return;
		}
		
		findManagerBySys();
	}
	
	public static bool CanPassTest(int failedStatus)
	{
	
		return CurrentStatus>failedStatus;
	}
	

	private void findManagerBySys()
	{
		CurrentStatus=fingerManager.Length-1;
		
		for(int i=0; i<fingerManager.Length; i++)
		{	
			
			fingerManager[i].passSysRef(this,i);
			
		}


	}
	

	
	void Update()
	{
		_updateBreak=false;
		for(int i=0; i<fingerManager.Length; i++)
		{
			if(_updateBreak)
				break;
			
			fingerManager[i].update();
			
			// Set after each call, so it ends on the manager that stopped the loop, or on the last
			// index if none did.
			CurrentStatus=i;
		}
	}
	
	public void setUpdateBreak()
	{
		_updateBreak=true;
	}
}
