/*
 * Loads the cash shop product and package specs through two SpecLoaders built in Create. Init then
 * indexes products by UniqueIndex and packages by PackageID. It also folds each package's three
 * numbered product slots into per-type amount and rarity dictionaries. Lookups by index or package
 * ID use these maps. Product lists by shop type and by store id are filtered from the loader's
 * list on each call. SetIAPProductID writes the server-given store id onto a product found by
 * index.
 */
using System.Collections.Generic;
using System.Linq;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public class CashShopSpecManager
{
    private SpecLoader<CashShopSpec> specManager;
    private SpecLoader<PackageProductSpec> packageSpecManager;

    private Dictionary<int, CashShopSpec> productMap = new Dictionary<int, CashShopSpec>();
    private Dictionary<int, PackageProductSpec> packageMap = new Dictionary<int, PackageProductSpec>();

    public static CashShopSpecManager Create()
    {
        CashShopSpecManager manager = new CashShopSpecManager();
        manager.specManager = new SpecLoader<CashShopSpec>(SharedConstants.SpecName_CashShopSpec);
        manager.packageSpecManager = new SpecLoader<PackageProductSpec>(SharedConstants.SpecName_CashShopPackageSpec);
        // Init needs both loaders set first, and runs once here.
        manager.Init();

        return manager;
    }

    private void Init()
    {
        var products = specManager.GetAllSpecList();
        for (int i = 0; i < products.Count; i++)
        {
            // On a duplicate UniqueIndex the later spec replaces the earlier one; the same holds
            // for PackageID below.
            productMap[products[i].UniqueIndex] = products[i];
        }

        var packages = packageSpecManager.GetAllSpecList();
        for (int i = 0; i < packages.Count; i++)
        {
            var package = packages[i];
            package.ProductAmounts = new Dictionary<PackageProductType, int>();
            package.ProductRarities = new Dictionary<PackageProductType, Rarity>();

            // If two slots share a type, the later slot wins: Gold 100 in slot 1 and Gold 50 in
            // slot 3 leave Gold at 50.
            AddPackageProduct(package, package.ProductType1, package.ProductRarity1, package.ProductAmount1);
            AddPackageProduct(package, package.ProductType2, package.ProductRarity2, package.ProductAmount2);
            AddPackageProduct(package, package.ProductType3, package.ProductRarity3, package.ProductAmount3);

            packageMap[package.PackageID] = package;
        }
    }

    private static void AddPackageProduct(PackageProductSpec package, PackageProductType type, Rarity rarity, int amount)
    {
        // Invalid marks an empty slot, which adds nothing to the dictionaries.
        if (type == PackageProductType.Invalid)
        {
            return;
        }

        package.ProductAmounts[type] = amount;
        package.ProductRarities[type] = rarity;
    }

    public CashShopSpec GetCashShopSpecByIndex(int uniqueIndex)
    {
        CashShopSpec spec = null;
        productMap.TryGetValue(uniqueIndex, out spec);
        return spec;
    }

    /// <summary>
    /// The products of one shop, in their sort order
    /// </summary>
    public List<CashShopSpec> GetProductList(CashShopType shopType)
    {
        // The full list is filtered on each call. OrderBy is stable, so products with equal
        // SortNumber keep their load order.
        return specManager.GetAllSpecList().Where(x => x.ShopType == shopType).OrderBy(x => x.SortNumber).ToList();
    }

    public CashShopSpec GetProductWithPurchaseProductId(string purchaseProductId)
    {
        // Find returns the first match, or null if none. It compares the current
        // PurchaseProductID, which SetIAPProductID may have changed.
        return specManager.GetAllSpecList().Find(x => x.PurchaseProductID == purchaseProductId);
    }

    public PackageProductSpec GetPackageWithPackageId(int packageId)
    {
        PackageProductSpec package = null;
        packageMap.TryGetValue(packageId, out package);
        return package;
    }

    /// <summary>
    /// The store's product id (SKU) of a product, as the server tells it
    /// </summary>
    public void SetIAPProductID(int uniqueIndex, string purchaseProductId)
    {
        var spec = GetCashShopSpecByIndex(uniqueIndex);
        // An unknown index is ignored, so the id is only set for a product in the map.
        if (spec != null)
        {
            spec.PurchaseProductID = purchaseProductId;
        }
    }
}
