/// <summary>
/// The names of the inventory's filters, as the filter buttons show them.
/// </summary>
public static class FilteringTypeExtentions
{
	public static string ToString(HeroFilteringType type)
	{
		switch (type)
		{
			case HeroFilteringType.All:
				return ConstString.UI_Filtering_All;
			case HeroFilteringType.Dealer:
				return ConstString.UI_Filtering_Dealer;
			case HeroFilteringType.Tanker:
				return ConstString.UI_Filtering_Tanker;
			case HeroFilteringType.Archer:
				return ConstString.UI_Filtering_Archer;
			case HeroFilteringType.Magician:
				return ConstString.UI_Filtering_Magician;
			case HeroFilteringType.Supporter:
				return ConstString.UI_Filtering_Supporter;
			// the hero grades, shown as the rarities they match (HeroGradeToRarityProcedure)
			case HeroFilteringType.Grade1:
				return ConstString.CommonGrade;
			case HeroFilteringType.Grade2:
				return ConstString.UncommonGrade;
			case HeroFilteringType.Grade3:
				return ConstString.RareGrade;
			case HeroFilteringType.Grade4:
				return ConstString.LegendaryGrade;
			case HeroFilteringType.Grade5:
				return ConstString.MythicGrade;
			default:
				return "(N/A)";
		}
	}
}
