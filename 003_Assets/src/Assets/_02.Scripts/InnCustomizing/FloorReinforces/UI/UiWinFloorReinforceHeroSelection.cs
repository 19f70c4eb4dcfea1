/*
 * Lets the player pick heroes for a floor reinforcement and start the work. Create pushes the
 * prefab, and Init stores the target spec, wires click handlers for the party slots and the
 * candidate list, and fills the materials and gold costs. All selection state lives in
 * selectedHeroList. SelectHero and DeselectHero change it, then UpdatePartyIcons redraws the slots
 * and recomputes the mastery, duration and ready mark from it. ConditionCheckSuccessHandler
 * compares the summed party mastery with the spec's BuildPoint and either refuses, asks for
 * confirmation, or calls FloorReinforce.BeginFloorReinforce. The callback given to that call shows
 * the floor's gauge and closes this window.
 */
using System;
using System.Collections.Generic;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System.Linq;
using UnityEngine;

namespace Assets._02.Scripts.InnCustomizing.FloorReinforces.UI
{
    public class UiWinFloorReinforceHeroSelection : UiWindow
    {
        public UILabel Title;
        public StandardIconDefaultHolders PartyMemberHolders;
        public InventoryControllerHero HeroCandidates;
        public UILabel TimeReduceLabel;
        public UiRequiredMaterialsHolder MaterialHolders;
        public UILabel Duration;
        public CheckCost NessecaryGoldCost;
        public UILabel CancelButtonText;
        public UILabel ReiniforceButtonText;
        public UILabel MasteryLabel;
        public UISprite TargetLevelIcon;
        public UILabel HeroListTitleLabel;
        public UILabel NoCandidatesMessage;
        public CheckCost NessecaryGoldCostOnButton;
        public GameObject ReadyToWorkMark;


        public static UiWinFloorReinforceHeroSelection Create(InnManagementSpec spec)
        {
            var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/InnManagement/WinPopUpFloorReinforceHeroSelection") as UiWinFloorReinforceHeroSelection;
            window.Init(spec);
            window.Show();
            return window;
        }

        /// <summary>
        /// Stays null until Init assigns it. UpdateMasteryAndRunningTimeLabel and
        /// UpdateDurationLabel check for null to handle that case.
        /// </summary>
        InnManagementSpec targetSpec;

        /// <summary>
        /// The list order is the party slot order: entry i is drawn in PartyMemberHolders.Icons[i].
        /// The same list instance is handed to HeroCandidates.CreateListContents.
        /// </summary>
        List<HeroData> selectedHeroList = new List<HeroData>();

        void Awake()
        {
            Title.text = ConstString.UI_TimeSelect;
            TimeReduceLabel.text = ConstString.UI_FloorReinforceTimeReduceInformation;
            CancelButtonText.text = ConstString.Cancel;
            ReiniforceButtonText.text = ConstString.UI_ConfirmEnhanceButtonText;
            MaterialHolders.CustomFailureMessage = ConstString.UI_CannotInnCustom_NotEnoughMaterial;
            ReadyToWorkMark.SetActive(false);
        }


