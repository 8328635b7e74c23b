// Stands in for Prime31's EtceteraAndroid plugin (native Android alert, review prompt and toast).
// Nothing is drawn: what would be shown is kept in LastAlert, LastReviewPrompt and LastToast.
// A person's answer is raised by a test through EtceteraAndroidManager.
public static class EtceteraAndroid
{
    /// <summary>A two-button native alert.</summary>
    public class Alert
    {
        public string Title;
        public string Message;
        public string PositiveButton;
        public string NegativeButton;
    }

    /// <summary>The "rate this app" prompt.</summary>
    public class ReviewPrompt
    {
        public string Title;
        public string Message;
        public string BundleId;
    }

    /// <summary>A toast message.</summary>
    public class Toast
    {
        public string Text;
        public bool UseShortDuration;
    }

    public static Alert LastAlert;
    public static ReviewPrompt LastReviewPrompt;
    public static Toast LastToast;

    public static void showAlert(string title, string message, string positiveButton, string negativeButton)
    {
        LastAlert = new Alert { Title = title, Message = message, PositiveButton = positiveButton, NegativeButton = negativeButton };
    }

    public static void askForReviewNow(string title, string message, string bundleId)
    {
        LastReviewPrompt = new ReviewPrompt { Title = title, Message = message, BundleId = bundleId };
    }

    public static void showToast(string text, bool useShortDuration)
    {
        LastToast = new Toast { Text = text, UseShortDuration = useShortDuration };
    }
}
