using UnityEngine;

public class TestAnimation : MonoBehaviour
{
	
	public Animation ballAnimation;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnGUI()
	{
		// A fixed 100x100 debug button at the top-left of the screen.
		if (GUI.Button(new Rect(10,10,100,100), "play animation"))
		{
			ballAnimation.Play("toys_ball0");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
