/*
 * Runs the hero reinforce tab of the training room. The candidate list shows heroes whose
 * reinforce level is below 5. A short click selects one hero at a time and shows its current and
 * next-level stats in a side panel. A long press opens the hero's detail window instead. The only
 * state the tab keeps is `selectedHero`. `Initialize` wires the list callbacks, `CloseTab` removes
 * them, and `Confirm` sends a snapshot of the current stat labels to the reinforce selection
 * popup.
 */
using Assets._02.Scripts.HeroManagement;
using Assets._02.Scripts.UI2.Win;
using WinIventory = Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Side panel for the selected hero. It shows either an empty-state message or the hero's icon, its
/// current stats and a preview of its stats one reinforce level higher.
/// </summary>
public class UiWinTrainingRoomReinforceSelectedHeroInfo : MonoBehaviour
{
    public UILabel EmptyLabel;
    public StandardIconDefaultHolder HeroControl;
    
    // Reinforce panel
    public GameObject ReinforceLevelGroup;
    public UILabel ReinforceLevelLabel;
    public UILabel NextReinforceLevelLabel;
    public CurrentBaseStatUpdater CurrentStatUpdater;
    public BaseStatUpdater NextStatUpdater;

    public void Init()
    {	
        HeroControl.Icon.ClearAndShowBaseBackgroundImage();
    }

    /// <summary>
    /// Fills every part of the panel that `Clear` hides. The preview is built for level + 1. For
    /// example, a hero at reinforce level 2 gets stats shown at level 3 and the label "+3".
    /// </summary>
    public void SetHero(HeroData hero)
    {
        EmptyLabel.gameObject.SetActive(false);
        HeroControl.Icon.UpdateFrom(hero);
        CurrentStatUpdater.UpdateForm(hero);
        NextStatUpdater.gameObject.SetActive(true);
        NextStatUpdater.SetColor(BBCodeProcedure.GetBBCode(BBCodeType.Blue));
        // The preview updater gets an explicit level one above the current one, so it shows the
        // stats the hero would have after a single reinforce.
        NextStatUpdater.UpdateForm(hero, hero.ReinforceLevel.Level + 1);
   
        ReinforceLevelGroup.SetActive(true);
        ReinforceLevelLabel.text = string.Format(ConstString.UI_TrainingRoom_ReinforceLevelLabel, hero.ReinforceLevel.Level);
        NextReinforceLevelLabel.text = string.Format("+{0}", hero.ReinforceLevel.Level + 1);
    }

    /// <summary>
    /// Undoes everything `SetHero` turns on: the empty label comes back, both stat updaters are
    /// cleared, and the preview and level group are hidden.
    /// </summary>
    public void Clear()
    {
        EmptyLabel.gameObject.SetActive(true);
        EmptyLabel.text = ConstString.UI_TrainingRoom_NoHeroSelected_Modified;
        HeroControl.Icon.ClearAndShowBaseBackgroundImage();
        CurrentStatUpdater.Clear();
        NextStatUpdater.Clear();
        NextStatUpdater.gameObject.SetActive(false);
        ReinforceLevelGroup.SetActive(false);
    }
}

public class UiWinTrainingRoomReinforceTab : MonoBehaviour
{
    public UILabel ConfirmButtonText;
    public InventoryControllerHero CandidateHeroList;
    public UiWinTrainingRoomReinforceSelectedHeroInfo SelectedHeroInfo;
    public UILabel SelectHeroTitel;
    public UILabel NoCandidatesLabel;

    /// <summary>
    /// At most one hero is selected at a time, and null means nothing is selected. `IsFull` and
    /// `Confirm` both depend on this field.
    /// </summary>
    private HeroData selectedHero;

    /// <summary>
    /// The click and filter handlers are attached before the list contents are created.
    /// `CheckEmptyHero` runs last because it reads the `IconDataList` that creation fills.
    /// </summary>
    public void Initialize()
    {
        CandidateHeroList.Clicked += CandidateHeroIconClicked;
        CandidateHeroList.Filter += FilterHeroes;
        CandidateHeroList.SetAutoBlindIcon();
        CandidateHeroList.SetAutoStatusLabel();
        CandidateHeroList.SetSortActionTypeFirst();
        CandidateHeroList.CreateListContents(null, false, false);
        ClearSelection();				
        SelectedHeroInfo.Init();

	    SelectHeroTitel.text = ConstString.UI_TrainingRoom_ReinforceHeroListTitle; 
	
	    CheckEmptyHero();
    }

