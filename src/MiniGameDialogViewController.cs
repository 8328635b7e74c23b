using UnityEngine;

/// <summary>
/// One page of the show map (prefab/Map/MapPage_region), built by GenScrollController.GenMap. Its
/// MiniGameDialogBtn children are the region's shows; each shows and passes on the show's state.
/// </summary>
public class MiniGameDialogViewController : MonoBehaviour {

	public string compRegion;
	/// <summary>
	/// One texture per MiniGameDialogBtnType, in the enum's order, put on each button's renderer.
	/// </summary>
	public Texture[] btnStateTex;

	private ShowViewController _showViewController;

	public void init(ShowViewController svc) {
		_showViewController = svc;

		foreach(MiniGameDialogBtn btn in GetComponentsInChildren<MiniGameDialogBtn>(true)) {
			btn.miniGameDialogViewController = this;
			updateBtn(btn);
		}
	}

	/// <summary>
	/// The state is taken again at the tap, as a waiting show may have finished meanwhile.
	/// </summary>
	public void clickedBtn(MiniGameDialogBtn btn) {
		updateBtn(btn);
		_showViewController.clickedMapBtn(compRegion, btn.compIndex, btn.miniGameDialogBtnType);
	}

	private void updateBtn(MiniGameDialogBtn btn) {
		btn.miniGameDialogBtnType = getBtnType(btn.compIndex);

		int t = (int)btn.miniGameDialogBtnType;
		if(btn.renderer != null && btnStateTex != null && t < btnStateTex.Length) {
			btn.renderer.material.mainTexture = btnStateTex[t];
		}
	}

	/// <summary>
	/// Locked below the show's unlock level (the pet's star level, beautyLv); a show with a saved
	/// finish time waits until that time and then has its result to see; else the best rank won
	/// (WonCompDatas: 1 to 4), or Open when never played.
	/// </summary>
	public MiniGameDialogBtnType getBtnType(string compIndex) {
		string compName = GameData.GetRankFullName(compRegion, compIndex);

		if(GameData.CurrentPetData.beautyLv < GameData.MiniGameDatas[compName].unlockLv) {
			return MiniGameDialogBtnType.Lock;
		}

		if(GameData.CompFinishTimeData.ContainsKey(compName)) {
			if(TimeManager.GetRemainingTime(GameData.CompFinishTimeData[compName].finishTime) > 0f) {
				return MiniGameDialogBtnType.Wait;
			}
			return MiniGameDialogBtnType.Finished;
		}

		if(GameData.WonCompDatas.ContainsKey(compName)) {
			switch(GameData.WonCompDatas[compName]) {
				case 1: return MiniGameDialogBtnType.Gold;
				case 2: return MiniGameDialogBtnType.Silver;
				case 3: return MiniGameDialogBtnType.Bronze;
				default: return MiniGameDialogBtnType.Appreciation;
			}
		}

		return MiniGameDialogBtnType.Open;
	}
}
