using UnityEngine;

/// <summary>
/// The options page, on the title screen and in the main scene: sound, music, notifications,
/// Facebook login, support and more games. Sound and music are kept by AudioController,
/// notifications by NotificationViewController, the login by SocialNetworkingController; the page
/// only switches them and shows their states.
/// Sits on an active object: the main scene's "OptionsDialog" starts inactive and would not wake it.
/// </summary>
public class OptionsController : MonoBehaviour {

	public TextMesh sfxText;
	public TextMesh bgmText;
	public TextMesh notificationText;
	public TextMesh loginFBText;

	public string supportURL = "mailto:support@example.com";

	private static OptionsController _Instance;

	void Awake() {
		if(FindObjectsOfType(typeof(OptionsController)).Length > 1) {
			Debug.LogWarning("More than 1 Options Controller");
			DestroyImmediate(gameObject);
			return;
		}
		_Instance = this;
		// The login may come back later than the tap, and AskForLoginFB stops listening once its
		// reward is paid.
		SocialNetworkingController.OnSuccessedLogin += UpdateBtnsDisplay;
	}

	void OnDestroy() {
		if(_Instance != this) return;
		SocialNetworkingController.OnSuccessedLogin -= UpdateBtnsDisplay;
		_Instance = null;
	}

	/// <summary>
	/// Title screen: TitleScreenController shows the page object itself, then calls this.
	/// </summary>
	public void openOptionsPage() {
		_Instance = this;
		updateBtnsDisplay();
	}

	/// <summary>
	/// Main scene: GameViewController has already hidden the HUD and set GameState.InOptions.
	/// </summary>
	public static void OpenOptionsPage() {
		_Instance.openOptionsPage();
		DialogController.OpenDialog("OptionsDialog");
	}

	public static void CloseOptionsPage() {
		DialogController.CloseDialog("OptionsDialog");
		GameViewController.DisplayUISet(GameViewMode.MainMenuDisplay);
		MainSceneController.ChangeGameState(GameState.InGameMode);
	}

	/// <summary>
	/// Does nothing in a scene without the page.
	/// </summary>
	public static void UpdateBtnsDisplay() {
		if(_Instance == null) return;
		_Instance.updateBtnsDisplay();
	}

	private void updateBtnsDisplay() {
		sfxText.text = onOffText(AudioController.GetAudioController().isSoundOn);
		bgmText.text = onOffText(AudioController.GetAudioController().isMusicOn);
		notificationText.text = onOffText(NotificationViewController.IsNotificationOn());
		loginFBText.text = SocialNetworkingController.IsLoggedIn() ? "Logout" : "Login";
	}

	private string onOffText(bool b) {
		return b ? "ON" : "OFF";
	}

	public static void ClickedBtn(OptionsBtnType obt) {
		// Played before the switch, so turning the sound off still clicks.
		AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);

		switch(obt) {
			case OptionsBtnType.SFX:
				AudioController.ToggleSound();
				break;
			case OptionsBtnType.BGM:
				AudioController.ToggleMusic();
				break;
			case OptionsBtnType.Notification:
				NotificationViewController.ToggleNotification();
				break;
			case OptionsBtnType.LoginFB:
				// A successful login raises OnSuccessedLogin, which AskForLoginFB pays its reward on.
				if(SocialNetworkingController.IsLoggedIn()) {
					SocialNetworkingController.Logout();
				} else {
					SocialNetworkingController.LoginWithRequestedPermissions();
				}
				break;
			case OptionsBtnType.Support:
				Application.OpenURL(_Instance.supportURL);
				break;
			case OptionsBtnType.MoreGame:
				Muneris.ShowMoreApps();
				break;
		}

		UpdateBtnsDisplay();
	}

	/// <summary>
	/// The main scene's dialog; the title screen closes its page with TitleScreenBtnType.CloseOptionsBtn.
	/// </summary>
	public static void ClickedBtn(OptionsDialogBtnType odbt) {
		switch(odbt) {
			case OptionsDialogBtnType.Close:
				AudioController.PlayOneShot(AudioClipID.SFX_Close_Button);
				CloseOptionsPage();
				break;
		}
	}
}