        void Init(InnManagementSpec spec)
        {
            // This must be set before UpdateMasteryAndRunningTimeLabel below, so the labels use
            // the spec's BuildPoint instead of the null fallback.
            targetSpec = spec;

            TargetLevelIcon.spriteName = LevelTypeProcedure.GetIconName(spec.FloorLevelType);

            HeroListTitleLabel.text = ConstString.UI_Blacksmith_ItemModify_TargetHeroTitle;
            UpdateMasteryAndRunningTimeLabel();

            // build party member holder
            PartyMemberHolders.Clear();
            // Tapping a party slot works like this. An empty slot is ignored, and a long press
            // opens hero management. A short press finds the matching candidate icon and deselects
            // it only if it is checked, so tapping a filled slot removes that hero.
            PartyMemberHolders
                .SetClickHandler((icon, isLongPress) =>
                {
                    if (icon.HeroIconControl.TargetHeroData == null)
                    {
                        return;
                    }

                    if (isLongPress)
                    {
                        Assets._02.Scripts.HeroManagement.UiWinHeroManagement.Create(icon.HeroIconControl.TargetHeroData);
                    }
                    else
                    {
                        var inventoryIconContext = HeroCandidates.IconDataList.FirstOrDefault(context => context.TargetData == icon.HeroIconControl.TargetHeroData);
                        if (inventoryIconContext != null && inventoryIconContext.IsChecked)
                        {
                            DeselectHero(inventoryIconContext);
                        }
                    }
                });

            // Cleared before the candidate list is built from it, so the window opens with no
            // heroes selected.
            selectedHeroList.Clear();

            //build hero candidates
            HeroCandidates.ShowSortTargetPoint(ParamType.BuildPoint);
            HeroCandidates.SetAutoBlindIcon();
            HeroCandidates.SetAutoStatusLabel();
            HeroCandidates.CreateListContents(selectedHeroList);
            // Handles clicks on candidate icons. A long press opens hero management. A short press
            // acts only on heroes whose action is DoNothing, ignores icons that are inactive and
            // unchecked, and toggles checked icons off. An unchecked icon is added only while a
            // party slot is still free.
            HeroCandidates.Clicked += (icon, isLongPress) =>
                {
                    if (isLongPress)
                    {
                        if (icon.TargetData != null)
                        {
                            Assets._02.Scripts.HeroManagement.UiWinHeroManagement.Create(icon.TargetData);
                        }
                    }
                    else
                    {
                        if (!icon.TargetData.ActionType.IsActionType(HeroActionType.DoNothing))
                        {
                            return;
                        }

                        if (!icon.IsButtonColorActive && !icon.IsChecked)
                        {
                            return;
                        }
                        if (icon.IsChecked)
                        {
                            DeselectHero(icon);
                        }
                        else if (!IsFullySelected)
                        {
                            SelectHero(icon);
                        }
                    }
                };

            // The empty-list message is shown only when no candidate icons were created. Otherwise
            // the label is blanked.
            if (HeroCandidates.IconDataList.Length > 0)
            {
                NoCandidatesMessage.text = string.Empty;
            }
            else
            {
                NoCandidatesMessage.text = ConstString.UI_Bedroom_NoCandidatesMsg;
            }
            // build needy material holders
            MaterialHolders.UpdateFrom(spec, false);
            MaterialHolders.SetInfoScale(2f);

            // init other labels
            UpdatePartyIcons();

            // Both gold displays show the same spec.ReinforceGoldCost.
            NessecaryGoldCost.SetAmount(spec.ReinforceGoldCost);
            NessecaryGoldCostOnButton.SetAmount(spec.ReinforceGoldCost);
        }

        /// <summary>
        /// The party is full once the selection count reaches the number of slots. With 5 slots, a
        /// sixth pick is ignored by the candidate click handler.
        /// </summary>
        bool IsFullySelected
        {
            get
            {
                return selectedHeroList.Count >= PartyMemberHolders.Icons.Count;
            }
        }

        /// <summary>
        /// Appending puts the hero in the next free slot. Greying the button also keeps the
        /// candidate handler from treating the icon as selectable again while it is checked.
        /// </summary>
        void SelectHero(InventoryIconContext<HeroData> icon)
        {
            icon.IsChecked = true;
            icon.IsButtonColorActive = false;
            selectedHeroList.Add(icon.TargetData);

            UpdatePartyIcons();
        }

        /// <summary>
        /// Remove drops the first matching entry. When the slots are redrawn, the heroes after it
        /// shift down one slot.
        /// </summary>
        void DeselectHero(InventoryIconContext<HeroData> icon)
        {
            icon.IsChecked = false;
            icon.IsButtonColorActive = true;
            selectedHeroList.Remove(icon.TargetData);

            UpdatePartyIcons();
        }

        /// <summary>
        /// The first loop fills slots 0..n-1 in list order and the second clears the rest. For
        /// example, 2 heroes with 5 slots fill slots 0 and 1 and clear slots 2 to 4.
        /// IsFullySelected keeps n within the slot count. The slot heroes, including empty slots,
        /// are then passed to UpdateSameHeroStatus with the candidate list.
        /// </summary>
        void UpdatePartyIcons()
        {
            for (int i = 0; i < selectedHeroList.Count; i++)
            {
                var hero = selectedHeroList[i];
                PartyMemberHolders.Icons[i].UpdateFrom(hero);
            }

            for (int i = selectedHeroList.Count; i < PartyMemberHolders.Icons.Count; i++)
            {
                PartyMemberHolders.Icons[i].ClearAndShowBaseBackgroundImage();
            }

            UpdateMasteryAndRunningTimeLabel();

            HeroInventoryControllerCommonProcedure.UpdateSameHeroStatus(PartyMemberHolders.Icons.Select(x => x.HeroIconControl.TargetHeroData).ToList(), HeroCandidates, PartyMemberHolders.Icons.Count);
        }

