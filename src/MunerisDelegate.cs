/*
 * Callback objects for the Muneris SDK: they turn received messages and offers into vendor points
 * on GameController, allow every takeover, and close the loading dialog when a purchase succeeds
 * or fails. Each class only logs and forwards to other controllers and keeps no state of its own.
 */
using System;
using UnityEngine;
using static Muneris;

#region MessageListener
//============================================================
//						Message	
//============================================================
class MunerisMessageDelegate : MessageListener
{
    public void OnMessagesFailed(string error)
    {
        Debug.LogError("Failed to receive messages: " + error);
    }

    public void OnMessagesReceived(Message[] messages)
    {
        Debug.Log("- OnMessagesReceived: " + messages.Length);

        // An empty batch is logged and ignored; otherwise only earn-credit messages grant points,
        // and any other type is just logged.
        if (messages.Length == 0)
        {
            Debug.Log("No messages...");
            return;
        }

        foreach (Message message in messages)
        {
            Debug.Log("- Message Type: " + message.getMessageType());

            if (message.getMessageType() == MessageType.MESSAGE_EARN_CREDITS)
            {
                Debug.Log("You have received " + message.GetCredits() + " points!");
                // Credits are cast to int, which drops any fractional part before the points are
                // added.
                GameController.GetInstance().getVenderPoints((int)message.GetCredits());
                FlurryController.LogEvent("Get Muneris Points");
            }
        }
    }
}
#endregion

#region OfferListener
//============================================================
//						Offer	
//============================================================
class MunerisOfferDelegate : TakeoverListener, MessageListener, OfferListener
{
    #region TakeoverListener callbacks
    public void DidFailedToLoadTakeover()
    {
        Debug.LogError("Takeover load has failed");
    }

    public void DidFinishedLoadingTakeover()
    {
        Debug.Log("Takeover has finished loading");
    }

    public void OnDismissTakeover()
    {
        Debug.Log("Takeover has been dismissed");
    }

    /// <summary>
    /// Returning true lets every takeover display.
    /// </summary>
    public bool ShouldShowTakeover()
    {
        return true;
    }
    #endregion

    public void OnMessagesFailed(string error)
    {
        Debug.LogError(error);
    }

    /// <summary>
    /// Unlike the message delegate, every message here grants its credits regardless of type, and
    /// no analytics event is sent.
    /// </summary>
    public void OnMessagesReceived(Message[] msg)
    {
        foreach (Message message in msg)
        {
            Debug.Log("Offer Listener - Got credits: " + message.GetCredits());
            GameController.GetInstance().getVenderPoints((int)message.GetCredits());
        }
    }

}
#endregion


#region TakeoverListenerBoundable
//============================================================
//						Takeover	
//============================================================
class MunerisTakeoverDelegate : TakeoverListener
{
    public void DidFailedToLoadTakeover()
    {
        Debug.LogError("Takeover load has failed");
    }

    public void DidFinishedLoadingTakeover()
    {
        Debug.Log("Takeover has finished loading");
    }

    public void OnDismissTakeover()
    {
        Debug.Log("Takeover has been dismissed");
    }

    public bool ShouldShowTakeover()
    {
        return true;
    }
}
#endregion




#region IapListener
//============================================================
//							Purchase 
//============================================================
class MunerisPurchaseDelegate : IapListener
{
    public void IapSuccess(string itemName)
    {
        Debug.Log("Purchase was successful: " + itemName);
        // Both outcomes close the dialog named LoadingDialog; only success passes the item name on
        // to GameController.
        DialogController.CloseDialog("LoadingDialog");
        GameController.GetInstance().OnPurchaseProductDone(itemName);
        // The event name is the string from GetPurchaseFlurryEventSuffix, then the item name, then
        // a quoted word for the result.
        FlurryController.LogEvent(PurchaseManager.GetPurchaseFlurryEventSuffix() + itemName + "\" purchased");
    }

    public void IapFailed(string itemName)
    {
        Debug.Log("Purchase has failed: " + itemName);
        DialogController.CloseDialog("LoadingDialog");
        FlurryController.LogEvent(PurchaseManager.GetPurchaseFlurryEventSuffix() + itemName + "\" failed");
    }
}
#endregion
