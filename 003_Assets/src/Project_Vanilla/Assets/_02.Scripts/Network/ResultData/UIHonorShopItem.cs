/*
 * A list row in the honor shop that shows either a hero or a rune, depending on which field of its
 * Data is set. OnSetItemData sends the row to the hero or rune version of UpdateFrom. That method
 * fills the labels and icon, stores the price in cost, and sets the faded or purchasable state.
 * While the row holds a hero, Update re-runs the hero version every frame. PurchaseButtonClicked
 * reads the same Data and cost to check inventory room, ask for mileage confirmation and call the
 * matching purchase. After a purchase it reports progress and shows the result popup.
 */
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using UnityEngine;

public class UIHonorShopItem : BaseListItem
{
    /// <summary>
    /// When HeroSpec is set it wins. RuneSpec is used only when HeroSpec is null.
    /// </summary>
    public class Data
    {
        public HeroSpec HeroSpec;
        public ItemGenBaseSpec RuneSpec;
    }

    public StandardIconDefaultHolder IconHolder;
    public UILabel NameLabel;
    public UILabel HeroStatNameLabel;
    public UILabel HeroStatValueLabel;
    public UILabel RuneInfoLabel;
    public UILabel CostLabel;
    public UILabel PurchaseButtonLabel;
    public GameObject Fader;
    public GameObject CostArea;
    public GameObject HeroArea;
    public GameObject RuneArea;

    /// <summary>
    /// OnSetItemData sets connectedData, and Update and the purchase flow read it. cost holds the
    /// price from the most recent UpdateFrom call and is what the mileage confirmation charges.
    /// </summary>
    Data connectedData;
    int cost;

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        connectedData = obj as Data;

        // Data of the wrong type leaves connectedData null, which also stops Update from
        // refreshing the row.
        if (connectedData == null)
        {
            DebugLath.LogError("Failed to convert to UIHonorShopItem.Data");
            return;
        }

        if(connectedData.HeroSpec != null)
        {
            UpdateFrom(connectedData.HeroSpec);
        }
        else
        {
            UpdateFrom(connectedData.RuneSpec);
        }

