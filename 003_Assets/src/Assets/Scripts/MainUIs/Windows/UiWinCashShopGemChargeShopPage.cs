/*
 * Gem tab of the cash shop, listing easy-charge and gem products together in one list ordered by
 * SortNumber. The list is built on Awake and rebuilt by Refresh whenever the shop window selects
 * this tab.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Spec;

public class UiWinCashShopGemChargeShopPage : MonoBehaviour
{
    public AdvenceListContent ProductList = null;

    void Awake()
    {
        CreateProductList();
    }

    void CreateProductList()
    {
        var productSpecs = GameInstance.Instance.CashShopSpecManager.GetProductList(Inn.Network.API.Definitions.Spec.CashShopType.Gem);
        var easyChargeSpecs = GameInstance.Instance.CashShopSpecManager.GetProductList(Inn.Network.API.Definitions.Spec.CashShopType.EasyCharge);

        List<UICashShopItem.Data> GemProductList = new List<UICashShopItem.Data>();

        // Easy-charge specs are added before gem specs, and both loops skip SortNumber 0. The
        // final sort then interleaves the two sets purely by SortNumber.
        for (int i = 0; i < easyChargeSpecs.Count; ++i)
        {
            if (easyChargeSpecs[i].SortNumber == 0)
                continue;
            var productData = new UICashShopItem.Data();
            productData.Spec = (easyChargeSpecs[i]);
            GemProductList.Add(productData); ;
        }

        for (int i = 0; i < productSpecs.Count; ++i)
        {
            if (productSpecs[i].SortNumber == 0)
                continue;
            var productData = new UICashShopItem.Data();
            productData.Spec = (productSpecs[i]);
            GemProductList.Add(productData);
        }

        GemProductList.Sort((a, b) =>
        {
            return a.Spec.SortNumber.CompareTo(b.Spec.SortNumber);
        });

        ProductList.SetData(GemProductList.Cast<object>().ToList());
    }

    public void Refresh()
    {
        CreateProductList();
    }
}
