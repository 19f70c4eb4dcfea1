/*
 * Lists the heroes whose skill can be enhanced, lets the player pick one, and opens the enhance
 * popup for it. Initialize attaches click and filter handlers to the hero inventory list and then
 * builds the list. A hero is shown only when its skill is below max level and another hired hero
 * from its evolution line exists. Only one hero is selected at a time, and selectedHero feeds the
 * info panel, IsFull and Confirm.
 */
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Network.API.Definitions.Spec;
using System.Collections.Generic;
using UnityEngine;

public class UiWinTrainingRoomSkillEnhanceTab : MonoBehaviour
{
    public UILabel ConfirmButtonText;

    public InventoryControllerHero CandidateHeroList;
    public UiWinTrainingRoomSkillEnhanceSelectedHeroInfo SelectedHeroInfo;
    public UILabel SelectHeroTitel;
    public UILabel EmptyHeroLabel;

    private HeroData selectedHero;

    public void Initialize()
    {
        CandidateHeroList.Clicked += CandidateHeroIconClicked;
        CandidateHeroList.Filter += FilterHeroWithMaxSkills;
        CandidateHeroList.Filter += FilterHeroWithSameHeroExists;
        CandidateHeroList.SetAutoBlindIcon();
        CandidateHeroList.SetAutoStatusLabel();
        CandidateHeroList.SetSortActionTypeFirst();
        CandidateHeroList.CreateListContents();

        ClearSelection();

        SelectedHeroInfo.Init();

        SelectHeroTitel.text = ConstString.UI_TrainingRoom_SkillUpHeroListTitle;
        // Runs after CreateListContents because it reads IconDataList. An empty list hides the
        // list and shows the no-hero message instead.
        CheckEmptyHero();
    }

    private void CheckEmptyHero()
    {
        if (CandidateHeroList.IconDataList.Length <= 0)
        {
            EmptyHeroLabel.gameObject.SetActive(true);
            EmptyHeroLabel.text = ConstString.UI_TrainingRoom_SkillEnhanceNoHero_Modified;
            CandidateHeroList.gameObject.SetActive(false);
        }
        else
        {
            EmptyHeroLabel.gameObject.SetActive(false);
            CandidateHeroList.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returning true keeps a hero in the list, so heroes whose skill is already at max level are
    /// left out.
    /// </summary>
    private bool FilterHeroWithMaxSkills(HeroData hero)
    {
        if (hero.HeroSkill.IsMaxLevel)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Collects the hero's whole evolution line. It walks forward from the hero's own spec through
    /// FindEvolvedByName, then backward from its previous form through FindBeforeEvolution, so the
    /// hero's own spec is added once. For example, a middle-stage hero in a three-stage line
    /// collects all three specs. The hero is kept only if some other hired hero, compared by
    /// InstanceID, has a spec in that line.
    /// </summary>
    private bool FilterHeroWithSameHeroExists(HeroData hero)
    {
        List<HeroSpec> consumableHeroSpecs = new List<HeroSpec>();

        var targetEvolutionSpec = hero.HeroSpec;
        while (targetEvolutionSpec != null)
        {
            consumableHeroSpecs.Add(targetEvolutionSpec);
            targetEvolutionSpec = GameInstance.Instance.HeroSpec.FindEvolvedByName(targetEvolutionSpec);
        }

        targetEvolutionSpec = GameInstance.Instance.HeroSpec.FindBeforeEvolution(hero.HeroSpec);
        while (targetEvolutionSpec != null)
        {
            consumableHeroSpecs.Add(targetEvolutionSpec);
            targetEvolutionSpec = GameInstance.Instance.HeroSpec.FindBeforeEvolution(targetEvolutionSpec);
        }

        var heroManager = GameInstance.Instance.PlayerData.HeroManager;
        var heroList = heroManager.AllHiredHeroes;
        return heroList.Exists(x => consumableHeroSpecs.Contains(x.HeroSpec) && x.InstanceID != hero.InstanceID);
    }

    public void CloseTab()
    {
        CandidateHeroList.Clicked -= CandidateHeroIconClicked;
        CandidateHeroList.Filter -= FilterHeroWithMaxSkills;
        CandidateHeroList.Clear();
    }

    private void Awake()
    {
        ConfirmButtonText.text = ConstString.UI_TrainingRoom_SelectSkillEnhanceMaterialHeroButtonLabel;
    }

    /// <summary>
    /// True while a hero is selected. Confirm uses it to choose between opening the popup and
    /// showing a notification.
    /// </summary>
    public bool IsFull
    {
        get
        {
            if (selectedHero != null)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// A long press opens hero management for the icon's hero and removes it from the new-hero
    /// storage, leaving the selection as it is. A short press on the selected hero deselects it. A
    /// short press on any other hero selects it, but only if CanSelectHero allows it.
    /// </summary>
    public void CandidateHeroIconClicked(InventoryIconContext<HeroData> iconContext, bool isLongPress)
    {
        if (iconContext == null)
            return;

        if (isLongPress)
        {
            if (iconContext.TargetData != null)
            {
                Assets._02.Scripts.HeroManagement.UiWinHeroManagement.Create(iconContext.TargetData);
                GameInstance.Instance.PlayerData.LocalStorage.NewHeroStroage.Remove(iconContext.TargetData.InstanceID);
            }
        }
        else if (selectedHero == iconContext.TargetData)
        {
            ClearSelection();
            iconContext.IsChecked = false;
            iconContext.IsButtonColorActive = true;
        }
        else
        {
            if (!CanSelectHero(iconContext.TargetData))
                return;

            SelectHero(iconContext.TargetData);
            iconContext.IsChecked = true;
            iconContext.IsButtonColorActive = false;
        }
    }

    /// <summary>
    /// Only a non-null hero whose action type is DoNothing can be selected, so heroes busy with
    /// another action are refused.
    /// </summary>
    public bool CanSelectHero(HeroData heroData)
    {
        return heroData != null && heroData.ActionType.IsActionType(Inn.Network.API.Definitions.Types.HeroActionType.DoNothing);
    }

    private void ClearSelection()
    {
        selectedHero = null;
        SelectedHeroInfo.Clear();
    }

    private void SelectHero(HeroData hero)
    {
        // Finds the previous selection's icon by reference and resets it to unchecked, so at most
        // one icon is shown as checked.
        if (selectedHero != null)
        {
            var iconData = CandidateHeroList.IconDataList;
            for (int i = 0; i < iconData.Length; i++)
            {
                if (iconData[i].TargetData == selectedHero)
                {
                    iconData[i].IsButtonColorActive = true;
                    iconData[i].IsChecked = false;
                }
            }
        }
        selectedHero = hero;
        SelectedHeroInfo.SetHero(hero);
    }

    public void Confirm()
    {
        if(IsFull)
        {
            WinPopUpHeroSkillEnhance.Create(selectedHero);
        }
        else
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_TrainingRoom_SelectHeroPlease);
        }
    }
}
