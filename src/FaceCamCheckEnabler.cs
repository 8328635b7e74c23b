/*
 * Hides a container when it faces the same way as a camera and shows it otherwise, switching
 * associatedContainers along with it and oppositeContainers to the reverse state.
 */
using UnityEngine;

public class FaceCamCheckEnabler : MonoBehaviour
{
	public 	Transform 	camera;
	public 	GameObject	container;
	
	public 	GameObject[] associatedContainers;
	public 	GameObject[] oppositeContainers;
	
	private bool		_isInited;

	/// <summary>
	/// One pass runs before _isInited is set, so every object gets its state even if the container
	/// already looks right.
	/// </summary>
	void Awake()
	{
		Update();								
		_isInited = true;
	}
	
	void Update ()
	{		
		// A positive dot product means both face one way: forwards of (0,0,1) and (0,0,1) give 1,
		// which hides the container.
		if(Vector3.Dot(container.transform.forward, camera.forward) > 0f)
		{						
			if (container.active || !_isInited) {							
				container.SetActiveRecursively(false);
				foreach	(GameObject ao in associatedContainers)
				{				
					ao.SetActiveRecursively(false);
				}				
				
				foreach	(GameObject oo in oppositeContainers)
				{				
					oo.SetActiveRecursively(true);
				}				
			}
		}
		else 
		{						
			if (!container.active || !_isInited){
				container.SetActiveRecursively(true);
				foreach	(GameObject ao in associatedContainers)
				{				
					ao.SetActiveRecursively(true);
				}				
				
				foreach	(GameObject oo in oppositeContainers)
				{				
					oo.SetActiveRecursively(false);
				}								
			}
		}	
	}
	
	public bool isActive {
		get {
			return container.active;
		}
	}
}
