/*
 * Lets the player build a work party for a modification from the hero inventory, showing the
 * resulting mastery and duration live. Clicking an idle candidate places it in the next free party
 * slot until every slot is filled. Clicking a selected candidate, or its party icon, deselects it,
 * and a long press opens hero management instead. Each change repacks the party icons, refreshes
 * same-hero markers in the candidate list and recomputes party mastery and duration from the spec.
 * Confirm checks mastery against the spec's requirement, then passes the party, duration and
 * mastery totals to OnConfirm subscribers before hiding.
 */
using Assets._02.Scripts.HeroManagement;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Common;
using Inn.Network.API.Definitions.ItemGen;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class UiWinModifyItemTargetHeroSelection : UiWindow
{
    public UILabel TitleLabel;
    public UILabel DurationDescLabel;
    public UILabel DurationLabel;
    public UILabel RequiredBlacksmithPointDescLabel;
    public UILabel RequiredBlacksmithPointLabel;
    public StandardIconDefaultHolders PartyMemberHolders;
    public UILabel SelectHeroTitleLabel;
    public InventoryControllerHero HeroCandidates;
    public UILabel EmptyLabel;
    public UILabel ConfirmButtonLabel;
    public UILabel CancelButtonLabel;
    public GameObject ReadyToWorkMark;

    /// <summary>
    /// Arguments are the selected list, the effective duration, the party mastery and the required
    /// mastery, in that order.
    /// </summary>
    public event Action<List<HeroData>, TimeSpan, int, int> OnConfirm;

    private ItemGenModifySpec modifySpec;
    private List<HeroData> selectedHeroList = new List<HeroData>();

    public static UiWinModifyItemTargetHeroSelection Create(ItemGenModifySpec spec)
    {
        var win = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Blacksmith/Modify/WinModifyItemOptionTargetHeroSelection") as UiWinModifyItemTargetHeroSelection;
        win.Init(spec);
        win.Show();
        return win;
    }

    /// <summary>
    /// The mark stays hidden until a mastery update decides whether the party is ready.
    /// </summary>
    private void Awake()
    {
        ReadyToWorkMark.SetActive(false);
    }

    public void Init(ItemGenModifySpec spec)
    {
        modifySpec = spec;
        TitleLabel.text = ConstString.UI_Blacksmith_ModifyOptionHeroSelect;
        DurationDescLabel.text = ConstString.UI_Blacksmtih_ModifyOptionRunningTime;
        RequiredBlacksmithPointDescLabel.text = ConstString.UI_Blacksmith_ItemModify_BlacksmithPointDescription;
        // modifySpec must already be set here, since this update reads its BlacksmithPoint and
        // RunningTime.
        UpdateMasteryAndDuration();
        SelectHeroTitleLabel.text = ConstString.UI_Blacksmith_ItemModify_TargetHeroTitle;
        PartyMemberHolders.Clear();
        PartyMemberHolders.SetClickHandler((icon, isLongPress) =>
                                       {
                                           // Empty party slots have no hero and ignore clicks.
                                           if (icon.HeroIconControl.TargetHeroData != null)
                                           {
                                               if(isLongPress)
                                               {
                                                   UiWinHeroManagement.Create(icon.HeroIconControl.TargetHeroData);
                                                   return;
                                               }

                                               // Maps the party icon back to its candidate entry by
                                               // hero reference, so deselection goes through
                                               // DeselectHero and also resets the candidate's check
                                               // state.
                                               var heroIconContext = HeroCandidates.IconDataList.FirstOrDefault(context => context.TargetData == icon.HeroIconControl.TargetHeroData);
                                               if (heroIconContext != null && heroIconContext.IsChecked)
                                               {
                                                   DeselectHero(heroIconContext);
                                               }
                                           }
                                       }
                                      );

        selectedHeroList.Clear();
        HeroCandidates.ShowSortTargetPoint(Inn.Network.API.Definitions.Types.ParamType.Hero_blacksmith_point);
        HeroCandidates.SetAutoBlindIcon();
        HeroCandidates.SetAutoStatusLabel();
        HeroCandidates.CreateListContents();
        HeroCandidates.Clicked += (icon, isLongPress) =>
            {
                if (isLongPress)
                {
                    if(icon.TargetData != null)
                    {
                        UiWinHeroManagement.Create(icon.TargetData);
                    }
                    
                    return;
                }

                // Only heroes whose action type is DoNothing can be toggled; any other hero
                // ignores short presses.
                var heroActionType = icon.TargetData.ActionType;
                if (!heroActionType.IsActionType(Inn.Network.API.Definitions.Types.HeroActionType.DoNothing))
                {
                    return;
                }

                // An unchecked icon with inactive button colour cannot be picked, while a checked
                // one always falls through to deselection.
                if (!icon.IsButtonColorActive && !icon.IsChecked) return;

                if (icon.IsChecked)
                {
                    DeselectHero(icon);
                    return;
                }

                // Adding stops once every party slot holds a hero.
                if (IsFullySelected) return;

                SelectHero(icon);
            };

        // Checked after the list is created: with no candidates the empty message is shown,
        // otherwise the label is blanked.
        if (HeroCandidates.ListContents.GetDataLength() <= 0)
        {
            EmptyLabel.text = ConstString.UI_Blacksmith_ItemModify_TargetHeroEmpty_Modified;
        }
        else
        {
            EmptyLabel.text = string.Empty;
        }

        UpdatePartyIcons();
        ConfirmButtonLabel.text = ConstString.Confirm;
        CancelButtonLabel.text = ConstString.Cancel;
    }

    /// <summary>
    /// Capacity equals the number of party icon slots.
    /// </summary>
    private bool IsFullySelected { get { return selectedHeroList.Count >= PartyMemberHolders.Icons.Count; }}

    private void SelectHero(InventoryIconContext<HeroData> icon)
    {
        // Checked icons get inactive colour and DeselectHero reverses both flags; the click
        // handler relies on this pair to tell the states apart.
        icon.IsChecked = true;
        icon.IsButtonColorActive = false;

        selectedHeroList.Add(icon.TargetData);

        UpdatePartyIcons();
        UpdateMasteryAndDuration();
    }

    private void DeselectHero(InventoryIconContext<HeroData> icon)
    {
        icon.IsChecked = false;
        icon.IsButtonColorActive = true;

        // Removal closes the gap in the list, so UpdatePartyIcons shifts later heroes one slot to
        // the left.
        selectedHeroList.Remove(icon.TargetData);

        UpdatePartyIcons();
        UpdateMasteryAndDuration();
    }

    private void UpdatePartyIcons()
    {
        for (int i = 0; i < selectedHeroList.Count; ++i)
        {
            var data = selectedHeroList[i];
            PartyMemberHolders.Icons[i].UpdateFrom(data);
        }

        // Slots past the party size are blanked, which also clears the slot freed by a
        // deselection.
        for (int i = selectedHeroList.Count; i < PartyMemberHolders.Icons.Count; ++i)
        {
            PartyMemberHolders.Icons[i].ClearAndShowBaseBackgroundImage();
        }

        // Reads the heroes back from the icons, including null for empty slots, and passes the
        // slot count.
        HeroInventoryControllerCommonProcedure.UpdateSameHeroStatus(PartyMemberHolders.Icons.Select(x => x.HeroIconControl.TargetHeroData).ToList(),
                                                              HeroCandidates,
                                                              PartyMemberHolders.Icons.Count);
    }

    private void UpdateMasteryAndDuration()
    {
        int partyMastery = GetPartyMastery();
        TimeSpan duration = GetDuration(partyMastery);
        SetDurationLabel(duration, partyMastery >= modifySpec.BlacksmithPoint);
        SetRequiredBlacksmithPointLabel(partyMastery, modifySpec.BlacksmithPoint);
    }

    private TimeSpan GetDuration(int partyMastery)
    {
        int newTime = CommonCalculator.CalculateEffectiveDurationByMastery(modifySpec.RunningTime, modifySpec.BlacksmithPoint, partyMastery,
            selectedHeroList.Count, 5);

        return TimeSpan.FromSeconds(newTime);
    }

    private int GetPartyMastery()
    {
        // The sum is kept as a float and truncated once at the end. For example, 10.6 and 20.7
        // give 31.3, returned as 31, whereas truncating each hero would give 30.
        float result = 0;
        for (int i = 0; i < selectedHeroList.Count; ++i)
        {
            var hero = selectedHeroList[i];
            // Null entries are skipped rather than counted.
            if(hero != null)
            {
                result += hero.Parameters.BlacksmithPoint();
            }            
        }

        return (int)result;
    }

    private void SetDurationLabel(TimeSpan duration, bool overMasteryPoint)
    {
        DurationLabel.text = DurationUIProcedure.GetDurationLabelWithMasteryColor(duration, overMasteryPoint, selectedHeroList.Count, 5);
    }

    private void SetRequiredBlacksmithPointLabel(int cur, int required)
    {
        RequiredBlacksmithPointLabel.text = MasteryPointProcedure.GetRequiredPointLabel(cur, required, selectedHeroList.Count, 5);

        if (MasteryPointProcedure.IsReadyToWork(cur, required, selectedHeroList.Count, 5))
        {
            ReadyToWorkMark.SetActive(true);
        }
        else
        {
            ReadyToWorkMark.SetActive(false);
        }
    }

    public void OnConfirmButtonClicked()
    {
        var curPartyMastery     = GetPartyMastery();
        var requiredPartyMastery= modifySpec.BlacksmithPoint;
        // Short mastery is refused only with fewer than 5 heroes. For example, 80 of 100 points
        // with 3 heroes shows a notice, while the same 80 with 5 heroes proceeds.
        if (curPartyMastery < requiredPartyMastery && selectedHeroList.Count < 5)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_Blacksmith_ItemModify_NotEnoughBlacksmithPoint);
            return;
        }

        var duration = GetDuration(curPartyMastery);        
        // Subscribers receive selectedHeroList itself, not a copy.
        if(OnConfirm != null) OnConfirm(selectedHeroList, duration, curPartyMastery, requiredPartyMastery);
        Hide();
    }

    public void OnCancelButtonClicked()
    {
        Hide();
    }
}
