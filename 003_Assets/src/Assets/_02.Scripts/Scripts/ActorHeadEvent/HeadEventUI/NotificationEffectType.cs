/// <summary>
/// Lists the notification effect kinds; each name, prefixed with "HeadEvent_", becomes the effect's
/// sprite name.
/// </summary>
public enum NotificationEffectType
{
	LevelUp,
	GainExp,
	UseGold,
	EnhancingLevel,
	LaborAlchemy,
	LaborBlacksmith,
	LaborRestaurant,
}
