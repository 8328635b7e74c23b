// Stands in for the Muneris SDK: banner ads, takeovers, the offer wall, messages (credits),
// more apps, actions and in-app purchase. No network and nothing is shown:
// - banners and takeovers fail to load (the listener is told so); HasOffers() is false and the
//   offer wall does not load unless a test has put credits in PendingMessages, which it then pays;
// - CheckMessages hands over only the messages a test has put in PendingMessages;
// - RequestPurchase answers unpaid (IapFailed) unless a test has set PurchasePays;
// - every call is recorded in Calls, e.g. "CompleteAction(4)".
// The listener interfaces are nested so the game can say `using static Muneris;`.
using System;
using System.Collections.Generic;

public static class Muneris
{
    public enum AdAlignment { TOP }

    public enum MessageType { MESSAGE_EARN_CREDITS }

    /// <summary>A message from the service; an earn-credits message carries a number of credits.</summary>
    public class Message
    {
        private readonly MessageType _type;
        private readonly double _credits;

        public Message(MessageType type, double credits)
        {
            _type = type;
            _credits = credits;
        }

        public MessageType getMessageType() { return _type; }

        public double GetCredits() { return _credits; }
    }

    public interface AdListener
    {
        void OnBannerLoaded();
        void OnBannerFailed(string error);
        void OnBannerClosed();
    }

    public interface TakeoverListener
    {
        void DidFailedToLoadTakeover();
        void DidFinishedLoadingTakeover();
        void OnDismissTakeover();
        bool ShouldShowTakeover();
    }

    public interface MessageListener
    {
        void OnMessagesFailed(string error);
        void OnMessagesReceived(Message[] messages);
    }

    /// <summary>The offer wall is shown as a takeover and pays its credits as messages.</summary>
    public interface OfferListener : TakeoverListener, MessageListener
    {
    }

    public interface IapListener
    {
        void IapSuccess(string itemName);
        void IapFailed(string itemName);
    }

    /// <summary>Every SDK call, in order, as "Name(arg, ...)".</summary>
    public static readonly List<string> Calls = new List<string>();

    /// <summary>Set by a test so that RequestPurchase pays (default: it answers unpaid).</summary>
    public static bool PurchasePays;

    /// <summary>Messages waiting for the next CheckMessages; a test adds them (e.g. earned credits).</summary>
    public static readonly List<Message> PendingMessages = new List<Message>();

    public static void LoadAds(string zone, AdListener listener, AdAlignment alignment)
    {
        Calls.Add("LoadAds(" + zone + ", " + alignment + ")");
        if (listener != null)
            listener.OnBannerFailed("no banner in this build");
    }

    public static void CloseAds()
    {
        Calls.Add("CloseAds()");
    }

    public static void LoadTakeover(string zone, TakeoverListener listener)
    {
        Calls.Add("LoadTakeover(" + zone + ")");
        if (listener != null)
            listener.DidFailedToLoadTakeover();
    }

    public static bool HasOffers()
    {
        return false;
    }

    public static void ShowOffers(OfferListener listener)
    {
        Calls.Add("ShowOffers()");
        if (listener == null)
            return;
        if (PendingMessages.Count == 0)
        {
            listener.DidFailedToLoadTakeover();
            return;
        }
        // Credits a test has handed over are paid as if the player completed offers on the wall.
        listener.DidFinishedLoadingTakeover();
        Message[] credits = PendingMessages.ToArray();
        PendingMessages.Clear();
        listener.OnMessagesReceived(credits);
    }

    public static void ShowMoreApps()
    {
        Calls.Add("ShowMoreApps()");
    }

    public static void CompleteAction(string actionId)
    {
        Calls.Add("CompleteAction(" + actionId + ")");
    }

    /// <summary>Hands the pending messages of the asked types to the listener (an empty array when there are none).</summary>
    public static void CheckMessages(MessageType[] types, MessageListener listener)
    {
        Calls.Add("CheckMessages()");
        List<Message> delivered = new List<Message>();
        foreach (Message m in PendingMessages)
        {
            if (types == null || Array.IndexOf(types, m.getMessageType()) >= 0)
                delivered.Add(m);
        }
        foreach (Message m in delivered)
            PendingMessages.Remove(m);
        if (listener != null)
            listener.OnMessagesReceived(delivered.ToArray());
    }

    public static void RequestPurchase(string productId, IapListener listener)
    {
        Calls.Add("RequestPurchase(" + productId + ")");
        if (listener == null)
            return;
        if (PurchasePays)
            listener.IapSuccess(productId);
        else
            listener.IapFailed(productId);
    }
}
