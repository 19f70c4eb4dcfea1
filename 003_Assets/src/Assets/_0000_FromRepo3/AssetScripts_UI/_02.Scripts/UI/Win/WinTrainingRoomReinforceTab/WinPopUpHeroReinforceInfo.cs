/*
 * Runs the material picker inside the reinforce popup and previews its outcome. `Init` shows the
 * hero's current level and its progress toward the next level, then sets up the material
 * controllers. The materials are either the common reinforce materials or, during a main quest
 * that calls for it, the quest's material. Each count change updates `usedMaterials` and
 * recomputes the preview: points accumulate, carry over from level to level using the per-grade
 * requirements, and stop at the cap of 5. Events are raised when the preview reaches or leaves the
 * cap. `GetUsedMaterials` turns the selection into the index-to-count form the server request
 * uses.
 */
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

public class WinPopUpHeroReinforceInfo : MonoBehaviour
{
    public UILabel ReinforceLevelLabelBef;
    public UILabel ReinforceLevelLabelAft;
    public UILabel ReinforcePercentLabel;
    public UIProgressBar ReinforceProgress;
    
    public event Action OnMaxLevelReached;
    public event Action OnLevelDecreasedFromMax;

    public WinPopUpHeroReinforceSelectionMaterialControl[] MaterialControllers;

    private HeroData targetHero;
    /// <summary>
    /// Keyed by item instance. Entries whose count drops to 0 are removed, so only positive counts
    /// remain.
    /// </summary>
    private Dictionary<ItemInstance, int> usedMaterials;

    private float newPercentage;

    /// <summary>
    /// A new dictionary is built on each call, keyed by the item's base-spec unique index.
    /// `Dictionary.Add` throws if two entries share one index.
    /// </summary>
    public Dictionary<int, int> GetUsedMaterials()
    {
        Dictionary<int, int> retVal = new Dictionary<int, int>();
        foreach (var entry in usedMaterials)
        {
            retVal.Add(entry.Key.BaseSpec.UniqueIndex, entry.Value);
        }

        return retVal;
    } 

    /// <summary>
    /// The previewed level after applying the chosen materials. It starts at the hero's current
    /// reinforce level.
    /// </summary>
    public int NewLevel { get; private set; }

    public void Init(HeroData hero)
    {
        targetHero = hero;
        usedMaterials = new Dictionary<ItemInstance, int>();

        // Init labels
        ReinforceLevelLabelBef.text = string.Format(ConstString.UI_TrainingRoom_ReinforceLabel, targetHero.ReinforceLevel.Level);
        ReinforceLevelLabelAft.text = string.Format("{0}", targetHero.ReinforceLevel.Level);

        float currentRate = GetCurrentPercentage();
        float percentage = currentRate * 100.0f;
        ReinforcePercentLabel.text = string.Format("{0:#0.0}%", percentage);
        ReinforceProgress.value = currentRate;

        NewLevel = targetHero.ReinforceLevel.Level;

        // Seeds the previewed percentage with the current rate, so the preview starts from the
        // hero's real progress.
        newPercentage = currentRate;

        InitMaterials();
    }

    private void InitMaterials()
    {
        var list = GameInstance.Instance.ItemGenSpec.baseSpecManager.GetAllSpecList().Where(x => x.ItemSubCategory == ItemSubCategory.ReinforceMaterial && x.QuestType == ItemQuestType.Common).ToList();

        // In the quest case, controller 0 gets the quest material and the remaining controllers
        // are initialised with null.
        if (MainQuestQuestItemChecker.IsUseQuestItem(PubRareRequestMissionType.ItemMake, "Reinforce"))
        {
            // 메인 퀘스트 아이템 사용
            var questItemSpec = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentQuestSpec.QuestItemRequestSpec;

            var baseSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(questItemSpec.MaterialItemID1);
            MaterialControllers[0].Init(baseSpec, this);
            MaterialControllers[0].OnItemCountChanged += OnItemCountChanged;

            for (int i =1; i < list.Count; i++)
            {
                MaterialControllers[i].Init(null, this);
                MaterialControllers[i].OnItemCountChanged += OnItemCountChanged;
            }
        }
        else
        {
            // 기본 체험 아이템 사용
            for (int i = 0; i < list.Count; i++)
            {
                MaterialControllers[i].Init(list[i], this);
                MaterialControllers[i].OnItemCountChanged += OnItemCountChanged;
            }
        }
    }

