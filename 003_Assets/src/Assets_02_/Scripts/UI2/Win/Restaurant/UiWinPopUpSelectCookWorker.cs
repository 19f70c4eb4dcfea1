/*
 * Lets the player seat idle heroes in the worker slots to cook one restaurant recipe, then submits
 * that cooking labor. Create pushes the window and calls Init, which fills in the recipe display,
 * empties every worker slot and wires the hero list's click handler. Clicks on the hero list or on
 * a filled slot go through AddHeroToParty and RemoveHeroFromParty. These keep workerCount,
 * selectedHeroList and the slot icons in step, then call UpdateCurrentStatus to refresh the gold,
 * duration, cook point label and ready mark. OnConfirmButtonClicked compares party mastery with
 * the recipe's cook point and passes control to ProcessWork, which sends the labor and
 * re-initialises the restaurant row that opened the window.
 */
using System.Linq;
using Assets._02.Scripts.HeroManagement;
using Inn.Client.Network;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System;
using System.Collections.Generic;
using Assets._02.Scripts.UI2.Win.WinIventory;
using UnityEngine;

/// <summary>
/// 요리사를 고용하여 요리한다.
/// </summary>
public class UiWinPopUpSelectCookWorker : UiWindow
{
    /// <summary>
    /// 창의 제목
    /// </summary>
    public UILabel TitleLabel;

    /// <summary>
    /// 대상 아이템
    /// </summary>
    public StandardIconDefaultHolder TargetItemHolder;

    /// <summary>
    /// 필요 재료 홀더
    /// </summary>
    public UiRequiredMaterialsHolder NecessaryMaterials;

    /// <summary>
    /// 소요시간
    /// </summary>
    public UILabel DurationLabel;

    /// <summary>
    /// 소모 골드
    /// </summary>
    public CheckCost NecessaryGold;

    /// <summary>
    /// 시간 단축 설명
    /// </summary>
    public UILabel TimeReduceLabel;

    /// <summary>
    /// 도전 점수
    /// </summary>
    public UILabel CookPointLabel;

    /// <summary>
    /// 영웅 배치하는 곳
    /// </summary>
    public StandardIconDefaultHolder[] WorkerHolders;

    /// <summary>
    /// 영웅 리스트명
    /// </summary>
    public UILabel HeroListTitleLabel;

    /// <summary>
    /// 영웅 목록
    /// </summary>
    public InventoryControllerHero HeroController;

    /// <summary>
    /// 데이터가 없을 때 표시할 메시지
    /// </summary>
    public UILabel NoCandidatesMessage;

    /// <summary>
    /// 버튼에서 사용하는 소모 골드
    /// </summary>
    public CheckCost NecessaryGoldOnButton;

    /// <summary>
    /// 확인 버튼 문구
    /// </summary>
    public UILabel ConfirmButtonText;

    /// <summary>
    /// 취소 버튼 문구
    /// </summary>
    public UILabel CancelButtonText;

    /// <summary>
    /// 작업 준비 완료 표시
    /// </summary>
    public GameObject ReadyToWorkMark;

    /// <summary>
    /// 창 닫을 때 데이터 업데이트를 위해
    /// </summary>
    private UiRestaurantItem listItem;

    /// <summary>
    /// 해당 식당의 사양
    /// </summary>
    private RestaurantSpec spec;

    /// <summary>
    /// 만들 요리의 아이템 명세
    /// </summary>
    private ItemGenBaseSpec targetItemSpec;

    /// <summary>
    /// 요리할 인원 수
    /// </summary>
    private int workerCount = 0;

    /// <summary>
    /// 선택한 영웅들
    /// </summary>
    private List<HeroData> selectedHeroList;

    /// <summary>
    /// 창을 오픈 하는 함수
    /// </summary>
    /// <param name="item"></param>
    public static UiWinPopUpSelectCookWorker Create(UiRestaurantItem item)
    {
        // Init must run before Show so the window is filled in before it appears; the as cast
        // gives null if the pushed prefab's component is of another type.
        var win = MainUiConnector.Instance.WindowStack.PushWindow(
            "UI2/Window/Restaurant/WinPopUpSelectCookWorker") as UiWinPopUpSelectCookWorker;
        win.Init(item);
        win.Show();

        return win;
    }

