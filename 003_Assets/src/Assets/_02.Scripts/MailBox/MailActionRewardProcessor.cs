/*
 * Applies the results of mail actions to local player state and then opens a result popup. Process
 * first walks every result and updates inventory or currencies by action type. It then tries the
 * equipment, hero and misc item popups in that order, stopping once one returns a window, and
 * otherwise falls back to the money summary. Each item popup helper throws when the batch holds
 * more than one result of its kind.
 */
using System;
using System.Linq;
using Inn.Client.Network.Definitions;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using UnityTools;


namespace Assets._02.Scripts.MailBox
{
    public class MailActionRewardProcessor
    {
        public static void Process(MailInfoViewOnly[] mailList, MailActionResult[] resultList)
        {                                    
            ApplyPlayerData(mailList, resultList);                        
            // && short-circuits, so a later helper runs only when the earlier ones returned null.
            // A helper that throws stops the rest, after the player data has already been applied.
            if (TryPopupMailBoxResultEquipmentItems(resultList) == null && TryPopupMailBoxResultHero(resultList) == null && TryPopupMailBoxResultMiscItem(resultList) == null)
            {
                TryPopupMailBoxResultMoney(resultList);
            }            
        }

        private static void ApplyPlayerData(MailInfoViewOnly[] mailList, MailActionResult[] resultList)
        {
            for (var i = 0;i < resultList.Length;i++)
            {
                // The matching mail is null when the result's MailID is absent from mailList. Only
                // the equipment path uses it, and it checks for null.
                var matchMail = mailList.FirstOrDefault(r => r.ID == resultList[i].MailID);
                if (resultList[i].ActionType == MailActionTypes.TakeEquipItem)
                {
                    ApplyEquipmentItemResult(matchMail, resultList[i]);                    
                }
                if (resultList[i].ActionType == MailActionTypes.TakeMiscItem)
                {                    
                    ApplyMiscItemResult(resultList[i]);                    
                }
                if (resultList[i].ActionType == MailActionTypes.TakeMoney)
                {                    
                    ApplyMoneyResult(resultList[i]);                    
                }
                if (resultList[i].ActionType == MailActionTypes.TakeHero)
                {                    
                    ApplyHeroResult(resultList[i]);                    
                }
            }
        }

        /// <summary>
        /// Adds every unpacked item to the inventory. When the mail carries a take_location_type
        /// parameter, it also posts a general-channel notice for each item with that location.
        /// </summary>
        private static void ApplyEquipmentItemResult(MailInfoViewOnly mail, MailActionResult actionResult)
        {
            var ret = actionResult.GetResult<ItemInfo[]>();
            for (var j = 0; j < ret.Length; j++)
            {
                var data = ret[j].Unpack();
                GameInstance.Instance.PlayerData.InventoryData.AddItem(data, true);

                string locationType;
                if (mail != null && mail.Parameters.TryGetValue("take_location_type", out locationType))
                {                        
                    GameInstance.Instance.Chat.GeneralChannel.NoticeTakedItem(data.BaseItemIndex, data.Options, data.OptionValues, data.ItemRarity, data.InnerGrade, locationType, data.SuperGrandSlammerName);                
                }
            }
        }

        private static void ApplyMiscItemResult(MailActionResult actionResult)
        {
            var ret = actionResult.GetResult<IssueMiscItemResult>();
            GameInstance.Instance.PlayerData.InventoryData.AddMiscItem(ret.BaseItemIndex, ret.Count);
        }

