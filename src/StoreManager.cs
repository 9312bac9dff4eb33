/*
 * Sets up Unity IAP with one non-consumable remove-ads product and saves its purchase in
 * PlayerPrefs. The controller and extension provider are static and are set only by OnInitialized;
 * until then purchase requests are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Because this is static, a later instance's Start sees the existing controller and skips
	/// initializing again.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

    [HideInInspector] public static string RemoveAdsProductID = "remove_ads";

    void Start()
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

        builder.AddProduct(RemoveAdsProductID, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Does nothing when IAP is not initialized, the id is unknown or the product is unavailable.
    /// </summary>
    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            return;
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    /// <summary>
    /// Matches the id ordinally and saves the flag before GameManager refreshes. It returns
    /// Complete for every product, so no purchase stays pending.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, RemoveAdsProductID, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("RemoveAdsPurchased", 1);
            GameManager.Instance.RefreshRemovedAds();
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
    }
}