    private void Awake()
    {
        // Starts hidden; UpdateCurrentStatus turns it on once the current party passes
        // MasteryPointProcedure.IsReadyToWork.
        ReadyToWorkMark.SetActive(false);
    }

    /// <summary>
    /// 창 초기화
    /// </summary>
    /// <param name="item"></param>
    private void Init(UiRestaurantItem item)
    {
        // Kept so the ProcessWork callback can re-initialise this row with the labor returned by
        // the server.
        listItem = item;
        spec = item.spec;
        // The recipe's reward item is the item shown as the cooking target.
        targetItemSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(spec.RewardItemIndex);

        TitleLabel.text = ConstString.UI_TrainingRoom_SkillEnhanceSelectHero;
        TargetItemHolder.Icon.UpdateFrom(targetItemSpec, true);
        TargetItemHolder.Icon.SetClickHandlerType(StandardIconClickHandler.NoClick);

        for (int i = 0; i < spec.MaterialId.Count; i++)
        {
            if (spec.MaterialId[i] != ItemGenBaseSpec.InvalidIndex)
            {
                NecessaryMaterials.UpdateFrom(item.spec, false);
            }
        }

        NecessaryMaterials.SetInfoScale(2f);

        TimeReduceLabel.text = ConstString.UI_CookTimeReduceInformation;

        // Every slot starts empty and sends its clicks to WorkerHolderClickEvent, which removes
        // whichever hero sits in that slot.
        foreach (var workerHolder in WorkerHolders)
        {
            workerHolder.IconType = HandlerType.Hero;
            workerHolder.Icon.ClearAndShowBaseBackgroundImage();
            workerHolder.Icon.SetClickHandler(WorkerHolderClickEvent);
        }

        // Created empty before CreateListContents receives it, so the hero list opens with nothing
        // selected.
        selectedHeroList = new List<HeroData>();

        HeroListTitleLabel.text = ConstString.UI_Blacksmith_ItemModify_TargetHeroTitle;
        HeroController.ShowSortTargetPoint(ParamType.Cook);
        HeroController.SetAutoBlindIcon();
        HeroController.SetAutoStatusLabel();

        HeroController.CreateListContents(selectedHeroList, false, false);

        // A long press opens hero management for that hero and leaves the selection unchanged; a
        // short press toggles the hero in or out of the party.
        HeroController.Clicked += (icon, isLongPress) =>
        {
            if (isLongPress)
            {
                if (icon.TargetData != null)
                {
                    UiWinHeroManagement.Create(icon.TargetData);
                }

                return;
            }

            // Only heroes whose action type is DoNothing can be toggled; clicks on busy heroes are
            // ignored.
            if (!icon.TargetData.ActionType.IsActionType(HeroActionType.DoNothing))
            {
                return;
            }

            // An icon that is neither colour-active nor checked can't be picked, while a checked
            // icon can still be unselected.
            if (!icon.IsButtonColorActive && !icon.IsChecked)
            {
                return;
            }

            // 이미 선택해제를 해준 상황이면 삭제 
            if (icon.IsChecked)
            {
                RemoveHeroFromParty(icon.TargetData);
                icon.IsChecked = false;
                icon.IsButtonColorActive = true;
            }
            else
            {
                // 파티가 가득 찼으면, 추가 불가
                if (workerCount == WorkerHolders.Length)
                {
                    return;
                }

                // The hero fills slot workerCount, and the icon is marked checked and greyed so
                // the list shows it is taken.
                AddHeroToParty(icon.TargetData);
                icon.IsChecked = true;
                icon.IsButtonColorActive = false;
            }
        };

        // 후보가 있으면 
        if (HeroController.IconDataList.Length > 0)
        {
            // An empty text hides the no-candidates message when the list has heroes.
            NoCandidatesMessage.text = string.Empty;
        }
        else
        {
            NoCandidatesMessage.text = ConstString.UI_Bedroom_NoCandidatesMsg;
        }

        ConfirmButtonText.text = ConstString.Confirm;
        CancelButtonText.text = ConstString.Cancel;

        // The first status pass runs with an empty party, so mastery is 0 and the duration is
        // computed for zero workers.
        UpdateCurrentStatus();
    }

