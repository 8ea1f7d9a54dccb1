using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;

/// <summary>
/// Singleton that registers six consumable coin packs with Unity IAP and credits the player when
/// the store reports a purchase through the IStoreListener callbacks.
/// </summary>
public class PurchaseManager : MonoBehaviour ,IStoreListener
{
    private AndroidJavaObject purchaseManager = null;

    private static PurchaseManager mInstance = null;
    public static PurchaseManager Instance
    {
        get { return mInstance; }

    }
    public static bool IsAlive
    {
        get
        {
            return mInstance != null;
        }
    }
    /// <summary>
    /// Keyed by ProductID. Dictionary.Add throws on a duplicate key, so an info must be
    /// unregistered before another with the same ID is registered.
    /// </summary>
    private Dictionary<string, PurchaseInfo> mPurchaseInfoList = new Dictionary<string, PurchaseInfo>();

    /// <summary>
    /// ProcessPurchase compares these IDs ordinally against the purchased product's ID, so each one
    /// must match the store's identifier exactly.
    /// </summary>
    public static string kProductIDCoin1000 = "jp.raldatia.golf2.coin1000";
    public static string kProductIDCoin3000 = "jp.raldatia." +
"golf2.coin300" + "0";
    public static string kProductIDCoin5000 = "jp.raldatia." +
"golf" + "2.coin" + "5000";
    public static string kProductIDCoin10000 = "jp.raldatia." + 'g' + "olf2" + "." + 'c' + 'o' + "i" + 'n' + "10000";
    public static string kProductIDCoin30000 = "jp.raldatia.golf2.coin30000";
    public static string kProductIDCoin60000 = "jp.raldatia.golf2.coin60000";

    /// <summary>
    /// Static, so the store connection outlives this component. Start skips initialization when an
    /// earlier instance already set it.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    [SerializeField]
    private GameObject filter;

