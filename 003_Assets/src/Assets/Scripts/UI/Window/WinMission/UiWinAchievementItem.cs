/*
 * Shows one achievement row and claims its reward. OnSetItemData receives a Data built by
 * UiWinAchievementController and runs Init, which clamps progress to the goal, fills the labels
 * and chooses the reward icon and the button state. Scenario-exploration achievements show
 * progress as 0/1 or 1/1, and their ClearValue is used as a stage index. Claiming sends the quest
 * id to the server, marks the quest cleared locally, rebuilds the owner list, and applies whatever
 * reward type the response reports.
 */
using System;
using gartaVel.Extensions;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using Inn.Network.API.Definitions.Spec.Battle.Stage;

public class UiWinAchievementItem : BaseListItem
{
    /// <summary>
    /// Row payload: the owner to refresh after a claim, the spec, the progress counter and whether
    /// the reward was already taken.
    /// </summary>
    public class Data
    {
        public UiWinAchievementController OwnerController;
        public QuestSpec Spec;
        public int CurrentValue;
        public bool AlreadyCleared;
    }

    public UISprite AchievementLevelIcon;
    public UILabel Score;
    public UILabel MissionTitel;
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
    /// Progress clamped to the spec's ClearValue in Init; the claim guard reads it too.
    /// </summary>
    int currentValue;
    QuestSpec spec;
    Data ConnectedData;

    /// <summary>
    /// The list view passes untyped data; anything other than a Data is logged and leaves the row
    /// as it was.
    /// </summary>
    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        ConnectedData = obj as Data;
        if (ConnectedData == null)
        {
            DebugLath.LogError("Failed to convert to UiWinAchievementItem.Data");
            return;
        }

