/*
 * Shows one of the player's available formations at a time, with Prev and Next cycling through
 * them, and applies the chosen one to the party on Confirm. Create must run Init before anything
 * reads availableFormations or selectedIndex, since SelectedSpec and every click handler use both.
 * Each change of selectedIndex is followed by ShowSelectedFormation to redraw the view.
 */
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// 진영 고르기 팝업창: one of the formations the player owns is chosen for the party being modified;
/// its heroes keep their order in the new formation's positions.
/// </summary>
public class UIWinPopUpFormationSelect : UiWindow
{
    public UILabel MainTitleLabel;
    public UILabel FormationNameLabel;
    public UILabel FormationBuffDescription;
    public StandardIconDefaultHolders FormationHolder;
    public UILabel CancelButtonLabel;
    public UILabel ConfirmButtonLabel;

    private Party party;
    private List<int> availableFormations;
    private int selectedIndex;

    public static UIWinPopUpFormationSelect Create(Party party)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_WinFormationSelect) as UIWinPopUpFormationSelect;
        window.Init(party);
        window.Show();
        return window;
    }

    private void Init(Party party)
    {
        this.party = party;
        this.availableFormations = GameInstance.Instance.PlayerData.FormationDataManager.GetAllAvailableFormation();
        // IndexOf gives -1 when the party's formation is not in the list, so the view then starts
        // at the first entry; the list must hold at least one entry, as SelectedSpec indexes it.
        this.selectedIndex = System.Math.Max(0, this.availableFormations.IndexOf(party.SpecID));

        MainTitleLabel.text = ConstString.UI_FormationSelect;
        CancelButtonLabel.text = ConstString.Cancel;
        ConfirmButtonLabel.text = ConstString.Confirm;

        ShowSelectedFormation();
    }

    private FormationSpec SelectedSpec
    {
        get { return GameInstance.Instance.FormationSpecManager.Find(availableFormations[selectedIndex]); }
    }

    /// <summary>
    /// 선택된 진영의 이름, 버프, 포지션 표시
    /// </summary>
    private void ShowSelectedFormation()
    {
        FormationSpec spec = SelectedSpec;
        FormationNameLabel.text = string.Format("Lv.{0} {1}", spec.Lv, GameInstance.Instance.FormationUiNameLang.FindByName(spec.UIName));
        FormationBuffDescription.text = FormationBuffStringMaker.GetFormationBuffString(spec);

        for (int i = 1; i <= FormationHolder.Icons.Count; i++)
        {
            StandardIconHandler icon = FormationHolder.Icons[i - 1];
            icon.ClearAndShowBaseBackgroundImage();

            // Icon i stands for position i and shows the hero order that position gets: with
            // PositionNumbers [5, 2, 8], position 5 shows 1, position 2 shows 2, position 8 shows
            // 3, and the rest show the unavailable background.
            int order = spec.PositionNumbers.IndexOf(i);
            if (order >= 0)
            {
                icon.UpdateFormationNumber(order + 1);
            }
            else
            {
                icon.ClearAndShowUnavailableFormationBackgroundImage();
            }
            icon.SetClickHandlerType(StandardIconClickHandler.NoClick);
        }
    }

    public void OnClickedPrev()
    {
        // Adding Count keeps the value non-negative before the modulo: with 3 formations, Prev
        // from 0 goes to 2.
        selectedIndex = (selectedIndex - 1 + availableFormations.Count) % availableFormations.Count;
        ShowSelectedFormation();
    }

    public void OnClickedNext()
    {
        selectedIndex = (selectedIndex + 1) % availableFormations.Count;
        ShowSelectedFormation();
    }

    public void OnClickedCancel()
    {
        OnButtonClicked_Base_Close();
    }

    /// <summary>
    /// 진영 적용: the party's heroes, in the order of their old positions, take the new formation's positions.
    /// </summary>
    public void OnClickedConfirm()
    {
        FormationSpec newSpec = SelectedSpec;
        FormationSpec oldSpec = party.Spec;

        // Heroes on a position of the old formation come first, in that formation's order; heroes
        // with no such position, or all of them when the party has no spec, follow, sorted by
        // position key.
        List<HeroData> orderedHeroes = party.Heroes
            .OrderBy(x => oldSpec != null && oldSpec.PositionNumbers.Contains(x.Key) ? oldSpec.PositionNumbers.IndexOf(x.Key) : int.MaxValue)
            .ThenBy(x => x.Key)
            .Select(x => x.Value)
            .ToList();

        var heroes = new Dictionary<int, HeroData>();
        // Heroes beyond the new formation's position count are left out of the dictionary handed
        // to SetHeroes.
        for (int i = 0; i < orderedHeroes.Count && i < newSpec.PositionNumbers.Count; i++)
        {
            heroes.Add(newSpec.PositionNumbers[i], orderedHeroes[i]);
        }

        party.SetSpecID(newSpec.UniqueID);
        party.SetHeroes(heroes);

        OnButtonClicked_Base_Close();
    }
}
