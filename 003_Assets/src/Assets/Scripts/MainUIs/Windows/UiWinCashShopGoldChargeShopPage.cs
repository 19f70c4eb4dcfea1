/*
 * Gold tab of the cash shop, listing every gold product spec sorted by SortNumber, built on Awake
 * and rebuilt by Refresh when the tab is selected.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Spec;

public class UiWinCashShopGoldChargeShopPage : MonoBehaviour
{
    public AdvenceListContent ProductList = null;

    void Awake()
    {
        CreateProductList();
    }

    void CreateProductList()
    {
        var productSpecs = GameInstance.Instance.CashShopSpecManager.GetProductList(Inn.Network.API.Definitions.Spec.CashShopType.Gold);

        List<UICashShopItem.Data> dataContainer = new List<UICashShopItem.Data>();
        // No spec is skipped here, so products with SortNumber 0 are listed too and sort ahead of
        // positive ones.
        for (int i = 0; i < productSpecs.Count; ++i)
        {
            var productData = new UICashShopItem.Data();
            productData.Spec = (productSpecs[i]);
            dataContainer.Add(productData); ;
        }

        dataContainer.Sort((a, b) =>
        {
            return a.Spec.SortNumber.CompareTo(b.Spec.SortNumber);
        });

        ProductList.SetData(dataContainer.Cast<object>().ToList());
    }

    public void Refresh()
    {
        CreateProductList();
    }
}
