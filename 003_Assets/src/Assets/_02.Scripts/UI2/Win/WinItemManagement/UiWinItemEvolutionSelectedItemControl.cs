using System;
using Assets._02.Scripts.UI2.Win.WinIventory;

public class UiWinItemEvolutionSelectedItemControl : UnityEngine.MonoBehaviour
{
    public StandardIconDefaultHolder ItemIcon;
    public UnityEngine.GameObject EvolutionInfoGroup;
    public UILabel Desc1;
    public UILabel Desc2;
    public UISprite RaritySprite;

    public UILabel SelectItemLabel;

    public UILabel MaterialLabel;
    public UiRequiredMaterialsHolder Materials;

    public CheckCost GoldCost;

    public InventoryIconContext<ItemInstance> ItemContext { get; private set; }

    /// <summary>
    /// Resets to the placeholder state. The info group is hidden, the gold cost is set to 0, the
    /// materials are cleared and the select-target prompt is shown.
    /// </summary>
    public void Clear()
    {
        ItemIcon.Icon.ClearAndShowBaseBackgroundImage();
        ItemContext = null;

        Materials.Clear();
        EvolutionInfoGroup.SetActive(false);
        GoldCost.SetAmount(0);

        SelectItemLabel.gameObject.SetActive(true);
        SelectItemLabel.text = ConstString.UI_Blacksmith_SelectTarget;
        MaterialLabel.text = ConstString.UI_RequiredMaterials_Small;
    }

    public void SetItem(InventoryIconContext<ItemInstance> itemContext)
    {
        EvolutionInfoGroup.SetActive(true);
        ItemContext = itemContext;

        var item = itemContext.TargetData;
        ItemIcon.Icon.UpdateFrom(item);
        Desc1.text = ConstString.UI_Blacksmith_EvolutionDecsriptionPart1;
        // The number shown is the rarity's integer value plus 2. For example, a rarity with value
        // 2 displays "4" followed by the localized subcategory name.
        Desc2.text = string.Format("{0} {1}", ((int)item.ItemRarity) + 2, GameInstance.Instance.ItemKindLang.FindByName(item.BaseSpec.ItemSubCategory.ToString()));
        // The sprite is the one for the rarity one step above the item's current rarity.
        RaritySprite.spriteName = RarityIconNameProcedure.RaritySpriteName(item.ItemRarity+1);

        // The spec lookup uses the same rarity and subcategory keys as
        // ConditionCheckSuccessHandler, so the cost shown here matches the one charged.
        var mySpec = GameInstance.Instance.ItemGenSpec.GetEvolutionSpec(item.ItemRarity, item.BaseSpec.ItemSubCategory);
        GoldCost.SetAmount(mySpec.GoldCost);
        MaterialLabel.text = ConstString.UI_RequiredMaterials_Small;
        SetMaterials(mySpec);

        SelectItemLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The holder is cleared first so entries from a previously selected item never remain. In
    /// quest-item mode, only quest entries whose ID is not InvalidIndex are listed.
    /// </summary>
    private void SetMaterials(Inn.Network.API.Definitions.Spec.ItemGen.ItemGenEvolutionSpec spec)
    {
        Materials.Clear();
        if (MainQuestQuestItemChecker.IsUseQuestItem(Inn.Network.API.Definitions.Spec.PubRareRequestMissionType.Evolution, "Evolution"))
        {
            var itemSpec = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentQuestSpec.QuestItemRequestSpec;
            for (int i = 0; i < itemSpec.QuestItemIDs.Count; i++)
            {
                if (itemSpec.QuestItemIDs[i] != Inn.Network.API.Definitions.ItemGen.ItemGenBaseSpec.InvalidIndex)
                {
                    Materials.AddNecessaryMaterial(itemSpec.QuestItemIDs[i], itemSpec.QuestItemCounts[i]);
                }
            }
        }
        else
        {
            Materials.UpdateFrom(spec, false);
        }
        Materials.SetInfoScale(2f);
    }

    public void SetIconClickHandler(Action<StandardIconHandler, bool> clickHandler)
    {
        ItemIcon.Icon.SetClickHandler(clickHandler);
    }
}
