/*
 * Runs the hero evolution tab of the training room. It lists only heroes that can evolve, keeps a
 * single selected hero and shows its evolution cost. On confirm it sends the request and opens a
 * loading popup that waits for the server reply, a minimum one-second display and hero loading.
 * When all three are done it applies the result locally, plays the evolution scene and opens the
 * result popup. Initialize and CloseTab must come in pairs because they add and remove the list's
 * handlers.
 */
using System.Collections;
using System.Collections.Generic;
using Assets._02.Scripts.HeroManagement;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Assets._02.Scripts.UI2.Win.WinIventory.InventoryControl;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiWinTrainingRoomEvolutionTab : MonoBehaviour
{
    public UILabel ConfirmButtonText;
    public CheckCost GoldCost;
    public InventoryControllerHero CandidateHeroList;
    public UiWinTrainingRoomEvolutionSelectedHeroInfo SelectedHeroInfo;

    public UILabel SelectHeroTitel;

    public UILabel EmptyHeroLabel;

    private HeroEvolutionServerControl serverControl = new HeroEvolutionServerControl();

    private HeroData selectedHero;

    private HeroEvolutionSpec evolutionSpec;

    /// <summary>
    /// Max level before evolving, recorded in SelectHero and later shown by the result popup next
    /// to the new max.
    /// </summary>
    private int oldMaxLevel;

    /// <summary>
    /// Holds the hero sent to the server until the reply arrives, and after that the evolved hero
    /// that replaced it.
    /// </summary>
    private HeroData evolutionTargetHero;

    private bool loadingUITimeExpired;

    /// <summary>
    /// Handlers are added before CreateListContents, so the Filter applies while the list is built.
    /// CheckEmptyHero reads the finished list.
    /// </summary>
    public void Initialize()
    {
        CandidateHeroList.Clicked += CandidateHeroIconClicked;
        CandidateHeroList.Filter += FilterHeroes;
        CandidateHeroList.SetAutoBlindIcon();
        CandidateHeroList.SetAutoStatusLabel();
        CandidateHeroList.SetSortActionTypeFirst();
        CandidateHeroList.CreateListContents();

        ClearSelection();
        SelectedHeroInfo.Init();
        SelectHeroTitel.text = ConstString.UI_TrainingRoom_EvolutionHeroListTitle;

        CheckEmptyHero();
    }

    private void CheckEmptyHero()
    {
        if (CandidateHeroList.IconDataList.Length <= 0)
        {
            EmptyHeroLabel.gameObject.SetActive(true);
            EmptyHeroLabel.text = ConstString.UI_TrainingRoom_EvolutionNoHero_Modified;
            CandidateHeroList.gameObject.SetActive(false);
        }
        else
        {
            EmptyHeroLabel.gameObject.SetActive(false);
            CandidateHeroList.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Removes what Initialize added. Without this, a later Initialize would register both handlers
    /// twice.
    /// </summary>
    public void CloseTab()
    {
        CandidateHeroList.Clicked -= CandidateHeroIconClicked;
        CandidateHeroList.Filter -= FilterHeroes;
        CandidateHeroList.Clear();
    }

    void Awake()
    {
        ConfirmButtonText.text = ConstString.UI_TrainingRoom_EvolutionConfirmButtonLabel;
    }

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
    /// A hero qualifies only if an evolved form exists for its unique name and it is at its max
    /// level. A hero at level 29 of 30 is left out.
    /// </summary>
    public bool FilterHeroes(HeroData hero)
    {
        if (GameInstance.Instance.HeroSpec.FindEvolvedByName(hero.HeroSpec.UniqueName) == null)
        {
            return false;
        }
        if (hero.CurrentLevel < hero.HeroSpec.MaxLevel)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A long press opens hero management and removes the hero's InstanceID from NewHeroStroage. A
    /// tap on the selected hero clears the selection. A tap on another hero selects it only if
    /// CanSelectHero allows it.
    /// </summary>
    public void CandidateHeroIconClicked(InventoryIconContext<HeroData> iconContext, bool isLongPress)
    {
        if (iconContext == null)
        {
            return;
        }

        if (isLongPress == true)
        {
            if (iconContext.TargetData != null)
            {
                UiWinHeroManagement.Create(iconContext.TargetData);
                GameInstance.Instance.PlayerData.LocalStorage.NewHeroStroage.Remove(iconContext.TargetData.InstanceID);
            }
        }
        else
        {
            if (this.selectedHero == iconContext.TargetData)
            {
                this.ClearSelection();
                iconContext.IsChecked = false;
                iconContext.IsButtonColorActive = true;
            }
            else
            {
                if (CanSelectHero(iconContext.TargetData) == false)
                {
                    return;
                }
                SelectHero(iconContext.TargetData);
                iconContext.IsChecked = true;
                iconContext.IsButtonColorActive = false;
            }
        }
    }

    public bool CanSelectHero(HeroData heroData)
    {
        return heroData != null 
            && heroData.ActionType.IsActionType(HeroActionType.DoNothing);
    }

    private void ClearSelection()
    {
        selectedHero = null;
        SelectedHeroInfo.Clear();
        GoldCost.SetAmount(0);
    }

    /// <summary>
    /// The previously selected hero's icon is unchecked first, so only one icon stays checked. The
    /// cost spec is looked up for the next evolution level, so a hero at EvolutionLevel 0 uses the
    /// spec for level 1.
    /// </summary>
    private void SelectHero(HeroData hero)
    {
        if (this.selectedHero != null)
        {
            InventoryIconContext<HeroData>[] iconContexts = this.CandidateHeroList.IconDataList;
            for (int i = 0; i < iconContexts.Length; i++)
            {
                if (iconContexts[i].TargetData == this.selectedHero)
                {
                    iconContexts[i].IsButtonColorActive = true;
                    iconContexts[i].IsChecked = false;
                }
            }
        }
        this.selectedHero = hero;
        int currentEvolutionLevel = (int)hero.HeroSpec.EvolutionLevel + 1;
        this.evolutionSpec = GameInstance.Instance.HeroEvolutionSpec.GetSpec(hero.HeroSpec.Grade, hero.HeroSpec.HeroClassType, currentEvolutionLevel);
        SelectedHeroInfo.SetHero(hero, evolutionSpec);
        oldMaxLevel = this.selectedHero.HeroSpec.MaxLevel;
        this.GoldCost.SetAmount(this.evolutionSpec.GoldCost);
    }

    /// <summary>
    /// The coroutines run on ActorController, not on this tab, so they do not depend on this tab's
    /// GameObject staying active.
    /// </summary>
    public void ConditionCheckSuccessHandler()
    {
        if (IsFull)
        {
            evolutionTargetHero = selectedHero;
            serverControl.SendReinforceRequest(evolutionTargetHero);
            WinPopUp2C1.CreateC1WithoutTimer
                (ConstString.UI_TrainingRoom_Evolution_LoadingTitle, ConstString.UI_TrainingRoom_Evolution_Wait
                , ConstString.UI_TrainingRoom_Evolution_Done, IsServerResponseReachedAndLoadingDone, OnServerResponseReached, 0.5f);
            GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.HeroEvolutionControl.ReadyHeroForEvolution(evolutionTargetHero));
            GameInstance.Instance.ActorController.StartCoroutine(LoadingUIBaseExistTimer());
        }
        else
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_TrainingRoom_SelectHeroPlease);
        }
    }

    /// <summary>
    /// Lets the popup finish no sooner than one second after the request, however fast the server
    /// answers.
    /// </summary>
    IEnumerator LoadingUIBaseExistTimer()
    {
        loadingUITimeExpired = false;

        yield return new WaitForSeconds(1.0f);

        loadingUITimeExpired = true;
    }

    bool IsServerResponseReachedAndLoadingDone()
    {
        return serverControl.IsServerResponsReached && loadingUITimeExpired && GameInstance.Instance.HeroEvolutionControl.HeroLoadingDone;
    }

    /// <summary>
    /// The order matters. Gold is paid and the old hero's data removed, then the evolved hero is
    /// built from the server info and put into parties. evolutionTargetHero is switched to it
    /// before the evolution scene, so OnEvolutionEventDone shows the new hero.
    /// </summary>
    void OnServerResponseReached()
    {
        AccountProcedure.Pay(CostType.GOLD, this.evolutionSpec.GoldCost);
        HeroProcedure.RemoveHeroDataOnly(evolutionTargetHero);
        HeroData evolvedHero = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataFromHeroInfo(serverControl.EvolvedHeroInfo, true);

        evolutionTargetHero = evolvedHero;

        GameInstance.Instance.PlayerData.FormationDataManager.UpdatePartyFromHeroEvolution(evolutionTargetHero);

        GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.HeroEvolutionControl.Evolution(evolvedHero, OnEvolutionEventDone));
    }

    void OnEvolutionEventDone()
    {
        WinPopUpHeroEvolutionResult.Create(evolutionTargetHero, oldMaxLevel);
    }

}
