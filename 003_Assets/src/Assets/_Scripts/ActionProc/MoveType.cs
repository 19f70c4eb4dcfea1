/// <summary>
/// How an actor moves: at a walk or at a run.
/// </summary>
public enum MoveType
{
	Walk,
	Run,
}
