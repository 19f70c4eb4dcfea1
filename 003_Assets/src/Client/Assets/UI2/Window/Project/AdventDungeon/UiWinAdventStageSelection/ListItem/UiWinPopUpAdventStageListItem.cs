/*
 * Fills one row of the advent stage list. When the list binds data, the row shows the episode
 * number, the localized stage name, the reward points and fixed captions. Its battle button opens
 * advent party selection for that stage.
 */
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using UnityEngine;

public class UiWinPopUpAdventStageListItem : BaseListItem
{
    public UILabel EpisodeLabel;
    public UILabel EpisodeNameLabel;
    public UILabel AcquirableRewardPointLabel;
    public UILabel RewardPointLabel;
    public UILabel BattleButtonLabel;
    public UISprite DungeonSprite;

    private Data ConnectedData;
    private AdventDungeonStageSpec stageSpec;

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);
        // Data of the wrong type logs an error and leaves the labels as they were, so the row
        // keeps its previous stage.
        this.ConnectedData = obj as Data;

        if (this.ConnectedData == null)
        {
            DebugLath.LogError("Failed to convert to UiWinPopUpAdventStageListItem.Data");
            return;
        }

        UpdateFrom();
    }

    private void UpdateFrom()
    {
        // The spec is kept in a field because the battle button reads it later.
        this.stageSpec = this.ConnectedData.StageSpec;

        EpisodeLabel.text = string.Format(ConstString.UI_AdventDungeonListEpisodeFormat, this.stageSpec.StageIndex);
        EpisodeNameLabel.text = GameInstance.Instance.StageNameAdventLangSpec.FindByName(this.stageSpec.UiStageNameId);
        RewardPointLabel.text = this.stageSpec.RewardPoint.ToString();
        BattleButtonLabel.text = ConstString.UI_AdventDungeonReadyButton;
        AcquirableRewardPointLabel.text = ConstString.UI_AcquirableAdventPoint;
    }

    public void OnBattleButtonClicked()
    {

        UiWinPopUpAdventDungeonPartySelection.Create(this.stageSpec);
    }

    /// <summary>
    /// Payload the stage list controller creates for each opened stage.
    /// </summary>
    public class Data
    {
        public AdventDungeonStageSpec StageSpec;
    }
}
