/*
 * Collects the materials a spec requires, fills in how many of each the player holds, sorts them
 * by rarity and shows them in fixed slots. As a ConditionBase it passes only when every listed
 * material is fully held. Most UpdateFrom overloads clear the list, call the matching
 * CalculateMaterialData, which uses AddData to merge repeated ids, and then call UpdateIcons to
 * refresh held counts, sort and draw. The recipe and item-evolution overloads skip the clear, and
 * AddNecessaryMaterial appends, so these add to whatever is already listed.
 */
using System;
using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.ItemGen;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiRequiredMaterialsHolder : ConditionBase
{
    /// <summary>
    /// One parent object per display slot. Materials beyond this count are not drawn but still
    /// count in CanPass.
    /// </summary>
    public List<GameObject> MaterialHolders;
    /// <summary>
    /// Stays null until the first SetData, so SetInfoScale needs a draw to have happened first.
    /// </summary>
    private List<UiRequiredMaterialInfo> materialInfos;

    [HideInInspector] public string CustomFailureMessage = string.Empty;

    /// <summary>
    /// cur is the amount held, max the amount required, and rarity the sort key.
    /// </summary>
    private class MaterialData
    {
        public int ID;
        public int cur;
        public int max;
        public Rarity rarity;
    }

    private List<MaterialData> materialDatas = new List<MaterialData>();

    public void Clear()
    {
        materialDatas.Clear();
        // Redrawing with an empty list clears every slot.
        SetData(false);
    }

    public void SetInfoScale(float newScale)
    {
        for (var i = 0; i < materialInfos.Count; i++)
        {
            var countLabel = materialInfos[i].CountLabel;
            var scale = countLabel.transform.localScale;
            // Only x and y are scaled; z keeps its value.
            scale.x = newScale;
            scale.y = newScale;
            countLabel.transform.localScale = scale;
        }
    }

    private void SetData(bool byConfirm)
    {
        // Slots are created once, lazily, with one info object under each holder.
        if (materialInfos == null)
        {
            materialInfos = new List<UiRequiredMaterialInfo>();
            for (int i = 0; i < MaterialHolders.Count; i++)
            {
                var holder = MaterialHolders[i];
                var info = UiRequiredMaterialInfo.CreateInfoObjectUnder(holder);
                materialInfos.Add(info);
            }
        }

        for (int i = 0; i < MaterialHolders.Count; i++)
        {
            // Slot i shows entry i when it exists and is cleared otherwise. For example, 3 holders
            // and 2 materials leave the third slot cleared.
            if (i < materialDatas.Count)
            {
                var data = materialDatas[i];
                var spec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(data.ID);
                materialInfos[i].UpdateFrom(spec, data.cur, data.max, byConfirm);
            }
            else
            {
                materialInfos[i].Clear();
            }
        }
    }

    private void Sort()
    {
        // Sorts in ascending order of the Rarity enum values. List.Sort is unstable, so materials
        // of equal rarity may change order.
        materialDatas.Sort((a, b) =>
        {
            return (a.rarity).CompareTo(b.rarity);
        });
    }

    private void UpdateIcons(bool byConfirm)
    {
        for (int i = 0; i < materialDatas.Count; ++i)
        {
            var data = materialDatas[i];
            // Held counts are refreshed from inventory before sorting and drawing, so CanPass
            // reflects the latest inventory.
            data.cur = GameInstance.Instance.PlayerData.InventoryData.GetMiscItemTotalCount(data.ID);
        }

        Sort();
        SetData(byConfirm);
    }

    #region ACCESSOR
    private void AddData(int materialID, int count)
    {
        // An invalid id or a non-positive count is skipped, which is how empty slots in a spec
        // drop out.
        if (materialID == ItemGenBaseSpec.InvalidIndex) return;
        if (count <= 0) return;

        // Repeated ids merge: AddData(7,2) followed by AddData(7,3) gives one entry with max 5.
        // FindLastIndex returns -1 when the id is absent, which sends the code down the add path.
        var foundIdx = materialDatas.FindLastIndex(data =>
        {
            return data.ID == materialID;
        });

        if (0 <= foundIdx && foundIdx < materialDatas.Count)
        {
            materialDatas[foundIdx].max += count;
        }
        else
        {
            // A new entry holds 0 until UpdateIcons reads the inventory. Its rarity is looked up
            // once, here.
            materialDatas.Add(new MaterialData
            {
                cur = 0,
                max = count,
                ID = materialID,
                rarity = GameInstance.Instance.ItemGenSpec.FindBaseSpec(materialID).Rarity
            });
        }
    }
    #endregion

    #region OVERRIDES
    public override bool CanPass()
    {
        // An empty requirement list always passes.
        if (materialDatas.Count == 0) return true;
        for (var i = 0; i < materialDatas.Count; ++i)
        {
            var data = materialDatas[i];
            // Any single material held below its required amount fails the whole check.
            if (data.cur < data.max) return false;
        }
        return true;
    }

    public override void AfterFailure()
    {
        // A non-empty CustomFailureMessage replaces the default not-enough-material text.
        var message = string.IsNullOrEmpty(CustomFailureMessage)? ConstString.UI_NotEnoughMaterial:CustomFailureMessage;
        UiWinSimpleNotification.CreateA1(message);
    }
    #endregion

    #region 인술
    public void UpdateFrom(InnManagementSpec spec, bool byConfirm)
    {
        materialDatas.Clear();
        CalculateMaterialData(spec);
        UpdateIcons(byConfirm);
    }

    private void CalculateMaterialData(InnManagementSpec spec)
    {
        var mainQuestDataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        var currentSpec = mainQuestDataManager.CurrentQuestSpec;

        // When the quest-item check holds, the current main quest's five request pairs are used
        // instead of the spec's own four materials.
        if (MainQuestQuestItemChecker.IsUseQuestItem(spec))
        {
            var questItemRequestSpec = currentSpec.QuestItemRequestSpec;

            AddData(questItemRequestSpec.MaterialItemID1, questItemRequestSpec.MaterialItemCount1);
            AddData(questItemRequestSpec.MaterialItemID2, questItemRequestSpec.MaterialItemCount2);
            AddData(questItemRequestSpec.MaterialItemID3, questItemRequestSpec.MaterialItemCount3);
            AddData(questItemRequestSpec.MaterialItemID4, questItemRequestSpec.MaterialItemCount4);
            AddData(questItemRequestSpec.MaterialItemID5, questItemRequestSpec.MaterialItemCount5);
        }
        else
        {
            AddData(spec.MaterialItemIndex1, spec.MaterialItemAmount1);
            AddData(spec.MaterialItemIndex2, spec.MaterialItemAmount2);
            AddData(spec.MaterialItemIndex3, spec.MaterialItemAmount3);
            AddData(spec.MaterialItemIndex4, spec.MaterialItemAmount4);
        }
    }
    #endregion

    #region 연금 
    public void UpdateFrom(AlchemySpec spec, bool byConfirm)
    {
        materialDatas.Clear();
        CalculateMaterialData(spec);
        UpdateIcons(byConfirm);
    }

    private void CalculateMaterialData(AlchemySpec spec)
    {
        // Reads exactly five entries, so MaterialId and Quantity must each hold at least five.
        for (var i = 0; i < 5; i++)
        {
            AddData(spec.MaterialId[i], spec.Quantity[i]);
        }
    }
    #endregion

    #region 주방
    public void UpdateFrom(RestaurantSpec spec, bool byConfirm)
    {
        materialDatas.Clear();
        CalculateMaterialData(spec);
        UpdateIcons(byConfirm);
    }

    private void CalculateMaterialData(RestaurantSpec spec)
    {
        var mainQuestDataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        var currentSpec = mainQuestDataManager.CurrentQuestSpec;

        // Same quest-item switch as the management overload; otherwise the spec's five material
        // pairs are used.
        if (MainQuestQuestItemChecker.IsUseQuestItem(spec))
        {
            var questItemRequestSpec = currentSpec.QuestItemRequestSpec;

            AddData(questItemRequestSpec.MaterialItemID1, questItemRequestSpec.MaterialItemCount1);
            AddData(questItemRequestSpec.MaterialItemID2, questItemRequestSpec.MaterialItemCount2);
            AddData(questItemRequestSpec.MaterialItemID3, questItemRequestSpec.MaterialItemCount3);
            AddData(questItemRequestSpec.MaterialItemID4, questItemRequestSpec.MaterialItemCount4);
            AddData(questItemRequestSpec.MaterialItemID5, questItemRequestSpec.MaterialItemCount5);
        }
        else
        {
            for (var i = 0; i < 5; i++)
            {
                AddData(spec.MaterialId[i], spec.Quantity[i]);
            }
        }
    }

    #endregion

    #region 의뢰
    public void UpdateFrom(PubRequestSpec spec, bool byConfirm)
    {
        materialDatas.Clear();
        CalculateMaterialData(spec);
        UpdateIcons(byConfirm);
    }

    private void CalculateMaterialData(PubRequestSpec spec)
    {
        // The requirements come from the five item/amount pairs of the request's collecting spec.
        AddData(spec.CollectingSpec.ItemID_01, spec.CollectingSpec.Num_01);
        AddData(spec.CollectingSpec.ItemID_02, spec.CollectingSpec.Num_02);
        AddData(spec.CollectingSpec.ItemID_03, spec.CollectingSpec.Num_03);
        AddData(spec.CollectingSpec.ItemID_04, spec.CollectingSpec.Num_04);
        AddData(spec.CollectingSpec.ItemID_05, spec.CollectingSpec.Num_05);
    }
    #endregion

    #region 제작
    public void UpdateFrom(ItemGenRecipe recipe, bool byConfirm)
    {
        // Unlike most overloads, the list is not cleared, so an already listed material has its
        // required amount raised.
        CalculateMaterialData(recipe);
        UpdateIcons(byConfirm);
    }

    private void CalculateMaterialData(ItemGenRecipe recipe)
    {
        AddData(recipe.Material1, recipe.Quantity1);
        AddData(recipe.Material2, recipe.Quantity2);
        AddData(recipe.Material3, recipe.Quantity3);
        AddData(recipe.Material4, recipe.Quantity4);
    }
    #endregion

    #region 진화
    public void UpdateFrom(ItemGenEvolutionSpec spec, bool byConfirm)
    {
        // Also keeps existing entries and adds the single evolution material to them.
        CalculateMaterialData(spec);
        UpdateIcons(byConfirm);
    }

    private void CalculateMaterialData(ItemGenEvolutionSpec spec)
    {
        AddData(spec.Material, spec.Quantity);
    }
    #endregion

    #region 영웅잠재력
    public void UpdateFrom(HeroEvolutionSpec spec)
    {
        materialDatas.Clear();
        CalculateMaterialData(spec);
        // Always redrawn with byConfirm false.
        UpdateIcons(false);
    }

    private void CalculateMaterialData(HeroEvolutionSpec spec)
    {
        // Materials and Quantitiies are read in parallel, so Quantitiies needs at least as many
        // entries as Materials.
        for (int i = 0; i < spec.Materials.Count; i++)
        {
            AddData(spec.Materials[i], spec.Quantitiies[i]);
        }
    }
    #endregion

    public void AddNecessaryMaterial(int materialId, int count)
    {
        // Adds to the current list, merging with an existing entry, and redraws.
        AddData(materialId, count);
        UpdateIcons(false);
    }

    /// <summary>
    /// Re-reads the inventory and redraws, passing byConfirm true to each slot's UpdateFrom.
    /// </summary>
    public void RefreshByConfirm()
    {
        UpdateIcons(true);
    }
}
