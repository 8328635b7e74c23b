/*
 * Keeps one persistent purchase component that forwards product purchase requests to Muneris and
 * logs them through FlurryController. OnPurchaseLoading is raised before each request is sent.
 */
using System;
using UnityEngine;

public class PurchaseManager : MonoBehaviour
{
    public static event System.Action OnPurchaseLoading;
    private static PurchaseManager _Instance;

    public static PurchaseManager GetInstance()
    {
        return _Instance;
    }

    /// <summary>
    /// Later duplicates destroy themselves; the first instance survives scene loads through
    /// DontDestroyOnLoad.
    /// </summary>
    void Awake()
    {
        if (FindObjectsOfType(typeof(PurchaseManager)).Length > 1)
        {
            Debug.LogWarning("More than 1 PurchaseManager Manager");
            DestroyImmediate(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        _Instance = this;
    }


    public void purchaseProduct(int index)
    {
        if (OnPurchaseLoading != null)
        {
            OnPurchaseLoading.Invoke();
        }
        

        // The index is sent as its decimal string to serve as the product id.
        Muneris.RequestPurchase(index.ToString(), new MunerisPurchaseDelegate());

        FlurryController.LogEvent("In App Purchase", "Step", "Enter in App Purchase");
        // Example in the editor with index 2: editoriap: package "2" selected.
        FlurryController.LogEvent(GetPurchaseFlurryEventSuffix() + index + '"' + " selected");
    }

    /// <summary>
    /// Requires Awake to have run, since _Instance is null before that.
    /// </summary>
    public static void PurchaseInAppProduct(int index)
    {
        _Instance.purchaseProduct(index);
    }

    public static string GetPurchaseFlurryEventSuffix()
    {
        if (Application.platform == RuntimePlatform.Android)
        {			
            if(CurrentPlatformSetting.currentPlatform == Platform.Amazon)
            {
                return "amazoniap: package " + '"';
            }
            else
            {
                return "googleiap: package " + '"';
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "itunesiap: package " + '"';
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            return "editoriap: package " + '"';
        }
        return "iap: package " + '"';
    }
}
