/*
 * Runs the party-editing popup, where the player picks up to five heroes from an inventory list
 * and each pick is placed into a position slot of the party's formation spec. Create pushes the
 * window, and Init snapshots the party's heroes and spec ID, fills the labels and hero list, and
 * wires the list click handler. Every list click or party-slot click updates selectedHeroList and
 * the position-keyed hero dictionary together, then recomputes party power and the same-name hero
 * state. Closing restores the snapshot, and saving sends an add, update or remove chosen by the
 * hero counts before and after editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Network.API.Definitions.Types;

public class UIWinPopUpPartyModification : UiWindow
{
    public UILabel MainTitleLabel;
    public UILabel FormationNameLabel;
    public UILabel PartyPowerLabel;
    public UILabel FormationSettingButtonLabel;
    public StandardIconDefaultHolders FormationHolder;
    public UILabel FormationBuffDescription;
    public UILabel HeroSelectSubTitleLabel;
    public InventoryControllerHero HeroController;
    public UILabel NoCandidatesLabel;
    public UILabel CancelButtonLabel;
    public UILabel ConfirmButtonLabel;

    public event Action OnClosed;

    private Inn.Network.API.Definitions.Spec.FormationSpec spec;
    /// <summary>
    /// Heroes currently picked, in pick order; its Count is compared with checkedHeroCount to tell
    /// whether the last click added or removed a hero.
    /// </summary>
    private List<HeroData> selectedHeroList;
    /// <summary>
    /// Heroes keyed by 1-based position number, taken from party.Heroes; slot icon index is
    /// position number minus one.
    /// </summary>
    private Dictionary<int, HeroData> formHeroDic;
    /// <summary>
    /// Copy of the party's heroes made in Init, restored by OnClickedClose and compared against in
    /// OnClickedPartySave to choose add, update or remove.
    /// </summary>
    private Dictionary<int, HeroData> originalHeroDic;
    private int originalFormSpecID;
    private Party party;
    /// <summary>
    /// Caps the number of picks and bounds every walk over spec.PositionNumbers, so the spec needs
    /// at least this many position entries.
    /// </summary>
    private int maxHeroCount = 5;
    /// <summary>
    /// Selection count as of the last party update; left one behind selectedHeroList.Count for the
    /// duration of a click so UpdateHeroCheckList can see which way it changed.
    /// </summary>
    private int checkedHeroCount;
    private bool isStatusNeeded = true;
    private bool isCalledFromTutorial;
    private HeroGrade honorArenaSeasonGrade;

    /// <summary>
    /// 파티 구성 팝업창을 뛰우고 진영을 설정하는 메소드
    /// </summary>
    public static UIWinPopUpPartyModification Create(Party formation, bool needStatus, HeroGrade honorArenaSeasonGrade,
        bool isCalledFromTutorial = false)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/PartySetting/WinPopUpPartyModification") as UIWinPopUpPartyModification;
        // Set before Init, because Init passes the grade to the slot icons and the hero list.
        window.honorArenaSeasonGrade = honorArenaSeasonGrade;
        window.Init(formation, needStatus, isCalledFromTutorial);
        window.Show();
        // Escape acts like the close button and restores the party unchanged.
        ExternalInputController.Instance.SetEscapeKeyEvent(window.OnClickedClose);
        return window;
    }

    public override void Refresh()
    {
        // Reads spec and heroes from the party again instead of trusting the cached fields, then
        // rebuilds every slot from them.
        this.spec = party.Spec;
        this.formHeroDic = party.Heroes;

        FormationNameLabel.text = string.Format("Lv.{0} {1}", spec.Lv, GameInstance.Instance.FormationUiNameLang.FindByName(spec.UIName));
        FormationBuffDescription.text = FormationBuffStringMaker.GetFormationBuffString(spec);


        InitializeFormationHolders();

        // OnClickedFormationSelect clears the escape handler, so it is registered again here.
        ExternalInputController.Instance.SetEscapeKeyEvent(OnClickedClose);

        base.Refresh();
    }

    private void Init(Party formation, bool needStatus, bool calledFromTutorial)
    {
        this.party = formation;
        this.isStatusNeeded = needStatus;
        this.isCalledFromTutorial = calledFromTutorial;

        this.formHeroDic = this.party.Heroes;
        // A new dictionary, so later edits to the party's heroes leave this snapshot untouched.
        this.originalHeroDic = new Dictionary<int, HeroData>(this.formHeroDic);
        this.originalFormSpecID = this.party.SpecID;

        this.spec = party.Spec;

        this.MainTitleLabel.text = ConstString.UI_PartySetting_Title;
        this.FormationSettingButtonLabel.text = ConstString.UI_FormationSelect;
        this.HeroSelectSubTitleLabel.text = ConstString.UI_Blacksmith_ItemModify_TargetHeroTitle;
        this.CancelButtonLabel.text = ConstString.Cancel;
        this.ConfirmButtonLabel.text = ConstString.Confirm;
        // An InstanceID of 0 marks a party not yet stored; it is registered as temporary and
        // removed again on close, or on save outside the tutorial.
        if (this.party.InstanceID == 0)
        {
            GameInstance.Instance.PlayerData.FormationDataManager.AddTemporaryParty(formation);
        }

        this.FormationNameLabel.text = string.Format("Lv.{0} {1}", spec.Lv, GameInstance.Instance.FormationUiNameLang.FindByName(spec.UIName));
        FormationBuffDescription.text = FormationBuffStringMaker.GetFormationBuffString(spec);

        if (GameInstance.Instance.PlayerData.HeroManager.AllHiredHeroes.Count == 0)
        {
            this.NoCandidatesLabel.text = ConstString.UI_Bedroom_NoCandidatesMsg;
        }
        else
        {
            NoCandidatesLabel.text = string.Empty;
        }

        // Seeds the selection with the heroes already in the party, so checkedHeroCount starts
        // equal to it.
        selectedHeroList = party.Heroes.Values.ToList();

        InitializeFormationHolders();

        HeroController.SetSortActionTypeFirst();
        HeroController.SetHonorArenaSeasonGrade(this.honorArenaSeasonGrade);
        HeroController.SetAutoStatusLabel();

        if (isStatusNeeded)
        {
            HeroController.SetAutoBlindIcon();
        }

        HeroController.CreateListContents(selectedHeroList, false, false);
        checkedHeroCount = selectedHeroList.Count;

        // Shows the party's current heroes as already checked in the list.
        foreach (var icon in HeroController.IconDataList)
        {
            if (party.Heroes.ContainsValue(icon.TargetData))
            {
                icon.IsButtonColorActive = false;
                icon.IsChecked = true;
            }
        }

        HeroController.Clicked += (icon, isLongPress) =>
        {
            if (icon == null)
            {
                return;
            }
            // Long press only opens the hero management screen; the selection is untouched.
            if (isLongPress)
            {
                if (icon.TargetData != null)
                {
                    ExternalInputController.Instance.ResetEscapeKeyEvent();
                    Assets._02.Scripts.HeroManagement.UiWinHeroManagement.Create(icon.TargetData);
                }
            }
            else
            {
                // Any short press on a list icon reaches this line, even when the checks below
                // then reject the pick.
                icon.IsNeedToCheckParty = true;

                if (icon.IsChecked)
                {
                    // 선택 해제
                    this.selectedHeroList.Remove(icon.TargetData);
                    icon.IsChecked = false;
                    // A deselected hero is shown as pickable again only when status checks are off
                    // or the hero is idle, matching the rule for picking.
                    if (!isStatusNeeded || icon.TargetData.ActionType.IsActionType(HeroActionType.DoNothing))
                    {
                        icon.IsButtonColorActive = true;
                    }
                }
                else
                {
                    // 선택 해제가 아닌 경우
                    if (checkedHeroCount == maxHeroCount)
                    {
                        return;
                    }

                    if (isStatusNeeded)
                    {
                        if (icon.TargetData.ActionType.IsActionType(HeroActionType.DoNothing) == false)
                        {
                            return;
                        }
                    }

                    if (this.honorArenaSeasonGrade != HeroGrade.GradeNone)
                    {
                        if (this.honorArenaSeasonGrade != icon.TargetData.HeroSpec.Grade)
                        {
                            return;
                        }
                    }

                    if (icon.IsButtonColorActive == false && icon.IsChecked == false)
                    {
                        return;
                    }

                    // 선택
                    this.selectedHeroList.Add(icon.TargetData);
                    icon.IsChecked = true;
                    icon.IsButtonColorActive = false;
                }

                // By now selectedHeroList has changed but checkedHeroCount has not, which is what
                // UpdateHeroCheckList relies on.
                UpdateHeroCheckList(icon.TargetData);
            }
        };

        UpdatePartyPower();

        // 동명이인 체크
        HeroInventoryControllerCommonProcedure.UpdateSameHeroStatus(this.FormationHolder.Icons.Select(x => x.HeroIconControl.TargetHeroData).ToList(),
            this.HeroController, this.maxHeroCount);
    }

    /// <summary>
    /// 파티창의 파티원 아이콘을 처리한다.
    /// </summary>
    private void InitializeFormationHolders()
    {
        // Counts formation positions met so far, occupied or empty, so it is both the index into
        // PositionNumbers and the ordinal shown on an empty slot.
        int currentHeroInParty = 0;
        // Walks slots by 1-based position number. With PositionNumbers {1,3,5,7,9} and a hero at
        // 3: slot 1 is empty and shows 1, slot 2 is unavailable, slot 3 shows the hero, slot 4 is
        // unavailable, and slot 5 shows 3. The match works only if PositionNumbers is ascending.
        for (int i = 1; i <= FormationHolder.Icons.Count; i++)
        {
            StandardIconHandler icon = FormationHolder.Icons[i - 1];
            icon.ClearAndShowBaseBackgroundImage();

            // 진영에 지정된 숫자에 들어있는 영웅이 있다면
            if (formHeroDic.ContainsKey(i))
            {
                var hero = formHeroDic[i];
                icon.SetBaseIcon("ui_img_itemslot");
                icon.UpdateFrom(hero, false);
                icon.HeroIconControl.StateLabelControl.SetLimitedGradeStatusOfHonorArena(this.honorArenaSeasonGrade);
                icon.HeroIconControl.StateLabelControl.SetUpdatingStateLabelForHero();
                icon.HeroIconControl.StateLabelControl.SetUpdatingBlindByHeroState();
                currentHeroInParty++;
            }
            // 진영에 지정된 숫자인 경우
            else if ((currentHeroInParty < this.maxHeroCount) && spec.PositionNumbers[currentHeroInParty] == i)
            {
                currentHeroInParty++;
                icon.UpdateFormationNumber(currentHeroInParty);
                icon.HeroIconControl.StateLabelControl.SetLimitedGradeStatusOfHonorArena(this.honorArenaSeasonGrade);
                icon.HeroIconControl.StateLabelControl.SetUpdatingStateLabelForHero();
                icon.HeroIconControl.StateLabelControl.SetUpdatingBlindByHeroState();
            }
            else
            {
                icon.ClearAndShowUnavailableFormationBackgroundImage();
            }

            icon.SetClickHandler(HeroHolderClickHandler);
        }
    }

    #region 캐릭터 추가,삭제시 업데이트

    /// <summary>
    ///  변경된 캐릭터 리스트 표시 및 파티원 업데이트
    /// </summary>
    private void UpdateHeroCheckList(HeroData heroData)
    {
        // Equal counts mean neither an add nor a remove happened, so every slot is redrawn from
        // the dictionary; otherwise the direction of the change picks AddHeroToParty or
        // RemoveHeroFromParty.
        if (checkedHeroCount == this.selectedHeroList.Count)
        {
            for (int i = 0; i < this.FormationHolder.Icons.Count; i++)
            {
                this.FormationHolder.Icons[i].ClearAndShowBaseBackgroundImage();

                if (formHeroDic.ContainsKey(i + 1))
                {
                    HeroData tempHeroData = formHeroDic[this.spec.PositionNumbers[i]];
                    this.FormationHolder.Icons[i].UpdateFrom(tempHeroData, false);
                }
            }
        }
        else if (checkedHeroCount < this.selectedHeroList.Count)
        {
            AddHeroToParty(heroData);
        }
        else
        {
            RemoveHeroFromParty(heroData);
        }

        UpdatePartyPower();

        // 동명이인 체크
        HeroInventoryControllerCommonProcedure.UpdateSameHeroStatus(this.FormationHolder.Icons.Select(x => x.HeroIconControl.TargetHeroData).ToList(),
            this.HeroController, this.maxHeroCount);
    }

    /// <summary>
    /// Shows the sum of BattlePower over the picked heroes, skipping null entries; an empty
    /// selection shows 0.
    /// </summary>
    private void UpdatePartyPower()
    {
        var totalBP = 0;
        for (int i = 0; i < this.selectedHeroList.Count; i++)
        {
            var heroData = this.selectedHeroList[i];
            if (heroData == null)
            {
                continue;
            }
            totalBP += heroData.Parameters.BattlePower();
        }
        this.PartyPowerLabel.text = totalBP.ToString();
    }

    /// <summary>
    /// 파티창에 선택된 영웅을 넣어준다.
    /// </summary>
    /// <param name="heroData">캐릭터 리스트에서 선택된 영웅</param>
    private void AddHeroToParty(HeroData heroData)
    {
        // Places the hero at the first free position in PositionNumbers order. For example, with
        // PositionNumbers {1,3,5,7,9} and 1 and 3 taken, the hero goes to position 5 and slot icon
        // 4. If all five are taken, nothing is placed.
        for (int i = 0; i < maxHeroCount; i++)
        {
            if (!formHeroDic.ContainsKey(spec.PositionNumbers[i]))
            {
                formHeroDic.Add(spec.PositionNumbers[i], heroData);
                FormationHolder.Icons[(spec.PositionNumbers[i] - 1)].UpdateFrom(heroData, false);
                FormationHolder.Icons[(spec.PositionNumbers[i] - 1)].SetClickHandler(HeroHolderClickHandler);
                break;
            }
        }
        // Brings the count back in step even when no slot was free.
        checkedHeroCount = selectedHeroList.Count;
    }

    /// <summary>
    /// 파티창에 선택된 영웅을 삭제한다.
    /// </summary>
    /// <param name="heroData">캐릭터 리스트에서 선택된 영웅</param>
    private void RemoveHeroFromParty(HeroData heroData)
    {
        // A null hero leaves checkedHeroCount unchanged.
        if (heroData == null)
        {
            return;
        }

        // Throws when the hero is not in the position dictionary; callers remove it from
        // selectedHeroList first, so a throw leaves the two out of step.
        if (!formHeroDic.ContainsValue(heroData))
        {
            throw new Exception("Wrong PartyData");
        }

        for (int i = 0; i < maxHeroCount; i++)
        {
            int positionNum = spec.PositionNumbers[i];
            if (!formHeroDic.ContainsKey(positionNum))
            {
                continue;
            }

            if (formHeroDic[positionNum] == heroData)
            {
                formHeroDic.Remove(positionNum);
                FormationHolder.Icons[(positionNum - 1)].ClearAndShowBaseBackgroundImage();
                // The emptied slot shows its ordinal in the formation, i + 1, not its position
                // number, and stops reacting to clicks.
                FormationHolder.Icons[(positionNum - 1)].UpdateFormationNumber(i + 1);
                FormationHolder.Icons[(positionNum - 1)].SetClickHandlerType(StandardIconClickHandler.NoClick);
                break;
            }
        }

        checkedHeroCount = selectedHeroList.Count;
    }

    /// <summary>
    /// 파티창에 있는 영웅을 클릭했을 때 캐릭터 리스트에 그 영웅이 있을 경우 선택 해제 해주는 것
    /// </summary>
    private void HeroHolderClickHandler(StandardIconHandler icon, bool isLongPressed)
    {
        HeroData thisHero = icon.HeroIconControl.TargetHeroData;
        if (thisHero == null)
        {
            return;
        }

        if (isLongPressed)
        {
            UIWinPopUpHeroDetail.CreateWithIcons(thisHero, null);
            return;
        }

        //캐릭터 리스트에 있는 영웅을 찾아와서 선택해제하고 파티에서도 데이터 삭제
        for (int i = 0; i < HeroController.IconDataList.Length; i++)
        {
            if (HeroController.IconDataList[i].TargetData != icon.HeroIconControl.TargetHeroData)
            {
                continue;
            }

            HeroController.IconDataList[i].IsChecked = false;
            HeroController.IconDataList[i].IsButtonColorActive = true;
            HeroController.IconDataList[i].IsNeedToCheckParty = true;
        }
        this.selectedHeroList.Remove(thisHero);
        RemoveHeroFromParty(thisHero);
        UpdatePartyPower();

        // 동명이인 체크
        HeroInventoryControllerCommonProcedure.UpdateSameHeroStatus(this.FormationHolder.Icons.Select(x => x.HeroIconControl.TargetHeroData).ToList(),
            this.HeroController, this.maxHeroCount);
    }
    #endregion

    /// <summary>
    /// 이전 화면으로 돌아가는 메소드
    /// </summary>
    public void OnClickedClose()
    {
        ExternalInputController.Instance.ResetEscapeKeyEvent();

        // Puts back the heroes captured in Init, dropping every edit made in this window.
        party.SetHeroes(this.originalHeroDic);
        var availableFormations = GameInstance.Instance.PlayerData.FormationDataManager.GetAllAvailableFormation();
        // If the original spec is no longer available, the ID is moved up to the next available
        // one. For example, original 4 with available {1,5} becomes 5.
        while (!availableFormations.Exists(x => x == this.originalFormSpecID))
        {
            this.originalFormSpecID++;
        }
        party.SetSpecID(this.originalFormSpecID);

        if (this.party.InstanceID == 0)
        {
            GameInstance.Instance.PlayerData.FormationDataManager.RemoveTemporaryParty();
        }

        // OnClosed runs before the window is taken off the stack.
        if (null != OnClosed)
        {
            OnClosed();
        }
        MainUiConnector.Instance.WindowStack.CloseTopWindow();
    }

    /// <summary>
    /// 파티 세팅을 마치고 이전 화면으로 돌아가는 메소드
    /// </summary>
    public void OnClickedPartySave()
    {
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        // In the tutorial the temporary party stays registered after saving.
        if (this.party.InstanceID == 0 && this.isCalledFromTutorial == false)
        {
            GameInstance.Instance.PlayerData.FormationDataManager.RemoveTemporaryParty();
        }

        // The branch depends on the hero counts before and after editing: empty to empty does
        // nothing, empty to some adds, some to some updates, and some to empty removes the party
        // by InstanceID.
        if (this.originalHeroDic.Count == 0 && this.party.Heroes.Count == 0)
        {
            // do nothing
            if (null != OnClosed)
            {
                OnClosed();
            }
        }
        else if (this.originalHeroDic.Count == 0 && this.party.Heroes.Count > 0)
        {
            // A(spec 생성) : 추가
            if (this.isCalledFromTutorial)
            {
                this.originalHeroDic = this.party.Heroes;
                if (null != OnClosed)
                {
                    OnClosed();
                }
            }
            else
            {
                // Outside the tutorial, OnClosed runs from the manager's callback, which can come
                // after the window below is already closed.
                GameInstance.Instance.PlayerData.FormationDataManager.AddParty(this.party, delegate
                {
                    this.originalHeroDic = this.party.Heroes;
                    if (null != OnClosed)
                    {
                        OnClosed();
                    }
                });
            }
        }
        else if (this.originalHeroDic.Count > 0 && this.party.Heroes.Count > 0)
        {
            // A -> B : 수정
            if (this.isCalledFromTutorial)
            {
                this.originalHeroDic = this.party.Heroes;
                if (null != OnClosed)
                {
                    OnClosed();
                }
            }
            else
            {
                GameInstance.Instance.PlayerData.FormationDataManager.UpdateParty(this.party, delegate
                {
                    this.originalHeroDic = this.party.Heroes;
                    if (null != OnClosed)
                    {
                        OnClosed();
                    }
                });
            }
        }
        else
        {
            // A-> 0 : 진영 삭제
            if (this.isCalledFromTutorial)
            {
                this.originalHeroDic = this.party.Heroes;
                if (null != OnClosed)
                {
                    OnClosed();
                }
            }
            else
            {
                GameInstance.Instance.PlayerData.FormationDataManager.RemoveParty(this.party.InstanceID, delegate {
                    this.originalHeroDic = this.party.Heroes;
                    if (null != OnClosed)
                    {
                        OnClosed();
                    }
                });
            }
        }

        // Closes the window right away on every path, without waiting for any manager callback.
        MainUiConnector.Instance.WindowStack.CloseTopWindow();
    }

    /// <summary>
    /// 진영 고르기 팝업창으로 넘어가는 메소드
    /// </summary>
    public void OnClickedFormationSelect()
    {
        // The escape handler is cleared while the selection popup is open; Refresh sets it again.
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        UIWinPopUpFormationSelect.Create(this.party);
    }
}
