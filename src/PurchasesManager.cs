/*
 * Runs the single no-ads in-app purchase through Unity IAP and reports ownership to AdsManager.
 * One instance stays as Instance, and its Awake starts store initialization. OnInitialized stores
 * the controller and extension provider, which every buy or restore call needs before it does
 * anything. A purchase starts in BuyNoAds and finishes later in ProcessPurchase or
 * OnPurchaseFailed; a receipt already present at initialization turns ads off without a new
 * purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;

using System;

public class PurchasesManager : MonoBehaviour, IStoreListener
{
    private static PurchasesManager instance;

    // Product identifiers for all products capable of being purchased
    // (set these in the Unity IAP Editor, and here to match)
    private string kProductIDNoAds = "no_ads";

    public ControlBuyAdds controlBuyNoAds;

    private static string kProductNameAppleSubscription = "com.valletrogames.moonkid";
    private static string kProductNameGooglePlaySubscription = "com.valletrogames.moonkid";

    // Unity IAP objects
    private IStoreController controller;
    private IExtensionProvider extensions;

    public static PurchasesManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // A second copy destroys its whole GameObject, so only the first instance keeps handling
        // store callbacks.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;

            if (controller == null)
                InitializePurchasing();
        }
    }

    private static Action<bool> adb;

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Registered as non-consumable, so the store keeps a receipt for it that CheckPurchases
        // can find on later launches.
        builder.AddProduct(kProductIDNoAds, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Both references arrive together in OnInitialized; until then, or if initialization
        // failed, every purchase and restore request only logs.
        return controller != null && extensions != null;
    }

    public void BuyNoAds()
    {
        //Analíticas
        Analytics.CustomEvent("TryingNoAdsPurchase");

        BuyProductID(kProductIDNoAds);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = controller.products.WithID(productId);

            // Checked because the product may be missing from the store catalogue or not
            // purchasable; the outcome arrives later through ProcessPurchase or OnPurchaseFailed.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                controller.InitiatePurchase(product);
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

        // Restoring runs only on Apple platforms, through IAppleExtensions; restored items come
        // back through ProcessPurchase.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = extensions.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions(result =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        this.controller = controller;
        this.extensions = extensions;

        CheckPurchases();
    }

    private void CheckPurchases()
    {
        // A receipt on the no-ads product means it was bought before, so ads are turned off after
        // every successful initialization.
        if (controller.products.WithID(kProductIDNoAds).hasReceipt)
        {
            AdsManager.Instance.PurchasedAdsDeactivation();
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDNoAds, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            AdsManager.Instance.PurchasedAdsDeactivation();
            controlBuyNoAds.Hide();

            //Analíticas
            Analytics.CustomEvent("NoAdsPurchased");
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete tells Unity IAP the transaction is finished, for recognized and unrecognized
        // product IDs alike, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // The buy control is hidden on failure as well as on success.
        controlBuyNoAds.Hide();
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
