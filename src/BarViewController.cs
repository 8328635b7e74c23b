/*
 * Animates the bar object's local x scale to the given value over one second with iTween, keeping
 * its y and z scale.
 */
using UnityEngine;

public class BarViewController : MonoBehaviour {
	public GameObject barObj;
	
	public void updateBarView(float persentage){
		iTween.ScaleTo(barObj, 
		               iTween.Hash("x", persentage,
		                           "y", barObj.transform.localScale.y,
		                           "z", barObj.transform.localScale.z,
		                           "time", 1,
		                           "islocal", true));
	}
}
