using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Newtonsoft.Json;
using System.Linq;
using FirebaseBackend;
using Google2u;
using Assets.Scripts.Interfaces;

/// <summary>
/// IAP pattern definition
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static List<ShopDataRow> iapDataList = new List<ShopDataRow>();
    /// <summary>
    /// Static, so the store references are shared by every instance and kept after this component
    /// is destroyed.
    /// </summary>
    static IStoreController m_StoreController;          // The Unity Purchasing system.
    static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    static IUnityChannelExtensions m_UnityChannelExtensions; // The store-specific Unity channel extensions.

    public Action<ShopDataRow, bool> OnProductPurchaseSuccess;

    private Dictionary<string, Product> verifiedProducts = new Dictionary<string, Product>();
    private IBlockClick currentController;

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        InitializePurchasing();
    }

    #region Initialization
    /// <summary>
    /// Init this store
    /// </summary>
    public void InitializePurchasing()
    {
        var module = StandardPurchasingModule.Instance();
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

        for (int i = 0; i < ShopData.Instance.Rows.Count; i++)
        {
            // Every row is registered as consumable, so the store treats each product as buyable
            // again.
            builder.AddProduct(ShopData.Instance.Rows[i]._Id, ProductType.Consumable);
            // Appends, so calling this again adds repeated rows; lookups with FirstOrDefault take
            // the first one.
            iapDataList.Add(ShopData.Instance.Rows[i]);

        }
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Check whether initialization or not
    /// </summary>
    /// <returns></returns>
    private bool IsInitialized()
    {
        // Both references are set only in OnInitialized, so this stays false until the store
        // answers.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    #endregion
    static Action<bool> den;

    #region Purchase
    /// <summary>
    /// Buy IAP
    /// </summary>
    /// <param name="productID"></param>
    /// <param name="blockClick"></param>
    public void BuyIAP(string productID, IBlockClick blockClick)
    {
        // Blocks clicks until ProcessPurchase, OnPurchaseFailed or an early failure in
        // BuyProductID clears it; only the latest controller is remembered.
        currentController = blockClick;
        
        if(currentController != null)
        {
            currentController.isBlockClick = true;
        }

        BuyProductID(productID);
    }

    /// <summary>
    /// Buy this product
    /// </summary>
    /// <param name="productId"></param>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // If the given product ID is available for purchase ...
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase() or OnPurchaseFailed() asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                if (currentController != null)
                {
                    currentController.isBlockClick = false;
                }
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            if (currentController != null)
            {
                currentController.isBlockClick = false;
            }
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {// ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase() if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {// The first phase of restoration. If no more responses are received on ProcessPurchase then no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {// We are not running on an Apple device. No work is necessary to restore purchases.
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
        m_UnityChannelExtensions = extensions.GetExtension<IUnityChannelExtensions>();
        foreach (Product p in m_StoreController.products.all)
        {
            Debug.Log(p.definition.id);
            // Dictionary.Add throws on a repeated key, so each product id must appear once.
            verifiedProducts.Add(p.definition.id, p);
        }
    }

    public void CheckPurchasedNonConsumableProduct()
    {

    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogWarning("OnInitializeFailed InitializationFailureReason:" + error);
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public string GetProductLocalizedPrice(string id)
    {
        // Products the store did not return show the sheet price with a "$" prefix instead of a
        // localized price.
        if (!verifiedProducts.Keys.Contains(id))
        {
            Debug.Log(id);
            return "$" + iapDataList.FirstOrDefault(x => x._Id == id)._Price;
        }
        else
        {
            return verifiedProducts[id].metadata.localizedPriceString;
        }
    }

    /// <summary>
    /// Always returns Complete, so the store will not deliver the same transaction here again,
    /// whether or not the receipt passed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (currentController != null)
        {
            currentController.isBlockClick = false;
        }

        bool validPurchase = true; // Presume valid for platforms with no R.V.
        string purchaseToken = null;
        DateTime expirationDate = DateTime.MinValue;
        // Used only if no receipt carries a date; otherwise the last receipt's date wins.
        DateTime purchaseDate = TimeZoneInfo.ConvertTimeToUtc(System.DateTime.Now);

        // Receipts are checked against the bundled Google Play and Apple data and this app's
        // identifier; a mismatch throws IAPSecurityException.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        // On Google Play, result has a single product ID.
        // On Apple stores, receipts contain multiple products.

        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            Debug.Log("Transaction : " + args.purchasedProduct.transactionID);

            IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");

            foreach (IPurchaseReceipt receipt in result)
            {
                Debug.Log(receipt.productID);
                Debug.Log(receipt.purchaseDate);
                Debug.Log(receipt.transactionID);

                GooglePlayReceipt google = receipt as GooglePlayReceipt;
                if (null != google)
                {
                    Debug.Log(google.purchaseState);
                    purchaseToken = google.purchaseToken;
                    purchaseDate = google.purchaseDate;
                }

                UnityChannelReceipt unity = receipt as UnityChannelReceipt;
                if (null != unity)
                {
                    Debug.Log(unity.productID);
                    Debug.Log(unity.purchaseDate);
                    Debug.Log(unity.transactionID);
                    purchaseDate = unity.purchaseDate;
                }

                AppleInAppPurchaseReceipt apple = receipt as AppleInAppPurchaseReceipt;
                if (null != apple)
                {
                    Debug.Log(apple.originalTransactionIdentifier);
                    Debug.Log(apple.subscriptionExpirationDate);
                    Debug.Log(apple.cancellationDate);
                    Debug.Log(apple.quantity);
                    expirationDate = apple.subscriptionExpirationDate;
                    purchaseDate = apple.purchaseDate;
                }
            }
        }
        catch (IAPSecurityException ex)
        {
            Debug.Log("Invalid receipt, not unlocking content. " + ex);
            validPurchase = false;
            if (currentController != null)
            {
                currentController.isBlockClick = false;
            }
            // An invalid receipt is finished without granting content or recording spend.
            return PurchaseProcessingResult.Complete;
        }
        Debug.Log("isValidPurchase " + validPurchase);

        ShopDataRow iapData = iapDataList.FirstOrDefault(x => x._Id == args.purchasedProduct.definition.id);

        if (validPurchase)
        {
            SaveManager.playerData.privateData.purchasedIAPs.Add(new IAPPurchaseData() { id = args.purchasedProduct.definition.id, purchaseDate = purchaseDate });
            // Spend is the sheet price, not the store's localized price used for the revenue event
            // below.
            SaveManager.playerData.privateData.moneySpent += iapData._Price;
            SaveManager.SaveGame(true, false, true);
            var updates = new Dictionary<string, string>
            {
                { "private/o", JsonConvert.SerializeObject(SaveManager.playerData.privateData.purchasedIAPs) },
                { "private/b", JsonConvert.SerializeObject(SaveManager.playerData.privateData.moneySpent) }
            };
            // Both values are sent as JSON strings through the raw update, unlike the numeric
            // currency updates.
            FirebaseManager.Instance.UpdatePlayerDataRaw(updates);
			
            var revenueEventValues = new Dictionary<string, string> {
                { "af_currency", args.purchasedProduct.metadata.isoCurrencyCode},
                { "af_revenue", args.purchasedProduct.metadata.localizedPrice.ToString() },
                { "af_content_id", args.purchasedProduct.definition.id },
            };
            AppsFlyer.trackRichEvent("af_revenue", revenueEventValues);

            // Price times 100 is truncated to an int, so a price of 2.5 gives the event "purchase
            // 250".
            string newPurchaseEventName = "purchase " + (int)(iapData._Price * 100f);
            AppsFlyer.trackRichEvent(newPurchaseEventName, new Dictionary<string, string>());

            WrapperClass.LogEvent("Purchase Success");

            OnProductPurchaseSuccess?.Invoke(iapData, false);
        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (currentController != null)
        {
            currentController.isBlockClick = false;
        }
        String purchaseErrorCode = failureReason.ToString();
        if (IsInitialized())
        {
            // The Unity Channel error is read even for other stores; null results are handled
            // below.
            string lastPurchaseError = m_UnityChannelExtensions.GetLastPurchaseError();
            UnityChannelPurchaseError error = JsonUtility.FromJson<UnityChannelPurchaseError>(lastPurchaseError);
            if (null != error)
            {
                UnityChannelPurchaseInfo purchaseInfo = error.purchaseInfo;
                if (null != purchaseInfo)
                {
                    Debug.LogFormat("UnityChannel purchaseInfo: productCode = {0}, gameOrderId = {1}, orderQueryToken = {2}",
                            purchaseInfo.productCode, purchaseInfo.gameOrderId, purchaseInfo.orderQueryToken);
                }
            }

            if (failureReason == PurchaseFailureReason.Unknown)
            {
                if (null != error && null != error.error)
                {
                    Debug.Log("Unknown");
                    // An unknown failure reports the channel's own error text when there is one.
                    purchaseErrorCode = error.error;
                }
            }
            else if (failureReason == PurchaseFailureReason.DuplicateTransaction)
            {
                Debug.Log("DuplicateTransaction:" + product.definition.id);
                // A duplicate is confirmed so the store stops retrying it, and it returns before
                // the failure dialog.
                m_StoreController.ConfirmPendingPurchase(product);
                return;
            }

        }
        // Shown for every other failure, including when the store is not initialized.
        Core.Instance.windowManager.ShowInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("purchase_failed_reason"), purchaseErrorCode), Lean.Localization.LeanLocalization.GetTranslationText("purchase_failed"));
    }

    #endregion
}
