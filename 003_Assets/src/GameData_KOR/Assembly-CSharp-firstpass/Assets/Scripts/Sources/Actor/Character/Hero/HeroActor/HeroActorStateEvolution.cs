/*
 * Hero evolution state: entry spawns the evolution effect at the actor's position, plays the
 * single clip and starts the fusion music; exit destroys the effect if it still exists.
 */
using UnityEngine;

public class HeroActorStateEvolution : HeroActorState
{
	private GameObject effect;

	public HeroActorStateEvolution(HeroActorStateType type, HeroActor actor) : base(type, actor) { animations.Add(HeroAnimationType.GETENG_01); }

	public override void StartState()
	{
		effect = EffectProcedure.CreateEvolutionEffect(actor.ContainingLevel.LvRendering, actor.Position);

		PlayAnimation(curAnimationIndex);

		GameInstance.Instance.SoundControl.UiSoundManager.Fusion.PlayMusic();
	}

	public override void FinalizeState()
	{
		if (effect)
			Object.Destroy(effect);
	}
}
