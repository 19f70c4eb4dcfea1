using System.Collections;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// Loads the effects of a hero's active skills (casting, projectile, hit, carpet) before it fights.
/// </summary>
public class HeroActorEffectManager
{
	private HeroActor owner;
	private EffectLoader effectLoader = new EffectLoader();

	public HeroActorEffectManager(HeroActor owner)
	{
		this.owner = owner;
	}

	public IEnumerator LoadEffects()
	{
		if (owner.HeroData == null)
			yield break;

		foreach (SkillSpec skill in owner.HeroData.HeroSkill.ActiveSkills)
		{
			if (skill == null)
				continue;

			yield return effectLoader.LoadEffect(skill.CastingEffect);
			yield return effectLoader.LoadEffect(skill.ProjectileEffect);
			yield return effectLoader.LoadEffect(skill.EffectHit);
			yield return effectLoader.LoadEffect(skill.CarpetEffect);
		}
	}

	public void UnloadEffects()
	{
		effectLoader.UnloadEffects();
	}
}
