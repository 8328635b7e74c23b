/*
 * Drives the pet profile dialog and the rank and collection pages opened from it, keeping the main
 * scene's game state in step. The profile, rank page and collection page each set their own state.
 * Closing a sub-page returns to the profile state, and closing the profile returns to main game
 * mode and the menu UI. Opening the profile first fills its text meshes and size icons from the
 * current pet and player data. Static methods act through _Instance, set in Awake for the first
 * controller only.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetInfoController : MonoBehaviour {

    public ScrollBarController scrollBarController;
    public static PetInfoController _Instance;

    public PetInteractiveController petInteractiveController;
    public GameViewController gameViewController;

    public TextMesh petNameText;
    public TextMesh petAgeText;
    public TextMesh petRankingText;
    public TextMesh petGenderText;
    public TextMesh bdayText;
    /// <summary>
    /// One renderer per size, in the order small, middle, big; only the first three are updated.
    /// </summary>
    public Renderer[] petSize;
    /// <summary>
    /// In each icon array, index 1 marks the pet's current size and index 0 the other sizes.
    /// </summary>
    public Texture[] smallIcon;
    public Texture[] midIcon;
    public Texture[] bigIcon;

    //======================================================================================

    void Awake() {
        if (FindObjectsOfType(typeof(PetInfoController)).Length > 1){
            Debug.LogWarning("More than 1 Pet Info Controller");
            DestroyImmediate(gameObject);
        } else {
            _Instance = this;
            init ();
        }
    }

    private void init() {
        
    }

    private void addListener() {

    }

    private void removeListener() {
        
    }

    //=======================================================================================

    public static void OpenInfoPage() {

        // Texts and icons are filled from current data before the dialog opens, so each opening
        // shows fresh values.
        _Instance.updateProfile();
        DialogController.OpenDialog( "ProfileDialog" );
        _Instance.petInteractiveController.changePetGameState(  PetGameModeState.Profile );

        MainSceneController.ChangeGameState( GameState.InProfile );
    }

    public static void OpenRankPage() {
        DialogController.OpenDialog( "AchievementDialog" );
        _Instance.enableScrollBar( true );
        _Instance.genScrollBarItem();

        _Instance.petInteractiveController.changePetGameState(  PetGameModeState.Profile );

        MainSceneController.ChangeGameState( GameState.InRankPage );
    }

    public static void OpenCollectionPage() {
        DialogController.OpenDialog( "CollectionDialog" );
        _Instance.enableScrollBar( true );
        _Instance.genCollectionScrollBar();

        _Instance.petInteractiveController.changePetGameState(  PetGameModeState.Collection );

        MainSceneController.ChangeGameState( GameState.InCollection );
    }

    /// <summary>
    /// Closes only the profile dialog and returns to main mode; the pet game state is left as it
    /// is.
    /// </summary>
    public static void CloseInfoPage() {
        DialogController.CloseDialog( "ProfileDialog" );
        GameViewController.DisplayUISet( GameViewMode.MainMenuDisplay );

        MainSceneController.ChangeGameState( GameState.InGameMode );
    }

    public static void CloseRankPage() {
        DialogController.CloseDialog( "AchievementDialog" );
        _Instance.enableScrollBar( false );

        _Instance.petInteractiveController.changePetGameState(  PetGameModeState.Profile );

        MainSceneController.ChangeGameState( GameState.InProfile );
    }

    public static void CloseCollectionPage() {
        DialogController.CloseDialog( "CollectionDialog" );
        _Instance.enableScrollBar( false );

        _Instance.petInteractiveController.changePetGameState(  PetGameModeState.Profile );

        MainSceneController.ChangeGameState( GameState.InProfile );
    }

    public void enableScrollBar( bool b ) {
        scrollBarController.callEnableScrollBar( b );
    }

    public void genCollectionScrollBar() {
        GenScrollController.GenCollection();
    }

    private void genScrollBarItem() {
        GenScrollController.GenAchievementPage();
    }

    public void clickedRankBtn() {
        OpenRankPage();
    }

    private void updateProfile() {
        petNameText.text = GameData.CurrentPetData.petName;
        // No space is added, so an age of 3 reads as "3day(s)".
        petAgeText.text = GameData.CurrentPetData.age + "day(s)";

        // gender
        string genStr   = string.Empty;
        string gender   = GameData.CurrentPetData.gender;
        
        // A null gender, or any code other than M or F, leaves the gender text empty.
        if ( gender != null ) {
            switch( gender )
            {
                case "M":
                    genStr = "Male";
                    break;

                case "F":
                    genStr = "Female";
                    break;
            }
        }

        
        petGenderText.text = genStr;

        petRankingText.text = getRankingText();

        // pet size
        for(int i = 0; i < petSize.Length; i++)
        {
            // GetPetGenSize picks the highlighted icon: if it returns 1, the middle renderer gets
            // midIcon[1] and the small and big ones get their index 0 textures.
            switch (i) {
                case 0:
                    petSize[i].material.mainTexture = i == GameController.GetPetGenSize() ? smallIcon[1] : smallIcon[0];
                    break;

                case 1:
                    petSize[i].material.mainTexture = i == GameController.GetPetGenSize() ? midIcon[1] : midIcon[0];
                    break;

                case 2:
                    petSize[i].material.mainTexture = i == GameController.GetPetGenSize() ? bigIcon[1] : bigIcon[0];
                    break;
            }
        }

        // Formatted with the current culture's short date pattern.
        bdayText.text = GameData.CurrentPetData.bornTime.ToShortDateString();
    }

    /// <summary>
    /// Returns the name of the achievement whose unlock level equals the player level exactly,
    /// searching from the end so the last match wins. With unlock levels 1, 5 and 10, a level-7
    /// player gets an empty string.
    /// </summary>
    public string getRankingText() {
        int playerLv = GameData.CurrentPlayerData.playerLv;
        List<AchievementData> allRankLv = GameData.AchievementDatas;
        for (int i = allRankLv.Count - 1; i >= 0; i--) {
            if (playerLv == allRankLv[i].unlockLv)
                return allRankLv[i].achievementName;
        }
        return string.Empty;
    }

    /// <summary>
    /// For every minigame with statistics, multiplies each placing count by its mark from
    /// MiniGameDatas and adds the results. For example, 2 championships at 10 marks plus 3 finishes
    /// at 1 mark give 23. Every statistics key must also exist in MiniGameDatas.
    /// </summary>
    public float getTotalRankingMark() {

        float result = 0;
        foreach ( KeyValuePair<string, MiniGameStatistics> kvp in GameData.MiniGameStatisticsDatas ) {

            float addition = 0;
            addition += kvp.Value.numOfGetChampion * GameData.MiniGameDatas[ kvp.Key ].minigameRankingData.championMark;
            addition += kvp.Value.numOfGetSecond * GameData.MiniGameDatas[ kvp.Key ].minigameRankingData.secondMark;
            addition += kvp.Value.numOfGetThird * GameData.MiniGameDatas[ kvp.Key ].minigameRankingData.thirdMark;
            addition += kvp.Value.numOfFinishGame * GameData.MiniGameDatas[ kvp.Key ].minigameRankingData.finishMark;

            result += addition;
        }

        return result;
    }

    /// <summary>
    /// Maps each info button type to its page action; types not listed do nothing.
    /// </summary>
    public static void ClickedBtn(PetInfoBtnType pibt) {

		switch ( pibt ) {
	        case PetInfoBtnType.CloseInfo:
				CloseInfoPage();
				break;

            case PetInfoBtnType.CloseAchievement:
                CloseRankPage();
                break;

            case PetInfoBtnType.OpenAchievement:
                OpenRankPage();
                break;

            case PetInfoBtnType.OpenUnlockPage:
                OpenCollectionPage();
                break;

            case PetInfoBtnType.CloseUnlockPage:
                CloseCollectionPage();
                break;
		}
	}
}
