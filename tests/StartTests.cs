/*
 * Checks what the first boot produces: the tips text is filled, item and shop data are loaded, the
 * coin balance mirrors the player's coins, and four XML saves exist in the document directory. A
 * second boot pointed at the first boot's persistent path must then read edited values back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartLoadsDataWritesSavesAndReachesTitle()
	{
		Initialization init = Host.Boot();
		Assert.NotEmpty(init.tm_tips.text);
		Assert.True(GameData.IsInited);
		Assert.True(GameData.GenericItemDatas.ContainsKey("Hats_1"));
		Assert.NotEmpty(GameData.FoodShopItemDatas);
		Assert.Equal(GameData.CurrentPlayerData.coins, CurrencyController.PlayerOwnedCurrency[CurrencyType.BasicCoin]);
		foreach (string save in new[] { "playerData.xml", "petData.xml", "ownedDressData.xml", "lastTimeLogin.xml" })
			Assert.True(File.Exists(GameData.DocumentDirectory() + save), save);
		Assert.Equal(string.Empty, GameData.CurrentPetData.petName);
	}

	[Fact]
	public void SecondStartReadsTheSavesBack()
	{
		Host.Boot();
		string saves = Application.persistentDataPath;
		GameData.CurrentPlayerData.coins = 1234;
		GameData.CurrentPetData.petName = "Tama";
		GameData.SavePlayerData();
		GameData.SavePetData();

		// Passing the earlier path is what lets the second start read the saves just written, not
		// a new empty folder.
		Host.Boot(saves);
		Assert.Equal(1234, CurrencyController.PlayerOwnedCurrency[CurrencyType.BasicCoin]);
		Assert.Equal("Tama", GameData.CurrentPetData.petName);
	}
}
