/*
 * Shows one of the player's saved parties before an arena battle and lets the player page through
 * them, edit the shown one or pick a dungeon potion as a help item, then builds the player's arena
 * entry and starts the battle. Create pushes the window, stores the arena status and calls Init,
 * which empties the help item slot and selects the party last used in the basic arena.
 * currentParty and currentPartyIndex are shared by paging, the member icons and the entry. The
 * help item lives only in HelpItemHolder's icon and is read from there on entry.
 */
using System.Collections.Generic;
using System.Linq;
using Assets._02.Scripts.Arena;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

// Before an arena battle: pick one of the saved parties (or modify it), a help item, and enter.
public class UIWinPopUpArenaPartySelection : UiWindow
{
    public UILabel TitleLabel;
    public UILabel PartyNameLabel;
    public StandardIconDefaultHolders PartyMemberHolders;
    public UILabel PartyPowerLabel;
    public UILabel PartyModifyButtonLabel;
    public StandardIconDefaultHolder HelpItemHolder;
    public UILabel HelpItemNameLabel;
    public UILabel EnterButtonLabel;

    /// <summary>
    /// Set by Create; its rank and score are copied into the entry, and it is passed on to
    /// ArenaProcedure.
    /// </summary>
    private ArenaStatusInfo currentStatus;
    private Party currentParty;
    /// <summary>
    /// Zero-based position among the saved parties; the party name shows it plus one.
    /// </summary>
    private int currentPartyIndex;

    public static UIWinPopUpArenaPartySelection Create(ArenaStatusInfo status)
    {
        // The as cast gives null if the prefab at this path lacks this component, and the lines
        // below rely on it.
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_WinArenaPartySelection) as UIWinPopUpArenaPartySelection;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.currentStatus = status;
        window.Init();
        window.Show();
        return window;
    }

    private void Init()
    {
        TitleLabel.text = ConstString.UI_Pvp_Title;
        PartyModifyButtonLabel.text = ConstString.UI_PartyModify_Text;
        EnterButtonLabel.text = ConstString.BattleMenu_DungeonsEnterButtonLabel;

        // Starts with no help item: the icon gets the empty consumable background.
        SelectHelpItem(null);
        SelectParty(RecentPartyIndex());
    }

    #region Party

    /// <summary>
    /// Finds the index of the party whose instance ID is stored as the recent basic-arena party,
    /// which OnEnterButtonClicked sets; gives 0 when no index holds that party.
    /// </summary>
    private int RecentPartyIndex()
    {
        var formationManager = GameInstance.Instance.PlayerData.FormationDataManager;
        var recentParty = formationManager.FindPartyByInstanceID(formationManager.RecentPartyIDOnBasicArena);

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
            // First() throws on an empty sequence, so at least one formation must be available
            // here.
            currentParty = new Party(0, new Dictionary<int, HeroData>(), formationManager.GetAllAvailableFormation().First());
        }
        else
        {
            // Wraps around both ways: with 3 parties, index -1 gives (-1+3)%3 = 2 and index 3
            // gives 6%3 = 0. This holds for any index from minus the count upward, which one-step
            // paging keeps.
            currentPartyIndex = (index + formationManager.CurrnetPartyCount) % formationManager.CurrnetPartyCount;
            currentParty = formationManager.FindPartyByIndex(currentPartyIndex);
        }

        UpdatePartyInfo();
    }

    private void UpdatePartyInfo()
    {
        PartyNameLabel.text = string.Format("{0} {1}", ConstString.UI_Party, currentPartyIndex + 1);

        PartyMemberHolders.Clear();
        var heroes = PartyHeroes();
        int power = 0;
        // Icons and power stop at whichever runs out first: with 5 heroes and 4 icons, only the
        // first 4 are shown and counted in the power.
        for (int i = 0; i < heroes.Count && i < PartyMemberHolders.Icons.Count; i++)
        {
            PartyMemberHolders.Icons[i].UpdateFrom(heroes[i]);
            power += heroes[i].Parameters.BattlePower();
        }
        PartyPowerLabel.text = power.ToString();
    }

    private List<HeroData> PartyHeroes()
    {
        // Ordered by slot key so the icons and the entry's party list follow the same positions.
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
        var window = UIWinPopUpPartyModification.Create(currentParty, true, HeroGrade.GradeNone);
        // Redraws the name, icons and power from currentParty once the modification window closes.
        window.OnClosed += UpdatePartyInfo;
    }

    #endregion

    #region Help item

    public void OnHelpItemButtonClicked()
    {
        // The callback is SelectHelpItem; only dungeon potions are offered, and the item now in
        // the slot is passed along.
        UiWinPopUpSelectHelpItem.Create(SelectHelpItem, ItemSubCategory.Dungeon_Potion, HelpItemHolder.Icon.TargetItemData);
    }

    private void SelectHelpItem(ItemGenBaseSpec itemSpec)
    {
        if (itemSpec == null)
        {
            // The Consumable type makes TargetItemData read the misc item control, which is where
            // a chosen potion later goes.
            HelpItemHolder.Icon.ClearAndShowBaseBackgroundImage(HandlerType.Consumable);
            HelpItemNameLabel.text = ConstString.UI_NoSelectedItemMsg;
            return;
        }

        HelpItemHolder.Icon.UpdateFrom(itemSpec, true);
        HelpItemNameLabel.text = GameInstance.Instance.ItemNameLangSpec.FindByName(itemSpec.UiNameId, null);
    }

    #endregion

    public void OnEnterButtonClicked()
    {
        var heroes = PartyHeroes();
        // A party with no heroes can't enter; a notice is shown instead.
        if (heroes.Count == 0)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_NoSelectedHeroPopUpMsg);
            return;
        }

        var account = GameInstance.Instance.PlayerData.AccountData;
        var playerInfo = new ArenaPlayerInfo()
        {
            IsDummy = false,
            Mascot = account.AccountMascot,
            Party = heroes.Select(r => r.ToHeroInfo()).ToArray(),
            PartyInfo = new PartyInfo(currentParty.SpecID, currentParty.HeroInstanceIDs) { InstanceID = currentParty.InstanceID },
            Rank = currentStatus.Rank,
            Score = currentStatus.Score,
            UserID = account.UserID,
            UserName = account.UserName,
        };

        // Stored before entering so the next Create preselects this party through
        // RecentPartyIndex.
        GameInstance.Instance.PlayerData.FormationDataManager.SetRecentPartyIDOnBasicArena(currentParty.InstanceID);
        // Read before the window stack is closed, while this window's icon still holds it.
        var helpItem = HelpItemHolder.Icon.TargetItemData;
        // No arena window stays over the battle (as the honor arena's matching list and the dungeons' party controls close theirs);
        // closed before the entry, so that the ticket refill question it may ask stays open to be answered.
        MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
        ArenaProcedure.EnterArenaProcess(currentStatus, playerInfo, false, helpItem, false, null);
    }
}
