/*
 * Turns effect names into placed instances. Every creator gets a new instance from
 * CommonEffectManager through GetEffect and returns null when it gets none. CreateAt parents the
 * instance and then sets its world position. The ParentOf overloads pick the parent: the level's
 * object when one is known, otherwise the shared EffectBase. Skill and carpet effects also copy
 * the actor's rotation, and a few creators return the instance's ParticleSystem instead of the
 * object.
 */
using UnityEngine;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// Creates the particle effects of heroes, skills, levels and events (from the effect cache, see CommonEffectManager)
/// and puts them where they show.
/// </summary>
public static class EffectProcedure {
	/// <summary>
	/// Fixed names passed to CommonEffectManager; the reveal and UI effects take theirs from
	/// CommonEffectNames instead.
	/// </summary>
	const string DisappearEffectName = "DisappearTeleport_01";
	const string RebirthEffectName = "fx_rebirth_01/fx_rebirth_01";
	const string DyingEffectName = "fx_dying_01/fx_dying_01";
	const string BreathLoopEffectName = "fx_breath_loop_01/fx_breath_loop_01";
	const string BreathMainEffectName = "fx_breath_main_01/fx_breath_main_01";
	const string SuicideBombSparkEffectName = "fx_bomb_spark_01/fx_bomb_spark_01";
	const string InnOwnerRoomSmokeEffectName = "fx_smokestack_01/fx_smokestack_01";
	const string EvolutionEffectName = "fx_evolution_01/fx_evolution_01";
	const string EvolutionFinalEffectName = "fx_evolution_final_01/fx_evolution_final_01";
	const string ReinforceFinalEffectName = "fx_reinforce_final_01/fx_reinforce_final_01";
	const string FusionTeleportEffectName = "fx_fusion_teleport_01/fx_fusion_teleport_01";
	const string GenuineFusionTeleportEffectName = "fx_genuine_fusion_teleport_01/fx_genuine_fusion_teleport_01";
	const string GenuineFusionMainEffectName = "fx_genuine_fusion_01/fx_genuine_fusion_01";
	const string FireworkEffectName = "fx_firework_01/fx_firework_01";
	const string WormHoleEffectName = "fx_wormhole_01/fx_wormhole_01";

	#region heroes

	/// <summary>
	/// Parented to EffectBase rather than to a level, so it does not follow any level's transform.
	/// </summary>
	public static GameObject CreateDisappearEffect(Vector3 position) {
		return CreateAt(DisappearEffectName, GameInstance.Instance.EffectBase, position);
	}

	public static GameObject CreateRevealEffect(Vector3 position) {
		return CreateAt(CommonEffectNames.RevealTeleport_01, GameInstance.Instance.EffectBase, position);
	}

	public static GameObject CreateRebirthEffect(LevelActor level, Vector3 position) {
		return CreateAt(RebirthEffectName, ParentOf(level), position);
	}

	/// <summary>
	/// Unlike CreateAt, this sets no world position: the effect goes under the actor's own object
	/// and follows it as it moves.
	/// </summary>
	public static GameObject CreateSleepEffect(HeroActor actor, string effectName) {
		GameObject effect = GetEffect(effectName);
		if (effect == null)
			return null;

		CommonProcedure.SetParent(actor.gameObject, effect);
		return effect;
	}

	public static GameObject CreateDownEffect(HeroActor actor) {
		// The name comes from the actor's spec (DownStartEffect); when the manager gives no
		// instance for it, the result is null.
		return CreateAt(actor.HeroActorSpec.DownStartEffect, ParentOf(actor), actor.Position);
	}

	public static GameObject CreateDyingEffect(HeroActor actor) {
		return CreateAt(DyingEffectName, ParentOf(actor), actor.Position);
	}

	public static GameObject CreateSuicideBombSparkEffect(HeroActor actor) {
		return CreateAt(SuicideBombSparkEffectName, ParentOf(actor), actor.Position);
	}

	#endregion

	#region skills

	/// <summary>
	/// Rotation is copied after the instance is placed, so the casting effect faces the way the
	/// caster does; a null effect is returned as it is.
	/// </summary>
	public static GameObject CreateSkillCastingEffect(HeroActor actor, Vector3 position, string effectName) {
		GameObject effect = CreateAt(effectName, ParentOf(actor), position);
		if (effect != null)
			effect.transform.rotation = actor.transform.rotation;
		return effect;
	}

	/// <summary>
	/// The hit effect of the actor's current skill; AdjustEffectHeight puts it on the hit.
	/// </summary>
	public static GameObject CreateSkillHitEffectObject(HeroActor actor) {
		// With no current skill there is no hit effect name, so null is returned before any
		// lookup.
		if (actor.CurrentSkillSpec == null)
			return null;

		return CreateAt(actor.CurrentSkillSpec.EffectHit, ParentOf(actor), actor.Position);
	}

	/// <summary>
	/// Moves the hit effect (made at the owner's feet) to the place and height of the hit.
	/// </summary>
	public static void AdjustEffectHeight(HeroActor ownerActor, GameObject effect, Vector3 hitPosition) {
		if (effect == null)
			return;

		// Only the world position changes and the parent chosen at creation is kept; a hit at (2,
		// 1.5, 0) puts the effect exactly there.
		effect.transform.position = hitPosition;
	}

