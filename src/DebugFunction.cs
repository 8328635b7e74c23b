/*
 * Draws an on-screen debug panel with immediate-mode GUI that changes game state directly. A fixed
 * button near the top right toggles the panel. When the panel is open, its buttons sit in columns
 * 100 pixels apart, measured from the right edge. Most of them call one GameController change
 * followed by GameController.UpdateStats.
 */
using UnityEngine;




public class DebugFunction : MonoBehaviour {
		
	bool _isOpenDebug;
	
	void OnGUI()
	{
		// OnGUI runs on every GUI event, but GUI.Button returns true only on the event of the
		// click, so each press flips the panel once.
		if(GUI.Button(new Rect(Screen.width-60, 60, 50, 50), "Debug"))
		{
			_isOpenDebug = !_isOpenDebug;
		}
		
		if(_isOpenDebug)
		{
			if(GUI.Button(new Rect(Screen.width-110, 110, 100, 50), TextUtils.WordWrap("Cat level up",10)))
			{
				// Passes the gap between the next and the current level's levelUpExpNeed. With 100
				// at the current level and 250 at the next, SetShopExp gets 150. It reads the
				// entry at playerLv+1, so that level must exist in ShopLevelUpDatas.
				GameController.SetShopExp(GameData.ShopLevelUpDatas[GameData.CurrentPlayerData.playerLv+1].levelUpExpNeed - GameData.ShopLevelUpDatas[GameData.CurrentPlayerData.playerLv].levelUpExpNeed);
				GameController.UpdateStats();
			}
			if(GUI.Button(new Rect(Screen.width-110, 160, 100, 50), TextUtils.WordWrap("Star level up",10)))
			{
				GameController.SetBeautyExp(GameData.BeautyLevelUpDatas[GameData.CurrentPetData.beautyLv+1].levelUpExpNeed - GameData.BeautyLevelUpDatas[GameData.CurrentPetData.beautyLv].levelUpExpNeed);
				GameController.UpdateStats();
			}
			if(GUI.Button(new Rect(Screen.width-110, 210, 100, 50), TextUtils.WordWrap("Grow Age",10)))
			{
				// Moves the birth time one day earlier before updatePetAge recomputes the age.
				GameData.CurrentPetData.bornTime = GameData.CurrentPetData.bornTime.AddDays(-1);
				GameController.updatePetAge();
				GameController.UpdateStats();
			}
			
			if(GUI.Button(new Rect(Screen.width-210, 110, 100, 50), TextUtils.WordWrap("Add Coin",10)))
			{
				GameController.AddCoins(CurrencyType.BasicCoin,1000);
				GameController.UpdateStats();
			}
			if(GUI.Button(new Rect(Screen.width-210, 160, 100, 50), TextUtils.WordWrap("Add Pet Point",10)))
			{
				GameController.AddCoins(CurrencyType.PremiumCoin,1000);
				GameController.UpdateStats();
			}
			if(GUI.Button(new Rect(Screen.width-210, 210, 100, 50), TextUtils.WordWrap("- Coin",10)))
			{
				GameController.SpendCoins(CurrencyType.BasicCoin,1000);
				GameController.UpdateStats();
			}
			if(GUI.Button(new Rect(Screen.width-210, 260, 100, 50), TextUtils.WordWrap("- Pet Point",10)))
			{
				GameController.SpendCoins(CurrencyType.PremiumCoin,1000);
				GameController.UpdateStats();
			}
			
			
			if(GUI.Button(new Rect(Screen.width-310, 110, 100, 50), TextUtils.WordWrap("Add Happy",10)))
			{
				GameController.SetHappy(10);
				GameController.UpdateStats();
			}
			if(GUI.Button(new Rect(Screen.width-310, 160, 100, 50), TextUtils.WordWrap("Add Hungry",10)))
			{
				GameController.SetHungry(10);
				GameController.UpdateStats();
			}
			if(GUI.Button(new Rect(Screen.width-310, 210, 100, 50), TextUtils.WordWrap("Add Energy",10)))
			{
				GameController.SetEnergy(10);
				GameController.UpdateStats();
			}
			if(GUI.Button(new Rect(Screen.width-410, 110, 100, 100), TextUtils.WordWrap("Reset Tutor & Pet",10)))
			{
				// Unlike the buttons around it, this one skips UpdateStats; it only writes the two
				// PlayerPrefs flags and saves pet data with an empty name.
				PlayerPrefs.SetInt("newPlayer",0);
				PlayerPrefs.SetInt("firstGame",0);
				GameData.CurrentPetData.petName = string.Empty;
				GameController.SavePetData();
			}
			if(GUI.Button(new Rect(Screen.width-410, 210, 100, 50), TextUtils.WordWrap("To Comic",10)))
			{
				GameController.MiniGameToComic();
			}
			if(GUI.Button(new Rect(Screen.width-410, 260, 100, 50), TextUtils.WordWrap("fb logout",10)))
			{
				SocialNetworkingController.Logout();
			}
		}
	}
}
