using UnityEngine;

public class testHalo : MonoBehaviour
{
  public GameObject yellow;
  
  public GameObject white;
  
  private int currentIndex = 0;
	// Use this for initialization
	void Start ()
	{
	  InvokeRepeating("switchHalo", 1f, 1f);
	}
	
	// Update is called once per frame
	void Update ()
	{
	 
	}
	
	private void switchHalo()
	{
	  // Alternates every second: yellow on even ticks, white on odd ticks.
	  enableYellow(currentIndex % 2 == 0);
	  currentIndex ++;
	}
	
	private void enableYellow(bool b)
	{
	   yellow.SetActiveRecursively(b);
	   white.SetActiveRecursively(!b);
	}
}
