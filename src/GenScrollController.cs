/*
 * Builds the contents of one scrolling panel: a row of shop item buttons, a column of achievement
 * or unlock-animation rows, or a row of map pages. Each static Gen method works on the single
 * _Instance kept by Awake. It returns at once if content is inactive, destroys the previous
 * buttons, resizes the ScrollBar's content and then instantiates one prefab per data entry under
 * content. Shop buttons are filled by checkThumbNailDisplay, which adds reward rows once the item
 * is unlocked, and by checkEnableBtn, which picks the visible button and lets checkRequest add
 * price rows or the EQUIP label.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenScrollController : MonoBehaviour {
	
	/// <summary>
	/// Icon textures for the reward and price rows; checkFinishedGetExp and checkRequest pick one
	/// per entry by its type.
	/// </summary>
	public Texture coinTex;
	public Texture pcoinTex;
	public Texture energyTex;
	public Texture expTex;
	public Texture hungryTex;
	public Texture happinessTex;
	public Texture beautyTex;
	public Texture extraBeautyTex;
	
	public GameObject content;
	public string selectionBtnPath = "prefab/GenBtn/SelectionBtn";
	public string achievementBtnPath = "prefab/GenBtn/AchievementBtn";
	public string lockTexturePath = "UI/MapIcon/mapicon_5";
	public string shareDisplayInfoPath = "prefab/GenBtn/DisplayInfo";
	
    public string collectionInfoPath = "prefab/GenBtn/CollectionBtn";
	public string collectionUnlockedIconPath = "UI/generic/btn_13";
	
	/// <summary>
	/// Shop button layout in content space: the first centre sits at (2.2, 3.7) and each next one
	/// is 4.4 further right, so three items land at x = 2.2, 6.6 and 11.0 in a content width of
	/// 13.2.
	/// </summary>
	private float startGenX = 2.2f;
	private float startGenY = 3.7f;
	private float btnDistance = 4.4f;
	
	/// <summary>
	/// Map pages are spaced 13.2 apart from x = 6.6, so two maps sit at 6.6 and 19.8 in a width of
	/// 26.4.
	/// </summary>
	private float mapStartGenX = 6.6f;
	private float mapStartGenY = 3f;
	private float mapDistance = 13.2f;
	
	/// <summary>
	/// Achievement rows form one column at x = 6.5 and step downward by 1.1 from y = -1.1;
	/// collection rows use the same numbers below.
	/// </summary>
	private float achStartGenX = 6.5f;
	private float achStartGenY = -1.1f;
	private float achDistance = 1.1f;
	
	private float collectionStartGenX = 6.5f;
	private float collectionStartGenY = -1.1f;
	private float collectionDistance = 1.1f;
	
	/// <summary>
	/// Vertical spacing of price rows under the button text and of reward rows under displayGetExp.
	/// </summary>
	private float requestDisplayDistance = 5.0f;
	private float getExpInfoDisplayDistance = 0.45f;
	
	private ScrollBar scrollBar;
	
	/// <summary>
	/// Objects made by the latest Gen call; removeAllBtnGened destroys them and the next Gen call
	/// replaces the array.
	/// </summary>
	private GameObject[] genedBtn;
	public static GenScrollController _Instance;
	
	/// <summary>
	/// The list most recently passed to GenThreeBtnPerPage, kept after the call returns.
	/// </summary>
	public static List<ShopItemData> currentShopItemDatas;
	private int numOfBtnGen = 0;
		
	/// <summary>
	/// Keeps a single controller: an instance that wakes while another exists destroys its own
	/// object and returns before taking _Instance or looking up the scroll bar.
	/// </summary>
	void Awake()
	{
		if (FindObjectsOfType(typeof(GenScrollController)).Length > 1)
		{
			Debug.LogWarning("More than 1 GenScroll Controller");
			DestroyImmediate(gameObject);
			return;
		}
		
		_Instance = this;
		
		init();
	}
	
	void init()
	{
		// Every Gen method sizes and positions content through this scroll bar.
		scrollBar = GetComponentInChildren<ScrollBar>();
	}
	
	/// <summary>
	/// Lays out one shop button per entry of sid in a horizontal row; each button's item type and
	/// index are what ShareDialogBtn later reports on a click.
	/// </summary>
	public static void GenThreeBtnPerPage(List<ShopItemData> sid, bool needReflashPos)
    {	
		if(!_Instance.content.active)
		return;
	 
		currentShopItemDatas = sid;	
		
        _Instance.removeAllBtnGened();
		
		// Runs after the old buttons are destroyed and before the new prefabs are loaded.
		OptimizationUtils.UnloadResourceAssets(260);
        
		// Only when asked does the view jump back to the scroll bar's frame origin; otherwise the
		// current scroll offset is kept.
		if(needReflashPos)
		_Instance.content.transform.localPosition = new Vector3(_Instance.scrollBar.frame.x, _Instance.scrollBar.frame.y, 0);
		
		// 設定content的長度
        int sidCount = sid.Count;
        // Width is 4.4 per item and height is fixed at 8; an empty list gives width 0 and no
        // buttons.
        _Instance.scrollBar.updateContentSize(new Vector2(_Instance.btnDistance * sidCount, 8));
        _Instance.scrollBar.updatePaging(false);
       
        _Instance.genedBtn = new GameObject[sidCount];
		
		// 生出三個selection button的資料
        for (int i = 0; i < sidCount; ++i)
        {
            _Instance.genedBtn[i] = (GameObject)Instantiate(Resources.Load(_Instance.selectionBtnPath));

            // Parenting before setting localPosition makes the position relative to content, so
            // the buttons move with it when it scrolls.
            _Instance.genedBtn[i].transform.parent = _Instance.content.transform;
            _Instance.genedBtn[i].transform.localPosition = new Vector3(_Instance.startGenX + i * _Instance.btnDistance, _Instance.startGenY, 0);
            _Instance.genedBtn[i].transform.localScale = _Instance.scrollBar.transform.localScale;
			
			ShareDialogBtnInfo sbi = _Instance.genedBtn[i].GetComponentInChildren<ShareDialogBtnInfo>();
			// Item data is looked up by the full name built from the shop entry's type and index.
			GenericItemData gd = GameData.GenericItemDatas[GameData.GetFullName(sid[i].itemType, sid[i].itemIndex)];
			
			sbi.itemType = gd.itemType;
			sbi.itemIndex = gd.itemIndex;
			sbi.itemNameText.text = TextUtils.WordWrap(gd.itemName, 10);
			
			// Thumbnail work comes first (lock text, reward rows, icon), then button state and
			// price rows.
			_Instance.checkThumbNailDisplay(gd, sbi);
			_Instance.checkEnableBtn(gd, sbi);
        }
    }
	
	public static void GenAchievementPage()
	{
		if(!_Instance.content.active)
		return;
		
        _Instance.removeAllBtnGened();
		
		OptimizationUtils.UnloadResourceAssets(260);
		
		// Vertical lists put content at the frame's negative y, unlike the horizontal rows.
		_Instance.content.transform.localPosition = new Vector3(_Instance.scrollBar.frame.x, -_Instance.scrollBar.frame.y , 0);		
		
		// 設定content的長度
        int achDataCount = GameData.AchievementDatas.Count;
		List<AchievementData> achDatas = GameData.AchievementDatas;
        // Width stays 13.2 and height is 1.1 per row plus 2; five achievements give 7.5, with rows
        // at y = -1.1 through -5.5.
        _Instance.scrollBar.updateContentSize(new Vector2(13.2f, _Instance.achDistance * achDataCount + 2), false, true);
        _Instance.scrollBar.updatePaging(false);
       
        _Instance.genedBtn = new GameObject[achDataCount];
		
        for (int i = 0; i < achDataCount; ++i)
        {
            _Instance.genedBtn[i] = (GameObject)Instantiate(Resources.Load(_Instance.achievementBtnPath));

            _Instance.genedBtn[i].transform.parent = _Instance.content.transform;
            _Instance.genedBtn[i].transform.localPosition = new Vector3(_Instance.achStartGenX, _Instance.achStartGenY - i * _Instance.achDistance , 0);
            _Instance.genedBtn[i].transform.localScale = _Instance.scrollBar.transform.localScale;
			
			AchievementInfo ai = _Instance.genedBtn[i].GetComponentInChildren<AchievementInfo>();
			ai.achievementNamText.text = TextUtils.WordWrap(achDatas[i].achievementName, 20);
			// Reaching the unlock level exactly counts as unlocked, e.g. player level 5 against
			// unlockLv 5.
			if(GameData.GetCurrentLPlayerLv() >= achDatas[i].unlockLv)
			{
				ai.unlockLvText.text = "Unlocked";
				ai.unlockIconRen.material.mainTexture = (Texture)Resources.Load(_Instance.collectionUnlockedIconPath);
			}
			else
			{
				ai.unlockLvText.text = "Unlock at Lv " + achDatas[i].unlockLv;
				ai.unlockIconRen.material.mainTexture = (Texture)Resources.Load(_Instance.lockTexturePath);
			}		
        }
	}

    /// <summary>
    /// Instantiates each map prefab named in GameData.MapDatas side by side, gives each one's
    /// MiniGameDialogViewController the passed ShowViewController, then scrolls to the requested
    /// page.
    /// </summary>
    public static void GenMap(ShowViewController svc, int page)
    {
		if(!_Instance.content.active)
		return;
		
        _Instance.removeAllBtnGened();
		OptimizationUtils.UnloadResourceAssets(260);
		_Instance.content.transform.localPosition = new Vector3(_Instance.scrollBar.frame.x, _Instance.scrollBar.frame.y , 0);
		
		// 設定content的長度
        int mapCount = GameData.MapDatas.Count;
        _Instance.scrollBar.updateContentSize(new Vector2(_Instance.mapDistance * mapCount, 8));
        // Only the map row turns paging on; the other layouts pass false.
        _Instance.scrollBar.updatePaging(true);
		
        _Instance.genedBtn = new GameObject[mapCount];
		
        for (int i = 0; i < mapCount; ++i)
        {
            _Instance.genedBtn[i] = (GameObject)Instantiate(Resources.Load(GameData.MapDatas[i]));

            _Instance.genedBtn[i].transform.parent = _Instance.content.transform;
            _Instance.genedBtn[i].transform.localPosition = new Vector3(_Instance.mapStartGenX + i * _Instance.mapDistance, _Instance.mapStartGenY, 0);
            _Instance.genedBtn[i].transform.localScale = _Instance.scrollBar.transform.localScale;
			
			MiniGameDialogViewController mgdvc = _Instance.genedBtn[i].GetComponent<MiniGameDialogViewController>();
			
			mgdvc.init(svc);
        }

        // A page index past the last snap point leaves the view at the frame origin set above.
        if(page < _Instance.scrollBar.snapPoints.Count)
        _Instance.scrollBar.setTargetScrollPosAnimated(_Instance.scrollBar.snapPoints[page], false);
    }
	
	/// <summary>
	/// Same vertical layout and unlock test as GenAchievementPage, driven by the unlock-animation
	/// list and filled through CollectionInfo rows.
	/// </summary>
	public static void GenCollection()
	{
		if(!_Instance.content.active)
		return;
		
        _Instance.removeAllBtnGened();
		
		OptimizationUtils.UnloadResourceAssets(260);
		
		_Instance.content.transform.localPosition = new Vector3(_Instance.scrollBar.frame.x, -_Instance.scrollBar.frame.y , 0);		
		
		// 設定content的長度
		List<UnlockAnimationData> collectionDatas = GameData.UnlockAnimationDatas;
        int animationDataCount = collectionDatas.Count;
        _Instance.scrollBar.updateContentSize(new Vector2(13.2f, _Instance.collectionDistance * animationDataCount + 2), false, true);
        _Instance.scrollBar.updatePaging(false);
       
        _Instance.genedBtn = new GameObject[animationDataCount];
		
        for (int i = 0; i < animationDataCount; ++i)
        {
            _Instance.genedBtn[i] = (GameObject)Instantiate(Resources.Load(_Instance.collectionInfoPath));

            _Instance.genedBtn[i].transform.parent = _Instance.content.transform;
            _Instance.genedBtn[i].transform.localPosition = new Vector3(_Instance.collectionStartGenX, _Instance.collectionStartGenY - i * _Instance.collectionDistance , 0);
            _Instance.genedBtn[i].transform.localScale = _Instance.scrollBar.transform.localScale;
			
			CollectionInfo ci = _Instance.genedBtn[i].GetComponentInChildren<CollectionInfo>();
			ci.animationNameText.text = TextUtils.WordWrap(collectionDatas[i].displayNaming, 20);

			if(GameData.GetCurrentLPlayerLv() >= collectionDatas[i].unlockLv)
			{
				ci.unlockLvText.text = "Unlocked";
				ci.unlockIcon.material.mainTexture = (Texture)Resources.Load(_Instance.collectionUnlockedIconPath);
			}
			else
			{
				ci.unlockLvText.text = "Unlock at Lv " + collectionDatas[i].unlockLv;
				ci.unlockIcon.material.mainTexture = (Texture)Resources.Load(_Instance.lockTexturePath);
			}
        }
	}
	
	/// <summary>
	/// Adds one "+amount" row per exp entry under displayGetExp, stacked downward 0.45 apart, so
	/// three entries sit at y = 0, -0.45 and -0.9.
	/// </summary>
	public void checkFinishedGetExp(GenericItemData gid, ShareDialogBtnInfo sbi)
	{
		GameObject[] displayInfo = new GameObject[gid.expInfo.Count];
		
		for(int i = 0; i < gid.expInfo.Count; i++)
		{
			Texture tex = null;
			string amount = string.Empty;
			
			switch(gid.expInfo[i].expType)
			{
			// Any ExpType not listed here leaves the icon texture null.
			case ExpType.BeautyExp:		tex = beautyTex;	break;
			case ExpType.Food:			tex = hungryTex;	break;
			case ExpType.Happiness:		tex = happinessTex;	break;
			case ExpType.ShopExp:		tex = expTex;	break;
			case ExpType.AdditionalBeauty: tex = extraBeautyTex; break;
			}
			
			displayInfo[i] = (GameObject)Instantiate(Resources.Load(_Instance.shareDisplayInfoPath));
			ShareDisplayInfo sdi = displayInfo[i].GetComponent<ShareDisplayInfo>();
			sdi.iconRen.material.mainTexture = tex;
			sdi.amount.text = gid.expInfo[i].getExp.ToString();
			sdi.addText.text = "+";
			
			displayInfo[i].transform.parent = sbi.displayGetExp.transform;
			displayInfo[i].transform.localPosition = new Vector3(0, 0 - i * getExpInfoDisplayDistance , 0);
		}		
	}
	
	/// <summary>
	/// For items not owned, adds one price row per request under the button text and clears that
	/// text; for owned items, sets the text to EQUIP without price rows.
	/// </summary>
	public void checkRequest(GenericItemData gid, ShareDialogBtnInfo sbi, bool isOwned)
	{
		string conditionText = string.Empty;
		
		if(!isOwned)
		{
			// 顯示request 
			GameObject[] displayInfo = new GameObject[gid.requestInfo.Count];

			float startOffset = 0.0f;
			// A single price sits at y = 0; with two or more the first starts 2.5 up, so two
			// prices land at 2.5 and -2.5 and a third at -7.5.
			if(gid.requestInfo.Count > 1)
			{
				startOffset = requestDisplayDistance / 2.0f;
			}			
			
			for(int i = 0; i < gid.requestInfo.Count; i++)
			{	
				Texture tex = null;
				string amount = string.Empty;
				switch(gid.requestInfo[i].requestType)
				{
				case RequestType.Coins:			tex = coinTex;	break;
				case RequestType.Energy:		tex = energyTex;	break;
				case RequestType.PremiumCoins:	tex = pcoinTex;	break;
			}
				
				// When the button text object is inactive the method returns here, before any
				// price row is made and before btnText.text is assigned.
				if(!sbi.btnText.gameObject.active)
					return;
				displayInfo[i] = (GameObject)Instantiate(Resources.Load(_Instance.shareDisplayInfoPath));
				ShareDisplayInfo sdi = displayInfo[i].GetComponent<ShareDisplayInfo>();
				sdi.iconRen.material.mainTexture = tex;
				sdi.amount.text = gid.requestInfo[i].requestPrice.ToString();
				sdi.addText.text = string.Empty;
			
				displayInfo[i].transform.parent = sbi.btnText.gameObject.transform;
				displayInfo[i].transform.localPosition = new Vector3(0, startOffset - i * requestDisplayDistance , -0.5f);
			}
		}
		else
		{
			// 已經擁有只顯示text,原本text也要調成equip或selected
			conditionText = "EQUIP";
		}
		
		sbi.btnText.text = conditionText;
	}
	
	/// <summary>
	/// Chooses which of the two button objects shows and whether the item counts as owned, then
	/// passes that to checkRequest. Dress-up items that are owned and worn show enableBtn. Owned
	/// but not worn shows clickBtn with EQUIP. Not owned, like every other item type, shows
	/// clickBtn with prices.
	/// </summary>
	public void checkEnableBtn(GenericItemData gid, ShareDialogBtnInfo sbi)
	{
		bool isDressUpItem = false;
		string wearingString = string.Empty;
		bool displayClickBtn = false;
		bool isOwned = false;
		
		// These five types are dress-up slots, each compared against the full name the current pet
		// wears in that slot.
		if(gid.itemType == "Clothes")
		{
			isDressUpItem = true;
			wearingString = GameData.CurrentPetData.clothes;
		}
		else if(gid.itemType == "Collars")
		{
			isDressUpItem = true;
			wearingString = GameData.CurrentPetData.collars;
		}
		else if(gid.itemType == "Skins")
		{
			isDressUpItem = true;
			wearingString = GameData.CurrentPetData.skins;
		}
		else if(gid.itemType == "Hats")
		{
			isDressUpItem = true;
			wearingString = GameData.CurrentPetData.hats;
		}
		else if(gid.itemType == "Tails")
		{
			isDressUpItem = true;
			wearingString = GameData.CurrentPetData.tails;
		}
		
		if(isDressUpItem)
		{
			// A worn item needs both ownership and a match with the pet's slot; it keeps isOwned
			// false but hides the click button.
			if(GameData.OwnedDressItem.Contains(GameData.GetFullName(gid.itemType, gid.itemIndex)) 
				&& wearingString == GameData.GetFullName(gid.itemType, gid.itemIndex))
			{
				displayClickBtn = false;
			}
			else if(GameData.OwnedDressItem.Contains(GameData.GetFullName(gid.itemType, gid.itemIndex)))
			{
				isOwned = true;
				displayClickBtn = true;
			}
			else
			{
				isOwned = false;
				displayClickBtn = true;
			}
		}
		else
		{
			displayClickBtn = true;
		}
		
		// The two objects are always toggled opposite to each other.
		sbi.enableBtn.SetActiveRecursively(!displayClickBtn);
		sbi.clickBtn.SetActiveRecursively(displayClickBtn);
		
		checkRequest(gid, sbi, isOwned);
	}
	
	/// <summary>
	/// Shows the lock state and thumbnail: Job items are gated by the pet's beauty level, labelled
	/// Star Lv, and all others by the player level, labelled Cat Lv.
	/// </summary>
	public void checkThumbNailDisplay(GenericItemData gid, ShareDialogBtnInfo sbi)
	{
		int level = 0;
		string lvName = string.Empty;
		
		if(gid.itemType == "Job")
		{
			level = GameData.CurrentPetData.beautyLv;
			lvName = "Star Lv";
		}
		else
		{
			level = GameData.CurrentPlayerData.playerLv;
			lvName = "Cat Lv";
		}
		
		// Example: unlockLevel 5 with player level 3 shows "Unlock by\nCat Lv 5" on both texts
		// along with the lock icon; at level 5 or above the texts are cleared and reward rows are
		// added.
		if(gid.unlockLevel <= level)
		{
			sbi.unlockLvText.text = sbi.unlockLvBgText.text = string.Empty;
			sbi.lockItemIcon.SetActiveRecursively(false);
			checkFinishedGetExp(gid, sbi);
		}
		else
		{
			string lockText = "Unlock by\n" + lvName + " " + gid.unlockLevel; 
			sbi.unlockLvText.text = sbi.unlockLvBgText.text = lockText; 
			
			sbi.lockItemIcon.SetActiveRecursively(true);
		}
		
		// The thumbnail loads whether or not the item is locked.
		sbi.itemIcon.material.mainTexture = (Texture)Resources.Load(gid.thumbNailPath);
	}
	
    /// <summary>
    /// Destroys every object of the last layout; the array stays in place until the next Gen call
    /// replaces it.
    /// </summary>
    public void removeAllBtnGened()
    {
        if (genedBtn != null && genedBtn.Length > 0)
        {
            for (int i = 0; i < genedBtn.Length; ++i)
                Destroy(genedBtn[i]);
        }
    }
	
}
