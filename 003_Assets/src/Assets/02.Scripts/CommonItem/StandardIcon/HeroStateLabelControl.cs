/*
 * Keeps a hero icon's state label in step with the hero. It listens to the hero's action type, and
 * on each change, and each time a setting changes, it works out one state text. The text is shown
 * only when the owner has asked for state labels or marked the hero as in party. When opted in,
 * the icon can also be grayed whenever a state exists. Each setter redraws at once.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

// The state label of a hero icon: what the hero is busy with, in party, or above the honor arena's grade.
public class HeroStateLabelControl : MonoBehaviour
{
    public GameObject StateGroup;
    public UILabel StateLabel;
    public StandardIconHandler BaseIcon;

    private bool isUpdatingStateLabel = false;
    private bool isUpdatingBlindByHeroState = false;
    private bool isInParty = false;
    /// <summary>
    /// Max means no grade limit.
    /// </summary>
    private HeroGrade limitedGrade = HeroGrade.Max;
    private HeroData targetHero;

    public bool HasAbnormalState { get; private set; }

    public void UpdateFrom(HeroData hero, bool isButtonColorActive)
    {
        // Unsubscribes from the previous hero before subscribing to the new one, so only the shown
        // hero's changes redraw the label.
        if (targetHero != null)
        {
            targetHero.ActionType.OnTypeChanged -= UpdateActionType;
        }

        targetHero = hero;

        if (targetHero != null)
        {
            targetHero.ActionType.OnTypeChanged += UpdateActionType;
        }

        UpdateActionType();

        if (!isButtonColorActive)
        {
            BaseIcon.SetButtonColorUnactiveInForce();
        }
    }

    private void OnDestroy()
    {
        // Without this, the hero's event would keep calling into a destroyed component.
        if (targetHero != null)
        {
            targetHero.ActionType.OnTypeChanged -= UpdateActionType;
        }
    }

    public void SetUpdatingStateLabelForHero()
    {
        isUpdatingStateLabel = true;
        UpdateActionType();
    }

    public void SetUpdatingBlindByHeroState()
    {
        isUpdatingBlindByHeroState = true;
        UpdateActionType();
    }

    public void SetLimitedGradeStatusOfHonorArena(HeroGrade grade)
    {
        limitedGrade = grade;
        UpdateActionType();
    }

    public void SetInPartyLabel()
    {
        isInParty = true;
        UpdateActionType();
    }

    public void ClearInPartyLabel()
    {
        if (!isInParty)
            return;

        isInParty = false;
        UpdateActionType();
    }

    public void ClearStateLabel()
    {
        TurnOffStateGroup();
        StateLabel.text = string.Empty;
        HasAbnormalState = false;
    }

    public void UpdateActionType()
    {
        string stateText = StateTextOf(targetHero);

        // Empty text clears the label. A text with neither the state-label flag nor the in-party
        // flag set leaves the label as it was.
        if (string.IsNullOrEmpty(stateText))
        {
            ClearStateLabel();
        }
        else if (isUpdatingStateLabel || isInParty)
        {
            StateGroup.SetActive(true);
            StateLabel.text = stateText;
            HasAbnormalState = true;
        }

        // When opted in, the icon is grayed whenever a state text exists or the icon itself is not
        // active, and shown in normal colors otherwise.
        if (isUpdatingBlindByHeroState && targetHero != null)
        {
            if (string.IsNullOrEmpty(stateText) && BaseIcon.IsButtonColorActive)
                BaseIcon.SetbuttonColorActiveInForce();
            else
                BaseIcon.SetButtonColorUnactiveInForce();
        }
    }

    private string StateTextOf(HeroData hero)
    {
        if (hero == null)
            return string.Empty;

        // The grade limit is checked first, so a hero above it shows the limit text even while
        // busy.
        if (limitedGrade != HeroGrade.Max && hero.HeroSpec.Grade > limitedGrade)
            return ConstString.UI_HonorArena_GradeLimited;

        switch (hero.ActionType.GetRepresentativeType())
        {
            // Dungeon and PvP both show as in battle.
            case HeroActionType.Dungeon:
            case HeroActionType.PvP:
                return ConstString.InBattle;
            case HeroActionType.InBed:
                return ConstString.InBed;
            case HeroActionType.Cooking:
                return ConstString.InCook;
            case HeroActionType.InTraining:
                return ConstString.InTraining;
            case HeroActionType.ItemModifying:
                return ConstString.ItemModifying;
            case HeroActionType.Alchemy:
                return ConstString.InAlchemy;
        }

        // The in-party text is shown only when no action applies.
        if (isInParty)
            return ConstString.UI_HeroInParty;

        return string.Empty;
    }

    private void TurnOffStateGroup()
    {
        if (StateGroup != null)
            StateGroup.SetActive(false);
    }
}
