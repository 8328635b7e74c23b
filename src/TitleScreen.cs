/*
 * When a level other than index 0 loads, fades this object's alpha out over one second,
 * deactivates it and raises a static event; loadScene shows it again at full alpha.
 */
using UnityEngine;
using System;


public class TitleScreen : MonoBehaviour {
	
	public static event System.Action OnFinishLoadingFadeOut;

	void OnLevelWasLoaded( int level )
	{
		if( level != 0 )
		{
			// iTween calls onFadedOut by name on completion, so renaming that method breaks the
			// chain.
			iTween.ColorTo(gameObject, iTween.Hash("a",0, "time", 1f,"oncomplete", "onFadedOut"));			
		}
	}
	
	void onFadedOut()
	{
		gameObject.SetActiveRecursively( false );
		if(OnFinishLoadingFadeOut != null)
		{
			OnFinishLoadingFadeOut();
		}
	}

	public void loadScene(){
		gameObject.SetActiveRecursively( true );
		iTween.ColorTo( gameObject, iTween.Hash("a", 1, "time", 0));
	}
}
