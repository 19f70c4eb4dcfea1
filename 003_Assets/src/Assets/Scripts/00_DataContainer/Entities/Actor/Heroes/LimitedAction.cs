/// <summary>
/// The actions a condition (stun, silence ...) can forbid a hero. Bit values, as they are kept in an AccruableFlag.
/// </summary>
public enum LimitedAction
{
	Move = 1 << 0,
	BaseAttack = 1 << 1,
	Skill = 1 << 2,
}
