/*
 * Shows the exploration entry window for one area: background, names, cost, rewards, required and
 * current party points, expected duration, an optional help potion and a difficulty picker. Create
 * stores the spec and the push coroutine, then Init fills the fixed text and calls
 * SetSpecBasedInfo, which rebuilds everything that depends on the spec, including the party
 * resolved from stored hero IDs. The difficulty control swaps targetSpec and reruns
 * SetSpecBasedInfo, and the party selection window returns its list through CallBack. The start
 * button checks party size and points, then ProcessExploration sends the request and, on reply,
 * consumes the potion, closes the window and starts the exploration coroutine.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using gartaVel.Engine.Time;

using Assets._02.Scripts.UI2.Win.WinIventory;
using Assets._02.Scripts.HeroManagement;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Client.Network.RawClients;

public class UiWinPopUpExplorationReady : UiWindow
{
    [SerializeField]
    public UILabel RegionName;

    [SerializeField]
    public UITexture BackgroundTexture;

    [SerializeField]
    public CheckCost Cost;

    [SerializeField]
    public UILabel AreaSubTitleText;

    [SerializeField]
    public UILabel RequiredPartyPower;

    [SerializeField]
    public UILabel TipText;

    [SerializeField]
    public UILabel TimeText;

    [SerializeField]
    public UILabel DurationText;

    [SerializeField]
    public UILabel RewardInfoText;

    [SerializeField]
    public StandardIconDefaultHolders RewardItemHolders;

    [SerializeField]
    public UILabel PartySubTitleText;

    [SerializeField]
    public UILabel PartyText;

    [SerializeField]
    public UILabel PartyPowerText;

    [SerializeField]
    public StandardIconDefaultHolders PartyMemberHolders;

    [SerializeField]
    public UIButton PartyModifyButton;

    [SerializeField]
    public UILabel PartyModifyButtonText;

    [SerializeField]
    public UILabel HelpItemNameText;

    [SerializeField]
    public UILabel HelpItemBuffText;

    [SerializeField]
    public StandardIconDefaultHolder HelpItemHolder;

    [SerializeField]
    public UILabel HelpItemSelectButtonText;

    [SerializeField]
    public GameObject HelpItemSelectMainQuestNotiIcon;

    [SerializeField]
    public UILabel EnterButtonLabel;

    [SerializeField]
    public GameObject ReadyToWorkMark;

    [SerializeField]
    public UiWinPopUpExplorationReadyGuerrillaDifficultyControl GuerrillaInfo;

    /// <summary>
    /// Running total of party exploration points. SetPartyInfo resets it to zero and
    /// UpdatePartySkillPowerAndTime adds to it.
    /// </summary>
    int partyPower;
    ExplorationSpec targetSpec;
    /// <summary>
    /// Coroutine passed on to ExplorationManager.StartExploration once the server replies to the
    /// start request.
    /// </summary>
    IEnumerator pushParty;
    /// <summary>
    /// Instance IDs of the chosen heroes, which SetPartyInfo resolves into selectedHeroList. This
    /// is null when Create receives no party.
    /// </summary>
    List<long> selectedHeroes = new List<long>();
    List<HeroData> selectedHeroList;

    /// <summary>
    /// Required points shown while the exploration tutorial is not cleared; the start check skips
    /// the points test in that state.
    /// </summary>
    public static int MinPowerValueForTutorial = 9;

    public static UiWinPopUpExplorationReady Create(ExplorationSpec spec, IEnumerator pushParty, List<long> selectedParty = null)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Exploration/WinPopUpExplorationReady") as UiWinPopUpExplorationReady;
        // This window binds no Escape action, and Refresh resets the binding again.
        ExternalInputController.Instance.ResetEscapeKeyEvent();

        window.targetSpec = spec;
        window.pushParty = pushParty;

        window.Init(selectedParty);

        window.Show();
        return window;
    }

    void Awake()
    {
        ReadyToWorkMark.SetActive(false);
    }

    public override void Refresh()
    {
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        base.Refresh();
    }

    void Init(List<long> selectedParty)
    {
        selectedHeroes = selectedParty;
        StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(BackgroundTexture, targetSpec.EnterWindowBackgroundImage));
        // This list must exist before SetSpecBasedInfo runs, because its duration update reads the
        // list's Count.
        selectedHeroList = new List<HeroData>();

        RegionName.text = $"{GameInstance.Instance.LocationNameLangSpec.FindByName(targetSpec.UiNameId)} : {GameInstance.Instance.LocationNameLangSpec.FindByName(targetSpec.UiSubNameId)}";

        AreaSubTitleText.text = ConstString.UI_Exploration_AreaInfo;

        SetSpecBasedInfo();

        TipText.text = ConstString.UI_Exploration_Tip;
        TimeText.text = ConstString.UI_Exploration_Duration;
        RewardInfoText.text = ConstString.UI_Exploration_Rewards;
        PartySubTitleText.text = ConstString.UI_Exploration_PartyInfo;
        PartyText.text = ConstString.Hero;

        PartyModifyButtonText.text = ConstString.UI_PartyModify_Text;

        //set item
        HelpItemNameText.text = string.Empty;
        HelpItemBuffText.text = ConstString.UI_NoSelectedItemMsg;
        HelpItemSelectButtonText.text = ConstString.UI_SelectPotion;
        HelpItemHolder.Icon.ClearAndShowBaseBackgroundImage();

        EnterButtonLabel.text = ConstString.UI_ExplorationStartButtonText;

        if (MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.Main, PubRareRequestMissionType.Explore, "Dungeon"))
            HelpItemSelectMainQuestNotiIcon.SetActive(true);
        else
            HelpItemSelectMainQuestNotiIcon.SetActive(false);

        //Guerrilla Area
        GuerrillaInfo.Set_OnSpecChanged((spec) =>
        {
            this.targetSpec = spec;
            SetSpecBasedInfo();
        });
        GuerrillaInfo.Init(targetSpec.UniqueIndex);
    }

    /// <summary>
    /// Rebuilds everything tied to targetSpec: required points (MinPowerValueForTutorial during the
    /// tutorial), rewards, duration, party and cost. The cost is 0 during the tutorial.
    /// </summary>
    void SetSpecBasedInfo()
    {
        if (!GameInstance.Instance.PlayerData.AccountData.IsExplorationTutoCleared)
            RequiredPartyPower.text = MinPowerValueForTutorial.ToString();
        else
            RequiredPartyPower.text = targetSpec.ExplorationPoint.ToString();
        SetRewardItem();
        // Adding 0 redraws the labels for the new spec using the current totals; SetPartyInfo then
        // rebuilds the party and recomputes them.
        UpdatePartySkillPowerAndTime(0);
        SetPartyInfo();
        if (!GameInstance.Instance.PlayerData.AccountData.IsExplorationTutoCleared)
            Cost.SetAmount(0);
        else
            Cost.SetAmount(targetSpec.GoldCost);
    }

    /// <summary>
    /// Adds power to partyPower, then redraws the party points label, duration and ready mark.
    /// SetPartyInfo calls it once per hero, so heroes with 4 and 6 points take the total through 0,
    /// 4 and 10, redrawing at each step. In the tutorial branch the duration uses the spec's own
    /// requirement as the party value, and the color flag is off.
    /// </summary>
    void UpdatePartySkillPowerAndTime(int power)
    {
        partyPower += power;

        TimeSpan timeSpan;
        int secDuration = 0;
        if (!GameInstance.Instance.PlayerData.AccountData.IsExplorationTutoCleared)
        {
            PartyPowerText.text = MasteryPointProcedure.GetRequiredPointLabel(partyPower, MinPowerValueForTutorial, selectedHeroList.Count, 5);
            secDuration = CommonCalculator.CalculateEffectiveDurationByMastery(targetSpec.RunningTimeMin * 60, targetSpec.ExplorationPoint, targetSpec.ExplorationPoint, selectedHeroList.Count, 5);
            timeSpan = TimeSpan.FromSeconds(secDuration);
            DurationText.text = DurationUIProcedure.GetDurationLabelWithMasteryColor(timeSpan, false, selectedHeroList.Count, 5);
            
        }
        else
        {
            PartyPowerText.text = MasteryPointProcedure.GetRequiredPointLabel(partyPower, targetSpec.ExplorationPoint, selectedHeroList.Count, 5);
            secDuration = CommonCalculator.CalculateEffectiveDurationByMastery(targetSpec.RunningTimeMin * 60, targetSpec.ExplorationPoint, partyPower, selectedHeroList.Count, 5);
            timeSpan = TimeSpan.FromSeconds(secDuration);
            DurationText.text = DurationUIProcedure.GetDurationLabelWithMasteryColor(timeSpan, partyPower >= targetSpec.ExplorationPoint, selectedHeroList.Count, 5);
        }

        if (MasteryPointProcedure.IsReadyToWork(partyPower, targetSpec.ExplorationPoint, selectedHeroList.Count, 5))
        {
            ReadyToWorkMark.SetActive(true);
        }
        else
        {
            ReadyToWorkMark.SetActive(false);
        }
    }

    void SetPartyInfo()
    {
        // Starts from an empty party and zero points, so repeated calls from a spec change or a
        // new selection do not accumulate.
        selectedHeroList.Clear();
        partyPower = 0;
        UpdatePartySkillPowerAndTime(0);
        if (selectedHeroes != null)
        {
            // Clears every slot first so a smaller party leaves no stale icons. When
            // selectedHeroes is null, the slots are left as they were.
            for (int i = 0; i < PartyMemberHolders.Icons.Count; i++)
            {
                PartyMemberHolders.Icons[i].ClearAndShowBaseBackgroundImage();
            }
            // Hero i goes into slot i, in the order of the stored IDs.
            for (int i = 0; i < selectedHeroes.Count; i++)
            {
                var heroId = selectedHeroes[i];
                var heroData = GameInstance.Instance.PlayerData.HeroManager.FindById(heroId);

                selectedHeroList.Add(heroData);
                UpdatePartySkillPowerAndTime(heroData.ExplorationPoint);
                PartyMemberHolders.Icons[i].UpdateFrom(heroData);
            }
        }
    }

    void SetRewardItem()
    {
        List<ItemDropSetSpec> dropSets = new List<ItemDropSetSpec>();
        // The area has a single drop set, which is wrapped in a list for the icon helper.
        dropSets.Add(GameInstance.Instance.ItemDropSetManager.FindById(targetSpec.DropSetID));
        RewardIconProcedure.InitIconsWithDropSets(RewardItemHolders, dropSets);
    }

    /// <summary>
    /// 파티 수정 버튼 클릭 이벤트
    /// </summary>
    public void OnClickedPartyModifyButton()
    {
        // Passes selectedHeroList itself: the selection window edits this list in place and
        // reports back through CallBack.
        UiWinPopUpExplorationPartySelection.Create(CallBack, targetSpec, selectedHeroList);
    }

    /// <summary>
    /// 아이템 선택 버튼 클릭 이벤트
    /// </summary>
    public void OnClickedSelectItemButton()
    {
        // The current potion is passed so the picker can start from it. The choice comes back in
        // SelectHelpItem, where null means none.
        UiWinPopUpSelectHelpItem.Create(SelectHelpItem, ItemSubCategory.Dungeon_Potion, HelpItemHolder.Icon.TargetItemData);
    }

    /// <summary>
    /// A null item clears the slot and its texts. Otherwise the item is shown with its name and a
    /// description of its passive skill at level 0.
    /// </summary>
    void SelectHelpItem(ItemGenBaseSpec itemSpec)
    {
        if (itemSpec == null)
        {
            HelpItemHolder.Icon.ClearAndShowBaseBackgroundImage();
            HelpItemNameText.text = string.Empty;
            HelpItemBuffText.text = ConstString.UI_NoSelectedItemMsg;
        }
        else
        {
            HelpItemHolder.Icon.UpdateFrom(itemSpec, true);

            var passiveSkillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(itemSpec.HasPassiveID, 0);

            HelpItemNameText.text = GameInstance.Instance.ItemNameLangSpec.FindByName(itemSpec.UiNameId);
            HelpItemBuffText.text = GameInstance.Instance.StatNameSpec.GetStringOfPassiveSkill(passiveSkillSpec, true);
        }
    }

    /// <summary>
    /// The IDs are copied out before SetPartyInfo clears selectedHeroList, which can be the very
    /// list passed in here when the selection window confirms.
    /// </summary>
    void CallBack(List<HeroData> selectedHeroList)
    {
        List<long> myLong = new List<long>();
        for (int i = 0; i < selectedHeroList.Count; i++)
        {
            myLong.Add(selectedHeroList[i].InstanceID);
        }
        selectedHeroes = myLong;
        SetPartyInfo();
    }

    /// <summary>
    /// 동료를 고르고 시작 버튼 클릭 이벤트
    /// </summary>
    public void ConditionCheckSuccessHandler()
    {
        // With no party, a notice is shown. After the tutorial, a party below the required points
        // is refused if it has fewer than five heroes, and with five or more the player must
        // confirm a dialog showing the current duration text. Otherwise, and always during the
        // tutorial, the exploration starts. Example: with a requirement of 30 and a party total of
        // 25, three heroes are refused and five are asked to confirm.
        if (selectedHeroList == null || selectedHeroList.Count == 0)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_NoSelectedHeroPopUpMsg);
            return;
        }
        if (GameInstance.Instance.PlayerData.AccountData.IsExplorationTutoCleared)
        {
            float powerSum = 0;
            for (int i = 0; i < selectedHeroList.Count; i++)
            {
                var hero = selectedHeroList[i];
                PartyMemberHolders.Icons[i].UpdateFrom(hero);
                // This check sums Parameters.ExplorationPoint(false), not the ExplorationPoint
                // field used for the labels.
                powerSum += hero.Parameters.ExplorationPoint(false);
            }

            if (powerSum < targetSpec.ExplorationPoint && selectedHeroList.Count < 5)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_CannotStartExplorationPopUp_TooLowPartyPowerMsg);
            }
            else if (powerSum < targetSpec.ExplorationPoint && selectedHeroList.Count >= 5)
            {
                UiWinSimpleConfirm.CreateB1(string.Format(ConstString.UI_MasteryNotEnough_ButFullParty, DurationText.text), ProcessExploration);
            }
            else
            {
                ProcessExploration();
            }
        }
        else
        {
            ProcessExploration();
        }
    }

    private void ProcessExploration()
    {
        // InvalidIndex is sent when no help item is selected.
        int helpItemIndex = ItemGenBaseSpec.InvalidIndex;
        if (HelpItemHolder.Icon.TargetItemData != null)
            helpItemIndex = HelpItemHolder.Icon.TargetItemData.BaseItemIndex;

        GameInstance.Instance.Network.Exploration.Start(
            new StartExplorationRequestInfo
            {
                ExplorationId = targetSpec.UniqueIndex,
                PartyMembers = selectedHeroList.Select(hero => hero.InstanceID).ToList(),
                HelpItemIndex = helpItemIndex
            },
            delegate (ExplorationInfo response)
            {
                // Only after the server replies is one unit of the help item removed from the
                // local inventory; a passive skill that grants hero exp also advances the main
                // quest.
                if (helpItemIndex != ItemGenBaseSpec.InvalidIndex)
                {
                    GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(helpItemIndex, 1);

                    ItemGenBaseSpec itemSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(helpItemIndex);

                    var passiveSkillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(itemSpec.HasPassiveID, 0);
                    if (passiveSkillSpec.HeroExp > 0)
                    {
                        MainQuestProcedure.UpdateQuestProgress(PubRareRequestMissionType.Explore, "Exploration");
                    }
                }
                // The window closes before the exploration starts. The coroutine runs on
                // GameInstance, so it does not depend on this window.
                OnButtonClicked_Base_Close();
                GameInstance.Instance.StartCoroutine(GameInstance.Instance.ExplorationManager.StartExploration(response, pushParty));
            }
        );
    }
}