        // The check adds UIDragScrollView only once, so a row reused for another item does not
        // collect duplicate components.
        if (IconHolder.Icon.gameObject.GetComponent<UIDragScrollView>() == null)
            IconHolder.Icon.gameObject.AddComponent<UIDragScrollView>();
    }

    /// <summary>
    /// Hero rows are refreshed every frame, so their price and availability follow the shop data.
    /// Rune rows change only through OnSetItemData.
    /// </summary>
    private void Update()
    {
        if (connectedData != null && connectedData.HeroSpec != null)
            UpdateFrom(connectedData.HeroSpec);
    }

    void UpdateFrom(HeroSpec spec)
    {
        LangSpecManager heroNameLangSpec = GameInstance.Instance.HeroNameLangSpec;
        HeroDataManager heroDataManager = GameInstance.Instance.PlayerData.HeroManager;
        // The name, icon and stats shown below all come from this dummy, not from any hero the
        // player owns.
        HeroData heroData = heroDataManager.CreateDummyHeroData(spec, 1);
        cost = GameInstance.Instance.PlayerData.HonorShopDataManager.HonorHeroPrice(spec.UniqueName);

        //겉모습 업데이트할땐 무조건 lv1 상태로만..

        // 정보 처리.

        NameLabel.text = heroNameLangSpec.FindByName(spec.UiNameId);
        
        IconHolder.Icon.UpdateFrom(heroData, true);
        IconHolder.Icon.SetClickHandler((StandardIconHandler targetIcon, bool isLongPress) =>
        {
            UIWinPopUpHeroDetail.CreateForArena(targetIcon.HeroIconControl.TargetHeroData);
        });
        // The format groups thousands. For example, 12500 is shown as 12,500.
        CostLabel.text = cost.ToString("#,##0");
        PurchaseButtonLabel.text = ConstString.UI_CashshopPurchaseButton;

        string statInfoString = "{0}\n{1}\n{2}\n{3}";
        StatNameLangSpecManager statNameLangSpecManager = GameInstance.Instance.StatNameSpec;

        // The four name rows line up with the four value rows below. The second name depends on
        // whether the hero is a Dealer, matching Attack evaluated with the hero's own type. The
        // last two values are Defence evaluated as Dealer and as Tanker.
        HeroStatNameLabel.text = string.Format(statInfoString,
            statNameLangSpecManager.FindByType(ParamType.AP),
            heroData.HeroType == HeroType.Dealer ? statNameLangSpecManager.FindByType(ParamType.BP) : statNameLangSpecManager.FindByType(ParamType.PP),
            statNameLangSpecManager.FindByType(ParamType.PDF),
            statNameLangSpecManager.FindByType(ParamType.MDF));

        HeroStatValueLabel.text = string.Format(statInfoString,
            heroData.Parameters.MaxHP(true),
            heroData.Parameters.Attack(true, heroData.HeroType),
            heroData.Parameters.Defence(true, HeroType.Dealer),
            heroData.Parameters.Defence(true, HeroType.Tanker));

        // An unavailable hero gets the fader and hides its cost area. An available hero shows the
        // price.
        if (GameInstance.Instance.PlayerData.HonorShopDataManager.IsHeroAvailable(spec.UniqueName) == false)
        {
            Fader.SetActive(true);
            CostArea.SetActive(false);
        }
        else
        {
            Fader.SetActive(false);
            CostArea.SetActive(true);
        }


        HeroArea.SetActive(true);
        RuneArea.SetActive(false);
    }

    void UpdateFrom(ItemGenBaseSpec spec)
    {
        ItemNameLangSpecManager itemNameLangSpecManager = GameInstance.Instance.ItemNameLangSpec;
        HeroDataManager heroDataManager = GameInstance.Instance.PlayerData.HeroManager;

        cost = GameInstance.Instance.PlayerData.HonorShopDataManager.HonorRunePrice(spec.UniqueIndex);
        
        // 정보 처리
        if (spec.UserCreated)
        {
            var prefix = GameInstance.Instance.PlayerData.AccountData.HonorArenaSuperGrandSlamRunePrefix;
            NameLabel.text = string.Format(itemNameLangSpecManager.FindByName(spec.UiNameId), prefix);
        }
        else
        {
            NameLabel.text = itemNameLangSpecManager.FindByName(spec.UiNameId);
        }

        IconHolder.Icon.UpdateFrom(spec, true);
        IconHolder.Icon.SetClickHandlerType(StandardIconClickHandler.NoClick);
        CostLabel.text = cost.ToString("#,##0");
        PurchaseButtonLabel.text = ConstString.UI_CashshopPurchaseButton;

        ItemMainValueType mainValueType = spec.MainValueType;
        var statParamType = StatProcedure.ConvertToParamType(mainValueType);
        var statNameString = StatProcedure.ConvertParamTypeToUiNameString(statParamType);

        // These are the main values at Grade1 and Grade5 with a second argument of 0. User-created
        // runes show only the top value, as "+N". Other runes show the range, as "+low ~ high".
        var bottomValue = CommonCalculator.CalculateItemMainValue(spec, 0, ItemInnerGrade.Grade1);
        var topValue = CommonCalculator.CalculateItemMainValue(spec, 0, ItemInnerGrade.Grade5);

        if (spec.UserCreated)  // 슈퍼 그랜드 슬램.
            RuneInfoLabel.text = string.Format("{0}\n+{1}", statNameString, topValue);
        else
            RuneInfoLabel.text = string.Format("{0}\n+{1} ~ {2}", statNameString, bottomValue, topValue);

        // 이미 구매했으면...
        if (spec.UserCreated == false && GameInstance.Instance.PlayerData.HonorShopDataManager.IsRuneAvailable(spec.UniqueIndex) == false)
        {
            Fader.SetActive(true);
            CostArea.SetActive(false);
        }
        else
        {
            Fader.SetActive(false);
            CostArea.SetActive(true);
        }

        HeroArea.SetActive(false);
        RuneArea.SetActive(true);
    }
    /// <summary>
    /// Uses the cost stored by the last UpdateFrom call. The purchase stops with a popup when the
    /// inventory for the relevant type is using temporary slots. The actual purchase request is
    /// sent only from the confirmation callback.
    /// </summary>
    public void PurchaseButtonClicked()
    {
        string confirmMessage = string.Empty;

        if (connectedData.HeroSpec != null)
        {
            if (GameInstance.Instance.PlayerData.InventoryData.IsUsingTemporarySlots(InventoryType.Hero))   // 영입자리 임시슬롯 사용.
            {
                // 임시가방 잠겨있음을 알림
                CommonProcedure.CreateNotEnoughInventoryPopUp(InventoryType.Hero);
                return;
            }

            confirmMessage = string.Format(ConstString.UI_HireHonorHeroMsgFormat, GameInstance.Instance.HeroNameLangSpec.FindByName(connectedData.HeroSpec.UiNameId));
            UiWinSimpleConfirmUseMileage.Create(cost, confirmMessage, () =>
            {

                GameInstance.Instance.PlayerData.HonorShopDataManager.PurchaseHero(connectedData.HeroSpec.UniqueName,
                    (HeroData data) =>
                    {
                        // Runs only when the purchase returns the new hero. The chat message,
                        // progress updates and result popup all use that returned hero.
                        UICashShopItem.TrySendChatMessageOver5GradeHero(data.ToHeroInfo(), true);
                        PubRequestProcedure.UpdateCommissionProgress(PubRareRequestMissionType.ExchangeWithMileage);
                        MainQuestProcedure.UpdateQuestProgress(PubRareRequestMissionType.ExchangeWithMileage);
                        UIWinPopUpHonorShopResult.Create(data);
                    });
            });
                
        }
        else
        {
            if (GameInstance.Instance.PlayerData.InventoryData.IsUsingTemporarySlots(InventoryType.Equipment))   // 장비장비 임시슬롯 사용.
            {
                // 임시가방 잠겨있음을 알림
                CommonProcedure.CreateNotEnoughInventoryPopUp(InventoryType.Equipment);
                return;
            }

            ItemGenBaseSpec runeSpec = connectedData.RuneSpec;
            // The confirmation text is built the same way as the row's name label, so user-created
            // runes also include the account prefix here.
            if (runeSpec.UserCreated)
            {
                var prefix = GameInstance.Instance.PlayerData.AccountData.HonorArenaSuperGrandSlamRunePrefix;
                confirmMessage = string.Format(ConstString.UI_BuyHonorRuneMsgFormat, string.Format(GameInstance.Instance.ItemNameLangSpec.FindByName(runeSpec.UiNameId), prefix));
            }
            else
            {
                confirmMessage = string.Format(ConstString.UI_BuyHonorRuneMsgFormat, GameInstance.Instance.ItemNameLangSpec.FindByName(runeSpec.UiNameId));
            }

            UiWinSimpleConfirmUseMileage.Create(cost, confirmMessage, () => 
            {
                GameInstance.Instance.PlayerData.HonorShopDataManager.PurchaseRune(runeSpec.UniqueIndex,
                    (ItemInstance data) =>
                    {
                        // Runs only when the purchase returns the new item, which is then used for
                        // the chat message and the result popup.
                        UICashShopItem.TrySendChatMessageOver5GradeEquip(data, true);
                        PubRequestProcedure.UpdateCommissionProgress(PubRareRequestMissionType.ExchangeWithMileage);
                        MainQuestProcedure.UpdateQuestProgress(PubRareRequestMissionType.ExchangeWithMileage);
                        UIWinPopUpHonorShopResult.Create(data);
                    });
            });
            
        }

    }
}