	/// <summary>
	/// carpetSpec supplies the effect name, and the effect takes the actor's rotation like the
	/// casting effect.
	/// </summary>
	public static GameObject CreateCarpetEffect(HeroActor actor, Vector3 position, CarpetEffectSpec carpetSpec) {
		GameObject effect = CreateAt(carpetSpec.EffectName, ParentOf(actor), position);
		if (effect != null)
			effect.transform.rotation = actor.transform.rotation;
		return effect;
	}

	public static GameObject CreateBreathLoopEffect(HeroActor actor) {
		return CreateAt(BreathLoopEffectName, ParentOf(actor), actor.Position);
	}

	public static GameObject CreateBreathMainEffect(HeroActor actor) {
		return CreateAt(BreathMainEffectName, ParentOf(actor), actor.Position);
	}

	#endregion

	#region levels and events

	public static ParticleSystem CreateInnOwnerRoomSmoke(LevelActor level, GameObject parent) {
		GameObject effect = GetEffect(InnOwnerRoomSmokeEffectName);
		if (effect == null)
			return null;

		// An explicit parent is used first; with none, the smoke goes under the level's object.
		CommonProcedure.SetParent(parent != null ? parent : level.gameObject, effect);
		// Only the instance's root object is searched, so this is null when the prefab has no
		// ParticleSystem on its root.
		return effect.GetComponent<ParticleSystem>();
	}

	public static GameObject CreateGameRoomEffectObject(LevelActor level, string effectName) {
		return CreateAt(effectName, ParentOf(level), level.transform.position);
	}

	public static GameObject CreateFireworkEffect(LevelActor level) {
		// Placed at the level's origin shifted by InnLevelCenterOffset.
		return CreateAt(FireworkEffectName, ParentOf(level), level.transform.position + ClientConstants.InnLevelCenterOffset);
	}

	/// <summary>
	/// The worm hole of a dimension gate, under the gate.
	/// </summary>
	public static ParticleSystem CreateWormHole(LevelActor level, GameObject dimensionGate) {
		GameObject effect = GetEffect(WormHoleEffectName);
		if (effect == null)
			return null;

		// With no gate given, the worm hole falls back to the level's object.
		CommonProcedure.SetParent(dimensionGate != null ? dimensionGate : level.gameObject, effect);
		return effect.GetComponent<ParticleSystem>();
	}

	public static GameObject CreateEvolutionEffect(LevelActor level, Vector3 position) {
		return CreateAt(EvolutionEffectName, ParentOf(level), position);
	}

	public static GameObject CreateEvolutionFinalEffect(LevelActor level, Vector3 position) {
		return CreateAt(EvolutionFinalEffectName, ParentOf(level), position);
	}

	public static GameObject CreateReinforceFinalEffect(LevelActor level, Vector3 position) {
		return CreateAt(ReinforceFinalEffectName, ParentOf(level), position);
	}

	public static GameObject CreateFusionTeleportEffect(LevelActor level, Vector3 position) {
		return CreateAt(FusionTeleportEffectName, ParentOf(level), position);
	}

	public static GameObject CreateGenuineFusionTeleportEffect(LevelActor level, Vector3 position) {
		return CreateAt(GenuineFusionTeleportEffectName, ParentOf(level), position);
	}

	public static ParticleSystem CreateGenuineFusionMainEffect(LevelActor level, Vector3 position) {
		GameObject effect = CreateAt(GenuineFusionMainEffectName, ParentOf(level), position);
		// Null when no instance was made; otherwise the ParticleSystem on the instance's root.
		return effect != null ? effect.GetComponent<ParticleSystem>() : null;
	}

	#endregion

	#region UI

	/// <summary>
	/// The shine around the hero on the hero detail camera (MainHeroDetailCameraController puts it on the hero).
	/// </summary>
	public static GameObject CreateHeroDetailShineEffect() {
		// No parent or position is set; the caller places the instance.
		return GetEffect(CommonEffectNames.UIHeroDetailShine_01);
	}

	public static GameObject CreateHeroGachaGrade5Effect(Vector3 position, GameObject parent) {
		// parent may be null; CreateAt then skips parenting and only sets the world position.
		return CreateAt(CommonEffectNames.UIGachaGrade_05, parent, position);
	}

	public static GameObject CreateHeroGachaGrade6Effect(Vector3 position, GameObject parent) {
		return CreateAt(CommonEffectNames.UIGachaGrade_06, parent, position);
	}

	#endregion

	static GameObject GetEffect(string effectName) {
		return GameInstance.Instance.CommonEffectManager.GetEffect(effectName);
	}

	/// <summary>
	/// A new instance of the effect under parent, at position (world), or null when there is no such effect.
	/// </summary>
	static GameObject CreateAt(string effectName, GameObject parent, Vector3 position) {
		// Every path to an instance goes through GetEffect, so a missing effect stops here as
		// null.
		GameObject effect = GetEffect(effectName);
		if (effect == null)
			return null;

		if (parent != null)
			CommonProcedure.SetParent(parent, effect);
		// The world position is set after parenting, so any position change made by SetParent is
		// overwritten.
		effect.transform.position = position;
		return effect;
	}

	// Effects of a level go under the level, the others under the effect base.
	static GameObject ParentOf(LevelActor level) {
		// A null level, for an actor that is in no level, sends the effect to EffectBase.
		return level != null ? level.gameObject : GameInstance.Instance.EffectBase;
	}

	static GameObject ParentOf(HeroActor actor) {
		LevelData level = actor.ContainingLevel;
		// An actor in no level, or a level without LvRendering, falls back to EffectBase through
		// the LevelActor overload.
		return ParentOf(level != null ? level.LvRendering : null);
	}
}
