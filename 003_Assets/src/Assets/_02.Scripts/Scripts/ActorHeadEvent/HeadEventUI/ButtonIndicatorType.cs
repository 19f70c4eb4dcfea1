/// <summary>
/// Lists the kinds of button indicator, numbered from zero in declaration order.
/// </summary>
public enum ButtonIndicatorType
{
	BoostAlchemy,
	BoostCook,
	BoostFloorReinforce,
	BoostModifyItem,
	HonorArenaWinner,
	HonorArenaEmptyWinner,
	MercenaryTrade,
}