	// Use this for initialization
	void Awake ()
    {
        // Only the first instance is kept across scene loads. Copies that arrive with later scenes
        // are destroyed, so Instance keeps pointing at the first one.
        if(mInstance == null)
        {
            mInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        if(Application.isEditor)
        {
            return;
        }
    }

    private void Start()
    {
        if(m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.Configure<IGooglePlayConfiguration>()
            .SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        //識別子
        builder.AddProduct(kProductIDCoin1000, ProductType.Consumable);
        builder.AddProduct(kProductIDCoin3000, ProductType.Consumable, new IDs{
                { kProductIDCoin3000, GooglePlay.Name },
                { kProductIDCoin3000, AppleAppStore.Name }
            }
        );
        builder.AddProduct(kProductIDCoin5000, ProductType.Consumable, new IDs{
                { kProductIDCoin5000, GooglePlay.Name },
                { kProductIDCoin5000, AppleAppStore.Name }
            }
        );
        builder.AddProduct(kProductIDCoin10000, ProductType.Consumable, new IDs{
                { kProductIDCoin10000, GooglePlay.Name },
                { kProductIDCoin10000, AppleAppStore.Name }
            }
        );
        builder.AddProduct(kProductIDCoin30000, ProductType.Consumable, new IDs{
                { kProductIDCoin30000, GooglePlay.Name },
                { kProductIDCoin30000, AppleAppStore.Name }
            }
        );
        builder.AddProduct(kProductIDCoin60000, ProductType.Consumable, new IDs{
                { kProductIDCoin60000, GooglePlay.Name },
                { kProductIDCoin60000, AppleAppStore.Name }
            }
        );
        // Initialization is asynchronous and reports back through OnInitialized or
        // OnInitializeFailed. Until then, BuyProductID only logs and returns.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// OnInitialized sets both references together, so a null in either one means initialization
    /// has not finished.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyCoin1000()
    {
        BuyProductID(kProductIDCoin1000);
    }

    public void BuyCoin3000()
    {
        BuyProductID(kProductIDCoin3000);
    }
    public void BuyCoin5000()
    {
        BuyProductID(kProductIDCoin5000);
    }
    public void BuyCoin10000()
    {
        BuyProductID(kProductIDCoin10000);
    }
    public void BuyCoin30000()
    {
        BuyProductID(kProductIDCoin30000);
    }
    public void BuyCoin60000()
    {
        BuyProductID(kProductIDCoin60000);
    }

    /// <summary>
    /// Every failure path here only writes to the log. The player sees nothing, and no purchase
    /// callback follows.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    /// <summary>
    /// Throws if an info with the same ProductID is already registered.
    /// </summary>
    public void RegisterPurchaseInfo(PurchaseInfo info)
    {
        mPurchaseInfoList.Add(info.ProductID, info);
    }

    public void UnregisterPurchaseInfo(PurchaseInfo info)
    {
        // Removes by ID, so any info carrying that ID drops the registered entry.
        mPurchaseInfoList.Remove(info.ProductID);
    }

    public void StartPurchase(PurchaseInfo info)
    {
        // In the editor the purchase is granted at once, so registered listeners can be exercised
        // without a store.
        if(Application.isEditor)
        {
            Purchased(info.ProductID);
            CompletePurchase(string.Empty);
            return;
        }

        filter.SetActive(true);
        purchaseManager.Call("StartPurchase", info.ProductID);

        // The filter is switched off again right after the call, without waiting for any result.
        CompletePurchase(string.Empty);
    }

    public void StartRestore()
    {
        if (Application.isEditor)
        {
            CompleteRestore(string.Empty);
            return;
        }

        filter.SetActive(true);

        CompleteRestore(string.Empty);
    }

    /// <summary>
    /// Only a registered info receives OnPurchased. An unknown ID is just logged.
    /// </summary>
    public void Purchased(string productID)
    {
        if (mPurchaseInfoList.ContainsKey(productID))
        {
            mPurchaseInfoList[productID].OnPurchased();
        }
        Debug.Log("Purchased: " + productID);
    }

    public void CompletePurchase(string msg)
    {
        filter.SetActive(false);

        Debug.Log("CompletePurchase");
    }

    public void CancelPurchase(string productID)
    {
        filter.SetActive(false);

        Debug.Log("CancelPurchase" + productID);
    }

    public void CancelRestore(string productID)
    {
        filter.SetActive(false);

        Debug.Log("CancelRestore");
    }

    public void CompleteRestore(string msg)
    {
        filter.SetActive(false);

        Debug.Log("CompleteRestore");
    }

    IEnumerator WaitComplete()
    {
        yield return new WaitForSeconds(1.0f);


    }

    /// <summary>
    /// IsUpgrade is only ever set to true here. Later purchases leave it unchanged.
    /// </summary>
    public void PurchasedUpgrade()
    {
        if(!Singleton<Game>.Instance.IsUpgrade)
        {
            Singleton<Game>.Instance.IsUpgrade = true;
        }
    }

    /// <summary>
    /// Storing both references is what makes IsInitialized true. Purchases requested before this
    /// point are only logged.
    /// </summary>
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
        // Purchasing set-up has not succeeded. Check inspector for errors.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    //購入品判定
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDCoin1000, StringComparison.Ordinal))
        {
            Singleton<SoundManager>.Instance.PlaySE("Coin");
            if (!Singleton<Game>.Instance.SystemData.FastSaveFlag)
            {
                Singleton<Game>.Instance.SystemData.FastSaveFlag = true;
            }

			// The index passed to BuyCoin runs from 5 for this pack down to 0 for the 60000 pack.
			// The number of coins added is whatever CoinPurchaseManager returns for that index.
			Singleton<Game>.Instance.PlayerMoney += Singleton<CoinPurchaseManager>.Instance.BuyCoin(5);
            PurchasedUpgrade();

            // The save must happen before Complete is returned below. Complete tells the store not
            // to deliver this purchase again, so coins that were added but never saved would be
            // lost.
            Singleton<Game>.Instance.Save();

            Singleton<NCMBEventManager>.Instance.SetPurchaseRecord((int)CoinPurchaseManager.PurchaseType.Pay6400);

        }
        // A consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCoin3000, StringComparison.Ordinal))
        {
            Singleton<SoundManager>.Instance.PlaySE("Coin");
            if (!Singleton<Game>.Instance.SystemData.FastSaveFlag)
            {
                Singleton<Game>.Instance.SystemData.FastSaveFlag = true;
            }


            Singleton<Game>.Instance.PlayerMoney += Singleton<CoinPurchaseManager>.Instance.BuyCoin(4);
            PurchasedUpgrade();

            Singleton<Game>.Instance.Save();

            Singleton<NCMBEventManager>.Instance.SetPurchaseRecord((int)CoinPurchaseManager.PurchaseType.Pay2750);

        }
        // A consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCoin5000, StringComparison.Ordinal))
        {
            Singleton<SoundManager>.Instance.PlaySE("Coin");
            if (!Singleton<Game>.Instance.SystemData.FastSaveFlag)
            {
                Singleton<Game>.Instance.SystemData.FastSaveFlag = true;
            }

			Singleton<Game>.Instance.PlayerMoney += Singleton<CoinPurchaseManager>.Instance.BuyCoin(3);
            PurchasedUpgrade();

            Singleton<Game>.Instance.Save();

            Singleton<NCMBEventManager>.Instance.SetPurchaseRecord((int)CoinPurchaseManager.PurchaseType.Pay550);

        }

        // A consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCoin10000, StringComparison.Ordinal))
        {
            Singleton<SoundManager>.Instance.PlaySE("Coin");
            if (!Singleton<Game>.Instance.SystemData.FastSaveFlag)
            {
                Singleton<Game>.Instance.SystemData.FastSaveFlag = true;
            }

			Singleton<Game>.Instance.PlayerMoney += Singleton<CoinPurchaseManager>.Instance.BuyCoin(2);
            PurchasedUpgrade();

            Singleton<Game>.Instance.Save();

            Singleton<NCMBEventManager>.Instance.SetPurchaseRecord((int)CoinPurchaseManager.PurchaseType.Pay120);

        }

        // A consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCoin30000, StringComparison.Ordinal))
        {
            Singleton<SoundManager>.Instance.PlaySE("Coin");
            if (!Singleton<Game>.Instance.SystemData.FastSaveFlag)
            {
                Singleton<Game>.Instance.SystemData.FastSaveFlag = true;
            }

			Singleton<Game>.Instance.PlayerMoney += Singleton<CoinPurchaseManager>.Instance.BuyCoin(1);
            PurchasedUpgrade();

            Singleton<Game>.Instance.Save();

            Singleton<NCMBEventManager>.Instance.SetPurchaseRecord((int)CoinPurchaseManager.PurchaseType.Pay40);

        }
        // A consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCoin60000, StringComparison.Ordinal))
        {
            Singleton<SoundManager>.Instance.PlaySE("Coin");
            if (!Singleton<Game>.Instance.SystemData.FastSaveFlag)
            {
                Singleton<Game>.Instance.SystemData.FastSaveFlag = true;
            }
            Singleton<Game>.Instance.PlayerMoney += Singleton<CoinPurchaseManager>.Instance.BuyCoin(0);
            PurchasedUpgrade();

            Singleton<Game>.Instance.Save();

            Singleton<NCMBEventManager>.Instance.SetPurchaseRecord((int)CoinPurchaseManager.PurchaseType.Pay20);

        }
        else
        {
            // An unrecognized ID still falls through to Complete, so the store will not deliver
            // that purchase again.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
		
		// Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Logs the store-specific ID rather than the general one.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

}