    /// <summary>
    /// 요리사 파티에 영웅 추가.
    /// </summary>
    /// <param name="heroData"></param>
    private void AddHeroToParty(HeroData heroData)
    {
        // Fills the next free slot; slots stay packed from index 0 because RemoveHeroFromParty
        // shifts later heroes left.
        WorkerHolders[workerCount++].Icon.UpdateFrom(heroData);
        selectedHeroList.Add(heroData);
        UpdateCurrentStatus();
    }

    /// <summary>
    /// 요리사 파티로부터 영웅 제거.
    /// </summary>
    /// <param name="heroData"></param>
    private void RemoveHeroFromParty(HeroData heroData)
    {
        // Stops workerCount from going below zero when nothing is seated.
        if (workerCount == 0)
        {
            return;
        }

        selectedHeroList.Remove(heroData);
        var needToMove = false;

        // Clears the matching slot, then pulls each later hero one slot left and clears the last
        // slot. Example with [A,B,C], removing A: slot 0 takes B, slot 1 takes C, slot 2 is
        // cleared, giving [B,C,empty].
        for (var i = 0; i < WorkerHolders.Length; i++)
        {
            if (WorkerHolders[i].Icon.HeroIconControl.TargetHeroData == heroData)
            {
                WorkerHolders[i].Icon.ClearAndShowBaseBackgroundImage();
                needToMove = true;
            }

            if (needToMove)
            {
                if (i == WorkerHolders.Length - 1)
                {
                    WorkerHolders[i].Icon.ClearAndShowBaseBackgroundImage();
                }
                else
                {
                    WorkerHolders[i].Icon.UpdateFrom(WorkerHolders[i + 1].Icon.HeroIconControl.TargetHeroData);
                }
            }
        }

        // One slot is freed whichever hero was removed.
        workerCount--;
        UpdateCurrentStatus();
    }

    /// <summary>
    /// 현재 상황 업데이트
    /// </summary>
    private void UpdateCurrentStatus()
    {
        // The gold cost comes from the spec alone and does not change with the party.
        var requireGold = spec.RequireGold;
        var currentMastery = GetPartyCookMastery();
        // The duration depends on running time, cook point, party mastery and headcount.
        // ProcessWork passes the same arguments, so the submitted time matches the one on screen.
        var duration =
            TimeSpan.FromSeconds(
                CommonCalculator.CalculateEffectiveDurationByMastery(
                    spec.RunningTime,
                    spec.CookPoint,
                    currentMastery,
                    selectedHeroList.Count,
                    5));

        NecessaryGold.SetAmount(requireGold);
        NecessaryGoldOnButton.SetAmount(requireGold);

        // The literal 5 passed here is the same headcount threshold that OnConfirmButtonClicked
        // checks.
        CookPointLabel.text = MasteryPointProcedure.GetRequiredPointLabel(
            currentMastery,
            spec.CookPoint,
            selectedHeroList.Count,
            5);

        DurationLabel.text = DurationUIProcedure.GetDurationLabelWithMasteryColor(
            duration,
            currentMastery >= spec.CookPoint,
            selectedHeroList.Count,
            5);

        // Passes one entry per slot, with null for empty slots, so the hero list can mark the
        // heroes already seated.
        HeroInventoryControllerCommonProcedure.UpdateSameHeroStatus(
            WorkerHolders.Select(x => x.Icon.HeroIconControl.TargetHeroData).ToList(),
            HeroController,
            WorkerHolders.Length);

        // The ready mark uses the same mastery, cook point and headcount inputs as the cook point
        // label.
        if (MasteryPointProcedure.IsReadyToWork(
            currentMastery,
            spec.CookPoint,
            selectedHeroList.Count,
            5))
        {
            ReadyToWorkMark.SetActive(true);
        }
        else
        {
            ReadyToWorkMark.SetActive(false);
        }
    }

