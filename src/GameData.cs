/*
 * Loads game configuration from XML text assets under Resources and the player's saved state from
 * XML files, holding both in static fields shared by the whole program. Init runs the loaders once
 * in a fixed order: InitXML fills the tables that UpdateOwnedRank and the unlock updates read,
 * while InitPlayerData and InitPetData supply the level and pet achievements those updates use.
 * Each saved file follows one pattern: if it is missing, defaults are built and written, then the
 * value is read back from the file. Save methods write a static value back to its file, and the
 * trailing classes are the shapes the XML maps onto.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameData{
	/// <summary>
	/// Set only after every step of Init returns, so later Init calls do nothing.
	/// </summary>
	public static bool IsInited = false;
	//=== XML datas ===//
	public static AnimationData AnimationDatas;
	/// <summary>
	/// Maps an animation name to its entry in AnimationDatas; filled by InitXML and read by
	/// GetAnimationLength.
	/// </summary>
	public static Dictionary<string, PrimaryAnimationData> AnimationDatasInfo = new Dictionary<string, PrimaryAnimationData>();
	
	/// <summary>
	/// Keyed by GetFullName(itemType, itemIndex), e.g. type "Hats" and index "2" give "Hats_2".
	/// </summary>
	public static Dictionary<string, GenericItemData> GenericItemDatas = new Dictionary<string, GenericItemData>();
	
	public static List<ShopItemData> JobShopItemDatas = new List<ShopItemData>();
	public static List<ShopItemData> FoodShopItemDatas = new List<ShopItemData>();
	public static List<ShopItemData> PlayShopItemDatas = new List<ShopItemData>();
	
	public static List<ShopItemData> ClothesItemDatas = new List<ShopItemData>();
	public static List<ShopItemData> CollarsItemDatas = new List<ShopItemData>();
	public static List<ShopItemData> SkinsItemDatas = new List<ShopItemData>();
	public static List<ShopItemData> HatsItemDatas = new List<ShopItemData>();
	public static List<ShopItemData> TailsItemDatas = new List<ShopItemData>();
	/// <summary>
	/// Holds only the toys not yet in OwnedToys; rebuilt by UpdateToysItemDisplayDatas rather than
	/// read straight from XML.
	/// </summary>
	public static List<ShopItemData> ToysItemDatas = new List<ShopItemData>();
	
	public static List<string> MapDatas = new List<string>();
	
	public static List<RankRequireData> RankRequireDatas = new List<RankRequireData>();
	/// <summary>
	/// Entries use the GetFullName form, e.g. "Toys_6"; persisted in ownedToysData.xml.
	/// </summary>
	public static List<string> OwnedToys = new List<string>();
	public static List<string> OwnedDressItem = new List<string>();
	/// <summary>
	/// Rank ID to its requirement entry; when the XML repeats a rank ID, the first entry is kept.
	/// </summary>
	public static Dictionary<string, RankRequireData> RankRequeseDatasMap = new Dictionary<string, RankRequireData>();
	/// <summary>
	/// Reverse index from a competition ID to the IDs of the ranks that require winning it, built
	/// from RankRequeseDatasMap.
	/// </summary>
	public static Dictionary<string, List<string>> CompRankRelateDatas = new Dictionary<string, List<string>>();
	/// <summary>
	/// Competition ID to a won flag; UpdateOwnedRank counts a competition as won only when its
	/// value is exactly 1.
	/// </summary>
	public static SerializableDictionary<string, int> WonCompDatas = new SerializableDictionary<string, int>();
	public static SerializableDictionary<string, MiniGameCompleteGameData> CompFinishTimeData = new SerializableDictionary<string, MiniGameCompleteGameData>();
	
	/// <summary>
	/// Keyed by GetRankFullName(compRegion, compIndex); the first entry is kept on duplicates.
	/// </summary>
	public static Dictionary<string, MiniGameData> MiniGameDatas = new Dictionary<string, MiniGameData>();
	
	/// <summary>
	/// Rank ID to whether all of its required competitions are won; recomputed by UpdateOwnedRank.
	/// </summary>
	public static Dictionary<string, bool> OwnedRank = new Dictionary<string, bool>();
	
	public static Dictionary<string, string> ShopAnimationDatas = new Dictionary<string, string>();
	
	public static Dictionary<string, List<string>> PetAssetDatas = new Dictionary<string, List<string>>();

	
	/// <summary>
	/// Region name to its ownedPage value; the first entry is kept on duplicates.
	/// </summary>
	public static Dictionary<string, int> MinigameNavigationDatas = new Dictionary<string, int>();	

	public static List<LevelUpInfo> ShopLevelUpDatas = new List<LevelUpInfo>();	
	public static List<LevelUpInfo> BeautyLevelUpDatas = new List<LevelUpInfo>();	

	/// <summary>
	/// Persisted in lastTimeLogin.xml and set to the current time when that file is first created.
	/// </summary>
	public static DateTime LastLoginTime = new DateTime();
	
	/// <summary>
	/// Animation names whose unlock level is at or below the player's level, filled by the
	/// UpdateUnlock methods.
	/// </summary>
	public static List<string> UnlockedIdleAnimationDatas = new List<string>();
	public static List<string> UnlockedPettingAnimationDatas = new List<string>();

	public static List<UnlockAnimationData> UnlockAnimationDatas = new List<UnlockAnimationData>();

	public static List<EnviromentTextureData> EnviromentTextureDatas = new List<EnviromentTextureData>();


	public static SerializableDictionary<string, MiniGameStatistics> MiniGameStatisticsDatas= new SerializableDictionary<string, MiniGameStatistics>();

	public static List<AchievementData> AchievementDatas =new List<AchievementData>();
	//=== Singleton datas ===//
	
	public static GameStatisticsData GameStatisticsDatas;
	/// <summary>
	/// Loaded from playerData.xml by Init and null before that, so methods that read it need Init
	/// to have run first.
	/// </summary>
	public static PlayerData CurrentPlayerData;
	/// <summary>
	/// Loaded from petData.xml by Init; UpdateOwnedRank writes into its ownedAchievement list.
	/// </summary>
	public static PetData CurrentPetData;
	
	/// <summary>
	/// The order matters: UpdateOwnedRank needs RankRequeseDatasMap and WonCompDatas from InitXML
	/// and CurrentPetData from InitPetData, and the unlock updates need UnlockAnimationDatas and
	/// CurrentPlayerData.playerLv. If any step throws, IsInited stays false.
	/// </summary>
	public static void Init(){
		if (IsInited)return;
		InitXML();
		InitPlayerData();
		InitPetData();
		UpdateOwnedRank();
		InitOwnedToysData();
		InitLastTimeLogin();
		InitCompFinishTimeData();
		InitMiniGameStatisticsData();
		UpdateUnlockIdleAnimation();
		UpdateUnlockPettingAnimation();
		IsInited = true;
	}
 	
	/// <summary>
	/// Reads each static table from Resources text with DeserializeObject2, then the owned dress
	/// items, won competitions and game statistics from save files with DeserializeObject.
	/// </summary>
	public static void InitXML() {
		//=== 载入一些xml ===//
		TextAsset textAsset;
		
		//--- animationData ---//
		textAsset = (TextAsset)Resources.Load("XML/animationData");
		AnimationDatas = XMLSerializer.DeserializeObject2<AnimationData>(textAsset.text);
		for(int i=0; i<AnimationDatas.primaryAnimationData.Length; i++){
			// Add throws ArgumentException if two entries share an animation name.
			AnimationDatasInfo.Add(AnimationDatas.primaryAnimationData[i].animationName,AnimationDatas.primaryAnimationData[i]);
		}

		
		//=== 载入动态设定的xml ===//
		
		//--- itemData ---//
		textAsset = (TextAsset)Resources.Load("XML/GenericItemData");
		GenericItemData[] itemDataArray = XMLSerializer.DeserializeObject2<GenericItemData[]>(textAsset.text);
		for(int i=0;i<itemDataArray.Length;i++){
			// Likewise, two items with the same type and index make Add throw.
			GenericItemDatas.Add(GetFullName(itemDataArray[i].itemType,itemDataArray[i].itemIndex),itemDataArray[i]);
		}

		
		//--- JobShopData ---//
		textAsset = (TextAsset)Resources.Load("XML/JobShopData");
		// Shop and category lists replace the field instances rather than being merged into them.
		JobShopItemDatas = XMLSerializer.DeserializeObject2<List<ShopItemData>>(textAsset.text);
		
		//--- FoodShopData ---//
		textAsset = (TextAsset)Resources.Load("XML/FoodShopData");
		FoodShopItemDatas = XMLSerializer.DeserializeObject2<List<ShopItemData>>(textAsset.text);
		
		//--- PlayShopData ---//
		textAsset = (TextAsset)Resources.Load("XML/PlayShopData");
		PlayShopItemDatas = XMLSerializer.DeserializeObject2<List<ShopItemData>>(textAsset.text);
		
		//--- ClothesCategoryData ---//
		textAsset = (TextAsset)Resources.Load("XML/ClothesCategoryData");
		ClothesItemDatas = XMLSerializer.DeserializeObject2<List<ShopItemData>>(textAsset.text);
		
		//--- CollarsCategoryData ---//
		textAsset = (TextAsset)Resources.Load("XML/CollarsCategoryData");
		CollarsItemDatas = XMLSerializer.DeserializeObject2<List<ShopItemData>>(textAsset.text);
		
		//--- SkinsCategoryData ---//
		textAsset = (TextAsset)Resources.Load("XML/SkinsCategoryData");
		SkinsItemDatas = XMLSerializer.DeserializeObject2<List<ShopItemData>>(textAsset.text);
		
		//--- HatsCategoryData ---//
		textAsset = (TextAsset)Resources.Load("XML/HatsCategoryData");
		HatsItemDatas = XMLSerializer.DeserializeObject2<List<ShopItemData>>(textAsset.text);
		
		//--- TailsCategoryData ---//
		textAsset = (TextAsset)Resources.Load("XML/TailsCategoryData");
		TailsItemDatas = XMLSerializer.DeserializeObject2<List<ShopItemData>>(textAsset.text);
		
		//--- MapData ---//
		textAsset = (TextAsset)Resources.Load("XML/MapData");
		MapDatas = XMLSerializer.DeserializeObject2<List<string>>(textAsset.text);

		//--- ShopLevelUpData ---//
		textAsset = (TextAsset)Resources.Load("XML/ShopLevelUpData");
		ShopLevelUpDatas = XMLSerializer.DeserializeObject2<List<LevelUpInfo>>(textAsset.text);

		//--- BeautyLevelUpData ---//
		textAsset = (TextAsset)Resources.Load("XML/BeautyLevelUpData");
		BeautyLevelUpDatas = XMLSerializer.DeserializeObject2<List<LevelUpInfo>>(textAsset.text);

		//--- AchievementData ---//
		textAsset = (TextAsset)Resources.Load("XML/AchievementData");
		AchievementDatas = XMLSerializer.DeserializeObject2<List<AchievementData>>(textAsset.text);

		//--- UnlockAnimationData ---//
		textAsset = (TextAsset)Resources.Load("XML/UnlockAnimationData");
		UnlockAnimationDatas= XMLSerializer.DeserializeObject2<List<UnlockAnimationData>>(textAsset.text);
		
		//--- ShopAnimationData ---//	
		textAsset = (TextAsset)Resources.Load("XML/ShopAnimationData");
		ShopAnimationData[] animLogDatas = XMLSerializer.DeserializeObject2<ShopAnimationData[]>(textAsset.text);
		for(int i=0; i<animLogDatas.Length; i++){
			// Only the first clip listed for a given type and index is kept; later duplicates are
			// skipped.
			if(!ShopAnimationDatas.ContainsKey(GetFullName(animLogDatas[i].itemType,animLogDatas[i].itemIndex))) {
				ShopAnimationDatas.Add(GetFullName(animLogDatas[i].itemType,animLogDatas[i].itemIndex),animLogDatas[i].animationClip);
			}
		}
		
		//--- MiniGameData ---//	
		textAsset = (TextAsset)Resources.Load("XML/MiniGameData");
		List<MiniGameData> compLogDatas = XMLSerializer.DeserializeObject2<List<MiniGameData>>(textAsset.text);
		for(int i=0; i<compLogDatas.Count; i++){
			// For example region "1" and index "4" give key "1_4", the same form requireWinCompID
			// uses.
			string fullName = GetRankFullName(compLogDatas[i].compRegion,compLogDatas[i].compIndex);
			if(!MiniGameDatas.ContainsKey(fullName)) {
				MiniGameDatas.Add(fullName,compLogDatas[i]);
			}
		}
		
		//--- MiniGameNavigationData ---//
		textAsset = (TextAsset)Resources.Load("XML/MiniGameNavigationData");
		List<MinigameNavigationData> navigationDatas = XMLSerializer.DeserializeObject2<List<MinigameNavigationData>>(textAsset.text);
		for(int i = 0;i < navigationDatas.Count;i++){
			if(!MinigameNavigationDatas.ContainsKey(navigationDatas[i].regionName)){
				MinigameNavigationDatas.Add(navigationDatas[i].regionName,navigationDatas[i].ownedPage);
			}
		}

		//--- RankReqData ---//
		textAsset = (TextAsset)Resources.Load("XML/RankReqData");
		RankRequireDatas = XMLSerializer.DeserializeObject2<List<RankRequireData>>(textAsset.text);
		// The list keeps every entry, duplicates included, while the map keeps the first per rank
		// ID.
		for(int i = 0;i < RankRequireDatas.Count;i++){
			if(!RankRequeseDatasMap.ContainsKey(RankRequireDatas[i].rankID)) {
				RankRequeseDatasMap.Add(RankRequireDatas[i].rankID,RankRequireDatas[i]);
			}
		}
		
		// Builds the reverse index: a rank "R" requiring "0_0" and "1_4" appends "R" to the lists
		// under both "0_0" and "1_4", creating each list the first time its ID appears.
		foreach(KeyValuePair<string, RankRequireData> compData in RankRequeseDatasMap) {
			for(int i =0;i < compData.Value.requireWinCompID.Count;i++){
				if(!CompRankRelateDatas.ContainsKey(compData.Value.requireWinCompID[i])){
					CompRankRelateDatas.Add(compData.Value.requireWinCompID[i],new List<string>());
				}
				CompRankRelateDatas[compData.Value.requireWinCompID[i]].Add(compData.Key);
			}
		}
		
		//--- PetAssetShopData ---//	
		textAsset = (TextAsset)Resources.Load("XML/PetAssetShopData");
		List<PetAssetShopData> petAssetDatas = XMLSerializer.DeserializeObject2<List<PetAssetShopData>>(textAsset.text);
		for(int i=0; i<petAssetDatas.Count; i++){
			string fullName = GetFullName(petAssetDatas[i].itemType,petAssetDatas[i].itemIndex);
			if(!PetAssetDatas.ContainsKey(fullName)) {
				PetAssetDatas.Add(fullName,petAssetDatas[i].itemPath);
			}
		}
		
		//--- InitOwnedDressItem ---//	
		if(!System.IO.File.Exists(DocumentDirectory()+"ownedDressData.xml")) {
			OwnedDressItem = new List<string>();
			foreach(KeyValuePair<string, GenericItemData> itemData in GenericItemDatas){
				// Only the five dress categories are considered; an item counts as owned from the
				// start when it has a Coins request priced at -1.
				if(itemData.Value.itemType=="Clothes" || itemData.Value.itemType=="Collars" ||
				   itemData.Value.itemType=="Skins" || itemData.Value.itemType=="Hats" ||
				   itemData.Value.itemType=="Tails"){
					for(int i=0;i<itemData.Value.requestInfo.Count;i++){
						if(itemData.Value.requestInfo[i].requestType==RequestType.Coins && itemData.Value.requestInfo[i].requestPrice==-1){
							OwnedDressItem.Add(itemData.Key);
						}
					}
				}
			}
			// SaveOwnedDressData writes the OwnedDressItem field, which is why the list is built
			// there first.
			SaveOwnedDressData();			
		}
		// Read from the file even right after seeding, so the in-memory list matches what is on
		// disk.
		OwnedDressItem = XMLSerializer.DeserializeObject<List<string>>(DocumentDirectory()+"ownedDressData.xml",true,true);

		//--- InitWonCompData ---//	
		if (!System.IO.File.Exists(DocumentDirectory()+"wonCompData.xml")) {
			WonCompDatas = new SerializableDictionary<string, int>();
			SaveWonCompData();			
		}
		WonCompDatas = XMLSerializer.DeserializeObject<SerializableDictionary<string,int>>(DocumentDirectory()+"wonCompData.xml",true,true);
		
		//--- EnviromentTextureData---//	
		textAsset = (TextAsset)Resources.Load("XML/UnlockEnvTextureData");
		EnviromentTextureDatas = XMLSerializer.DeserializeObject2<List<EnviromentTextureData>>(textAsset.text);
		
		//--- GameStatisticsData---//	
		if (!System.IO.File.Exists(DocumentDirectory()+"gameStatisticsDatas.xml")) {
			// firstLoginTime is stamped only when the statistics file is first created; later runs
			// keep the saved value.
			GameStatisticsDatas = new GameStatisticsData(){
				firstLoginTime = System.DateTime.Now
			};
			SaveGameStatisticsData();			
		}
		GameStatisticsDatas = XMLSerializer.DeserializeObject<GameStatisticsData>(DocumentDirectory()+"gameStatisticsDatas.xml",true,true);
	}
	
	/// <summary>
	/// Copies the default player resource into playerData.xml on first run by parsing and
	/// re-serializing it, then loads from the file.
	/// </summary>
	private static void InitPlayerData () {
		if (!System.IO.File.Exists(DocumentDirectory()+"playerData.xml")) {
			TextAsset playerDataAsset = (TextAsset)Resources.Load("XML/DefaultPlayerData");
			XMLSerializer.SerializeObject<PlayerData>( XMLSerializer.DeserializeObject2<PlayerData>(playerDataAsset.text),DocumentDirectory()+"playerData.xml",true);
		}
		CurrentPlayerData = XMLSerializer.DeserializeObject<PlayerData>(DocumentDirectory()+"playerData.xml",true,true);
	}
	
	private static void InitPetData () {
		if (!System.IO.File.Exists(DocumentDirectory()+"petData.xml")) {
			TextAsset petDataAsset = (TextAsset)Resources.Load("XML/DefaultPetData");
			PetData petData = XMLSerializer.DeserializeObject2<PetData>(petDataAsset.text);
			// Birth time is the moment the save is first created; CurrentPetData is set before
			// SavePetData because that method writes the field.
			petData.bornTime = System.DateTime.Now;
			CurrentPetData = petData;
			SavePetData();
		}
		CurrentPetData = XMLSerializer.DeserializeObject<PetData>(DocumentDirectory()+"petData.xml",true,true);
	}
	
	private static void InitLastTimeLogin () {
		if (!System.IO.File.Exists(DocumentDirectory()+"lastTimeLogin.xml")) {
			// SaveLastTimeLogin writes the field, so it is set before the call.
			LastLoginTime = DateTime.Now;
			SaveLastTimeLogin();
		}
		LastLoginTime = XMLSerializer.DeserializeObject<System.DateTime>(DocumentDirectory()+"lastTimeLogin.xml",true,true);
	}
	
	/// <summary>
	/// For each rank, counts required competitions whose WonCompDatas value is 1 and marks the rank
	/// owned when all are won. Example: requiring "0_0" and "1_4" with values 1 and 0 gives 1 of 2,
	/// so not owned; a rank with an empty list gives 0 of 0 and is owned.
	/// </summary>
	public static void UpdateOwnedRank(){
		foreach(KeyValuePair<string, RankRequireData> rankReqData in RankRequeseDatasMap) {
			int howManyComp = rankReqData.Value.requireWinCompID.Count;
			int hasWonHowManyComp = 0;
			for(int i = 0;i<rankReqData.Value.requireWinCompID.Count;i++){
				if(WonCompDatas.ContainsKey(rankReqData.Value.requireWinCompID[i]) && WonCompDatas[rankReqData.Value.requireWinCompID[i]]==1){
					hasWonHowManyComp++;
				}
			}
			if(!OwnedRank.ContainsKey(rankReqData.Key)){
				OwnedRank.Add(rankReqData.Key, false);
			}
			// Overwritten on each call, so a rank can go from owned back to not owned if
			// WonCompDatas changes.
			OwnedRank[rankReqData.Key] = (howManyComp == hasWonHowManyComp);
			if(howManyComp == hasWonHowManyComp){
				// Achievements are only added here, never removed, and this method does not call
				// SavePetData.
				if(!CurrentPetData.ownedAchievement.Contains(rankReqData.Key)){
					CurrentPetData.ownedAchievement.Add(rankReqData.Key);
				}
			}
		}
	}
	
	private static void InitCompFinishTimeData() {
		// Same create-if-missing pattern: an empty map is written, then read back.
		if (!System.IO.File.Exists(DocumentDirectory()+"compFinishTimeData.xml")) {
			CompFinishTimeData = new SerializableDictionary<string, MiniGameCompleteGameData>();
			SaveCompFinishTimeData();			
		}
		CompFinishTimeData = XMLSerializer.DeserializeObject<SerializableDictionary<string,MiniGameCompleteGameData>>(DocumentDirectory()+"compFinishTimeData.xml",true,true);		
	}
	
	private static void InitOwnedToysData(){
		if (!System.IO.File.Exists(DocumentDirectory()+"ownedToysData.xml")) {
			OwnedToys = new List<string>();		
			// New saves start with these two toys already owned.
			OwnedToys.Add("Toys_6");
			OwnedToys.Add("Toys_7");
			SaveOwnedToys();			
		}
		OwnedToys = XMLSerializer.DeserializeObject<List<string>>(DocumentDirectory()+"ownedToysData.xml",true,true);		
		// Must follow the load so the shop list excludes the toys just read.
		UpdateToysItemDisplayDatas();
	}
	
	/// <summary>
	/// Re-reads ToysCategoryData on each call and keeps only items whose full name is not in
	/// OwnedToys; with "Toys_6" owned, the item with type "Toys" and index "6" is dropped.
	/// </summary>
	public static void UpdateToysItemDisplayDatas(){
		TextAsset textAsset = (TextAsset)Resources.Load("XML/ToysCategoryData");
		List<ShopItemData> XMLdata = XMLSerializer.DeserializeObject2<List<ShopItemData>>(textAsset.text);
		ToysItemDatas = new List<ShopItemData>();
	
		for(int i=0; i<XMLdata.Count; i++){
			if(!OwnedToys.Contains(GetFullName(XMLdata[i].itemType,XMLdata[i].itemIndex))){
				ToysItemDatas.Add(XMLdata[i]);
			}
		}		
	}

	/// <summary>
	/// Appends the name of each "Idle" entry unlocked at the current player level; the list is not
	/// cleared first.
	/// </summary>
	public static void UpdateUnlockIdleAnimation(){
		for(int i=0;i<UnlockAnimationDatas.Count;i++){
			if(UnlockAnimationDatas[i].animationType=="Idle" && UnlockAnimationDatas[i].unlockLv <= CurrentPlayerData.playerLv){
				UnlockedIdleAnimationDatas.Add(UnlockAnimationDatas[i].animationName);		
			}			
		}
	}
	/// <summary>
	/// Same scan as above, for entries of type "Petting".
	/// </summary>
	public static void UpdateUnlockPettingAnimation(){
		for(int i=0;i<UnlockAnimationDatas.Count;i++){
			if(UnlockAnimationDatas[i].animationType=="Petting" && UnlockAnimationDatas[i].unlockLv <= CurrentPlayerData.playerLv){
				UnlockedPettingAnimationDatas.Add(UnlockAnimationDatas[i].animationName);		
			}			
		}
	}
	private static void InitMiniGameStatisticsData(){
		if (!System.IO.File.Exists(DocumentDirectory()+"miniGameStatisticsData.xml")) {
			MiniGameStatisticsDatas=new SerializableDictionary<string, MiniGameStatistics>();
			SaveMiniGameStatisticsData();			
		}
		MiniGameStatisticsDatas = XMLSerializer.DeserializeObject<SerializableDictionary<string,MiniGameStatistics>>(DocumentDirectory()+"miniGameStatisticsData.xml",true,true);		
	}
	
	/// <summary>
	/// Each Save method writes the current static field over its file, so callers change the field
	/// first.
	/// </summary>
	public static void SavePlayerData(){
		XMLSerializer.SerializeObject<PlayerData>(CurrentPlayerData,DocumentDirectory()+"playerData.xml",true);
	}
	
	public static void SavePetData(){
		XMLSerializer.SerializeObject<PetData>(CurrentPetData,DocumentDirectory()+"petData.xml",true);
	}
	
	public static void SaveOwnedDressData(){
		XMLSerializer.SerializeObject<List<string>>(OwnedDressItem,DocumentDirectory()+"ownedDressData.xml",true);
	}
	public static void SaveWonCompData(){
		XMLSerializer.SerializeObject<SerializableDictionary<string,int>>(WonCompDatas,DocumentDirectory()+"wonCompData.xml",true);
	}
	public static void SaveCompFinishTimeData(){
		XMLSerializer.SerializeObject<SerializableDictionary<string, MiniGameCompleteGameData>>(CompFinishTimeData,DocumentDirectory()+"compFinishTimeData.xml",true);
	}
	
	public static void SaveOwnedToys(){
		XMLSerializer.SerializeObject<List<string>>(OwnedToys,DocumentDirectory()+"ownedToysData.xml",true);
	}
	
	public static void SaveLastTimeLogin(){
		XMLSerializer.SerializeObject<System.DateTime>(LastLoginTime,DocumentDirectory()+"lastTimeLogin.xml",true);
	}
	
	public static void SaveMiniGameStatisticsData(){
		XMLSerializer.SerializeObject<SerializableDictionary<string,MiniGameStatistics>>(MiniGameStatisticsDatas,DocumentDirectory()+"miniGameStatisticsData.xml",true);
	}
	
	public static void SaveGameStatisticsData(){
		XMLSerializer.SerializeObject<GameStatisticsData>(GameStatisticsDatas,DocumentDirectory()+"gameStatisticsDatas.xml",true);
	}
	
	
	//=== Dataget Functions ===//
	public static AnimationData GetAnimationData() {
		return AnimationDatas;
	}
	
	/// <summary>
	/// Throws KeyNotFoundException for a name missing from AnimationDatasInfo.
	/// </summary>
	public static int GetAnimationLength(string animationName) {
		return AnimationDatasInfo[animationName].animationLength;
	}
	
	/// <summary>
	/// Joins with an underscore: "Toys" and "7" give "Toys_7".
	/// </summary>
	public static string GetFullName(string itemType,string itemIndex){
		return itemType+"_"+itemIndex;
	}
	
	public static string GetRankFullName(string compRegion,string compIndex){
		return compRegion+"_"+compIndex;	
	}
	
	/// <summary>
	/// On iPhone and Android returns persistentDataPath with a trailing slash; elsewhere it returns
	/// an empty prefix, so save file names are used as relative paths.
	/// </summary>
	public static string DocumentDirectory(){
		string path = string.Empty;
		if( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android ){
			path = Application.persistentDataPath+"/";
		}else{
			path = string.Empty;
		}
		return path;
	}
	
	public static int GetCurrentLPlayerLv(){
		return CurrentPlayerData.playerLv;
	}
	
	/// <summary>
	/// Loads and parses XML/MiniGame/ plus stageName on every call, without caching.
	/// </summary>
	public static StageState GetStageState(string stageName){
		TextAsset textAsset = (TextAsset)Resources.Load("XML/MiniGame/"+stageName);
		StageState stageState = XMLSerializer.DeserializeObject2<StageState>(textAsset.text);
		if(stageState!=null){
			return stageState;
		}else{
			return null;
		}		
	}
	
	/// <summary>
	/// Appends the toy, saves, then InitOwnedToysData reloads the file and rebuilds ToysItemDatas
	/// so the shop drops the bought toy.
	/// </summary>
	public static void updateToysShopList(string itemType, string itemIndex){
		OwnedToys.Add(GetFullName(itemType, itemIndex));
		SaveOwnedToys();
		InitOwnedToysData();
	}
}

[System.Serializable]
public class GameStatisticsData{
	public int loginTimes;
	public bool getLoginFBGetReward;
	public System.DateTime firstLoginTime;
	public System.DateTime nextDisplayAskForReviewTime;
	/// <summary>
	/// Initialized inline so a new statistics object starts with an empty map.
	/// </summary>
	public SerializableDictionary<string,bool> isAskedForRate = new SerializableDictionary<string,bool>();
}


[System.Serializable]
public class GameShowSaveData{
	public string compRegion;
	public string compIndex;
	public System.DateTime nextGetGameShowResultTime;
}

public class GenericItemData{
	public string itemType;
	public string itemIndex;
	public string itemName;
	public string thumbNailPath;//icon
	public int unlockLevel;
	public float camDistance;
	public float camAngle;
	public float camTargetPosY;
	public List<ExpInfo> expInfo;
	public List<RequestInfo> requestInfo;

    /// <summary>
    /// Linear scan for the first entry of that type; expects requestInfo to be non-null.
    /// </summary>
    public bool containsRequestType(RequestType type){
        for (int i = 0; i < requestInfo.Count; i++)
        {
            if (requestInfo[i].requestType == type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first matching price, or -1 when none matches; since a listed price can itself
    /// be -1, use containsRequestType to tell the cases apart.
    /// </summary>
    public int getRequestPrice(RequestType type)
    {
        for (int i = 0; i < requestInfo.Count; i++)
        {
            if (requestInfo[i].requestType == type)
            {
                return requestInfo[i].requestPrice;
            }
        }
        return -1;
    }


    public bool containsExpInfo(ExpType type){
        for (int i = 0; i < expInfo.Count; i++)
        {
            if (expInfo[i].expType == type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first matching exp amount, or -1 when no entry has that type.
    /// </summary>
    public int getExpAmount(ExpType type)
    {
        for (int i = 0; i < expInfo.Count; i++)
        {
            if (expInfo[i].expType == type)
            {
                return expInfo[i].getExp;
            }
        }
        return -1;
    }

}
public class LevelUpInfo{
	public int levelUpExpNeed;	
}

[System.Serializable]
public class MiniGameCompleteGameData{
	public string compRegion;
	public string compIndex;
	public System.DateTime finishTime;
	public int totalMark;
}

[System.Serializable]
public class MiniGameData{
	public string compRegion;
	public string compIndex;
	public string name;	// Show name ONLY
	public string xmlName;
	public string bossName;	
	public string bgPath;
	public List<string> usedBtn;
	public int instantFinishPrice;	
	public int waitSecToResult;	
	public int unlockLv;	
	public int[] rankMark;	
	public MiniGameRankingData minigameRankingData;
	public int useMusicNum;
	public string enemyIconPath;
	public List<ExpInfo> expInfo;
	public List<RequestInfo> requestInfo;

	/// <summary>
	/// Same lookups as in GenericItemData, over this minigame's own lists.
	/// </summary>
	public bool containsRequestType(RequestType type){
		for (int i = 0; i < requestInfo.Count; i++)
		{
			if (requestInfo[i].requestType == type)
			{
				return true;
			}
		}
		return false;
	}
	
	public int getRequestPrice(RequestType type)
	{
		for (int i = 0; i < requestInfo.Count; i++)
		{
			if (requestInfo[i].requestType == type)
			{
				return requestInfo[i].requestPrice;
			}
		}
		return -1;
	}

	public bool containsExpInfo(ExpType type){
		for (int i = 0; i < expInfo.Count; i++)
		{
			if (expInfo[i].expType == type)
			{
				return true;
			}
		}
		return false;
	}
	
	public int getExpAmount(ExpType type)
	{
		for (int i = 0; i < expInfo.Count; i++)
		{
			if (expInfo[i].expType == type)
			{
				return expInfo[i].getExp;
			}
		}
		return -1;
	}

    /// <summary>
    /// Compares with string ==, so the match is case-sensitive and ordinal.
    /// </summary>
    public bool containsBtnType(String btnType)
    {
        for (int i = 0; i < usedBtn.Count; i++)
        {
            if (usedBtn[i] == btnType)
            {
                return true;
            }
        }
        return false;
    }


}
public class MiniGameRankingData{
	public float championMark;
	public float secondMark;
	public float thirdMark;
	public float finishMark;
}
[System.Serializable]
public class MiniGameStatistics{
	public string compName;
	public int numOfGetChampion; //得到冠军的次数
	public int numOfGetSecond;
	public int numOfGetThird;
	public int numOfFinishGame; //完成比赛的次数
}
public class PetAssetShopData{
	public string itemType;
	public string itemIndex;
	public List<string> itemPath;
}

public class PetData{
	public int beautyLv;
	public int beautyExp;
	public float food;
	public float happiness;
	public int ranking;
	public string petName;
	public string type;
	public string gender;
	public int age;
	public string skins;	//dogBody
	public string clothes;
	public string collars;
	public string hats;	//cap
	public string tails;
	public System.DateTime bornTime;
	public List<string> ownedAchievement;
}

[System.Serializable]
public class PlayerData{
	public int playerLv;
	public int playerExp;
	public int coins;
	public int premiumCoins;
	public int energy;	
	public float defaultCamDistance;
	public bool switchONClock;
}

public class RankRequireData{
	public string rankID;
	public string rankDesc;
	public string rankTitle;
	public string iconPath;
	public List<string> requireWinCompID;	//0_0, 1_4
}

public class RequestInfo{
	public RequestType requestType;
	public int requestPrice;
}

public class ShopAnimationData{
	public string itemType;
	public string itemIndex;
	public string animationClip;
}

public class ShopItemData{
	public string itemType;
	public string itemIndex;
}
