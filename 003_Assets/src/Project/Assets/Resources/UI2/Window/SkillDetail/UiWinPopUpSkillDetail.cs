/*
 * Shows a popup with the name, description and icon of one skill, either active or passive. Create
 * pushes the window onto the shared window stack, stores the specs and level on the instance, and
 * calls Init, which picks one branch. The active branch fills the localized description with a
 * damage percentage or with a buff duration and value. The passive branch fills it with one or two
 * parameter values, multiplying listed ratio types by 100. Each branch fills its own icon and
 * hides the other one, and the window is shown only after that.
 */
using UnityEngine;
using Inn.Network;

/// <summary>
/// The two Target fields hold the specs passed to Create; when both are set, only the active skill
/// is displayed.
/// </summary>
public class UiWinPopUpSkillDetail : UiWindow
{
    public Inn.Network.API.Definitions.Spec.SkillSpec TargetActiveSkill;
    public Inn.Network.API.Definitions.Spec.PassiveSkillSpec TargetPassiveSkill;

    public StandardSkillIconDefaultHolder ActiveSkillIcon;
    public StandardPassiveSkillIconDefaultHolder PassiveSkillIcon;

    public UILabel SkillNameLabel;
    public UILabel SkillDescLabel;

    /// <summary>
    /// Level handed to the icon holders only; none of the description values below read it.
    /// </summary>
    int skillLevel;

    /// <summary>
    /// Returns null without opening a window when both specs are null, so callers must check the
    /// result; passiveEnabled only reaches the passive icon.
    /// </summary>
    public static UiWinPopUpSkillDetail Create(Inn.Network.API.Definitions.Spec.SkillSpec activeSkillSpec, Inn.Network.API.Definitions.Spec.PassiveSkillSpec passiveSkillSpec, int skillLevel, bool passiveEnabled)
    {
        if (activeSkillSpec == null && passiveSkillSpec == null)
        {
            return null;
        }

        // Load UI
        UiWinPopUpSkillDetail window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/SkillDetail/WinPopUpSkillDetail") as UiWinPopUpSkillDetail;

        // Position / Scale
        window.transform.localScale = Vector3.one;
        // The transform is reset after the push so the popup sits at its parent's origin at unit
        // scale.
        window.transform.localPosition = Vector3.zero;

        // These fields must be set before Init, because Init and both branches read them instead
        // of taking parameters.
        window.TargetActiveSkill = activeSkillSpec;
        window.TargetPassiveSkill = passiveSkillSpec;
        window.skillLevel = skillLevel;

        window.Init(passiveEnabled);

        window.Show();
        return window;
    }

    private void Init(bool passiveEnabled)
    {
        // Active takes precedence: the passive branch runs only when no active spec was given.
        if (TargetActiveSkill != null)
        {
            InitActiveSkill();
        }
        else if (TargetPassiveSkill != null)
        {
            InitPassiveSkill(passiveEnabled);
        }
    }

    private void InitActiveSkill()
    {
        // Name and description come from language tables by id; the description is a format string
        // whose placeholders receive the values computed below.
        SkillNameLabel.text = GameInstance.Instance.SkillNameLangSpec.FindByName(TargetActiveSkill.UiNameId);
        string skillDesc = GameInstance.Instance.SkillDescLangSpec.FindByName(TargetActiveSkill.UiDescriptionId);

        // Skills that target one enemy or all enemies show total damage as a percentage: per-hit
        // value times hit count times 100. For example, 1.5 per hit with 2 hits gives 300 before
        // the rounding helper. When a carpet effect spec exists, its damage value and hit count
        // replace the skill's own.
        if (TargetActiveSkill.SkillTarget == Inn.Network.API.Definitions.Spec.SkillTargetType.AttackTargetEnemyAll || TargetActiveSkill.SkillTarget == Inn.Network.API.Definitions.Spec.SkillTargetType.AttackTargetEnemySingle)
        {
            if(TargetActiveSkill.CarpetEffectSpec != null)
                SkillDescLabel.text = string.Format(skillDesc, CommonCalculator.RoundedPercentageValue(TargetActiveSkill.CarpetEffectSpec.DamageValue * TargetActiveSkill.CarpetEffectSpec.HitCount * 100));
            else
                SkillDescLabel.text = string.Format(skillDesc, CommonCalculator.RoundedPercentageValue(TargetActiveSkill.SkillDamageValue * TargetActiveSkill.HitCount * 100));
        }
        else if (TargetActiveSkill.SkillHandler == Inn.Network.API.Definitions.Spec.SkillHandler.Attack)
        {
            // Attack-handler skills that do not target enemies use the skill's own damage value
            // and hit count in the same way.
            SkillDescLabel.text = string.Format(skillDesc, CommonCalculator.RoundedPercentageValue(TargetActiveSkill.SkillDamageValue * TargetActiveSkill.HitCount * 100));
        }
        else
        {
            // skip burn, poison by input data
            float buffValue = GameInstance.Instance.BuffSpecManager.FindMainValue(TargetActiveSkill.TargetBuffSpec);
            // Any other skill is described through its target buff: placeholder 0 gets the buff
            // duration and placeholder 1 gets the main value the buff manager returns for that
            // buff.
            SkillDescLabel.text = string.Format(skillDesc, TargetActiveSkill.TargetBuffSpec.Duration, buffValue);
    	}

        // Only the active icon stays visible.
        ActiveSkillIcon.Icon.UpdateFrom(TargetActiveSkill, skillLevel);
        PassiveSkillIcon.Icon.Hide();
    }