    /// <summary>
    /// When the filtered list has no entries, the list is hidden and the "no candidates" message is
    /// shown in its place.
    /// </summary>
    private void CheckEmptyHero()
    {
        if (CandidateHeroList.IconDataList.Length <= 0)
        {
            NoCandidatesLabel.gameObject.SetActive(true);
            NoCandidatesLabel.text = ConstString.UI_TrainingRoom_ReinforceNoHero_Modified;	
            CandidateHeroList.gameObject.SetActive(false);
        }
        else
        {
            NoCandidatesLabel.gameObject.SetActive(false);
            CandidateHeroList.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Detaches the two handlers added in `Initialize`. C# events accept duplicate subscriptions,
    /// so calling `Initialize` twice without this in between would make each click run twice.
    /// </summary>
    public void CloseTab()
    {
        CandidateHeroList.Clicked -= CandidateHeroIconClicked;
        CandidateHeroList.Filter -= FilterHeroes;
        CandidateHeroList.Clear();
    }

    private void Awake()
    {
        ConfirmButtonText.text = ConstString.UI_TrainingRoom_SelectReinforceMaterialsButtonLabel;
    }

    /// <summary>
    /// True exactly when a hero is selected.
    /// </summary>
    public bool IsFull
    {
        get
        {
            if (selectedHero != null)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Only heroes below reinforce level 5 are listed. Level 5 is also treated as the cap in the
    /// popup and the preview calculation.
    /// </summary>
    public bool FilterHeroes(HeroData hero)
    {		
        return hero.ReinforceLevel.Level < 5;
    }

    /// <summary>
    /// A long press never changes the selection. A short click on the hero already selected
    /// deselects it. A click on any other hero replaces the selection, but only if `CanSelectHero`
    /// allows it.
    /// </summary>
    public void CandidateHeroIconClicked(WinIventory.InventoryIconContext<HeroData> iconContext, bool isLongPress)
    {
        if (iconContext == null)
        {
            return;
        }
        
        if (isLongPress)
        {                
            // long click -> show hero detail info
            if (iconContext.TargetData != null)
            {
                UiWinHeroManagement.Create(iconContext.TargetData);

                // Hero read
                GameInstance.Instance.PlayerData.LocalStorage.NewHeroStroage.Remove(iconContext.TargetData.InstanceID);
            }
            return;
        }
        
        // if click selected item, then cancel selection
        if (selectedHero == iconContext.TargetData)
        {
            ClearSelection();
            iconContext.IsChecked = false;
            iconContext.IsButtonColorActive = true;
            return;
        }	
        
        // check additional condition
        if (CanSelectHero(iconContext.TargetData) == false)
        {
            return;
        }
        
        SelectHero(iconContext.TargetData);
        iconContext.IsChecked = true;
        iconContext.IsButtonColorActive = false;
    }

    /// <summary>
    /// Only a non-null hero whose action type is `DoNothing` can be selected.
    /// </summary>
    public bool CanSelectHero(HeroData heroData)
    {
        return heroData != null &&
               heroData.ActionType.IsActionType(HeroActionType.DoNothing);
    }
    
    private void ClearSelection()
    {
        selectedHero = null;
        SelectedHeroInfo.Clear();
    }

    /// <summary>
    /// Before switching, the previously selected hero's icon is found in the list and unchecked, so
    /// that only one icon ever shows as checked.
    /// </summary>
    private void SelectHero(HeroData hero)
    {
        if (selectedHero != null)
        {
            var list = CandidateHeroList.IconDataList;
            for (int i =0; i< list.Length; i++)
            {
                if (list[i].TargetData == selectedHero)
                {
                    list[i].IsButtonColorActive = true;
                    list[i].IsChecked = false;
                }
            }
        }
        
        selectedHero = hero;
        SelectedHeroInfo.SetHero(hero);
    }

    /// <summary>
    /// With a hero selected, the text of each current-stat label is parsed to an int, and any text
    /// that fails to parse becomes 0. The list keeps the label order, because the result window
    /// later compares stats index by index. Without a selection, only a notification is shown.
    /// </summary>
    public void Confirm()
    {
        if (IsFull)
        {// Open detail reinforce confirm window
        
            List<int> curStats = new List<int>();
            for (int i = 0; i < SelectedHeroInfo.CurrentStatUpdater.ValueLabelList.Length; i++)
            {
                int value;
                if (int.TryParse(SelectedHeroInfo.CurrentStatUpdater.ValueLabelList[i].text, out value) == false)
                {
                    value = 0;
                }

                curStats.Add(value);
            }
            
            WinPopUpHeroReinforceSelection.Create(selectedHero, curStats);
        }
        else
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_TrainingRoom_SelectHeroPlease);
        }
    }
}
