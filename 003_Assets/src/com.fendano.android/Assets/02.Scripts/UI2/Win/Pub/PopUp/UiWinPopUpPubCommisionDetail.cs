/*
 * Fills the pub commission detail popup from a PubRequestSpec. A main-quest spec loads a story
 * prefab with an NPC face, title and description, while any other spec loads a sub-quest prefab
 * with the client name and description. Init then sets the shared labels and fills the clear
 * condition, default rewards and drop items. For non-main quests it also fills bonus rewards that
 * depend on the SummonersKitchen level.
 */
using Inn.Client.Basic;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using System.Collections.Generic;
using UnityEngine;
using Inn.Network.API.Definitions.Types;
public class UiWinPopUpPubCommisionDetail : UiWindow
{
    public UILabel TitleLabel;
    public UILabel CommissionName;

    public GameObject StoryModeGroup;
    public UITexture NPCIcon;
    public UILabel MainStoryTitleLabel;
    public UILabel MainStoryDescriptionLabel;

    public GameObject PubQusetModeGroup;
    public UILabel ClientNameLabel;
    public UILabel DescriptionLabel;

    public UILabel ConditionAreaTitleLabel;
    public UiRequiredMaterialsHolder Materials;
    public UILabel ConditionLabel;

    public UILabel RewardsAreaTitleLabel;
    public List<StandardIconDefaultHolder> Rewards;
    public UILabel StaminaValue;
    public UILabel GemValue;
    public UILabel GoldValue;
    public UILabel MileageValue;

    public UILabel ConfirmButtonLabel;

    public GameObject ItemArea;
    public UILabel NoItemLabel;

    public UILabel AdditionalRewardTitleLabel;
    public UILabel AdditionalStaminaLabel;
    public UILabel AdditionalGemLabel;
    public UILabel AdditionalGoldLabel;
    public UILabel AdditionalHonorPointLabel;

    private PubRequestSpec spec;

    public static UiWinPopUpPubCommisionDetail Create(PubRequestSpec spec)
    {
        UiWinPopUpPubCommisionDetail window;
        // The prefab is chosen by the spec's type, and Init makes the same check to decide which
        // label group to fill.
        if (spec as MainQuestSpec != null)
        {
            window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Pub/WinPopUpPubMainQuestDetail") as UiWinPopUpPubCommisionDetail;
        }
        else
        {
            window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Pub/WinPopUpPubSubQuestDetail") as UiWinPopUpPubCommisionDetail;
        }
  
        // spec must be assigned before Init, which reads it throughout.
        window.spec = spec;
        window.Init();
        window.Show();
        return window;
    }

    public void Init()
    {
        MainQuestSpec mainSpec = spec as MainQuestSpec;
        if (mainSpec != null)
        {
            this.TitleLabel.text = ConstString.UI_MainQuestTitle;

            this.StoryModeGroup.SetActive(true);
            this.PubQusetModeGroup.SetActive(false);

            // The face texture loads in a coroutine run by the resource manager, so NPCIcon can
            // appear after the rest of the popup.
            GameInstance.Instance.ResourceManager.StartCoroutine(
                GameInstance.Instance.FaceIconTextureResourceManager.SetTextureCoroutine(this.NPCIcon, this.spec.RequestClientIcon));
            this.MainStoryTitleLabel.text = string.Format("[{0}]", GameInstance.Instance.PubRequestTitleLang.FindByName(spec.UiNameID));
            this.MainStoryDescriptionLabel.text = GameInstance.Instance.PubRequestDescLang.FindByName(spec.RequestDescriptionID);
            this.CommissionName.text = string.Format(ConstString.UI_MainStoryNameFormat, spec.Id);
        }
        else
        {
            this.StoryModeGroup.SetActive(false);
            this.PubQusetModeGroup.SetActive(true);

            this.TitleLabel.text = ConstString.UI_PubRequest;
            this.ClientNameLabel.text = string.Format("[{0}]", GameInstance.Instance.PubRequestClientLang.FindByName(spec.RequestClientDescriptID));
            this.DescriptionLabel.text = GameInstance.Instance.PubRequestDescLang.FindByName(spec.RequestDescriptionID);
            this.CommissionName.text = GameInstance.Instance.PubRequestTitleLang.FindByName(spec.UiNameID);
        }

        this.ConditionAreaTitleLabel.text = ConstString.UI_PubCommissionClearCondition;

        this.RewardsAreaTitleLabel.text = ConstString.UI_PubCommissionClearRewards;

        this.ConfirmButtonLabel.text = ConstString.Confirm;

        NoItemLabel.text = string.Empty;

        UpdateConditions();
        UpdateRewards();
        // Main quests get no bonus rewards, so their bonus labels are never set here.
        if (mainSpec == null)
        {
            UpdateAdditionalRewards();
        }
    }

