/*
 * Shows short gameplay tips as toasts, rate-limited for each tip type. A static table maps each
 * TipsType to the earliest Time.time at which it may show again, so the static ShowGameTips works
 * without any instance. On a call that passes the gate, the method stamps a new time, picks the
 * text for the type, and hands each line to ToastController.ShowToast. Some types pick one line at
 * random; FreeMode and CommandMode also stop for good after three showings, counted in
 * PlayerPrefs. Awake keeps a single TipsSystem component alive in the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TipsSystem : MonoBehaviour {

    private static TutorTipsSaveData _TutorTipsSaveData = null;

    public class TipsSetting
    {
        public float nextShowTime;
        public bool showOnceInLife;
    }
    //to restrict the max time repeated tips appear
	static Dictionary<TipsType, float> _TipsShownInfo = new Dictionary<TipsType, float>();

    /// <summary>
    /// The count includes this instance, so more than one means another already exists;
    /// DestroyImmediate removes this whole GameObject at once, so a later Awake counts it no more.
    /// </summary>
    public void Awake()
    {
        if (FindObjectsOfType(typeof(TipsSystem)).Length > 1)
        {
            Debug.LogWarning("More than 1 Tips System");
            DestroyImmediate(gameObject);
            return;
        }
    }
    

	// Use this for initialization
	public void Start () {
        loadSaves();
	}
	
    private void loadSaves()
    {
    }


	/// <summary>
	/// The unforced overload shows a tip only if its type has never been shown or its five-minute
	/// gap has passed.
	/// </summary>
	static public void ShowGameTips (TipsType tipsType) {
		ShowGameTips(tipsType, false);
	}

	static public void ShowGameTips (TipsType tipsType, bool forcedShow) {

		//If this tips haven't shown yet
		if (!_TipsShownInfo.ContainsKey(tipsType) || Time.time > _TipsShownInfo[tipsType] || forcedShow) {
            // The next allowed time is stamped before the per-type checks, so a capped FreeMode or
            // CommandMode call that returns early still starts a fresh gap; a call at Time.time
            // 100 blocks the same type until after 400 seconds.
            _TipsShownInfo[tipsType] = Time.time + 5*60;//Show 5 minutes tip

			string[] choices;
			int tipsCounter = 0;

			List<string> tips = new List<string>();

			switch (tipsType) {
			case TipsType.FreeMode:
				// The counter is read, checked, then raised before the text is added, so the tip
				// shows on the calls that find 0, 1 and 2 and never again; PlayerPrefs keeps the
				// count between sessions.
				tipsCounter = PlayerPrefs.GetInt("freeModeTips",0);
				if (tipsCounter >= 3) return;
				PlayerPrefs.SetInt("freeModeTips",tipsCounter+1);

				tips.Add("In this desktop mode, your cat will roam freely in the room! Touch anywhere to command your cat!");
			break;
			case TipsType.CommandMode:
				
				tipsCounter = PlayerPrefs.GetInt("commandModeTips",0);
				if (tipsCounter >= 3) return;
				PlayerPrefs.SetInt("commandModeTips",tipsCounter+1);


				// All three lines are queued, so CommandMode produces three toasts in this order.
				tips.Add("In this mode, you can take care of your cat with various options.");
				tips.Add("To achieve higher minigame score, you can also look into keeping happiness and hungry level as high as possible.");
				tips.Add("Visit your cat often! The place gets messy whenever you're not around! Earn some free coins on the way!");
			break;
			case TipsType.RefillEnergy:

				tips.Add("If you're running out of energy, you can refill it using Paws!");
			
			break;

			case TipsType.DoQuest:
				
				tips.Add("Complete quests to earn bonus rewards!");
				
				break;
			
			case TipsType.Play:

				choices = new string[]{"Play with you cat regularly to keep them happy!","Cat loves hiding in the Tunnel!"};

				// With int arguments Random.Range excludes the upper bound, so the index runs from
				// 0 to Length - 1 and each line is equally likely.
				tips.Add(choices[UnityEngine.Random.Range(0,choices.Length)]);

			break;
			
			case TipsType.Feed:


				choices = new string[]{"Feed your cat regularly to keep them healthy!","Higher level foods are more nutritious for your cat. They will be full quicker!",
					"Goodness Premium Canned Cat food is the nest you can get for you cat!"};
				tips.Add(choices[UnityEngine.Random.Range(0,choices.Length)]);
				
			break;
			
			case TipsType.MiniGame:

				choices = new string[]{"Earn more money by competing in Runways!","Each stage has a challenger that you need to beat!",
					"Are you able to achieve 3 stars in every stage?","The more combos you get, the higher score you will achieve!"};
				tips.Add(choices[UnityEngine.Random.Range(0,choices.Length)]);
				
				break;
			
			case TipsType.Shopping:

				choices = new string[]{"Dress up your cat to earn extra score in Runway competitions!","Buy your cat some times to play with!",
					"You can change your cat's color!","Out of Paws? You can purchase them in the shop!"};
				tips.Add(choices[UnityEngine.Random.Range(0,choices.Length)]);
				
				break;
			
			case TipsType.Train:

				choices = new string[]{"Earn more money by competing in Runways!","Star Levels can be unlocked by training cat poses!"};
				
				tips.Add(choices[UnityEngine.Random.Range(0,choices.Length)]);
				
				break;
			
			case TipsType.BackToFacebook:
				
				tips.Add("Press the Back button to return to the game!");
				break;
			}

			// Each queued line becomes its own ShowToast call, in the order it was added.
			foreach (string tip in tips) {
                ToastController.ShowToast(tip);

			}

		}
		
	}



}
