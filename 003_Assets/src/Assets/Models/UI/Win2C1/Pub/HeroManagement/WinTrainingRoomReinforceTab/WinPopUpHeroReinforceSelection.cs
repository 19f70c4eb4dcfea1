/*
 * Runs the reinforce popup for one hero. `Create` stores the hero, its current reinforce level and
 * a stat snapshot, then `Init` fills the title and the material panel. Confirming checks the level
 * cap and that materials are selected, then sends the request. A loading popup waits until both
 * the server response and the hero loading coroutine have finished. `OnServerResponseReached` then
 * plays the reinforce sequence and re-initialises the popup. When the sequence ends, the result
 * window is shown and the old level and stat snapshot are refreshed, so a further reinforce in the
 * same popup compares against the latest values.
 */
using System.Collections.Generic;
using Assets._02.Scripts.UI2.Win;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class WinPopUpHeroReinforceSelection : UiWindow
{
    public UILabel TitleText;
    public UILabel ConfirmButtonLabel;
    public UILabel CancelButtonLabel;

    public WinPopUpHeroReinforceInfo ReinforceInfo;
    public StandardIconDefaultHolder HeroIcon;

    private HeroData targetHero;
    private int oldLevel;
    private List<int> curStats;

    public UILabel SelectableFoodLabel;
    
    private HeroReinforceServerControl serverControl;

    /// <summary>
    /// The fields are assigned before `Init` because `Init` reads `targetHero`. `oldLevel` is taken
    /// before any request changes the hero.
    /// </summary>
    public static WinPopUpHeroReinforceSelection Create(HeroData target, List<int> curStats)
    {
        var retVal = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/TrainingRoom/Reinforce/WinPopUpReinforce") as WinPopUpHeroReinforceSelection;          
        retVal.targetHero = target;
        retVal.curStats = curStats;
        retVal.oldLevel = target.ReinforceLevel.Level;
        retVal.Init();      
        retVal.Show();        
        return retVal;
    }

    private void Init()
    {
        int reinforceLevel = targetHero.ReinforceLevel.Level;
        // The "+N" suffix appears only when the reinforce level is above 0. For example, a hero at
        // level 30 with reinforce level 2 gets the title "Lv.30 name +2".
        if (reinforceLevel > 0)
        {
            TitleText.text = string.Format("Lv.{0} {1} +{2}", targetHero.CurrentLevel, GameInstance.Instance.HeroNameLangSpec.FindByName(targetHero.HeroSpec.UiNameId), reinforceLevel);
        }
        else
        {
            TitleText.text = string.Format("Lv.{0} {1}", targetHero.CurrentLevel, GameInstance.Instance.HeroNameLangSpec.FindByName(targetHero.HeroSpec.UiNameId));
        }
        SelectableFoodLabel.text = ConstString.UI_TrainingRoom_SelectableFood;         
        ConfirmButtonLabel.text = ConstString.Confirm;
        CancelButtonLabel.text = ConstString.Cancel;
        HeroIcon.Icon.UpdateFrom(targetHero);
        ReinforceInfo.Init(targetHero);

        // A fresh server control is created on every `Init`, and `Init` also resets the material
        // panel's chosen materials. `Init` runs again after each server response.
        serverControl = new HeroReinforceServerControl();
    }

    public void OnClickedConfirmButton()
    {
        // Same cap as the tab's filter: a hero at reinforce level 5 cannot be reinforced further.
        if (targetHero.ReinforceLevel.Level >= 5)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_TrainingRoom_Reinforce_MaxReinforceLevelHero);
            return;
        }

        // `GetUsedMaterials` builds a new dictionary on each call, so this check and the request
        // below each get their own copy.
        if (ReinforceInfo.GetUsedMaterials().Count <= 0)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_TrainingRoom_ReinforceFoodNotSelected_Modified);
            return;
        }

        serverControl.SendReinforceRequest(targetHero, ReinforceInfo.GetUsedMaterials());

        // The loading popup polls the predicate. Once the predicate is true, it calls
        // `OnServerResponseReached`.
        WinPopUp2C1.CreateC1WithoutTimer(ConstString.UI_TrainingRoom_Reinforce_LoadingTitle
            , ConstString.UI_TrainingRoom_Reinforce_Wait, ConstString.UI_TrainingRoom_Reinforce_Done
            , () => IsServerResponseReachedAndLoadingDone(), OnServerResponseReached, 1f);

        // Preparing the hero for the reinforce sequence runs in parallel with the network request.
        // The loading popup waits for both to finish.
        GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.HeroReinforceControl.ReadyHeroForReinforce(targetHero));
    }

    /// <summary>
    /// Both conditions are needed: the server must have applied the new level and the hero's
    /// loading coroutine must be done before the sequence can start.
    /// </summary>
    private bool IsServerResponseReachedAndLoadingDone()
    {
        return serverControl.IsServerResponsReached && GameInstance.Instance.HeroReinforceControl.HeroLoadingDone;
    }

    private void OnServerResponseReached()
    {
        GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.HeroReinforceControl.Reinforce(OnReinforceEventDone));
        // Re-running `Init` lets the title and the material panel show the new reinforce level and
        // clears the chosen materials.
        Init(); // i'll update new reinforce level
    }

    private void OnReinforceEventDone()
    {
        // The result window is created before the snapshot is refreshed, so it receives the
        // pre-reinforce level and stats.
        WinPopUpHeroReinforceResult.Create(targetHero, oldLevel, curStats);

        oldLevel = targetHero.ReinforceLevel.Level;
        curStats.Clear();
        // The result window compares these entries index by index with `CurrentStatUpdater`'s
        // labels. Their order is battle power, attack, physical defence, magic defence and max HP,
        // and it has to line up with that label order.
        curStats.Add(targetHero.Parameters.BattlePower());
        curStats.Add((int)targetHero.Parameters.Attack(false, targetHero.HeroType));
        curStats.Add((int)targetHero.Parameters.Defence(false, HeroType.ATT));
        curStats.Add((int)targetHero.Parameters.Defence(false, HeroType.MAT));
        curStats.Add((int)targetHero.Parameters.MaxHP(false));
    }

    public void CloseWindow()
    {
        MainUiConnector.Instance.WindowStack.CloseTopWindow();
    }

    /// <summary>
    /// When the popup becomes visible again by refresh and the hero has reached level 5, it closes
    /// itself, since nothing more can be reinforced.
    /// </summary>
    protected override void OnOpenEvent(bool isByRefresh)
    {
        base.OnOpenEvent(isByRefresh);
        
        if (isByRefresh && targetHero.ReinforceLevel.Level >= 5)
        {
            CloseWindow();
            return;
        }
    }
}