    /// <summary>
    /// Fills reward slots in order, skipping InvalidIndex entries. For example, IDs {InvalidIndex,
    /// a, b} fill slots 0 and 1, so Rewards needs at least as many entries as there are valid IDs.
    /// </summary>
    private void UpdateRewards()
    {
        int rewardIndex = 0;

        for (int i = 0; i < spec.DropItemIDs.Count; i++)
        {
            var itemID = spec.DropItemIDs[i];
            if (itemID != ItemGenBaseSpec.InvalidIndex)
            {
                var itemBase = GameInstance.Instance.ItemGenSpec.FindBaseSpec(itemID);
                this.Rewards[rewardIndex++].Icon.UpdateFrom(itemBase, true);
            }
        }

        // When every ID is invalid or the list is empty, the item area is hidden and a no-items
        // message shows instead.
        if (rewardIndex == 0)
        {
            this.ItemArea.SetActive(false);
            this.NoItemLabel.text = ConstString.UI_NoRewardItems;
        }
    }

    private void UpdateAdditionalRewards()
    {
        // The bonus amounts are looked up by the player's SummonersKitchen level and shown in
        // green as "+N" with thousands separators.
        var summonersKitchenLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.SummonersKitchen);

        AdditionalRewardTitleLabel.text = ConstString.UI_PubCommissionAdditionalRewards;
        AdditionalStaminaLabel.text = BBCodeProcedure.SetBBCode(BBCodeType.Green, string.Format("+{0:#,##0}", GameInstance.Instance.PubRequestSpecManager.GetAdditionalRewardStamina(summonersKitchenLevel.Level)));
        AdditionalGemLabel.text = BBCodeProcedure.SetBBCode(BBCodeType.Green, string.Format("+{0:#,##0}", GameInstance.Instance.PubRequestSpecManager.GetAdditionalRewardGem(summonersKitchenLevel.Level)));
        AdditionalGoldLabel.text = BBCodeProcedure.SetBBCode(BBCodeType.Green, string.Format("+{0:#,##0}", GameInstance.Instance.PubRequestSpecManager.GetAdditionalRewardGold(summonersKitchenLevel.Level)));
        AdditionalHonorPointLabel.text = BBCodeProcedure.SetBBCode(BBCodeType.Green, string.Format("+{0:#,##0}", GameInstance.Instance.PubRequestSpecManager.GetAdditionalRewardHonorPoint(summonersKitchenLevel.Level)));
    }

    private void UpdateConditions()
    {
        // Collecting requests show the required materials from the spec, and the other three
        // listed types hide the materials and show a text condition. Any other request type leaves
        // both as the prefab set them.
        switch (spec.RequestType)
        {
            case PubRequestType.HeroCollecting:
                {
                    this.ConditionLabel.text = string.Empty;

                    var items = this.spec.CollectingSpec.ItemID;
                    var number = this.spec.CollectingSpec.Number;

                    for (int i = 0; i < items.Count; i++)
                    {
                        Materials.UpdateFrom(this.spec, false);
                    }
                }
                break;
            case PubRequestType.GrowthLevel:
            case PubRequestType.AcquireResource:
            case PubRequestType.CampaignMissionClear:
                {
                    this.Materials.gameObject.SetActive(false);
                    this.ConditionLabel.text = RequestConditionStringMaker.GetClearCondition(this.spec);
                }
                break;
        }

        // Default rewards use "#,##0", so zero shows as 0 and 1234 as 1,234.
        this.StaminaValue.text = this.spec.DefaultRewardStamina.ToString("#,##0");
        this.GemValue.text = this.spec.DefaultRewardGem.ToString("#,##0");
        this.GoldValue.text = this.spec.DefaultRewardGold.ToString("#,##0");
        this.MileageValue.text = this.spec.DefaultRewardHonorPoint.ToString("#,##0");
    }
}