    private void OnItemCountChanged(ItemInstance item, int count)
    {
        // Sets the count, then drops the entry when it is 0, so an unchosen material never appears
        // in the request.
        usedMaterials[item] = count;
        if (count == 0)
        {
            usedMaterials.Remove(item);
        }

        SetNewReinforceInfo();
    }

    /// <summary>
    /// Level 5 returns 1.0 without looking up a spec. Otherwise the rate is the point divided by
    /// the next level's requirement. For example, 30 of 120 gives 0.25, shown as "25.0%".
    /// </summary>
    private float GetCurrentPercentage()
    {
        if (targetHero.ReinforceLevel.Level == 5)
        {
            return 1.0f;
        }

        var spec = GameInstance.Instance.HeroReinforceSpec.GetSpec(targetHero.HeroSpec.Grade, targetHero.ReinforceLevel.Level + 1);
        int requireNext = spec.RequireValue;
        int currentPoint = targetHero.ReinforceLevel.Point;

        float retVal = currentPoint / (float) requireNext;
        return retVal;
    }

    /// <summary>
    /// Recomputes the preview from the hero's stored level each time. For example, a hero at level
    /// 1 with 50 points plus 200 from materials has 250 points. The level 2 requirement of 100
    /// leaves 150 at level 2. That is below a level 3 requirement of 200, so the preview is level 2
    /// at 75%.
    /// </summary>
    private void SetNewReinforceInfo()
    {
        int prevLevel = NewLevel;
        float prevPercentage = newPercentage;

        // Calculate each material influence
        int newPoint = GetAccumPoint();
        NewLevel = targetHero.ReinforceLevel.Level;

        // Level-ZEROING LOOP
        var spec = GameInstance.Instance.HeroReinforceSpec.GetSpec(targetHero.HeroSpec.Grade, NewLevel + 1);
        int newRequirePoint = spec.RequireValue;

        while (newPoint >= newRequirePoint)
        {
            newPoint -= newRequirePoint;
            NewLevel++;
            // Reaching level 5 zeroes the remaining points and raises `OnMaxLevelReached`. It is
            // raised on every recompute that reaches the cap, not only the first.
            if (NewLevel >=5)
            {
                NewLevel = 5;
                newPoint = 0;
                
                if (OnMaxLevelReached != null)
                {
                    OnMaxLevelReached();
                }
                
                break;
            }

            spec = GameInstance.Instance.HeroReinforceSpec.GetSpec(targetHero.HeroSpec.Grade, NewLevel + 1);
            newRequirePoint = spec.RequireValue;
        }

        // when level rolled back
        if (prevLevel == 5 && prevLevel > NewLevel)
        {
            if (OnLevelDecreasedFromMax != null)
            {
                OnLevelDecreasedFromMax();
            }
        }

        newPercentage = newPoint / (float) newRequirePoint;

        if (NewLevel > targetHero.ReinforceLevel.Level)
        {
            // The previewed level is shown in blue only when it is above the hero's actual
            // reinforce level.
            ReinforceLevelLabelAft.text = string.Format("[{1}]{0}[-]", NewLevel, BBCodeProcedure.GetBBCode(BBCodeType.Blue));
        }
        else
        {
            ReinforceLevelLabelAft.text = string.Format("{0}", NewLevel);
        }

        float percentage = newPercentage * 100.0f;
        ReinforcePercentLabel.text = string.Format("{0:#0.0}%", percentage);
        ReinforceProgress.value = newPercentage;
    }

    /// <summary>
    /// Each material adds its main value times its count, cast to int, on top of the hero's stored
    /// point.
    /// </summary>
    private int GetAccumPoint()
    {
        int retVal = targetHero.ReinforceLevel.Point;
        foreach (var entry in usedMaterials)
        {
            retVal += (int)(entry.Key.MainValue * entry.Value);
        }

        return retVal;
    }
}
