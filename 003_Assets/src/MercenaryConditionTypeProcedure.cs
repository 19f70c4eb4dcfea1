/*
 * Turns a mercenary trade condition and its value into display text. GetConditionString checks the
 * level condition first, then stat, class and gender conditions, and falls back to the raw number.
 * Each To* helper maps a condition to its category or to a sentinel (__INVALID__, INVALID,
 * Neutral) meaning no match. The three switches share no cases, so a condition type matches at
 * most one branch.
 */
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public static class MercenaryConditionTypeProcedure
{
    public static string GetConditionString(this MercenaryConditionType type, float value)
    {
        // The level is cut to an int, so 12.7 shows as 12.
        if(type == MercenaryConditionType.TradeByLevelAbove)
            return string.Format(ConstString.UI_MercenaryTradeHeroRequiredLevel, (int)value);

        // The stat branch passes the value on, while the class and gender branches ignore it.
        var paramType = type.ToParamType();
        if (paramType != ParamType.__INVALID__)
            return GetParamTypeConditionString(paramType, value);

        var classType = type.ToClassType();
        if (classType != ClassType.INVALID)
            return GetClassTypeConditionString(classType);

        var sexType = type.ToGenderType();
        // Neutral serves as the no-match value, so a gender condition can only show male or
        // female.
        if (sexType != GenderType.Neutral)
            return GetSexTypeConditionString(sexType);

        // Unmapped types show the number as plain text.
        return value.ToString();
    }

    static ParamType ToParamType(this MercenaryConditionType type)
    {
        switch (type)
        {
            case MercenaryConditionType.GrowthRankEarlyAbove:
                return ParamType.GrowthRank_Early;
            case MercenaryConditionType.GrowthRankMidAbove:
                return ParamType.GrowthRank_Mid;
            case MercenaryConditionType.GrowthRankLateAbove:
                return ParamType.GrowthRank_Late;
            case MercenaryConditionType.ConditionEvilAbove:
                return ParamType.Condition_Evil;
            case MercenaryConditionType.ConditionGoodAbove:
                return ParamType.Condition_Good;
            case MercenaryConditionType.ConditionLawfulAbove:
                return ParamType.Condition_Lawful;
            case MercenaryConditionType.HPAbove:
                return ParamType.HP;
            case MercenaryConditionType.STRAbove:
                return ParamType.STR;
            case MercenaryConditionType.AGIAbove:
                return ParamType.AGI;
            case MercenaryConditionType.VITAbove:
                return ParamType.VIT;
            case MercenaryConditionType.INTAbove:
                return ParamType.INT;
            default:
                return ParamType.__INVALID__;
        }
    }
    static ClassType ToClassType(this MercenaryConditionType type)
    {
        switch (type)
        {
            case MercenaryConditionType.FighterType:
                return ClassType.Fighter;
            case MercenaryConditionType.ArcherType:
                return ClassType.Archer;
            case MercenaryConditionType.MageType:
                return ClassType.Mage;
            case MercenaryConditionType.ClericType:
                return ClassType.Cleric;
            case MercenaryConditionType.PriestType:
                return ClassType.Priest;
            default:
                return ClassType.INVALID;
        }
    }

    static GenderType ToGenderType(this MercenaryConditionType type)
    {
        switch (type)
        {
            case MercenaryConditionType.MaleHero:
                return GenderType.Male;
            case MercenaryConditionType.FemaleHero:
                return GenderType.Female;
            default:
                return GenderType.Neutral;
        }
    }

    static string GetParamTypeConditionString(ParamType type, float value)
    {
        // Values of 1 or more print as whole numbers, so 3.9 shows 3. Values below 1 are shown as
        // a percentage, so 0.25 shows "25%".
        string targetStatValueString = string.Format("{0} {1}", GameInstance.Instance.StatNameSpec.FindByType(type), (int)value);

        if(value < 1)
            targetStatValueString = string.Format("{0} {1:0}%", GameInstance.Instance.StatNameSpec.FindByType(type), (value * 100));

        var rstString = string.Format(ConstString.UI_MercenaryBroker_ConditionStatFormat, targetStatValueString) ;
        return rstString;
    }

    static string GetClassTypeConditionString(ClassType type)
    {
        // Looks up the class's display name by its enum name.
        var rstString = string.Format(ConstString.UI_MercenaryBroker_ConditionClassFormat, GameInstance.Instance.HeroClassTypeNameLang.FindByName(type.ToString()));
        return rstString;
    }

    static string GetSexTypeConditionString(GenderType type)
    {
        // Gender text reuses the class condition format, and any type other than Male gets the
        // female label.
        if (type == GenderType.Male)
            return string.Format(ConstString.UI_MercenaryBroker_ConditionClassFormat, ConstString.UI_SexMale);
        else
            return string.Format(ConstString.UI_MercenaryBroker_ConditionClassFormat, ConstString.UI_SexFemale);
    }
}
