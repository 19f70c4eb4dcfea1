/*
 * Runs the popup shown before a dungeon. Create pushes it onto the window stack. Init picks, by
 * the stage spec's type, the control that will send the entry request, fills the labels, clears
 * the help item and shows the most recently used party. The arrows cycle through the saved
 * parties, and closing the modify window reloads the current index. Entering goes through the
 * window's ConditionChecker. Its success handler checks heroes and stamina, then passes the
 * key-ordered heroes, party ID, ticket flag, help item and tutorial flag to the dungeon control.
 */
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

// Before a dungeon: pick one of the saved parties (or modify it), a help item, and enter.
public class UIWinPopUpDungeonPartySelection : UiWindow
{
    private const string prefabPath = "UI2/Window/PopUp/WinPopUpDungeonPartySelection";

    public UILabel StageNameLabel;
    public UILabel StaminaCostLabel;
    public UILabel PartyNameLabel;
    public StandardIconDefaultHolders PartyMemberHolders;
    public UILabel PartyModifyButtonLabel;
    public StandardIconDefaultHolder HelpItemHolder;
    public UILabel HelpItemNameLabel;
    public UILabel EnterButtonLabel;

    public UIButton PartySettingButtonForTutorial;
    public UIButton EnterButtonForTutorial;

    // Which cost the ConditionChecker of the window checks on entering.
    protected bool checkStamina = true;
    protected bool checkTicket = false;

    private StageSpec targetStageSpec;
    private UIWinPopUpDungeonControlInterface dungeonControl;
    private Party currentParty;
    private int currentPartyIndex;
    private bool isForTutorial;

