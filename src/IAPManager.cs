using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Purchasing;


/// <summary>
/// Unity IAP listener for the single non-consumable no-ads product.
/// </summary>
public class IAPManager : MonoBehaviour , IStoreListener
{
    /// <summary>
    /// These are static, so the store connection is shared by every IAPManager and outlives any one
    /// instance.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private Dictionary<string, string> ProductPrice;

    private Common.ITEM_TYPE curItemPurchase;

    static Action<bool> ti;
    static Action<bool> tj;
    


    ///---------///public for manager

    public void Init()
    {
        // Init only builds a store when none is connected yet. Initialization is asynchronous, so
        // IsInitialized stays false until OnInitialized runs.
        if (m_StoreController == null)
        {
            this.InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(Common.PRODUCT_NOADS, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);

        // This is created after Initialize has been called, and stays null until then.
        // GetItemPrice checks for null before reading it.
        ProductPrice = new Dictionary<string, string>();
    }



    public bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Only REMOVE_ADS maps to a product. Other item types are ignored without a log.
    /// </summary>
    public void BuyAsset(Common.ITEM_TYPE type)
    {
        switch(type)
        {
            case Common.ITEM_TYPE.REMOVE_ADS:
                {
                    BuyProductID(Common.PRODUCT_NOADS);
                    break;
                }
            default : break;
        }
    }

    /// <summary>
    /// Runs the same Apple restore as RestorePurchases and also logs whether the first phase
    /// succeeded. Other platforms only log.
    /// </summary>
    public void Refund()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                if (result)
                {
                    Debug.Log("restore Succes");
                }
                else
                {
                    Debug.Log("restore Fail");
                }
                // The first phase of restoration. If no more responses are received on ProcessPurchase then no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // A product missing from the catalog or not purchasable is logged and skipped, and no
            // failure callback runs.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Restored and new purchases both arrive here. Returning Complete for every product,
    /// unrecognized ones too, tells the store the transaction is finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, Common.PRODUCT_NOADS, StringComparison.Ordinal))
        {

            Manager.Firebase.LogEventWithUser( Common.FIREBASE_LOG_BUY_REMOVE_ADS_DONE);

            // The IsRemoveAds setter does not save, so the flag is written to PlayerPrefs here to
            // last past a restart.
            Manager.Game.IsRemoveAds = true;
            PlayerPrefs.SetInt(Common.PREF_IS_REMOVE_ADS, 1);

            Manager.UI.mainMenuScreen.removeAdsBt.gameObject.SetActive(false);
            // Hides the banner that is already showing. Later ad requests check IsRemoveAds and
            // stop.
            Manager.ADS.RemoveAds();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }


    // ---

    string GetPrice(string productId)
    {
        // Returns null when the store is not connected. It also returns null when the lookup
        // throws, as happens when WithID finds no product.
        string price = null;
        if (m_StoreController != null)
        {
            try
            {
                price = (m_StoreController.products.WithID(productId).metadata.localizedPrice).ToString();
                Debug.Log("Price: " + price);
            }
            catch
            {
                Debug.Log("Get local price error");
            }
        }
        return price;
    }

    public string GetItemPrice(Common.ITEM_TYPE type)
    {
        switch (type)
        {
            case Common.ITEM_TYPE.REMOVE_ADS:
                string price;
                if (ProductPrice != null && ProductPrice.TryGetValue(Common.PRODUCT_NOADS, out price))
                {
                    return price;
                }
                return GetPrice(Common.PRODUCT_NOADS);
            default: break;
        }
        // Item types without a product report the price as "0".
        return "0";
    }
}