    /// <summary>
    /// 홀더 내에 영웅을 클릭하면 제거
    /// </summary>
    /// <param name="icon"></param>
    /// <param name="isLongPress"></param>
    private void WorkerHolderClickEvent(StandardIconHandler icon, bool isLongPress)
    {
        // Clicks on empty slots are ignored.
        if (icon.HeroIconControl.TargetHeroData == null)
        {
            return;
        }

        if (isLongPress)
        {
            UiWinHeroManagement.Create(icon.HeroIconControl.TargetHeroData);
        }
        else
        {
            // Unchecks the matching hero-list entry before the removal, so the list and the slots
            // agree afterwards.
            foreach (var context in HeroController.IconDataList)
            {
                if (context.TargetData == icon.HeroIconControl.TargetHeroData)
                {
                    context.IsChecked = false;
                    context.IsButtonColorActive = true;
                }
            }

            RemoveHeroFromParty(icon.HeroIconControl.TargetHeroData);
        }
    }

    /// <summary>
    /// 선택되어 있는 요리사의 요리 숙련도를 반환
    /// </summary>
    /// <returns></returns>
    private int GetPartyCookMastery()
    {
        // Mastery is summed as a float and truncated only once at the end, e.g. 12.6 + 30.7 = 43.3
        // returns 43.
        var currentMastery = 0f;

        foreach (var workerIcon in WorkerHolders)
        {
            if (workerIcon.Icon.HeroIconControl.TargetHeroData != null)
            {
                currentMastery += workerIcon.Icon.HeroIconControl.TargetHeroData.Parameters.CookPoint();
            }
        }

        return (int) currentMastery;
    }

    /// <summary>
    /// 확인을 누르면 선택된 요리를 만들 요리사들을 선정하여 값을 넣어준다.
    /// </summary>
    public void OnConfirmButtonClicked()
    {
        // Example with cook point 100 and mastery 80: with three heroes this branch shows a
        // notification and stops; with five heroes the next branch asks for confirmation; with
        // mastery 100 or more the work proceeds directly.
        if (spec.CookPoint > GetPartyCookMastery() && selectedHeroList.Count < 5)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_Restaurant_InsufficientCookMastery);
            return;
        }

        if (spec.CookPoint > GetPartyCookMastery() && selectedHeroList.Count >= 5)
        {
            // The confirm text includes the current DurationLabel text, and ProcessWork runs only
            // if the player accepts.
            UiWinSimpleConfirm.CreateB1(
                string.Format(ConstString.UI_MasteryNotEnough_ButFullParty, DurationLabel.text),
                ProcessWork);
            return;
        }

        ProcessWork();
    }

    private void ProcessWork()
    {
        // Recomputes the same duration shown by UpdateCurrentStatus and truncates it to whole
        // seconds, e.g. 125.8 becomes 125.
        var value = TimeSpan.FromSeconds(
            CommonCalculator.CalculateEffectiveDurationByMastery(
                spec.RunningTime,
                spec.CookPoint,
                GetPartyCookMastery(),
                selectedHeroList.Count,
                5))
                .TotalSeconds;
        var completedSeconds = (int) value;

        // Workers are collected in slot order, skipping empty slots.
        var workers = new List<HeroData>();
        foreach (var workerIcon in WorkerHolders)
        {
            if (workerIcon.Icon.HeroIconControl.TargetHeroData != null)
            {
                workers.Add(workerIcon.Icon.HeroIconControl.TargetHeroData);
            }
        }

        // The labor is created with id 0, starts now and ends completedSeconds later;
        // TimeManager.Now is read separately for the start and for the end.
        var work = new RestaurantLabor(
            0,
            workers,
            TimeManager.Now(),
            TimeManager.Now().AddSeconds(completedSeconds),
            spec.UniqueIndex);

        // When the server answers, the window closes and the row is re-initialised with the
        // returned spec and labor.
        GameInstance.Instance.PlayerData.RestaurantDataManager.AddWork(work, delegate(RestaurantLabor responseWork)
        {
            OnButtonClicked_Base_Close();
            listItem.Init(responseWork.Spec, responseWork);
        });
    }

    public void ConditionCheckSuccessHandler()
    {
        // Runs the same mastery checks as the confirm button.
        OnConfirmButtonClicked();
    }
}
