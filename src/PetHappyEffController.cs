/*
 * Shows floating icons above the pet's head for each kind of experience an item gives.
 * genHappyIcon spawns one icon per entry, updateIconPosition spaces the whole row around the head,
 * and tweenDisplayIcon raises the icons one after another. Each finished tween destroys its icon
 * and drops it from the list. createEff is a separate coroutine that plays a particle effect and
 * removes it after four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetHappyEffController : MonoBehaviour
{
	public Texture hungryTex;
	public Texture happyTex;
	public Texture shopExpTex;
	public Texture beautyExpTex;
	public GameObject displayGUI;
	public GameObject displayEff;
	
	public Transform genIconPos;
	public Transform genEffPos;
	
	public PetSizeAndTextureController petSizeTextureController;
	
	private float iconDistance = 0.2f;
	
	/// <summary>
	/// Icons still on screen. Entries leave only when their tween completes, so a new batch is laid
	/// out together with any icons still rising.
	/// </summary>
	private List<GameObject> genedIcon = new List<GameObject>();
	
	public void genHappyIcon( GenericItemData gid )
	{
		for ( int i = 0; i < gid.expInfo.Count; i++ )
		{
			Texture tex = null;
			// Exp types not listed leave tex null, and the icon is still created.
			switch ( gid.expInfo[i].expType )
			{
				case ExpType.Food :
					tex	= hungryTex;
					break;
				case ExpType.Happiness :
					tex	= happyTex;
					break;
				case ExpType.BeautyExp :
					tex	= beautyExpTex;
					break;
				case ExpType.ShopExp :
					tex	= shopExpTex;
					break;
			}
			
			GameObject go	= ( GameObject ) Instantiate( displayGUI );
			// Each icon is parented to the generated pet's head, so it follows the head as it
			// moves.
			PetInfo petInfo	= petSizeTextureController.genedPet.GetComponent<PetInfo>();
			go.transform.parent	= petInfo.headAsset.transform;
			go.transform.localPosition	= new Vector3( 0, 0.3f, 0 );
			Renderer rend	= go.GetComponentInChildren<Renderer>();
			rend.material.mainTexture	= tex;
			genedIcon.Add( go );
		}
		updateIconPosition();
		tweenDisplayIcon();
	}
	
	public void updateIconPosition()
	{
		int total	= genedIcon.Count;
		// Centres the row; for 3 icons with spacing 0.2, fistPos is 0.4/2 = 0.2 and the icons sit at
		// 0.2, 0, -0.2.
		float fistPos	= ( iconDistance * ( total - 1 ) ) / 2;
		for ( int i = 0; i < total; i++ )
		{
			Vector3 v	= genedIcon[i].transform.localPosition;
			genedIcon[i].transform.localPosition	= new Vector3( fistPos - ( i * iconDistance ), v.y, v.z );
		}
	}
	
	public void tweenDisplayIcon()
	{
		for ( int i = 0; i < genedIcon.Count; i++ )
		{
			// Delays step by 0.3 s, so the third icon starts at 0.6 s; the rise to local y 0.5
			// leaves x from the layout unchanged.
			iTween.MoveTo( genedIcon[i], iTween.Hash(
				"y", 0.5f,
				"islocal", true,
				"time", 0.5f,
				"delay", i * 0.3f,
				"easetype", iTween.EaseType.easeOutBack,
				"oncomplete", "onCompleteIconTweening",
				"oncompleteparams", genedIcon[i],
				"oncompletetarget", gameObject
			) );
		}
	}
	
	/// <summary>
	/// iTween calls this by name on this object, so it must stay public and match the "oncomplete"
	/// string.
	/// </summary>
	public void onCompleteIconTweening( GameObject go )
	{
		destroyTarget( go );
		genedIcon.Remove( go );
	}
	
	private void destroyTarget( GameObject go )
	{
		if ( go != null )
		{
			Destroy( go );
		}
	}
	
	private IEnumerator createEff()
	{
		GameObject go	= ( GameObject ) Instantiate( displayEff );
		go.transform.parent	= genEffPos;
		go.transform.localPosition	= Vector3.zero;
		
		ParticleInfo pi	= go.GetComponent<ParticleInfo>();
		for ( int i = 0; i < pi.ownedParticleSystem.Length; i++ )
		{
			pi.ownedParticleSystem[i].Play();
		}
		
		yield return new WaitForSeconds( 4 );
		
		if ( go != null )
		{
			Destroy( go );
		}
	}
}
