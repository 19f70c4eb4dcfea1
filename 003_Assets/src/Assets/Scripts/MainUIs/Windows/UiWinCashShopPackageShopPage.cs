/*
 * Package tab of the cash shop, listing package product specs sorted by SortNumber. The list is
 * built on Awake and rebuilt by Refresh. One product, UniqueIndex 501, is hidden once it has a
 * recorded purchase and the account meets the conditions of the last configured reward-event
 * specs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;

public class UiWinCashShopPackageShopPage : MonoBehaviour
{
    public AdvenceListContent ProductList = null;

    void Awake()
    {
        CreateProductList();
    }

    void CreateProductList()
    {
        var productSpecs = GameInstance.Instance.CashShopSpecManager.GetProductList(Inn.Network.API.Definitions.Spec.CashShopType.Package);

        List<UICashShopItem.Data> PackageProductList = new List<UICashShopItem.Data>();

        for (int i = 0; i < productSpecs.Count; ++i)
        {
            var productSpec = productSpecs[i];
            // Only product 501 with a recorded purchase time goes through this check; every other
            // product is listed unconditionally.
            if (GameInstance.Instance.PlayerData.AccountData.PackageProductPurchaseTime.ContainsKey(501) && productSpec.UniqueIndex == 501)
            {
                var AccountRewardEventSpecList = GameInstance.Instance.EventRewardSpecManager.GetEventRewardListWithConditionType(LimitedEventType.Reward, EventRewardConditionType.AdventureLevel);
                var StageClearEventSpecList = GameInstance.Instance.EventRewardSpecManager.GetEventRewardListWithConditionType(LimitedEventType.Reward, EventRewardConditionType.StageClear);

                // FindLast takes the last non-null spec of each condition type. Its ConditionCount
                // serves as the required account level and as the stage index, respectively.
                int accountLevel = AccountRewardEventSpecList.FindLast(x => x != null).ConditionCount;
                int StageIndex = StageClearEventSpecList.FindLast(x => x != null).ConditionCount;
                StageSpec stageSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByIndex(StageIndex);

                // The product is dropped only when both conditions hold. For example, with a
                // required level of 30, player level 32 and the stage not cleared, it stays
                // listed.
                if (GameInstance.Instance.PlayerData.AccountData.AccountLevel >= accountLevel && GameInstance.Instance.StageClearInfoManager.IsCleared(stageSpec))
                {
                    continue;
                }
            }
            var productData = new UICashShopItem.Data();
            productData.Spec = (productSpec);
            PackageProductList.Add(productData); ;
        }


        PackageProductList.Sort((a, b) =>
        {
            return a.Spec.SortNumber.CompareTo(b.Spec.SortNumber);
        });

        ProductList.SetData(PackageProductList.Cast<object>().ToList());
    }

    public void Refresh()
    {
        CreateProductList();
    }
}
