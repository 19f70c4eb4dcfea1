// Stand-in for Unity IAP (UnityEngine.Purchasing): the interfaces and enums between the game and the store.
using System;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IStoreConfiguration { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IAppleConfiguration : IStoreConfiguration
    {
        string appReceipt { get; }
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public enum ProductType
    {
        /// <summary>
        /// Consumable is the only product type here; Unity IAP also has NonConsumable and
        /// Subscription.
        /// </summary>
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    /// <summary>
    /// Unity IAP has more failure reasons than these three.
    /// </summary>
    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        UserCancelled,
        DuplicateTransaction
    }

    // The stand-in store never fails to initialize.
    public enum InitializationFailureReason
    {
    }
}
