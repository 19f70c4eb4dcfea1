/*
 * Applies a cash-shop purchase result to local player data and decides whether a product can be
 * taken for free. CheckCanFreePurchase reads the free-purchase history that PaymentCost writes, so
 * one free buy blocks the next until its NextPurchaseTime has passed. After a purchase,
 * PaymentCost charges or records the cost, ReceiveGoods or one of the gacha methods applies the
 * reward, and the popup methods show not-enough-currency messages. While the shop tutorial is not
 * cleared, every product counts as free and PaymentCost applies no cost.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Server.Definitions.PacketInfo;
using System;
using System.Collections.Generic;

namespace Assets._02.Scripts.CashShops
{
    public class CashShopHelper
    {
        /// <summary>
        /// Outside the tutorial, returns true only for a product with a positive interval that
        /// either has no history entry or has a NextPurchaseTime plus one second earlier than now.
        /// An interval of zero or less means the product is never free.
        /// </summary>
        public static bool CheckCanFreePurchase(CashShopSpec productSpec)
        {
            if (!GameInstance.Instance.PlayerData.AccountData.IsShopTutoCleared)
                return true; //tutorial

            if (productSpec.FreePurchaseIntervalHour <= 0)
                return false;

            var dic = GameInstance.Instance.PlayerData.AccountData.FreePurchaseHistory;
            FreePurchaseHistoryInfo info;
            if (dic.TryGetValue(productSpec.UniqueIndex, out info))
            {
                // With the added second, a NextPurchaseTime of 12:00:00 allows a free buy only
                // once Now() is later than 12:00:01.
                if (info.NextPurchaseTime.AddSeconds(1) < TimeManager.Now())
                    return true;
            }
            else
                return true;
            return false;
        }

        public static void PaymentCost(BoughtCashShopProductInfo purchaseResult)
        {
            if (!GameInstance.Instance.PlayerData.AccountData.IsShopTutoCleared)
                return; //tutorial

            if (purchaseResult.UsedType == CostType.FreeProduct)
            {
                var dic = GameInstance.Instance.PlayerData.AccountData.FreePurchaseHistory;
                // Stores the server's record under the spec index and replaces any earlier one, so
                // CheckCanFreePurchase sees the new NextPurchaseTime.
                dic[purchaseResult.UsedFreePurchase.CashShopSpecIndex] = purchaseResult.UsedFreePurchase;
            }
            else 
            {
                AccountProcedure.Pay(purchaseResult.UsedType, purchaseResult.UsedAmount);
            }
        }

        public static void ReceiveGoods(BoughtCashShopProductInfo purchaseResult)
        {
            // Only gem, gold and mail rewards are handled. Any other ReceivedType throws before
            // the stamina update below runs. A mail reward only triggers a mailbox refresh.
            switch (purchaseResult.ReceivedType)
            {
                case CostType.Gem:
                    AccountProcedure.IncreaseGem(purchaseResult.ReceivedAmount);
                    break;
                case CostType.Gold:
                    AccountProcedure.IncreaseGold(purchaseResult.ReceivedAmount, true);
                    break;
                case CostType.Mail:
                    GameInstance.Instance.PlayerData.MailBox.UpdateNow();
                    break;
                default:
                    throw new NotImplementedException("invalid cash shop product reward.");
            }

            // For every handled reward type, stamina and its next supply time are overwritten from
            // the purchase result.
            var account = GameInstance.Instance.PlayerData.AccountData;
            account.UpdateStamina(purchaseResult.Stamina);
            account.UpdateNextSupplyTime(purchaseResult.NextStaminaUpdateTime);
        }

        public static HeroData[] GetHeroGachaResult(BoughtCashShopProductInfo purchaseResult)
        {
            List<HeroData> entries = new List<HeroData>();
            // A null hero list throws. Each hero is turned into local hero data, marked as new,
            // and adds one to the hero-gacha mission count.
            if (purchaseResult.NewHeroFromGacha != null)
            {
                foreach (HeroInfo hero in purchaseResult.NewHeroFromGacha)
                {
                    var heroData = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataFromHeroInfo(hero, true);
                    GameInstance.Instance.PlayerData.HeroManager.CheckAsNewHero(heroData);
                    entries.Add(heroData);
                    GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.HERO_GACHA, 1);
                }
            }
            else
            {
                throw new NotImplementedException("invalid cash shop product reward.");
            }

            return entries.ToArray();
        }

        public static ItemInstance[] GetEquipGachaResult(BoughtCashShopProductInfo purchaseResult)
        {
            List<ItemInstance> entries = new List<ItemInstance>();
            // Each raw equipment entry is unpacked and added to the inventory before it is
            // returned for display. A null list throws.
            if (purchaseResult.NewEquipFromGacha != null)
            {
                var info = purchaseResult.NewEquipFromGacha;
                var inventory = GameInstance.Instance.PlayerData.InventoryData;
                foreach (var raw in info)
                {
                    ItemInstance item = ItemUnpackExtenstion.Unpack(raw);
                    inventory.AddItem(item, true);
                    entries.Add(item);
                }
            }
            else
            {
                throw new NotImplementedException("invalid cash shop product reward.");
            }

            return entries.ToArray();
        }

        public static void ShowCannotBuyByGemPopUp()
        {
            CommonProcedure.CreateNotEnoughGemPopUp();
        }

        public static void ShowCannotBuyByGoldPopUp()
        {
            CommonProcedure.CreateNotEnoughGoldPopUp();
        }

        public static void ShowCannotBuyByMileagePopUp()
        {
            CommonProcedure.CreateNotEnoughMileagePopUp(string.Format(ConstString.UI_CashShop_CannotBuyMsg_NotEnoughFormat, ConstString.Mileage));
        }
    }
}
