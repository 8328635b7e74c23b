/*
 * Holds the player's two currency balances and the Paws/coins exchange rates loaded from an XML
 * resource, and applies each conversion as an add followed by a spend. The static constructor
 * loads the rates and seeds both balances with zero on first use of the class. Every balance
 * change raises OnFinishUpdateCoins, so one conversion raises it twice.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CurrencyController 
{
	//primary currency
	//premiumCoin and coin
	//premiumCoin are gem currency
	//coin are hard currency;
	
	public static Dictionary<CurrencyType,int> PlayerOwnedCurrency=new Dictionary<CurrencyType, int>();
	
	public static Dictionary<string,CurrencyExchangeRate> CurrencyRatioOfPremium=new Dictionary<string, CurrencyExchangeRate>();
	public static Dictionary<string,CurrencyExchangeRate> CurrencyRatioOfCoins=new Dictionary<string, CurrencyExchangeRate>();
	
	
	public static event System.Action OnFinishUpdateCoins;
	
	public static int atLeastConvert=5000;
	public static int atLeastConvertPP=50;
	
	public static int changeRatio=100;
	
	static CurrencyController()
	{
		InitXML();
		PopulateData();
	}
	
	/// <summary>
	/// Seeds the entries for CurrencyType values 0 and 1 with zero and keeps any existing balance,
	/// so AddCoins and SpendCoins find their keys.
	/// </summary>
	public static void PopulateData()
	{
		for(int i=0;i<2;i++)
		{
			if(!(PlayerOwnedCurrency.ContainsKey((CurrencyType)i)))
			{
				PlayerOwnedCurrency.Add((CurrencyType)i,0);
			}
		}
	}
	
	public static void InitXML()
	{
		// Each rate is keyed both ways: by its Paws (ConvertPack) and by its coins (ConvertPackKindle).
		TextAsset textAsset=(TextAsset)Resources.Load("XML/CurrencyExchangeRateData");
		List<CurrencyExchangeRate> rates=XMLSerializer.DeserializeObject2<List<CurrencyExchangeRate>>(textAsset.text);
		for(int i=0;i<rates.Count;i++)
		{
			// Because these are indexer assignments, a later rate with the same amount replaces an
			// earlier one rather than throwing.
			CurrencyRatioOfPremium[rates[i].premiumCoins.ToString()]=rates[i];
			CurrencyRatioOfCoins[rates[i].basicCoinsConvertedTo.ToString()]=rates[i];
		}
	}
	
	public static void InitAmount(int ownCoins, int ownPremiumCoins)
	{
		PlayerOwnedCurrency[CurrencyType.BasicCoin]=ownCoins;
		PlayerOwnedCurrency[CurrencyType.PremiumCoin]=ownPremiumCoins;
	}
	
	public static void AddCoins(CurrencyType ct, int amount)
	{
		PlayerOwnedCurrency[ct]+=amount;
		
		if(OnFinishUpdateCoins!=null)
			OnFinishUpdateCoins();
	}
	
	/// <summary>
	/// Subtracts without checking the balance; ConvertAndPurchaseController tests the balance
	/// before calling.
	/// </summary>
	public static void SpendCoins(CurrencyType ct, int amount)
	{
		PlayerOwnedCurrency[ct]-=amount;
		
		if(OnFinishUpdateCoins!=null)
			OnFinishUpdateCoins();
	}
	
	public static void ConvertCoins(int amount)
	{
		string rateKey=amount.ToString();

		AddCoins(CurrencyType.BasicCoin,CurrencyRatioOfPremium[rateKey].basicCoinsConvertedTo);
        SpendCoins(CurrencyType.PremiumCoin,amount);
	}
	
	/// <summary>
	/// amount is the coin side of a rate, so the coins spent equal amount; for example, 5000 spends
	/// 5000 coins and adds that rate's premiumCoins.
	/// </summary>
	public static void ConvertPetPoints(int amount)
	{
		string rateKey=amount.ToString();

		AddCoins(CurrencyType.PremiumCoin,CurrencyRatioOfCoins[rateKey].premiumCoins);
        SpendCoins(CurrencyType.BasicCoin,CurrencyRatioOfCoins[rateKey].basicCoinsConvertedTo);
	}
	
	/// <summary>
	/// Adds a pack's coin yield times convertTimes but spends usedAmount exactly as passed, so the
	/// caller must keep the two consistent.
	/// </summary>
	public static void CustomConvertCoins(int usedAmount,int convertTimes,string convertPackName)
	{
		AddCoins(CurrencyType.BasicCoin,CurrencyRatioOfPremium[convertPackName].basicCoinsConvertedTo*convertTimes);
        SpendCoins(CurrencyType.PremiumCoin,usedAmount);
	}
	
	public static void CustomConvertPetPoints(int usedAmount,int convertTimes,string convertPackName)
	{
		AddCoins(CurrencyType.PremiumCoin,CurrencyRatioOfCoins[convertPackName].premiumCoins*convertTimes);
        SpendCoins(CurrencyType.BasicCoin,usedAmount);
	}
}

/// <summary>
/// One exchange pair read from the XML data; it has public fields and a parameterless constructor
/// for the deserializer.
/// </summary>
public class CurrencyExchangeRate
{
	public int premiumCoins;
	public int basicCoinsConvertedTo;
	
	public CurrencyExchangeRate()
	{
		
	}
}
