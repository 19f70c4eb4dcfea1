/*
 * Connects the game's cash shop to Unity IAP. Product IDs come from the game server and are
 * registered as consumables, and store callbacks send purchases to the server for receipt
 * verification before goods are granted. InitializePurchasing must run first; until OnInitialized
 * stores the controller and extension provider, buying and restoring only log a failure.
 * ProcessPurchase leaves a purchase pending, and Validation sends the Google receipt's token and
 * order ID to the server. ProcessValidReceipt then dispatches to gem, daily or package handling,
 * each of which ends by confirming the pending purchase. On iPhone and macOS players,
 * RestorePurchases rechecks the app receipt's in-app entries with the server.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.PacketInfo;
using ProductType = UnityEngine.Purchasing.ProductType;
using Inn.Network.API.Definitions.Spec;

public class Purchaser : MonoBehaviour, IStoreListener
{


    /// <summary>
    /// Store product IDs received from the server. The list is static, so every Purchaser shares
    /// it, and ProcessPurchase accepts only purchases whose ID matches an entry exactly under
    /// ordinal comparison.
    /// </summary>
    static List<string> ProductIDs = new List<string>();

    private static IStoreController m_StoreController;                                          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider;                                 // The store-specific Purchasing subsystems.
    /// <summary>
    /// Kept after initialization because RestoreAllProducts reads the Apple configuration from it.
    /// </summary>
    ConfigurationBuilder builder;

    public void InitializePurchasing()
    {
        // Returns early once OnInitialized has stored a controller.
        if (m_StoreController != null)
        {
            return;
        }

        if (IsInitialized())
        {
            return;
        }

        // Store setup waits for the server's SKU table. Each entry maps a shop key to a store
        // product ID, which is recorded in CashShopSpecManager, remembered in ProductIDs and
        // registered as a consumable.
        GameInstance.Instance.Network.InAppPurchase.GetAllSKUs(responseinfo =>
        {
            int count = responseinfo.Count;

            var ids = responseinfo.SKU;
            builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var key in ids.Keys)
            {
                var pId = ids[key];
                GameInstance.Instance.CashShopSpecManager.SetIAPProductID(key, pId);
                ProductIDs.Add(pId);
                builder.AddProduct(pId, ProductType.Consumable);
                DebugLath.Log(string.Format("AddProduct : {0}", pId));
            }
            // The Google Play public key also comes from the server response.
            builder.Configure<IGooglePlayConfiguration>().SetPublicKey(responseinfo.GooglePublicKey);

            // Unity IAP reports back through OnInitialized or OnInitializeFailed on this
            // component.
            UnityPurchasing.Initialize(this, builder);
        });
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // Any product still holding a transaction ID is confirmed before the requested product
            // is looked up and bought.
            ConfirmPendingAllProducts();

            Product product = m_StoreController.products.WithID(productId);

            // A missing product, or one that exists but is unavailable, is only logged.
            if (product != null && product.availableToPurchase)
            {
                DebugLath.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else if(product == null)
            {
                DebugLath.Log(string.Format("BuyProductID: FAIL. Not purchasing product {0} is not found", productId));
            }
            else if(!product.availableToPurchase)
            {
                DebugLath.Log(string.Format("BuyProductID: FAIL. Not purchasing product {0} is not available for purchase", product.definition.id));
            }
        }
        else
        {
            DebugLath.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            DebugLath.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore runs only on iPhone and macOS players. When the Apple restore reports true,
        // RestoreAllProducts rechecks the app receipt with the server; other platforms only log.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            DebugLath.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) =>
            {
                DebugLath.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

                if (result)
                {
                    DebugLath.Log("RestoreAllProducts Called.");
                    RestoreAllProducts();
                }
            });
        }
        else
        {
            DebugLath.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // Products that already hold a transaction ID are confirmed as soon as the store is ready.
        ConfirmPendingAllProducts();
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        DebugLath.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Product product = args.purchasedProduct;

        // A purchase is accepted only if the product is available, has a receipt and is in
        // ProductIDs. Returning Pending keeps the transaction open until ConfirmPendingPurchase
        // runs after server verification, while an unknown product is closed at once with Complete
        // and an invalid-purchase notice.
        if (product.availableToPurchase
            && product.hasReceipt
            && ProductIDs.Exists(x => string.Equals(x, product.definition.id, System.StringComparison.Ordinal)))
        {
            Validation(product);
            return PurchaseProcessingResult.Pending;
        }

        DebugLath.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", product.definition.id));
        UiWinSimpleNotification.CreateA1(ConstString.UI_InAppPurchaseInvalidMsg);
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        DebugLath.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));

        // User cancellations and duplicate transactions are only logged; any other reason shows a
        // notice that includes the reason.
        if (failureReason != PurchaseFailureReason.UserCancelled && failureReason != PurchaseFailureReason.DuplicateTransaction)
        {
            UiWinSimpleNotification.CreateA1(string.Format(ConstString.UI_InAppPurchaseFailedMsgFormat, failureReason));
        }
    }

    private void Validation(Product product)
    {
        // https://docs.unity3d.com/kr/2017.4/Manual/UnityIAPValidatingReceipts.html
        // Validating Google Receipt
        IAPRequestInfo requestInfo = new IAPRequestInfo();
        requestInfo.ProductId = product.definition.id;

        // The receipt is unwrapped in three JSON layers: the outer receipt's Payload entry, then
        // the json entry inside that payload, then the purchase data holding the token and order
        // ID.
        var receiptData = gartaVel.Engine.Serialize.JsonSerializer.Deserialize(product.receipt);
        var receiptDataEnumerator = receiptData.GetEnumerator();
        // The loop stops on the matching key, so the enumerator's Value below is that entry.
        while (receiptDataEnumerator.MoveNext())
        {
            if (receiptDataEnumerator.Key.ToString() == "Payload")
            {

                break;
            }
        }

        var payloadData = gartaVel.Engine.Serialize.JsonSerializer.Deserialize(receiptDataEnumerator.Value.ToString());

        var payloadEnumerator = payloadData.GetEnumerator();
        while (payloadEnumerator.MoveNext())
        {
            if (payloadEnumerator.Key.ToString() == "json")
            {
                break;
            }
        }

        var jsonReceipt = gartaVel.Engine.Serialize.JsonSerializer.Deserialize(payloadEnumerator.Value.ToString());

        var jSonReceiptEnumerator = jsonReceipt.GetEnumerator();

        // Every key is scanned; purchaseToken and orderId are copied and all other keys are
        // ignored.
        while (jSonReceiptEnumerator.MoveNext())
        {
            if (jSonReceiptEnumerator.Key.ToString() == "purchaseToken")
            {
                requestInfo.PurchaseToken = jSonReceiptEnumerator.Value.ToString();
            }
            if (jSonReceiptEnumerator.Key.ToString() == "orderId")
            {
                requestInfo.OrderId = jSonReceiptEnumerator.Value.ToString();
            }
        }

        // Receipts on this path are tagged as Google Play Store.
        requestInfo.PlatformType = PlatformTypes.GooglePlayStore;

        // A valid response grants goods through ProcessValidReceipt; an invalid one only confirms
        // the pending purchase, closing it without granting anything.
        GameInstance.Instance.Network.InAppPurchase.VerifyGoogleReceipt(requestInfo, responseInfo =>
        {
            if (responseInfo.IsValidPurchase)
            {
                ProcessValidReceipt(responseInfo);
            }
            else
            {
                ConfirmPendingProduct(requestInfo.ProductId);
            }
        });
    }

    private void ProcessValidReceipt(IAPResponseInfo iapResponseInfo)
    {
        var cashShopSpecManager = GameInstance.Instance.CashShopSpecManager;
        string  productId = iapResponseInfo.ProductId;
        BoughtCashShopProductInfo purchaseResult = iapResponseInfo.BoughtProductInfo;

        // The product ID is checked against the real-money gem, daily gem and package lists in
        // that order, and the first list containing it picks the handler; an ID in none of them
        // throws.
        var gemShopList = cashShopSpecManager.GetProductList(CashShopType.RealMoneyGem);
        var dailyShopList = cashShopSpecManager.GetProductList(CashShopType.DailyGem);
        var packageShopList = cashShopSpecManager.GetProductList(CashShopType.Package);

        if (gemShopList.Exists(x => x.PurchaseProductID == productId))
        {
            ProcessGemShop(purchaseResult, productId);
        }
        else if (dailyShopList.Exists(x => x.PurchaseProductID == productId))
        {
            ProcessDailyShop(purchaseResult, productId);
        }
        else if (packageShopList.Exists(x => x.PurchaseProductID == productId))
        {
            ProcessPackageShop(purchaseResult, productId);
        }
        else
            throw new System.UnauthorizedAccessException("Application cannot be here!");
    }

    private void ProcessGemShop(BoughtCashShopProductInfo purchaseResult, string productId)
    {
        var cashShopSpec = GameInstance.Instance.CashShopSpecManager.GetProductWithPurchaseProductId(productId);

        // Marks the first purchase for this shop entry by its UniqueIndex, hands the bought goods
        // to CashShopHelper and shows the gem amount received.
        GameInstance.Instance.PlayerData.CashShopDataManager.FirstPurchaseComplete(cashShopSpec.UniqueIndex);
        Assets._02.Scripts.CashShops.CashShopHelper.ReceiveGoods(purchaseResult);
        WinAmountOfGoodsGained.CreateGem(purchaseResult.ReceivedAmount);

        DebugLath.Log(string.Format("Confirm Pending Purchase Product : {0}", productId));
        ConfirmPendingProduct(productId);
    }

    private void ProcessDailyShop(BoughtCashShopProductInfo purchaseResult, string productId)
    {
        var cashShopSpec = GameInstance.Instance.CashShopSpecManager.GetProductWithPurchaseProductId(productId);

        // A daily product refreshes the mailbox and adds only FirstReceivedAmount gems now. It
        // then registers a daily receipt service with the next receive time and end time the
        // server returned.
        GameInstance.Instance.PlayerData.MailBox.UpdateNow();

        AccountProcedure.IncreaseGem(purchaseResult.FirstReceivedAmount);

        var accountData = GameInstance.Instance.PlayerData.AccountData;

        accountData.DailyReceiptProductServiceManager.RegisterNewService(new Server.Definitions.PacketInfo.DailyReceiptProductServiceInfo()
        {
            ProductIndex = cashShopSpec.UniqueIndex,
            NextReceiveTime = purchaseResult.NextReceiveTime,
            ServiceEndTime = purchaseResult.ServiceEndTime
        });
        WinAmountOfGoodsGained.CreateGem(purchaseResult.FirstReceivedAmount);

        DebugLath.Log(string.Format("Confirm Pending Purchase Daily Product : {0}", productId));
        ConfirmPendingProduct(productId);
    }

    private void ProcessPackageShop(BoughtCashShopProductInfo purchaseResult, string productId)
    {
        var cashShopSpec = GameInstance.Instance.CashShopSpecManager.GetProductWithPurchaseProductId(productId);

        var packageSpec = GameInstance.Instance.CashShopSpecManager.GetPackageWithPackageId(cashShopSpec.PackageID);

        var packageType = packageSpec.PackageType;

        // Monthly: gems are added only when the amount is positive. Only the first gacha equipment
        // item and the first gacha hero, when present, are added before the package popup.
        if (packageType == Inn.Network.API.Definitions.Spec.PackageType.monthly)
        {
            int gem = purchaseResult.ReceivedAmount;
            HeroData hero = null;
            ItemInstance item = null;

            if (purchaseResult.ReceivedAmount > 0)
            {
                AccountProcedure.IncreaseGem(gem);
            }

            if (purchaseResult.NewEquipFromGacha != null)
            {
                item = purchaseResult.NewEquipFromGacha[0].Unpack();
                GameInstance.Instance.PlayerData.InventoryData.AddItem(item, true);
            }

            if (purchaseResult.NewHeroFromGacha != null)
            {
                hero = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataFromHeroInfo(purchaseResult.NewHeroFromGacha[0], true);
                GameInstance.Instance.PlayerData.HeroManager.CheckAsNewHero(hero);
            }

            GameInstance.Instance.PlayerData.AccountData.PackageProductPurchaseTime = purchaseResult.PackageProductPurchaseTime;

            UIWinPackageGoodsGained.CreateMonthlyPackage(purchaseResult.ReceivedAmount, hero, item);
        }
        else if(packageType == Inn.Network.API.Definitions.Spec.PackageType.transcend)
        {
            // Transcend, like catalyst below, treats ReceivedAmount as gold and adds every gacha
            // equipment item, passing the list to its popup.
            int gold = purchaseResult.ReceivedAmount;
            ItemInstance item = null;
            List<ItemInstance> items = new List<ItemInstance>();
            if (purchaseResult.ReceivedAmount > 0)
            {
                AccountProcedure.IncreaseGold(gold, true);
            }

            if (purchaseResult.NewEquipFromGacha != null)
            {
                for (int i = 0; i < purchaseResult.NewEquipFromGacha.Length; ++i)
                {
                    item = purchaseResult.NewEquipFromGacha[i].Unpack();
                    GameInstance.Instance.PlayerData.InventoryData.AddItem(item, true);
                    items.Add(item);
                }
            }
            UIWinPackageGoodsGained.CreateTranscendPackage(purchaseResult.ReceivedAmount, items);
        }
        else if(packageType == Inn.Network.API.Definitions.Spec.PackageType.growth)
        {
            // Growth records the purchase time and adds ReceivedAmount as gems without the
            // positive-amount check used by the other branches.
            GameInstance.Instance.PlayerData.AccountData.PackageProductPurchaseTime = purchaseResult.PackageProductPurchaseTime;
            AccountProcedure.IncreaseGem(purchaseResult.ReceivedAmount);
            WinAmountOfGoodsGained.CreateGem(purchaseResult.ReceivedAmount);
        }
        else if(packageType == Inn.Network.API.Definitions.Spec.PackageType.catalyst)
        {
            int gold = purchaseResult.ReceivedAmount;
            ItemInstance item = null;
            List<ItemInstance> items = new List<ItemInstance>();
            if (purchaseResult.ReceivedAmount > 0)
            {
                AccountProcedure.IncreaseGold(gold, true);
            }

            if (purchaseResult.NewEquipFromGacha != null)
            {
                for (int i = 0; i < purchaseResult.NewEquipFromGacha.Length; ++i)
                {
                    item = purchaseResult.NewEquipFromGacha[i].Unpack();
                    GameInstance.Instance.PlayerData.InventoryData.AddItem(item, true);
                    items.Add(item);
                }
            }
            UIWinPackageGoodsGained.CreateCatalystPackage(purchaseResult.ReceivedAmount, items);
        }

        // Confirmation runs for every package type, including one that matches no branch and
        // grants nothing.
        ConfirmPendingProduct(productId);
    }

    public Product FindProductById(string productId)
    {
        // Returns null when the store has not been initialized or has no product collection.
        if (m_StoreController == null)
            return null;
        if (m_StoreController.products == null)
            return null;
        return m_StoreController.products.WithID(productId);
    }

    /// <summary>
    /// 구글 스토어에 구매대기로 남아있는 제품에 대해서 구매확인처리
    /// </summary>
    private void ConfirmPendingProduct(string productId)
    {
        // Requires m_StoreController to be set; only a product with a transaction ID is confirmed.
        Product product = m_StoreController.products.WithID(productId);
        if (product.transactionID != null)
        {
            m_StoreController.ConfirmPendingPurchase(product);
        }
    }

    private void ConfirmPendingAllProducts()
    {
        // Confirms every product in the store's collection that still holds a transaction ID; the
        // store must already be initialized.
        Product[] products = m_StoreController.products.all;

        foreach (Product product in products)
        {
            if (product.transactionID != null)
            {
                m_StoreController.ConfirmPendingPurchase(product);
            }
        }
    }

    private void RestoreAllProducts()
    {
        var appleConfig = builder.Configure<IAppleConfiguration>();
        string appReceipt = appleConfig.appReceipt;
        // The app receipt is base64-decoded and validated locally with AppleValidator. Each in-app
        // purchase in it is sent to the server with the whole app receipt as its token, and only
        // responses marked valid grant goods.
        if (!string.IsNullOrEmpty(appReceipt))
        {
            var p = System.Convert.FromBase64String(appReceipt);
            var receipt = new UnityEngine.Purchasing.Security.AppleValidator(UnityEngine.Purchasing.Security.AppleTangle.Data()).Validate(p);
            DebugLath.Log("APP RECEIPT : \n" + receipt);

            foreach (UnityEngine.Purchasing.Security.AppleInAppPurchaseReceipt product in receipt.inAppPurchaseReceipts)
            {
                IAPRequestInfo requestInfo = new IAPRequestInfo();
                requestInfo.ProductId = product.productID;
                requestInfo.PurchaseToken = appReceipt;
                requestInfo.PlatformType = PlatformTypes.AppStore;

                DebugLath.Log("PRODUCT ID : " + product.productID);

                GameInstance.Instance.Network.InAppPurchase.VerifyAppleReceipt(requestInfo, responseInfo =>
                {
                    if (responseInfo.IsValidPurchase)
                    {
                        ProcessValidReceipt(responseInfo);
                    }
                });
            }
        }
    }

    public delegate void CallbackDelegate();
}
