/*
 * Turns taps on the play area into movement targets for pets. Tapping is enabled once pet
 * generation finishes, at which point every PetBehaviourController in the scene is cached, and it
 * is disabled when a pet is removed. A valid tap sends its hit point to each pet in own-behaviour
 * mode and shows a pointer there, which is destroyed after destoryTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TouchTarget : GUI3D 
{
	
	public float destoryTime=1f;
	public PetBehaviourController[] petBehaviourController;
	public GameObject pointerObj,genPointerPlace;
	
	private bool _isInited;
	
	private bool _canClick=true;
	
	void Awake()
	{
		// Runs GUI3D's own setup before subscribing.
		base.Awake();
		addListener();
	}
	
	public void addListener()
	{		
		PetSizeAndTextureController.OnFinishGen+=onFinishGen;
		PetSizeAndTextureController.OnRemovePet+=onRemovePet;
		
		QuestViewController.OnQuestDialogActive+=onQuestDialogActive;	
	}
	public void removeListener()
	{		
		PetSizeAndTextureController.OnFinishGen-=onFinishGen;
		PetSizeAndTextureController.OnRemovePet-=onRemovePet;
		
		QuestViewController.OnQuestDialogActive-=onQuestDialogActive;	
	}
	
	void OnDestroy()
	{
		removeListener();
	}
	
	//-----
	private void onQuestDialogActive(List<string> openedDialogs)
	{
		if(openedDialogs.Count>0)
		{
			_canClick=false;
		}
		else
		{
			_canClick=true;
		}
	}
	
	private void onFinishGen()
	{
		findAgents();
	}
	
	private void onRemovePet()
	{
		_isInited=false;
	}
	
	public void findAgents()
	{
		// The cached array is set only here, so a pet added later is reached only after the next
		// OnFinishGen.
		petBehaviourController=FindObjectsOfType(typeof(PetBehaviourController)) as PetBehaviourController[];
		_isInited=true;
	}
	
	public void updateAgentTargets(Vector3 target)
	{
		for(int i=0;i<petBehaviourController.Length;i++)
		{
			// Only pets in own-behaviour mode take the new target; one pointer is made per such pet.
			if(petBehaviourController[i].currentPetState==PetState.OwnBehaviourMode)
			{
				petBehaviourController[i].updateTargetPoint(target);
				genPointer(target);
			}
		}
	}
	
	private void FingerEnd(FingerTouch fingerTouch)
	{
		
		// Taps made before the first OnFinishGen, or after a pet removal, are ignored.
		if(!_isInited)
			return;
		
		ClickScreen(fingerTouch);
	}
	
	private void ClickScreen(FingerTouch ft)
	{
		// Taps only count in own-behaviour (free) mode, with no tutorial, quest dialog or pop-up open.
		if(MainSceneController.CurrentGameState!=GameState.InOwnBehaviourMode)
			return;
		
		if(PopUpSystem.IsInTutorMode)
			return;

		if(QuestViewController.HaveOpenQuestDialog())
			return;
		
		if(PopUpSystem.HaveOpenPopUpDialog())
			return;
		
		AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
		updateAgentTargets(ft.hitPt);
	}
	
	
	void genPointer(Vector3 target)
	{
		if(genPointerPlace!=null)
		{
			// Only one pointer exists at a time: the old one is destroyed and its pending timer is
			// stopped, so that timer cannot destroy the new pointer early. With two pets in
			// own-behaviour mode, one tap spawns a pointer twice and the second replaces the
			// first.
			DestroyImmediate(genPointerPlace);
			StopCoroutine("destoryPointer");
		}
		
		genPointerPlace=Instantiate(pointerObj) as GameObject;
		genPointerPlace.transform.position=target;
		
		StartCoroutine("destoryPointer",destoryTime);
	}
	
	private IEnumerator destoryPointer(float time)
	{
		yield return new WaitForSeconds(time);
		DestroyImmediate(genPointerPlace);
	}
	
	
}