    /// <summary>
    /// enabled only affects the icon. Skill types other than Standard and HeroActionHunger set the
    /// name but leave the description label unchanged.
    /// </summary>
    private void InitPassiveSkill(bool enabled)
    {
        SkillNameLabel.text = GameInstance.Instance.SkillNameLangSpec.FindByName(TargetPassiveSkill.UiNameId);
        string skillDesc = GameInstance.Instance.SkillDescLangSpec.FindByName(TargetPassiveSkill.UiDescriptionId);
        // The parameter type decides both whether the buff-based path runs and which values get
        // scaled by 100.
        Inn.Network.API.Definitions.Types.ParamType paramType = PassiveSkillSpecManager.GetTypeOfSpec(TargetPassiveSkill);

        if (TargetPassiveSkill.SkillType == Inn.Network.API.Definitions.Spec.PassiveSkillType.Standard)
        {
            if (paramType == Inn.Network.API.Definitions.Types.ParamType.DamageByCoercionRateByAttacker)
            {
                // This path looks up a buff spec using the skill's description id and shows that
                // buff's duration and main value.
                Inn.Network.API.Definitions.Buff.BuffSpec buffSpec = GameInstance.Instance.BuffSpecManager.Find(TargetPassiveSkill.UiDescriptionId);
                float value = GameInstance.Instance.BuffSpecManager.FindMainValue(buffSpec);
                if (buffSpec.AnimationSpeed > 0)
                {
                    // When the buff's animation speed is positive, the value is replaced by 100 -
                    // 10000 / value, truncated to an int. For example, 200 becomes 100 - 50 = 50,
                    // and 125 becomes 100 - 80 = 20.
                    value = (int)(100f - 10000f / value);
                }
                SkillDescLabel.text = string.Format(skillDesc, buffSpec.Duration, value);
            }
            else
            {
                float mainValue = PassiveSkillSpecManager.GetMainValueOfSpec(TargetPassiveSkill, paramType);
                // The listed types hold ratios and are multiplied by 100, so 0.15 is shown as 15;
                // every other type shows its main value unchanged.
                switch (paramType)
                {
                    case Inn.Network.API.Definitions.Types.ParamType.HpMax:
                    case Inn.Network.API.Definitions.Types.ParamType.DamageByAttacker:
                    case Inn.Network.API.Definitions.Types.ParamType.DamageFromAttacker:
                    case Inn.Network.API.Definitions.Types.ParamType.Attack:
                    case Inn.Network.API.Definitions.Types.ParamType.Defense:
                    case Inn.Network.API.Definitions.Types.ParamType.MagicAttack:
                    case Inn.Network.API.Definitions.Types.ParamType.MagicDefense:
                    case Inn.Network.API.Definitions.Types.ParamType.FinalDamageByAttacker:
                    case Inn.Network.API.Definitions.Types.ParamType.FinalDamageFromAttacker:
                    case Inn.Network.API.Definitions.Types.ParamType.TargetCount:
                    case Inn.Network.API.Definitions.Types.ParamType.HitRateBonus:
                    case Inn.Network.API.Definitions.Types.ParamType.SpeedRaiseRate:
                    case Inn.Network.API.Definitions.Types.ParamType.HealRateMpGaugeValue:
                    case Inn.Network.API.Definitions.Types.ParamType.CriticalRateBonus:
                        mainValue *= 100.0f;
                        break;
                }
                SkillDescLabel.text = string.Format(skillDesc, mainValue);
            }
        }
        else if (TargetPassiveSkill.SkillType == Inn.Network.API.Definitions.Spec.PassiveSkillType.HeroActionHunger)
        {
            // 영웅시스템 내에 있던 계산코드 일부 이식
            float firstParamMainValue = PassiveSkillSpecManager.GetMainValueOfSpec(TargetPassiveSkill, TargetPassiveSkill.FirstParameter);

            // HeroActionHunger skills fill two placeholders, from FirstParameter and
            // SecondParameter. Each value is scaled by the same list of ratio types that the
            // Standard branch uses.
            switch (TargetPassiveSkill.FirstParameter)
            {
                case Inn.Network.API.Definitions.Types.ParamType.HpMax:
                case Inn.Network.API.Definitions.Types.ParamType.DamageByAttacker:
                case Inn.Network.API.Definitions.Types.ParamType.DamageFromAttacker:
                case Inn.Network.API.Definitions.Types.ParamType.Attack:
                case Inn.Network.API.Definitions.Types.ParamType.Defense:
                case Inn.Network.API.Definitions.Types.ParamType.MagicAttack:
                case Inn.Network.API.Definitions.Types.ParamType.MagicDefense:
                case Inn.Network.API.Definitions.Types.ParamType.FinalDamageByAttacker:
                case Inn.Network.API.Definitions.Types.ParamType.FinalDamageFromAttacker:
                case Inn.Network.API.Definitions.Types.ParamType.TargetCount:
                case Inn.Network.API.Definitions.Types.ParamType.HitRateBonus:
                case Inn.Network.API.Definitions.Types.ParamType.SpeedRaiseRate:
                case Inn.Network.API.Definitions.Types.ParamType.HealRateMpGaugeValue:
                case Inn.Network.API.Definitions.Types.ParamType.CriticalRateBonus:
                    firstParamMainValue *= 100.0f;
                    break;
            }

            float secondParamMainValue = PassiveSkillSpecManager.GetMainValueOfSpec(TargetPassiveSkill, TargetPassiveSkill.SecondParameter);

            switch (TargetPassiveSkill.SecondParameter)
            {
                case Inn.Network.API.Definitions.Types.ParamType.HpMax:
                case Inn.Network.API.Definitions.Types.ParamType.DamageByAttacker:
                case Inn.Network.API.Definitions.Types.ParamType.DamageFromAttacker:
                case Inn.Network.API.Definitions.Types.ParamType.Attack:
                case Inn.Network.API.Definitions.Types.ParamType.Defense:
                case Inn.Network.API.Definitions.Types.ParamType.MagicAttack:
                case Inn.Network.API.Definitions.Types.ParamType.MagicDefense:
                case Inn.Network.API.Definitions.Types.ParamType.FinalDamageByAttacker:
                case Inn.Network.API.Definitions.Types.ParamType.FinalDamageFromAttacker:
                case Inn.Network.API.Definitions.Types.ParamType.TargetCount:
                case Inn.Network.API.Definitions.Types.ParamType.HitRateBonus:
                case Inn.Network.API.Definitions.Types.ParamType.SpeedRaiseRate:
                case Inn.Network.API.Definitions.Types.ParamType.HealRateMpGaugeValue:
                case Inn.Network.API.Definitions.Types.ParamType.CriticalRateBonus:
                    secondParamMainValue *= 100.0f;
                    break;
            }

            // Placeholder 0 receives the first parameter's value and placeholder 1 the second's.
            SkillDescLabel.text = string.Format(skillDesc, firstParamMainValue, secondParamMainValue);
        }

        // The passive icon gets the level and the enabled flag; the active icon is hidden.
        PassiveSkillIcon.Icon.UpdateFrom(TargetPassiveSkill, skillLevel, false, enabled);
        ActiveSkillIcon.Icon.Hide();
    }
}
