/// <summary>
/// The main HUD's way into the options page; the page itself is OptionsController.
/// </summary>
public static class OptionsViewController {

	public static void OpenOptionsPage() {
		OptionsController.OpenOptionsPage();
	}
}