        Init();
    }

    private void Init()
    {
        spec = ConnectedData.Spec;
        // Clamps progress to the goal: a value of 150 with ClearValue 100 becomes 100, so the
        // label reads 100/100 and the bar is full rather than past 1.
        currentValue = ConnectedData.CurrentValue < spec.ClearValue ? ConnectedData.CurrentValue : spec.ClearValue;

        this.AchievementLevelIcon.spriteName = spec.TrophyType;
        this.MissionTitel.text = GameInstance.Instance.QuestAchievementTitleLang.FindByName(spec.AchieveTitleID);
        string missionText = GameInstance.Instance.QuestMissionTextLang.FindByName(spec.MissionTextID);
        this.RewardValueLabel.text = spec.RewardAmount.ToString("#,##0");
        this.Score.text = spec.AchievePoint.ToString();
        this.ProgressLabel.text = string.Format("{0:n0}/{1:n0}", currentValue, spec.ClearValue);
        // Both operands are cast to float so the division is not integer division: 40 of 100 gives
        // 0.4 instead of 0.
        this.ProgressBar.value = (float)currentValue/(float)spec.ClearValue;

        // For scenario exploration the progress is shown as a single step, and ClearValue is
        // looked up as a ScenarioDungeonStageSpec index.
        if (spec.MissionType == QuestSpec.MissionTypes.ExplorationScenario)
        {
            if(currentValue >= spec.ClearValue)
            {
                this.ProgressLabel.text = "1/1";
                this.ProgressBar.value = 1;
            }
            else
            {
                this.ProgressLabel.text = "0/1";
                this.ProgressBar.value = 0;
            }

            var scenarioSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByIndex(spec.ClearValue) as ScenarioDungeonStageSpec;
            // Arguments are the dungeon location name, (StageIndex - 1) / 45 + 1 and 1 +
            // (StageIndex - 1) % 15 with integer division; for StageIndex 47 they come to 2 and 2,
            // and for StageIndex 1 to 1 and 1.
            this.MissionText.text =
            string.Format(missionText, GameInstance.Instance.LocationNameLangSpec.FindByName(scenarioSpec.DungeonUiNameId), (scenarioSpec.StageIndex - 1) / 45 + 1, 1 + (scenarioSpec.StageIndex - 1) % 15);
        }
        else
        {
            // Every other mission type puts ClearValue into its text, such as the count to reach.
            this.MissionText.text = string.Format(missionText, spec.ClearValue);
        }


        // The reward icon follows the spec's reward type; any type not listed falls back to the
        // item box sprite.
        switch ((QuestSpec.RewardTypes)spec.RewardType)
        {
            case QuestSpec.RewardTypes.GoldReward:
                RewardTypeSprite.spriteName = "coinicon";
                break;
            case QuestSpec.RewardTypes.GemReward:
                RewardTypeSprite.spriteName = "jewelicon";
                break;
            case QuestSpec.RewardTypes.MileageReward:
                RewardTypeSprite.spriteName = "mileageicon";
                break;
            case QuestSpec.RewardTypes.StaminaReward:
                RewardTypeSprite.spriteName = "staminaicon";
                break;
            default:
                RewardTypeSprite.spriteName = "ui_icn_itembox";
                break;
        }

        // The button looks active only when the goal is reached and the reward has not been taken;
        // OnButtonClicked_ReceiveReward checks the same condition.
        if (currentValue < spec.ClearValue || ConnectedData.AlreadyCleared)
        {
            RewardButtonSprite.spriteName = "ui_img_button_divide_off";
        }
        else
        {
            RewardButtonSprite.spriteName = "ui_img_button_divide";
        }

        RewardButtonLabel.text = ConstString.UI_BattleDungeon_GetReward;

        // A claimed row always shows a full bar and ClearValue/ClearValue, overriding the scenario
        // 0/1 or 1/1 display.
        if (ConnectedData.AlreadyCleared)
        {
            this.ReceivedFader.SetActive(true);
            this.CompletedArea.SetActive(true);

            ProgressBar.value = 1;
            ProgressLabel.text = string.Format("{0:n0}/{1:n0}", spec.ClearValue, spec.ClearValue);
        }
        else
        {
            this.ReceivedFader.SetActive(false);
            this.CompletedArea.SetActive(false);
        }
    }

    /// <summary>
    /// Same guard as the button sprite, so clicks on an inactive-looking button do nothing.
    /// </summary>
    public void OnButtonClicked_ReceiveReward()
    {
        if (currentValue < spec.ClearValue || ConnectedData.AlreadyCleared)
        {
            return;
        }

        GameInstance.Instance.Network.Quest.Clear(this.ConnectedData.Spec.Id,
                                                  responseInfo =>
                                                  {
                                                      // A null response throws inside the callback, before
                                                      // anything is recorded or granted locally.
                                                      if (responseInfo == null)
                                                      {
                                                          throw new System.Exception("Wrong Quest Complete Attempt");
                                                      }

                                                      // The clear is recorded locally before the owner
                                                      // list is rebuilt, so the rebuild sees this
                                                      // achievement as claimed.
                                                      GameInstance.Instance.PlayerData.MissionManager.ClearQuest(ConnectedData.Spec);

                                                      if (this.ConnectedData.OwnerController != null)
                                                      {
                                                          this.ConnectedData.OwnerController.Refresh();
                                                      }

                                                      // The reward applied comes from the response's
                                                      // RewardType, not from the spec; currencies are
                                                      // added to the account with an amount popup, items
                                                      // are unpacked into the inventory with a detail
                                                      // popup, and any other type grants nothing locally.
                                                      switch (responseInfo.RewardType)
                                                      {
                                                          case CostType.Gem:
                                                              {
                                                                  AccountProcedure.IncreaseGem(responseInfo.RewardAmount);
                                                                  WinAmountOfGoodsGained.CreateGem(ConstString.UI_SellItem_Result, responseInfo.RewardAmount);

                                                                  break;
                                                              }

                                                          case CostType.CG:
                                                              {
                                                                  AccountProcedure.IncreaseGold(responseInfo.RewardAmount);
                                                                  WinAmountOfGoodsGained.CreateGold(ConstString.UI_SellItem_Result, responseInfo.RewardAmount);

                                                                  break;
                                                              }

                                                          case CostType.Stamina:
                                                              {
                                                                  AccountProcedure.IncreaseStamina(responseInfo.RewardAmount);
                                                                  WinAmountOfGoodsGained.CreateStamina(ConstString.UI_SellItem_Result, responseInfo.RewardAmount);

                                                                  break;
                                                              }

                                                          case CostType.Mileage:
                                                              {
                                                                  AccountProcedure.IncreaseMileage(responseInfo.RewardAmount);
                                                                  WinAmountOfGoodsGained.CreateMileage(ConstString.UI_SellItem_Result, responseInfo.RewardAmount);

                                                                  break;
                                                              }

                                                          case CostType.Consumable:
                                                              {
                                                                  var consumable = responseInfo.RewardItem.Unpack();

                                                                  GameInstance.Instance.PlayerData.InventoryData.AddItem(consumable, true);

                                                                  UiWinPopUpConsumableDetail.Create(consumable);

                                                                  break;
                                                              }

                                                          case CostType.Equip:
                                                              {
                                                                  var equip = responseInfo.RewardItem.Unpack();

                                                                  GameInstance.Instance.PlayerData.InventoryData.AddItem(equip, true);

                                                                  UiWinPopUpEquipDetail.Create(equip);

                                                                  break;
                                                              }
                                                      }
                                                  }
            );
    }

    /// <summary>
    /// Reads from ConnectedData, so it is only usable after OnSetItemData has bound data.
    /// </summary>
    public QuestSpec GetConnectedQuestSpec()
    {
        return ConnectedData.Spec;
    }
}