        /// <summary>
        /// Routes the count to the account total for its money type. Money types not listed here
        /// change nothing.
        /// </summary>
        private static void ApplyMoneyResult(MailActionResult actionResult)
        {            
            var ret = actionResult.GetResult<IssueMoneyResult>();
            if (ret.MoneyType == MoneyTypes.CompensationMileage)
            {
                AccountProcedure.IncreaseMileage(ret.Count);
            }
            else if (ret.MoneyType == MoneyTypes.Gem)
            {
                AccountProcedure.IncreaseGem(ret.Count);
            }
            else if (ret.MoneyType == MoneyTypes.Gold)
            {
                AccountProcedure.IncreaseGold(ret.Count, true);
            }
            else if (ret.MoneyType == MoneyTypes.Stamina)
            {
                AccountProcedure.IncreaseStamina(ret.Count);
            }
            else if (ret.MoneyType == MoneyTypes.FriendShipPoint)
            {
                AccountProcedure.IncreaseFriendshipPoint(ret.Count);
            }
        }

        private static void ApplyHeroResult(MailActionResult actionResult)
        {            
        }

        private static UIWinPopUpGetHeroItemMailBox TryPopupMailBoxResultEquipmentItems(MailActionResult[] result)
        {
            UIWinPopUpGetHeroItemMailBox retView = null;
            var data = result.Where(r => r.ActionType == MailActionTypes.TakeEquipItem).ToArray();
            // Only one equipment result per batch is supported. A second one throws before any
            // popup opens.
            if (data.Length > 1)
            {
                throw new Exception("현재 장비 아이템 결과창은 한번에 하나의 결과만 뿌릴 수 있게 만들어짐.");
            }
            foreach (var resData in data)
            {
                var ret = resData.GetResult<ItemInfo[]>();
                // Only the first item of the array is shown, although ApplyEquipmentItemResult
                // already added all of them to the inventory.
                var item = ret[0].Unpack();
                retView = UIWinPopUpGetHeroItemMailBox.Create(item);
            }
            return retView;
        }

        private static UIWinPopUpGetHeroItemMailBox TryPopupMailBoxResultMiscItem(MailActionResult[] result)
        {
            UIWinPopUpGetHeroItemMailBox retView = null;
            var data = result.Where(r => r.ActionType == MailActionTypes.TakeMiscItem).ToArray();
            if (data.Length > 1)
            {
                throw new Exception("현재 소모성 아이템 결과창은 한번에 하나의 결과만 뿌릴 수 있게 만들어짐.");
            }
            foreach (var resData in data)
            {
                var ret = resData.GetResult<IssueMiscItemResult>();
                // Builds a display-only item from the index and count. The inventory was already
                // updated in ApplyMiscItemResult.
                var item = GameInstance.Instance.ItemGenSpec.CreateMiscItem(ret.BaseItemIndex, ret.Count);
                retView = UIWinPopUpGetHeroItemMailBox.Create(item);                
            }
            return retView;
        }

        /// <summary>
        /// Passes every TakeMoney result to the summary window, which merges them per currency.
        /// </summary>
        private static void TryPopupMailBoxResultMoney(MailActionResult[] result)
        {            
            var resultArray = result.Where(r => r.ActionType == MailActionTypes.TakeMoney).ToArray();                        
            if (resultArray.Length > 0)
            {
                UIWinAmountOfGoodsGainedforMailBox.Create(resultArray);
            }                        
        }

        private static UIWinPopUpGetHeroItemMailBox TryPopupMailBoxResultHero(MailActionResult[] result)
        {
            UIWinPopUpGetHeroItemMailBox retView = null;
            var data = result.Where(r => r.ActionType == MailActionTypes.TakeHero).ToArray();
            if (data.Length > 1)
            {
                throw new Exception("현재 히어로 결과창은 한번에 하나의 결과만 뿌릴 수 있게 만들어짐.");
            }
            foreach (var resData in data)
            {
                var ret = resData.GetResult<HeroInfo[]>();
                // The hero's data is built from the first HeroInfo in the result and checked as
                // new before its popup opens.
                var item = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataFromHeroInfo(ret[0], true);
                GameInstance.Instance.PlayerData.HeroManager.CheckAsNewHero(item);
                UIWinPopUpGetHeroItemMailBox.Create(item);
            }            
            return retView;
        }
    }
}
