/// <summary>
/// Declares the enumerations the rest of the program uses to name game and pet states, button
/// actions, dialog kinds, currencies, shop categories and tap-target results. No member has an
/// explicit value, so each value is the member's position counted from zero. Inserting or
/// reordering members therefore renumbers every member after it. TipsType is both the key of
/// TipsSystem's table of next allowed showing times and the selector of which tip text ShowGameTips
/// sends.
/// </summary>
public enum AnimalState {
	Idle,
	Walking,
}

public enum AnimationStates {
	AnimationStart,
	AnimationPlaying,
	AnimationLooping,
	AnimationEnd,
}

public enum ComicBtnType {
	NextPage,
	PreviousPage,
	Close,
}

public enum ConvertGameCoinsBtnType {
	Pack0,
	Pack1,
	Pack2,
	Pack3,
	Pack4,
	Pack5,
	/// <summary>
	/// CustomPack comes after the six numbered packs, so its value is 6.
	/// </summary>
	CustomPack,
}

public enum CurrencyBtnType {
	NotEnoughCoinsConfirm,
	NotEnoughCoinsCancel,
	NoEnoughPCoinsConfirm,
	NotEnoughPCoinsCancel,
}

public enum CurrencyDialogBtnType {
	CloseConventPage,
	ClosePurchasePage,
	ToConvertPage,
	ToPurchasePage,
}

public enum CurrencyType {
	BasicCoin,
	PremiumCoin,
	/// <summary>
	/// Length is the last member, so its value, 2, equals the number of currencies declared before
	/// it; a currency inserted above it keeps that match, and one added after it does not.
	/// </summary>
	Length,
}

public enum DetectorType {
	TriggerCheck,
	MissDetector,
}

public enum ExpType {
	ShopExp,
	Happiness,
	Food,
	BeautyExp,
	AdditionalBeauty,
	Coins,
}

public enum FeedBtnType {
	Close,
}

public enum GameState {
	InOwnBehaviourMode,
	InGameMode,
	InPettingMode,
	InFeedMode,
	InJobsMode,
	InPlayMode,
	InShowSelection,
	InShop,
	InProfile,
	InRankPage,
	InGameShow,
	InInteractive,
	InInstantFinishDialog,
	InOptions,
	InCollection,
}

public enum GameViewBtnType {
	Petting,
	Feed,
	Play,
	Job,
	Shop,
	Show,
	Options,
	SwitchMenu,
	Profile,
	BuyPCoins,
	ConvertCoins,
	LeaveGameMode,
	ZoomIn,
	ZoomOut,
	FillEnergy,
	Tutorial,
	OpenClock,
	QuestDialog,
}

public enum GameViewMode {
	CallMainMenuBtn,
	MainMenuDisplay,
	HideMainShowStatus,
	HideAll,
}

public enum JobBtnType {
	Close,
}

public enum MiniGameDialogBtnType {
	Gold,
	Silver,
	Bronze,
	Appreciation,
	Open,
	Wait,
	Lock,
	Finished,
}

public enum MiniGameOptionsBtnType {
	Pause,
	Resume,
	Quit,
}

public enum MiniGameState {
	Ready,
	Stage1,
	FinishPose,
	Result,
}

public enum NoticeDialogBtnType {
	CloseDialog,
	CloseDialog2,
	CloseBeautyLvUpDialog,
	CloseShopLvUpDialog,
	CloseShowFinishNoticeDialog,
}

public enum OptionsBtnType {
	SFX,
	BGM,
	Support,
	MoreGame,
	LoginFB,
	Notification,
}

public enum OptionsDialogBtnType {
	Close,
}

public enum PetBehaviour {
	Idle,
	Walk,
	Sleep,
	Run,
	None,
}

public enum PetGameModeState {
	Idle,
	Petting,
	Feed,
	Jobs,
	Play,
	Run,
	Show,
	Shop,
	Profile,
	Happy,
	Interactive,
	Collection,
	None,
}

public enum PetInfoBtnType {
	CloseInfo,
	CloseAchievement,
	OpenAchievement,
	OpenUnlockPage,
	CloseUnlockPage,
}

public enum PetOwnBehaviourState {
	MoveByBehaviour,
	MoveToTarget,
}

public enum PetState {
	OwnBehaviourMode,
	PlayerGameMode,
}

public enum PetToTargetBehaviour {
	Walk,
	Run,
}

public enum PlayBtnType {
	Close,
}

public enum PopUpBtnType {
	PreviousPage,
	NextPage,
	Close,
	LoginFaceBook,
}

public enum PopUpDialogType {
	Tutor,
	Oscar,
	Emma,
	Jamie,
	CatLvUp,
	StarLvUp,
	PopUpMsg,
	FacebookLogin,
	Loading,
}

public enum PurchaseBtnType {
	Product0,
	Product1,
	Product2,
	Product3,
	Product4,
	Tapjoy,
	Offer1,
	Offer2,
	/// <summary>
	/// Product5 to Product9 come after Tapjoy, Offer1 and Offer2, so their values are 8 to 12
	/// rather than 5 to 9; casting the number 5 to this enum gives Tapjoy.
	/// </summary>
	Product5,
	Product6,
	Product7,
	Product8,
	Product9,
}

public enum QuestBtnType {
	CloseQuestDialog,
	CloseQuestCompletedDialog,
}

public enum RequestType {
	Energy,
	Coins,
	PremiumCoins,
}

public enum ShopBtnType {
	Close,
}

public enum ShopCategoryType {
	Clothes,
	Collars,
	Skins,
	Hats,
	Tails,
	Toys,
}

public enum ShowBtnType {
	Close,
}

public enum ShowResultBtnType {
	InstantFinish,
	CancelInstantFinish,
	CloseResult,
}

public enum TapTargetSize {
	BlueBig,
	BlueMiddle,
	BlueSmall,
	RedBig,
	RedMiddle,
	RedSmall,
}

public enum TapTargetType {
	Miss,
	Good,
	Perfect,
}

public enum TestBehaivourType {
	walk,
	idle,
}

public enum TipsType {
	/// <summary>
	/// ShowGameTips has one case for each member; FreeMode and CommandMode are also capped at three
	/// showings by stored counters, and the others are limited only by the five-minute gap unless
	/// the call is forced.
	/// </summary>
	Feed,
	Play,
	Train,
	MiniGame,
	Shopping,
	RefillEnergy,
	DoQuest,
	FreeMode,
	CommandMode,
	BackToFacebook,
}

public enum TitleScreenBtnType {
	Game,
	Options,
	MoreGame,
	CloseOptionsBtn,
}

public enum TitleScreenDialogBtnType {
	SelectCatOK,
	SelectCatCancel,
	SelectSexOK,
	SelectSexCancel,
	NamingOK,
	NamingCancel,
	WarningOk,
	CancelKeyboard,
}

public enum TitleScreenState {
	Title,
	Continous,
	SelectCat,
	SelectSex,
	Naming,
	Options,
	MoreGame,
}

public enum TutorBtnType {
	ToTarget,
	CloseDialog,
}

public enum TweeningType {
	Move,
	Scale,
	Hide,
}
