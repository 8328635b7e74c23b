using UnityEngine;

public class MiniGameCamController : MonoBehaviour
{
	public Animation camAnimation;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// selectCam must name a clip on camAnimation.
	/// </summary>
	public void useSelectionCam(string selectCam)
	{
		camAnimation.Play(selectCam);
	}
}
