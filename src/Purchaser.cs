using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP listener. It registers the products, starts purchases, and turns completed store
/// transactions into saved game data and events.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{


    public static event Action OnPurchaseCompleted = () => { };
    public static event Action OnNoAdsPurchase = () => { };
    public static event Action OnUnlockAllPurchase = () => { };
    

    /// <summary>
    /// These are static, so they are shared by every instance. Start skips initialization once a
    /// controller has been stored.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public static Purchaser Instance { get; private set; }
    
    #region Purchase Variables
    /// <summary>
    /// The same ids are used as the generic product id and for both the Apple and Google store ids.
    /// Matching in ProcessPurchase uses the generic ones.
    /// </summary>
    public static string PRODUCT_NO_ADS = "noads";
    public static string PRODUCT_5k_CREDITS = "credits5k";
    public static string PRODUCT_12k_CREDITS = "credits12k";
    public static string PRODUCT_30k_CREDITS = "credits30k";
    public static string PRODUCT_UNLOCK_ALL ="unlockall";
    
    public static string PRODUCT_NO_ADS_GOOGLE = "noads";
    public static string PRODUCT_5k_CREDITS_GOOGLE = "credits5k";
    public static string PRODUCT_12k_CREDITS_GOOGLE = "credits12k";
    public static string PRODUCT_30k_CREDITS_GOOGLE = "credits30k";
    public static string PRODUCT_UNLOCK_ALL_GOOGLE ="unlockall";
    
    public static string PRODUCT_NO_ADS_APPLE = "noads";
    public static string PRODUCT_5k_CREDITS_APPLE = "credits5k";
    public static string PRODUCT_12k_CREDITS_APPLE = "credits12k";
    public static string PRODUCT_30k_CREDITS_APPLE = "credits30k";
    public static string PRODUCT_UNLOCK_ALL_APPLE ="unlockall";
    #endregion

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


        // ConfigurationBuilder allows you to specify exactly which stores your application will display in. This allows you to:
        // 1. Select which native store your app will sell through.
        // 2. Select which platforms your app will run on and how you'd like to mix and match multiple stores as needed.
        // 3. Provide product IDs on a per-store basis. This avoids the need to have arbitrary product IDs on all platforms
        
        builder.AddProduct(PRODUCT_NO_ADS, ProductType.NonConsumable, new IDs()
        {
            {PRODUCT_NO_ADS_APPLE, AppleAppStore.Name},
            {PRODUCT_NO_ADS_GOOGLE, GooglePlay.Name}
        });
        
        builder.AddProduct(PRODUCT_5k_CREDITS, ProductType.Consumable, new IDs()
        {
            {PRODUCT_5k_CREDITS_APPLE, AppleAppStore.Name},
            {PRODUCT_5k_CREDITS_GOOGLE, GooglePlay.Name}
        });
        
        builder.AddProduct(PRODUCT_12k_CREDITS, ProductType.Consumable, new IDs()
        {
            {PRODUCT_12k_CREDITS_APPLE, AppleAppStore.Name},
            {PRODUCT_12k_CREDITS_GOOGLE, GooglePlay.Name}
        });
        
        builder.AddProduct(PRODUCT_30k_CREDITS, ProductType.Consumable, new IDs()
        {
            {PRODUCT_30k_CREDITS_APPLE, AppleAppStore.Name},
            {PRODUCT_30k_CREDITS_GOOGLE, GooglePlay.Name}
        });
        
        builder.AddProduct(PRODUCT_UNLOCK_ALL, ProductType.NonConsumable, new IDs()
        {
            {PRODUCT_UNLOCK_ALL_APPLE, AppleAppStore.Name},
            {PRODUCT_UNLOCK_ALL_GOOGLE, GooglePlay.Name}
        });

        // Initialization is asynchronous. The result arrives in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both fields are set only in OnInitialized, so this stays false after a failed
    /// initialization.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Applies the same effects as the no-ads branch of ProcessPurchase, without going through any
    /// store.
    /// </summary>
    public void TestBuyNoAds()
    {
        DataController.Instance.SaveData("isAdsEnabled", 0);
        OnNoAdsPurchase?.Invoke();
        OnPurchaseCompleted?.Invoke();
    }
    
    public void BuyNoAds()
    {
       BuyProductID(PRODUCT_NO_ADS);
    }
    public void Buy5kCredits()
    {
        BuyProductID(PRODUCT_5k_CREDITS);
    }

    public void Buy12kCredits()
    {
        BuyProductID(PRODUCT_12k_CREDITS);
    }

    public void Buy30kCredits()
    {
        BuyProductID(PRODUCT_30k_CREDITS);
    }

    public void BuyUnlockAll()
    {
        BuyProductID(PRODUCT_UNLOCK_ALL);
    }
    
    /// <summary>
    /// Does nothing except log when the store is not ready or the product is unknown or
    /// unavailable. The outcome of a started purchase comes later through ProcessPurchase or
    /// OnPurchaseFailed.
    /// </summary>
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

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
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is requested only on iPhone and macOS players. Other platforms just log.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // The callback only logs. Restored items are delivered through ProcessPurchase.
            apple.RestoreTransactions((result) => { Debug.Log("RestorePurchases continuing: " + result +". If no further messages, no purchases available to restore."); });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    
    

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// There is no retry here. InitializePurchasing can be called again, because IsInitialized
    /// stays false.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Compares the product definition id ordinally against the generic ids. Credits are added
    /// straight to the saved "cash" value rather than through Profile; for example, the 12k product
    /// adds 12500. OnPurchaseCompleted then lets listeners reload.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A non-consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NO_ADS, StringComparison.Ordinal))
        {
            Debug.Log("Great news, you bought NO ADS");
            DataController.Instance.SaveData("isAdsEnabled", 0);
            OnNoAdsPurchase?.Invoke();
            OnPurchaseCompleted?.Invoke();
        }
        
        // A consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_5k_CREDITS, StringComparison.Ordinal))
        {
            Debug.Log("Great news, you bought 5k credits");
            var temp = DataController.Instance.LoadIntData("cash");
            temp += 5000;
            DataController.Instance.SaveData("cash",temp);
            OnPurchaseCompleted?.Invoke();
        }
        
        // A consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_12k_CREDITS, StringComparison.Ordinal))
        {
            Debug.Log("Great news, you bought 12k credits");
            var temp = DataController.Instance.LoadIntData("cash");
            temp += 12500;
            DataController.Instance.SaveData("cash",temp);
            OnPurchaseCompleted?.Invoke();
        }
        
        // A consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_30k_CREDITS, StringComparison.Ordinal))
        {
            Debug.Log("Great news, you bought 30k credits");
            var temp = DataController.Instance.LoadIntData("cash");
            temp += 30000;
            DataController.Instance.SaveData("cash", temp);
            OnPurchaseCompleted?.Invoke();
        }
        
        // A non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_UNLOCK_ALL, StringComparison.Ordinal))
        {
            Debug.Log("Great news, you bought Unlock All skins");
            OnUnlockAllPurchase?.Invoke();
            OnPurchaseCompleted?.Invoke();
        }
        else
        {
            // Complete is returned on every path, including unrecognized ids, so the store
            // finishes the transaction and does not deliver it again.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
