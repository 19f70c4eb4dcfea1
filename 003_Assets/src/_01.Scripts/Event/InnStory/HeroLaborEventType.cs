/// <summary>
/// Four kinds of hero labor event: cooking, item modifying, floor reinforcing, alchemy.
/// </summary>
public enum HeroLaborEventType
{
	CookingFood,
	ModifyingItem,
	FloorReinforce,
	AlchemyItem,
}
