/// <summary>
/// The states a HeroActor can be in; ActorStateProcedure.CreateNewState makes one for each.
/// </summary>
public enum HeroActorStateType
{
	Attack,
	AttackWithWarmUp,
	Stand,
	BStand,
	Down,
	Hit,
	Idle,
	Run,
	Sit,
	Walk,
	Teleport,
	TurnL,
	TurnR,
	SleepL,
	SleepR,
	Drinking,
	BattleCry,
	FusionMain,
	FusionL,
	FusionR,
	Die,
	Stun,
	Slumber,
	Work,
	Evolution,
	Rank1SitLoop,
}
