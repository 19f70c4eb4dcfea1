/*
 * Hero death state whose StartState and UpdateState are empty overrides, so entering it starts no
 * clip of its own.
 */
using UnityEngine;

public class HeroActorStateDie : HeroActorState
{
	public HeroActorStateDie(HeroActorStateType newType, HeroActor actor) : base(newType, actor) { }

	public override void StartState()
	{
	}

	public override void UpdateState()
	{
	}
}