    public static UIWinPopUpDungeonPartySelection Create(StageSpec spec, bool isForTutorial = false)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(prefabPath) as UIWinPopUpDungeonPartySelection;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.isForTutorial = isForTutorial;
        window.Init(spec);
        window.Show();
        return window;
    }

    protected void Init(StageSpec spec)
    {
        targetStageSpec = spec;
        dungeonControl = CreateDungeonControl(spec);

        StageNameLabel.text = StageSpecNameProcedure.FindUiName(spec);
        StaminaCostLabel.text = string.Format("{0} {1}", ConstString.UI_StaminaCostText, spec.RequireActingpower);
        PartyModifyButtonLabel.text = ConstString.UI_PartyModify_Text;
        EnterButtonLabel.text = ConstString.BattleMenu_DungeonsEnterButtonLabel;

        SelectHelpItem(null);
        SelectParty(RecentPartyIndex());
    }

    private static UIWinPopUpDungeonControlInterface CreateDungeonControl(StageSpec spec)
    {
        // The derived stage spec types are tested first; any other spec falls to the scenario
        // control.
        if (spec is WeeklyDungeonStageSpec)
            return new UIWinPopUpDungeonDailyPartyControl(spec);
        if (spec is GuerrillaDungeonStageSpec)
            return new UIWinPopUpDungeonGuerrillaPartyControl(spec);
        if (spec is AdventDungeonStageSpec)
            return new UIWinPopUpDungeonAdventPartyControl(spec);

        return new UIWinPopUpDungeonScenarioPartyControl(spec);
    }

    #region Party

    private int RecentPartyIndex()
    {
        var formationManager = GameInstance.Instance.PlayerData.FormationDataManager;
        // Looks up the party list index of the recent party, compared with ==, and falls back to 0
        // when none matches.
        var recentParty = formationManager.FindPartyByInstanceID(formationManager.RecentPartyID);

        for (int i = 0; i < formationManager.CurrnetPartyCount; i++)
        {
            if (formationManager.FindPartyByIndex(i) == recentParty)
                return i;
        }

        return 0;
    }

    // With no saved party, an empty one of the first formation is made to be filled.
    private void SelectParty(int index)
    {
        var formationManager = GameInstance.Instance.PlayerData.FormationDataManager;

        if (formationManager.CurrnetPartyCount == 0)
        {
            currentPartyIndex = 0;
            // The blank party has ID 0 and no heroes. GetAllAvailableFormation must give at least
            // one formation, or First throws.
            currentParty = new Party(0, new Dictionary<int, HeroData>(), formationManager.GetAllAvailableFormation().First());
        }
        else
        {
            // Wraps both ways. With 3 parties, index -1 gives (-1+3)%3 = 2 and index 3 gives 6%3 =
            // 0. The index must be at least -count; the arrows only step by one.
            currentPartyIndex = (index + formationManager.CurrnetPartyCount) % formationManager.CurrnetPartyCount;
            currentParty = formationManager.FindPartyByIndex(currentPartyIndex);
        }

        UpdatePartyInfo();
    }

    private void UpdatePartyInfo()
    {
        // Shown 1-based, so index 0 reads as party 1.
        PartyNameLabel.text = string.Format("{0} {1}", ConstString.UI_Party, currentPartyIndex + 1);

        PartyMemberHolders.Clear();
        var heroes = PartyHeroes();
        // Heroes beyond the number of holders are left out, and holders beyond the heroes stay
        // cleared.
        for (int i = 0; i < heroes.Count && i < PartyMemberHolders.Icons.Count; i++)
        {
            PartyMemberHolders.Icons[i].UpdateFrom(heroes[i]);
        }
    }

    private List<HeroData> PartyHeroes()
    {
        // Heroes are ordered by dictionary key, so both the holders and the entry request see them
        // in key order.
        return currentParty.Heroes.OrderBy(x => x.Key).Select(x => x.Value).ToList();
    }

    public void OnPrevPartyButtonClicked()
    {
        SelectParty(currentPartyIndex - 1);
    }

    public void OnNextPartyButtonClicked()
    {
        SelectParty(currentPartyIndex + 1);
    }

    public void OnPartyModifyButtonClicked()
    {
        OpenPartyModification(false);
    }

    public void InvokeOnPartyModifyButtonClickedFromTutorial()
    {
        OpenPartyModification(true);
    }

    private void OpenPartyModification(bool fromTutorial)
    {
        // Reselecting the same index on close reloads the party, so edits made in the modification
        // window show here.
        var window = UIWinPopUpPartyModification.Create(currentParty, true, HeroGrade.Max, fromTutorial);
        // The empty party, once saved, is the one the manager made of it.
        window.OnClosed += () => SelectParty(currentPartyIndex);
    }

    #endregion

    #region Help item

    public void OnHelpItemButtonClicked()
    {
        // SelectHelpItem is handed over as the callback that receives the chosen spec, together
        // with the item data held now.
        UiWinPopUpSelectHelpItem.Create(SelectHelpItem, ItemSubCategory.Dungeon_Potion, HelpItemHolder.Icon.TargetItemData);
    }

    private void SelectHelpItem(ItemGenBaseSpec itemSpec)
    {
        // A null spec clears the slot; Init calls it this way so each window opens with no help
        // item.
        if (itemSpec == null)
        {
            HelpItemHolder.Icon.ClearAndShowBaseBackgroundImage(HandlerType.Consumable);
            HelpItemNameLabel.text = ConstString.UI_NoSelectedItemMsg;
            return;
        }

        HelpItemHolder.Icon.UpdateFrom(itemSpec, true);
        HelpItemNameLabel.text = GameInstance.Instance.ItemNameLangSpec.FindByName(itemSpec.UiNameId);
    }

    #endregion

    #region Enter

    public void OnEnterButtonClicked()
    {
        // Reset on every press to a stamina check without a ticket, so flags from an earlier check
        // don't carry over.
        checkStamina = true;
        checkTicket = false;
        GetComponent<ConditionChecker>().CheckConditions(gameObject);
    }

    // Called by the ConditionChecker once the costs checked are affordable.
    public void ConditionCheckSuccessHandler()
    {
        var heroes = PartyHeroes();
        // An empty party can't enter; this also catches the blank party made when none are saved.
        if (heroes.Count == 0)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_NoSelectedHeroPopUpMsg);
            return;
        }

        // Checked here too: a cost of 10 with 8 stamina shows the not-enough popup. The check is
        // skipped when checkStamina is false.
        if (checkStamina && GameInstance.Instance.PlayerData.AccountData.Stamina < targetStageSpec.RequireActingpower)
        {
            CommonProcedure.CreateNotEnoughStaminaPopUp();
            return;
        }

        // checkTicket goes through as isUseTicket, and the held item data goes through as the help
        // item.
        dungeonControl.EnterDungeonRequest(heroes, currentParty.InstanceID, checkTicket, HelpItemHolder.Icon.TargetItemData, isForTutorial);
    }

    public void InvokeConditionCheckSuccessHandlerForTutorial()
    {
        // Lets a tutorial skip the ConditionChecker and go straight to the hero and stamina
        // checks.
        ConditionCheckSuccessHandler();
    }

    #endregion
}
