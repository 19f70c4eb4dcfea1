/// <summary>
/// What a tactics condition or action answers to TacticsContext.
/// </summary>
public enum TacticsReturn
{
	Failed,
	Success,
	SuccNext,
	SetIndex,
	Running,
}
