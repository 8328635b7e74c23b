/*
 * On Start, the single instance shows every toy listed in GameData.OwnedToys: it activates the
 * toy's animation object, plays its animation if it has one, and sets item type and index on its
 * EnvInteractiveDetector. genBougthNewItem repeats this for a newly bought item through _Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenEnvController : MonoBehaviour {
	
	public BundledAnimationsObject bundledAnimationsObj;
	private static GenEnvController _Instance;
	public List<string> currentOwnedToys = new List<string>();
	
	public GameObject EnvObj;

	// Use this for initialization
	void Start () {
		if(FindObjectsOfType(typeof(GenEnvController)).Length > 1)
		{
			Debug.LogWarning("More than 1 Gen Env Controller");
			DestroyImmediate(gameObject);
			return;
		}

		_Instance = this;
		
		getOwnedToys();
		genOwnedToys();
	}

	private void getOwnedToys()
	{
		currentOwnedToys = GameData.OwnedToys;
	}

	private void genOwnedToys()
	{
		for(int i = 0 ; i < currentOwnedToys.Count ; i++)
		{
			genToys(currentOwnedToys[i]);
		}
	}

	private void genToys(string itemID)
	{
		// The first entry of PetAssetDatas for the item is the key into AnimationObjRef.
		bundledAnimationsObj.AnimationObjRef[GameData.PetAssetDatas[itemID][0]].SetActiveRecursively(true);
		GameObject currentToyObj = bundledAnimationsObj.AnimationObjRef[GameData.PetAssetDatas[itemID][0]];
		if(currentToyObj.animation != null)
			currentToyObj.animation.Play();
		
		// The detector gets the item's type and index from GenericItemDatas, looked up with the
		// same item ID.
		EnvInteractiveDetector eid = currentToyObj.GetComponentInChildren<EnvInteractiveDetector>();
		eid.itemType = GameData.GenericItemDatas[itemID].itemType;
		eid.itemIndex = GameData.GenericItemDatas[itemID].itemIndex;
	}

	public static void genBougthNewItem(string itemID)
	{
		_Instance.genToys(itemID);
	}
}
