/*
 * Reinforce preview panel. It keeps the ore counts chosen in each material slot, works out the
 * gold cost and simulates how far the chosen experience would raise the item. Init resets the
 * selection and labels from the item's current level and points, then sets up the material slots.
 * Each slot count change goes to OnItemCountChanged, which updates usedMaterials and the gold and
 * then reruns SetNewReinforceInfo. That method raises OnMaxLevelReached and
 * OnLevelDecreasedFromMax so the slots can lock or unlock their use buttons around the level 10
 * cap.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.ItemGen;

public class WinPopUpItemReinforceInfo : MonoBehaviour
{
    public UILabel ReinforceLevelLabelBef;
    public UILabel ReinforceLevelLabelAft;
    public UILabel ReinforcePercentLabel;
    public UIProgressBar ReinforceProgress;
    public WinPopUpItemReinforceSelectionMaterialControl[] MaterialControllers;
    public CheckCost CheckGold;


    public event Action OnMaxLevelReached;
    public event Action OnLevelDecreasedFromMax;

    private ItemInstance targetItem;

    /// <summary>
    /// Keyed by the representative item of each material slot, with the count chosen for it.
    /// Entries whose count drops to zero are removed.
    /// </summary>
    private Dictionary<ItemInstance, int> usedMaterials;

    /// <summary>
    /// Turns the item keys into spec indexes for the server request. Dictionary.Add throws if two
    /// keys share the same spec index.
    /// </summary>
    public Dictionary<int, int> GetUsedMaterials()
    {
        Dictionary<int, int> newUsedMaterials = new Dictionary<int, int>();

        foreach (var it in usedMaterials)
        {
            newUsedMaterials.Add(it.Key.BaseSpec.UniqueIndex, it.Value);
        }

        return newUsedMaterials;
    }

    public int NewLevel { get; private set; }
    private float newPercentage;

    public void Init(ItemInstance item)
    {
        targetItem = item;

        usedMaterials = new Dictionary<ItemInstance, int>();

        ReinforceLevelLabelBef.text = string.Format(ConstString.UI_TrainingRoom_ReinforceLabel, targetItem.ReinforceLevel);
        ReinforceLevelLabelAft.text = string.Format("{0}", targetItem.ReinforceLevel);

        var percentage = GetCurrentPercentage();
        float progressValue = percentage * 100;
        ReinforcePercentLabel.text = string.Format("{0:#0.0}%", progressValue);
        ReinforceProgress.value = percentage;

        // NewLevel and newPercentage start at the item's real state, so the first
        // SetNewReinforceInfo call compares against it.
        NewLevel = targetItem.ReinforceLevel;
        newPercentage = percentage;

        CheckGold.SetAmount(0);

        InitMaterials();
    }

    void InitMaterials()
    {
        // Only ore specs that are not quest items are offered. The count of this list decides how
        // many material slots are set up.
        var all = GameInstance.Instance.ItemGenSpec.baseSpecManager.GetAllSpecList().Where(x => x.ItemSubCategory == ItemSubCategory.Ore && x.QuestType == ItemQuestType.invalid).ToList();

        // In quest-item mode, slot 0 holds the quest's required material and the other slots up to
        // all.Count - 1 are set up empty.
        if (MainQuestQuestItemChecker.IsUseQuestItem(PubRareRequestMissionType.UseItem, "Reinforce"))
        {
            PubQuestItemRequestSpec questItemSpec = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentQuestSpec.QuestItemRequestSpec;
            var blueOre = GameInstance.Instance.ItemGenSpec.FindBaseSpec(questItemSpec.MaterialItemID1);

            MaterialControllers[0].Init(blueOre, this);
            MaterialControllers[0].OnItemCountChanged += OnItemCountChanged;
            for (int i = 1; i < all.Count; i++)
            {
                MaterialControllers[i].Init(null, this);
                MaterialControllers[i].OnItemCountChanged += OnItemCountChanged;
            }
        }
        else
        {
            // MaterialControllers needs at least as many entries as there are ore specs.
            for (int i = 0; i < all.Count; i++)
            {
                MaterialControllers[i].Init(all[i], this);
                MaterialControllers[i].OnItemCountChanged += OnItemCountChanged;
            }
        }
    }

    private void OnItemCountChanged(ItemInstance item, int count)
    {
        // The count is stored first and then removed at zero, so a fully restored ore no longer
        // counts as selected.
        usedMaterials[item] = count;
        if (count == 0)
        {
            usedMaterials.Remove(item);
        }

        ItemGenReinforceSpec reinforceSpec = null;
        // At level 10 there is no next-level spec, so the gold rate comes from the current level's
        // spec instead.
        if (targetItem.ReinforceLevel != 10)
        {
            reinforceSpec = GameInstance.Instance.ItemGenSpec.GetReinforceSpec(targetItem.BaseSpec.Rarity, targetItem.BaseSpec.ItemCategory, targetItem.ReinforceLevel + 1);
        }
		else
        {
            reinforceSpec = GameInstance.Instance.ItemGenSpec.GetReinforceSpec(targetItem.BaseSpec.Rarity, targetItem.BaseSpec.ItemCategory, targetItem.ReinforceLevel);
        }

        // Gold is the total number of ore pieces times the per-piece cost. For example 3 + 2
        // pieces at 100 each cost 500, whatever the ore types.
        CheckGold.SetAmount(usedMaterials.Values.Sum() * reinforceSpec.GoldCost);

        SetNewReinforceInfo();
    }

    /// <summary>
    /// Progress toward the next level as a fraction from 0 to 1. At the cap it returns 1 without
    /// looking up a spec.
    /// </summary>
    private float GetCurrentPercentage()
    {
        if (targetItem.ReinforceLevel == 10)
        {
            return 1f;
        }

        var reinforceSpec = GameInstance.Instance.ItemGenSpec.GetReinforceSpec(targetItem.BaseSpec.Rarity, targetItem.BaseSpec.ItemCategory, (targetItem.ReinforceLevel + 1));

        int currentPoint = targetItem.ReinforcePoint;
        int necessaryPoint = reinforceSpec.RequiredExp;

        var percentage = ((float)currentPoint / (float)necessaryPoint);
        return percentage;
    }

    /// <summary>
    /// Restarts from the item's real level on every call and carries the accumulated points forward
    /// level by level.
    /// </summary>
    private void SetNewReinforceInfo()
    {
        int oldLevel = NewLevel;
        float oldPercentage = newPercentage;

        int accumPoint = GetAccumPoint();

        NewLevel = targetItem.ReinforceLevel;

        ItemGenReinforceSpec reinforceSpec = GameInstance.Instance.ItemGenSpec.GetReinforceSpec(targetItem.BaseSpec.Rarity, targetItem.BaseSpec.ItemCategory, NewLevel + 1);
        int necessaryExp = reinforceSpec.RequiredExp;

        // Example: level 2 with 50 points plus ores worth 80 gives 130. Level 3 needs 100, so the
        // preview reaches level 3 with 30 left. If level 4 needs 150, the loop stops at 30/150,
        // shown as 20%.
        while (accumPoint >= necessaryExp)
        {
            accumPoint -= necessaryExp;
            NewLevel++;

            // Reaching 10 clamps the level, drops the leftover points and tells the slots to block
            // further ore.
            if (NewLevel >= 10)
            {
                NewLevel = 10;
                accumPoint = 0;
                if (OnMaxLevelReached != null)
                {
                    OnMaxLevelReached();
                }
                break;
            }

            necessaryExp = GameInstance.Instance.ItemGenSpec.GetReinforceSpec(targetItem.BaseSpec.Rarity, targetItem.BaseSpec.ItemCategory, (NewLevel + 1)).RequiredExp;
        }

        // Raised only when the previous preview sat at the cap and the new one is below it, so the
        // slots can allow ore again.
        if (oldLevel == 10 && oldLevel > NewLevel)
        {
            if (OnLevelDecreasedFromMax != null)
            {
                OnLevelDecreasedFromMax();
            }
        }

        newPercentage = (float)accumPoint / (float)necessaryExp;

        // The preview level turns blue only when it is above the item's real level.
        if (NewLevel > targetItem.ReinforceLevel)
        {
            ReinforceLevelLabelAft.text = string.Format("[{1}]{0}[-]", NewLevel, BBCodeProcedure.GetBBCode(BBCodeType.Blue));
        }
        else
        {
            ReinforceLevelLabelAft.text = string.Format("{0}", NewLevel);
        }

        float progressValue = newPercentage * 100;
        ReinforcePercentLabel.text = string.Format("{0:#0.0}%", progressValue);
        ReinforceProgress.value = newPercentage;
    }

    /// <summary>
    /// Each ore's MainValue is its experience per piece. The product is cut to an int per material,
    /// so 2 pieces at 12.5 give 25 and 3 at 0.5 give 1.
    /// </summary>
    private int GetAccumPoint()
    {
        int accumPoint = targetItem.ReinforcePoint;
        foreach (var it in usedMaterials)
        {
            accumPoint += (int)(it.Key.MainValue * it.Value);
        }
        return accumPoint;
    }
}
