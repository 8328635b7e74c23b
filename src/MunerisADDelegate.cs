/*
 * Ad listener callbacks; only a failed banner does anything, and it logs the error.
 */
using UnityEngine;

public class MunerisADDelegate : Muneris.AdListener 
{
	public void OnBannerLoaded()
	{
		
	}
	
	public void OnBannerFailed(string error)
	{
		Debug.Log("No AD: " + error);
	}
	
	public void OnBannerClosed()
	{
		
	}
	
	
}
