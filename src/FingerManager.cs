/*
 * Turns screen touches into messages on the colliders under them. Each call to update casts a ray
 * from cam through every touch, or only the first, against touchLayer. On Began it stores the
 * colliders it hit in a Finger kept in fingers. On later phases, matched by fingerId, it sends
 * FingerMove, FingerStay, FingerEnd or FingerCancel only to those stored colliders. Unity's Update
 * drives update unless passSysRef has handed the manager to a FingerManagerSystem, and the static
 * _IsEnabled flag, switched by LoadScene transitions, pauses every manager at once.
 */
using UnityEngine;
using System.Collections;

public class FingerManager : MonoBehaviour
{
	

	public FingerManagerSystem fingerManagerSystem; // set by system
	
	public Camera cam;
	
	public LayerMask touchLayer;
	
	public bool check1FingerOnly;
	
	public bool checkFirstHitOnly;
	

	public bool onlyAllowOneManager=true;
	
	
	/// <summary>
	/// Holds one Finger per touch seen beginning, with the colliders hit at that moment; an entry
	/// is removed when its touch reaches Ended or Canceled.
	/// </summary>
	public ArrayList fingers=new ArrayList();
	
	public static string DefaultResourcesPath="prefab/UI/fingerManager";
	
	public bool isManageBySystem;
	
	public int priority;
	
	/// <summary>
	/// Because it is static, it gates all FingerManagers together, and update returns at once while
	/// it is false.
	/// </summary>
	public static bool _IsEnabled=true;
	
	void Awake()
	{
		if(onlyAllowOneManager)
		{	
			Object[] tFingerManagers=FindObjectsOfType(typeof(FingerManager));
			

			
			// FindObjectsOfType also counts this new component, so a count above 1 means another
			// manager already exists.
			if(tFingerManagers.Length>1)
			{
				DestroyImmediate( gameObject);
			}
			
		}
		
		if(!cam)
		{
			cam=Camera.main;
		}
		
		
		registerListeners();

		
	}
	
	
	
	private void registerListeners()
	{
		LoadScene.TransitionStart += transitionStart;
		LoadScene.TransitionComplete += transitionComplete;
	}
	
	private void removeListeners()
	{
		LoadScene.TransitionStart -= transitionStart;
		LoadScene.TransitionComplete -= transitionComplete;
	}

	/// <summary>
	/// FingerManagerSystem calls this with the manager's array index as p; after that, Update no
	/// longer runs update and the system calls it directly.
	/// </summary>
	public void passSysRef(FingerManagerSystem fms, int p)
	{
		fingerManagerSystem=fms;
		priority=p;
		isManageBySystem=true;
	}
	
	
	void transitionStart(bool isAFadeIn)
	{
		if (isAFadeIn)
		{
			// Unity's == reports a destroyed component as null, so a handler still subscribed on a
			// destroyed manager removes itself instead of setting the flag.
			if(this != null)
			{
				_IsEnabled = false;
			}
			else
			{
				removeListeners();
			}
		}
	}
	
	void transitionComplete(bool isAFadeIn)
	{
		if (!isAFadeIn){
			
			if(this != null)
			{
				_IsEnabled = true;
			}
			else
			{
				removeListeners();
			}
		}
		
	}
	
	
	
	public static FingerManager CreateInstance()
	{
		return CreateInstance(null);
	}
	
	public static FingerManager CreateInstance(Camera cam)
	{
		GameObject _obj= (GameObject)GameObject.Instantiate(Resources.Load(DefaultResourcesPath));
		
		// Awake destroys the new copy while another manager exists; that one is handed back instead.
		FingerManager script=_obj ? _obj.GetComponent<FingerManager>() : (FingerManager)FindObjectOfType(typeof(FingerManager));
		
		// Without a camera the one Awake took from Camera.main stays.
		if(cam)
			script.cam=cam;
		
		return script;
		
	}
	