        /// <summary>
        /// There are three outcomes. If mastery is short with fewer than 5 heroes, a notice is
        /// shown and nothing starts. If mastery is short with 5 or more, a confirmation quoting the
        /// duration label is shown and ProcessWork runs on accept. If mastery is enough, the work
        /// starts at once. The party size threshold here is the literal 5, not the slot count.
        /// </summary>
        public void ConditionCheckSuccessHandler()
        {
            if (GetPartyMastery() < targetSpec.BuildPoint
                && selectedHeroList.Count < 5)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_InnCustom_InsufficientMastery);
                return;
            }
            else if (GetPartyMastery() < targetSpec.BuildPoint && selectedHeroList.Count >= 5)
            {
                UiWinSimpleConfirm.CreateB1(string.Format(ConstString.UI_MasteryNotEnough_ButFullParty, Duration.text), ProcessWork);
            }
            else
            {
                ProcessWork();
            }
        }

        void ProcessWork()
        {
            // Sends the floor type and the selected heroes, with
            // ShowUiGaugeOnLevelBaseUIAndCloseSelf as the callback.
            FloorReinforce.BeginFloorReinforce(targetSpec.FloorLevelType, selectedHeroList, ShowUiGaugeOnLevelBaseUIAndCloseSelf);
        }

        /// <summary>
        /// Looks up the floor's level, casts its LevelUi to LevelBaseUIForInn, shows that floor's
        /// reinforce gauge, and then closes this window.
        /// </summary>
        void ShowUiGaugeOnLevelBaseUIAndCloseSelf()
        {
            var levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(targetSpec.FloorLevelType);
            var levelBaseUIForInn = levelData.LevelUi as LevelBaseUIForInn;
            levelBaseUIForInn.FloorReinforceGauge.Show();
            OnButtonClicked_Base_Close();
        }

        /// <summary>
        /// Sums BuildPoint(false) as a float, skips null entries, and truncates at the end. For
        /// example, 120.6 + 80.7 = 201.3 returns 201.
        /// </summary>
        int GetPartyMastery()
        {
            float partyMastery = 0.0f;
            foreach (var hero in selectedHeroList)
            {
                if (null != hero)
                {
                    partyMastery += hero.Parameters.BuildPoint(false);
                }
            }
            return (int)partyMastery;
        }

        /// <summary>
        /// Despite its name, this returns a TimeSpan built from seconds. CommonCalculator receives
        /// the spec's ReinforceTimeSec and BuildPoint, the party mastery, the selected count and a
        /// base party size of 5.
        /// </summary>
        TimeSpan GetDurationInTicks(int partyMastery)
        {
            var requiredMastery = targetSpec.BuildPoint;
            var requiredDuration = targetSpec.ReinforceTimeSec;
            var basePartyAmount = 5;
            return TimeSpan.FromSeconds(CommonCalculator.CalculateEffectiveDurationByMastery(requiredDuration, requiredMastery, partyMastery, selectedHeroList.Count, basePartyAmount));
        }

        /// <summary>
        /// The duration label is updated first, and it handles a null spec itself. Without a spec,
        /// the mastery label reads "mastery/?", for example "201/?", and the ready mark is left as
        /// it is.
        /// </summary>
        void UpdateMasteryAndRunningTimeLabel()
        {
            var partyMastery = GetPartyMastery();
            UpdateDurationLabel(partyMastery);

            if (targetSpec == null)
            {
                MasteryLabel.text = string.Format("{0}/?", partyMastery);
            }
            else
            {
                MasteryLabel.text = MasteryPointProcedure.GetRequiredPointLabel(partyMastery, targetSpec.BuildPoint, selectedHeroList.Count, 5);

                // The ready mark follows MasteryPointProcedure.IsReadyToWork with the same
                // arguments as the label above, so the two stay consistent.
                if (MasteryPointProcedure.IsReadyToWork(partyMastery, targetSpec.BuildPoint, selectedHeroList.Count, 5))
                {
                    ReadyToWorkMark.SetActive(true);
                }
                else
                {
                    ReadyToWorkMark.SetActive(false);
                }
            }
        }

        void UpdateDurationLabel(int partyMastery)
        {
            if (targetSpec == null)
            {
                // With no spec yet, the label shows a zero-tick UTCDateTime formatted as HH:mm:ss
                // instead of a computed duration.
                Duration.text = new gartaVel.Engine.Time.UTCDateTime(0L).ToString("HH:mm:ss");
                return;
            }

            var duration = GetDurationInTicks(partyMastery);
            // The colour choice depends on whether the party mastery meets the spec's BuildPoint,
            // along with the selected count and base size 5.
            Duration.text = DurationUIProcedure.GetDurationLabelWithMasteryColor(duration, partyMastery >= targetSpec.BuildPoint, selectedHeroList.Count, 5);
        }
    }
}
