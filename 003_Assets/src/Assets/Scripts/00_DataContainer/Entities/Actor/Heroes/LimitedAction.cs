public enum LimitedAction
{
	Move,
	BaseAttack,
	Skill,
}
