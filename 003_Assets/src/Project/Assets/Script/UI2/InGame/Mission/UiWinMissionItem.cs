/*
 * Fills one row of a mission list from a Data record and lets the player claim its reward.
 * OnSetItemData casts the bound object to Data and calls Init. Init caches the spec and a capped
 * progress value, then builds the title and text, picks the reward icon and the button look, and
 * overlays the received state if the reward was already taken. OnButtonClicked_ReceiveReward uses
 * that cached state as its guard, sends a clear request and, on the response, marks the quest
 * cleared, runs the owner's refresh callback and grants the reward by type. SortComparer orders
 * Data records for the list that owns these rows.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using System;
using UnityEngine;

public class UiWinMissionItem : BaseListItem
{
    public UILabel MissionTitle;
    public UILabel MissionText;
    public UISprite RewardTypeSprite;
    public UILabel RewardValueLabel;
    public GameObject ReceivedFader;
    public UIProgressBar ProgressBar;
    public UILabel ProgressLabel;
    public UISprite RewardButtonSprite;
    public UILabel RewardButtonLabel;
    public GameObject CompletedArea;

    /// <summary>
    /// Progress clamped to spec.ClearValue by Init, so the label and bar never go past full; the
    /// claim guard reads it too.
    /// </summary>
    private int currentValue;
    private Inn.Network.API.Definitions.Spec.QuestSpec spec;

    /// <summary>
    /// Per-row input built by the list controller; RefreshAction runs after a successful claim so
    /// the owner can rebuild its list.
    /// </summary>
    public class Data
    {
        public System.Action RefreshAction;
        public Inn.Network.API.Definitions.Spec.QuestSpec Spec;
        public int CurrentValue;
        public bool AlreadyCleared;
    }
    /// <summary>
    /// Set in OnSetItemData; if the bound object is not a Data it stays null and Init is not run.
    /// </summary>
    private Data ConnectedData = null;

    /// <summary>
    /// Splits the localized text at ']': the part before the first ']' plus the bracket becomes the
    /// title, and the next part is used as a format string with ClearValue as {0}. For example
    /// "[Daily] Win {0} battles" with ClearValue 5 gives the title "[Daily]" and the text " Win 5
    /// battles". Anything after a second ']' is dropped, and the text is expected to contain a ']'.
    /// </summary>
    void SetDescriptionLabel()
    {
        string text = GameInstance.Instance.QuestMissionTextLang.FindByName(spec.MissionTextID);
        
        string[] texts = text.Split(']');
        MissionTitle.text = texts[0] + "]";
        MissionText.text = string.Format(@texts[1], spec.ClearValue);
    }
    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        ConnectedData = obj as Data;
        if (ConnectedData == null)
        {
            DebugLath.LogError("Failed to convert to UiWinMissionItem.Data");
            return;
        }

        Init();
    }

    void Init()
    {
        spec = ConnectedData.Spec;
        // Clamp example: CurrentValue 12 with ClearValue 10 stores 10, so the label reads 10/10
        // and the bar is full.
        currentValue = ConnectedData.CurrentValue < spec.ClearValue ? ConnectedData.CurrentValue : spec.ClearValue;

        SetDescriptionLabel();

        RewardValueLabel.text = spec.RewardAmount.ToString("#,##0");
        ProgressLabel.text = string.Format("{0:n0}/{1:n0}", currentValue, spec.ClearValue);
        // Float division gives a 0 to 1 fill, e.g. 3 of 10 gives 0.3.
        ProgressBar.value = (float)currentValue / (float)spec.ClearValue;

        // Reward types not listed here, such as items, fall back to a generic box sprite.
        switch (spec.RewardType)
        {
            case Inn.Network.API.Definitions.Spec.QuestSpec.RewardTypes.Gold:
                RewardTypeSprite.spriteName = "coinicon";
                break;

            case Inn.Network.API.Definitions.Spec.QuestSpec.RewardTypes.Gem:
                RewardTypeSprite.spriteName = "jewelicon";
                break;

            case Inn.Network.API.Definitions.Spec.QuestSpec.RewardTypes.Mileage:
                RewardTypeSprite.spriteName = "mileageicon";
                break;

            case Inn.Network.API.Definitions.Spec.QuestSpec.RewardTypes.Stamina:
                RewardTypeSprite.spriteName = "staminaicon";
                break;

            default:
                RewardTypeSprite.spriteName = "ui_icn_itembox";
                break;
        }

        // The button looks off until progress reaches ClearValue, and again once the reward is
        // taken; the click handler applies the same test.
        if (currentValue < spec.ClearValue || ConnectedData.AlreadyCleared)
        {
            RewardButtonSprite.spriteName = "ui_img_button_divide_off";
        }
        else
        {
            RewardButtonSprite.spriteName = "ui_img_button_divide";
        }

        RewardButtonLabel.text = ConstString.UI_BattleDungeon_GetReward;

        // A claimed quest forces a full bar and a ClearValue/ClearValue label, overriding the
        // values set above.
        if (ConnectedData.AlreadyCleared)
        {
            ReceivedFader.SetActive(true);
            CompletedArea.SetActive(true);

            ProgressBar.value = 1.0f;
            ProgressLabel.text = string.Format("{0:n0}/{1:n0}", spec.ClearValue, spec.ClearValue);
        }
        else
        {
            ReceivedFader.SetActive(false);
            CompletedArea.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing unless progress is complete and the reward is unclaimed. In the server callback
    /// a null response throws; otherwise the quest is marked cleared in MissionManager before
    /// RefreshAction runs, so the rebuilt list sees the new state. After that the reward is applied
    /// to the account or inventory and a result popup is shown.
    /// </summary>
    public void OnButtonClicked_ReceiveReward()
    {
        if (currentValue < spec.ClearValue || ConnectedData.AlreadyCleared)
        {
            return;
        }

        GameInstance.Instance.Network.Quest.Clear(ConnectedData.Spec.Id,
            new CallbackDelegate<QuestRewardInfo>(responseInfo =>
            {
                if (responseInfo == null)
                {
                    throw new Exception("Wrong Quest Complete Attempt");
                }

                GameInstance.Instance.PlayerData.MissionManager.ClearQuest(ConnectedData.Spec);

                if (ConnectedData.RefreshAction != null)
                    ConnectedData.RefreshAction();

                //보상처리
                switch (responseInfo.RewardType)
                {
                    // Currency rewards add to the account and show an amount popup; reward types
                    // with no case here get no local handling.
                    case CostType.Gem:
                        AccountProcedure.IncreaseGem(responseInfo.RewardAmount);
                        WinAmountOfGoodsGained.CreateGem(ConstString.UI_SellItem_Result, responseInfo.RewardAmount);
                        break;

                    case CostType.Gold:
                        AccountProcedure.IncreaseGold(responseInfo.RewardAmount, true);
                        WinAmountOfGoodsGained.CreateGold(ConstString.UI_SellItem_Result, responseInfo.RewardAmount);
                        break;
                    case CostType.Stamina:
                        AccountProcedure.IncreaseStamina(responseInfo.RewardAmount);
                        WinAmountOfGoodsGained.CreateStamina(ConstString.UI_SellItem_Result, responseInfo.RewardAmount);
                        break;

                    case CostType.Mileage:
                        AccountProcedure.IncreaseMileage(responseInfo.RewardAmount);
                        WinAmountOfGoodsGained.CreateMileage(ConstString.UI_SellItem_Result, responseInfo.RewardAmount);
                        break;

                    // Item rewards unpack the packed item, add it to the inventory and open the
                    // detail popup for its kind.
                    case CostType.Consumable:
                        {
                            ItemInstance item = responseInfo.RewardItem.Unpack();
                            GameInstance.Instance.PlayerData.InventoryData.AddItem(item, true);
                            UiWinPopUpConsumableDetail.Create(item);
                            break;
                        }
                    case CostType.Equipment:
                        {
                            ItemInstance item = responseInfo.RewardItem.Unpack();

                            GameInstance.Instance.PlayerData.InventoryData.AddItem(item, true);
                            UiWinPopUpEquipDetail.Create(item);

                            break;
                        }
                }
            }));
    }
    /// <summary>
    /// Sorts unclaimed entries before claimed ones. Among unclaimed entries, claimable ones
    /// (CurrentValue &gt;= ClearValue) come before those in progress, and ties go by Spec.Id
    /// ascending. Two claimed entries go straight to the Id comparison. For example, a claimable Id
    /// 7 sorts ahead of an in-progress Id 2.
    /// </summary>
    public static int SortComparer(Data a, Data b)
    {
        if (a.AlreadyCleared)
        {
            if (!b.AlreadyCleared)
                return 1;
        }
        else
        {
            if (b.AlreadyCleared)
                return -1;

            bool ACanBeCleared = a.CurrentValue >= a.Spec.ClearValue;
            bool BCanBeCleared = b.CurrentValue >= b.Spec.ClearValue;

            if (ACanBeCleared && !BCanBeCleared)
                return -1;

            if (!ACanBeCleared && BCanBeCleared)
                return 1;
        }

        return a.Spec.Id.CompareTo(b.Spec.Id);
    }
}
