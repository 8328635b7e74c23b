/*
 * Looks up prop and particle objects by GameObject name from an inspector list; the lookup table
 * is built in Awake, before AnimationDataSource.Start resolves names.
 */
using UnityEngine;
using System.Collections.Generic;

public class BundledAnimationsObject : MonoBehaviour
{
	public List<GameObject> animationObj;
	public Dictionary<string,GameObject> AnimationObjRef = new Dictionary<string, GameObject>();
	
	public void Awake(){
		creatAnimationObjRef();
	}
	
	public void creatAnimationObjRef(){
		AnimationObjRef = new Dictionary<string, GameObject>();
		for(int i = 0;i<animationObj.Count;i++){
			if(!AnimationObjRef.ContainsKey(animationObj[i].name)){
				AnimationObjRef.Add(animationObj[i].name, animationObj[i]);
			}
		}
	} 
	
	/// <summary>
	/// Only appends to the list; the new object can't be found by name until creatAnimationObjRef
	/// runs again.
	/// </summary>
	public void addNewAnimatiobObj(GameObject go){
		animationObj.Add(go);
	}
	
	public GameObject getAnimatioObj(string objName){
		GameObject go = null;
		if(AnimationObjRef.ContainsKey(objName)){
			go = AnimationObjRef[objName];
		}
		return go;
	}
}