	public void Update()
	{
		
		
		if(!isManageBySystem)
			update();
		
	}	
	/// <summary>
	/// Makes the owning system skip the managers after this one for the current frame; it does
	/// nothing for a manager that drives itself.
	/// </summary>
	private void breakFingerManagerSystemUpdate()
	{
		if(fingerManagerSystem!=null && isManageBySystem)
			fingerManagerSystem.setUpdateBreak();
	}
	public  void update()
	{
		if(!_IsEnabled || !cam || !this.enabled)
			return;

			
		int tTouchCount=Input.touches.Length;
			
		// When set, Min(1, n) keeps only the first touch; with no touches the count stays 0.
		if(check1FingerOnly)
			tTouchCount=Mathf.Min(1,tTouchCount);
		
		RaycastHit[] hits;

		for (int o = 0; o < tTouchCount; o++)
		{
			Touch touch = Input.touches[o];

			if (touch.phase == TouchPhase.Began)
			{
				Finger finger = new Finger();
				finger.touch = touch;
				
				Ray ray=cam.ScreenPointToRay(touch.position);
				
				// Physics.Raycast returns only the nearest collider on touchLayer, so this branch
				// sends one FingerBegin, while the other branch records and messages every
				// collider along the ray.
				if(checkFirstHitOnly )
				{
					RaycastHit hit = new RaycastHit();
					if (Physics.Raycast(ray, out hit, Mathf.Infinity, (int)touchLayer))
					{
						finger.colliders.Add(hit.collider);
						hit.collider.gameObject.SendMessage("FingerBegin",new FingerTouch(hit.point, touch.position), SendMessageOptions.DontRequireReceiver);
						
						
						breakFingerManagerSystemUpdate();
					}
					
				}
				else
				{
					foreach (RaycastHit hit in Physics.RaycastAll(ray, Mathf.Infinity, (int)touchLayer))
					{
						finger.colliders.Add(hit.collider);
						hit.collider.gameObject.SendMessage("FingerBegin",new FingerTouch(hit.point, touch.position), SendMessageOptions.DontRequireReceiver);
						
						
						breakFingerManagerSystemUpdate();
					}
					
				}
				// The Finger is kept even when nothing was hit, so its later phases find an entry
				// with no colliders and send nothing.
				fingers.Add(finger);				
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				
				Ray ray=cam.ScreenPointToRay(touch.position);
				
				// A collider gets FingerMove only if it was hit on Began and is still under the
				// finger now; one the finger has slid off gets nothing until the touch ends.
				hits=Physics.RaycastAll(ray, Mathf.Infinity, (int)touchLayer);

				for (int j = 0; j < fingers.Count; j++)
				{
					Finger finger = (Finger)fingers[j];
					if (finger.touch.fingerId == touch.fingerId)
					{
						
						finger.moved=true;
						
						foreach (Collider col in finger.colliders)
						{
							// A stored collider destroyed since Began compares equal to null under
							// Unity's ==, so it is skipped.
							if(col==null)
								continue;
							
							for(int k=0; k<hits.Length; k++)
							{
								breakFingerManagerSystemUpdate();
			
								RaycastHit hit=hits[k];
									
								if(col==hit.collider)
								{
									col.gameObject.SendMessage("FingerMove",new FingerTouch(hit.point,touch.position), SendMessageOptions.DontRequireReceiver);
										break;
									
								}
							}
							
									
						}
						
						
						
					}
				}
			}
			else if (touch.phase == TouchPhase.Stationary)
			{
				
				Ray ray=cam.ScreenPointToRay(touch.position);
				
				hits=Physics.RaycastAll(ray, Mathf.Infinity, (int)touchLayer);
				
				for (int j = 0; j < fingers.Count; j++)
				{
					Finger finger = (Finger)fingers[j];
					if (finger.touch.fingerId == touch.fingerId)
					{
						
						// Stationary clears moved, and FingerStay follows the same rule as
						// FingerMove: only stored colliders still under the finger receive it.
						finger.moved=false;
					
						foreach (Collider col in finger.colliders)
						{
							if(col==null)
								continue;
							for(int k=0; k<hits.Length; k++)
							{
								breakFingerManagerSystemUpdate();
			
								RaycastHit hit=hits[k];
								
								if(col==hit.collider)
								{
									col.gameObject.SendMessage("FingerStay",new FingerTouch(hit.point,touch.position), SendMessageOptions.DontRequireReceiver);
										break;
									
								}
							}
						}
						
						
						
					}
				}
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				
				Ray ray=cam.ScreenPointToRay(touch.position);
				
				hits=Physics.RaycastAll(ray, Mathf.Infinity, (int)touchLayer);

			
				for (int j = 0; j < fingers.Count; j++)
				{
					
					Finger finger = (Finger)fingers[j];
	
					if (finger.touch.fingerId == touch.fingerId)
					{	
						foreach (Collider col in finger.colliders)
						{
							if(col==null)
								continue;
							
							// Starts out as cancelled and turns false only if the release ray hits
							// this same collider, so lifting the finger off the object sends
							// FingerCancel instead of FingerEnd.
							bool hitCancel=true;
							
							if(checkFirstHitOnly )
							{
								RaycastHit hit = new RaycastHit();
								if (Physics.Raycast(ray, out hit, Mathf.Infinity, (int)touchLayer))
								{
									breakFingerManagerSystemUpdate();
			
									if(col==hit.collider)
									{
										hitCancel=false;
										col.gameObject.SendMessage("FingerEnd",new FingerTouch(hit.point, touch.position), SendMessageOptions.DontRequireReceiver);
										
									}
								}
								
							}
							else
							{
								for(int k=0; k<hits.Length; k++)
								{
									breakFingerManagerSystemUpdate();
			
									RaycastHit hit=hits[k];
									
									if(col==hit.collider)
									{
										hitCancel=false;
										col.gameObject.SendMessage("FingerEnd",new FingerTouch(hit.point, touch.position), SendMessageOptions.DontRequireReceiver);
										
									}
									
									
								}
								
							}
							
							if(hitCancel)
							{
								col.gameObject.SendMessage("FingerCancel", SendMessageOptions.DontRequireReceiver);
								
								breakFingerManagerSystemUpdate();
							}
							
						}
						
						
							
						// Removes by swapping: the last entry overwrites slot j and is dropped,
						// and j-- makes the loop test the moved entry. For example, ending A in
						// [A,B,C] leaves [C,B], and C is checked next.
						fingers[j] = fingers[fingers.Count-1];
						fingers.RemoveAt(fingers.Count-1);
						j--;
						
					}
				}
				}
		}	
		
		
		
	}
}
