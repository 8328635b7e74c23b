// Stands in for Prime31's EtceteraAndroidManager, which raises the plugin's events when the person
// answers a native alert or review prompt. No person answers here: a test raises them with the
// Raise... methods, as a tap on the matching button would.
using System;

public static class EtceteraAndroidManager
{
    /// <summary>Raised with the text of the alert button that was tapped.</summary>
    public static event Action<string> alertButtonClickedEvent;
    public static event Action askForReviewDontAskAgainEvent;
    public static event Action askForReviewRemindMeLaterEvent;
    public static event Action askForReviewWillOpenMarketEvent;

    public static void RaiseAlertButtonClicked(string buttonText)
    {
        if (alertButtonClickedEvent != null)
            alertButtonClickedEvent(buttonText);
    }

    public static void RaiseAskForReviewDontAskAgain()
    {
        if (askForReviewDontAskAgainEvent != null)
            askForReviewDontAskAgainEvent();
    }

    public static void RaiseAskForReviewRemindMeLater()
    {
        if (askForReviewRemindMeLaterEvent != null)
            askForReviewRemindMeLaterEvent();
    }

    public static void RaiseAskForReviewWillOpenMarket()
    {
        if (askForReviewWillOpenMarketEvent != null)
            askForReviewWillOpenMarketEvent();
    }
}
