/*
 * Helpers for a bomb-carrying hero: one attaches a spark effect to each Bomb child, the other ends
 * its unique skill early once it has been picked often enough. The early end plays the casting
 * effect, fires the first hit box from the user actor's position, calls CheckAsDead, shows a
 * damage number equal to max HP, plays the main skill sound and stops tactics.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;
using System.Linq;

public static class BombGoblinActorControl
{
    /// <summary>
    /// Offset and Euler rotation of the spark relative to each Bomb transform.
    /// </summary>
    private static Vector3 sparkLocalPoision = new Vector3(-0.329f, -0.198f, 1.616f);
    private static Vector3 sparkLocalRotation = new Vector3(34.23735f, -66.52895f, -52.34029f);

    public static void AddBombSparkEffect( HeroActor actor )
    {
        Transform[] result = actor.gameObject.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren includes the actor's own transform, and every match named Bomb
        // gets its own spark.
        foreach ( Transform trans in result )
        {
            if ( trans.name == "Bomb" )
            {
                GameObject obj = EffectProcedure.CreateSuicideBombSparkEffect( actor );
                CommonProcedure.SetParent( trans.gameObject, obj.gameObject );
                obj.transform.localPosition = sparkLocalPoision;
                obj.transform.localRotation = Quaternion.Euler( sparkLocalRotation );
            }
        }
    }

    public static void CheckFingerCancel( HeroActor actor )
    {
        // Only the first Uniqueness skill counts; with a threshold of 3 the cancel fires once
        // PickingCount reaches 3.
        SkillSpec skillSpec = actor.HeroData.HeroSkill.ActiveSkills.FirstOrDefault( x => x.Type == SkillType.Uniqueness );
        if ( skillSpec == null ) return;
        if ( !skillSpec.UsePickingCancel ) return;
        if ( actor.PickingCount < skillSpec.PickingCountToCancel ) return;

        actor.CurrentSkillSpec = skillSpec;

        GameObject newCastingEffect = EffectProcedure.CreateSkillCastingEffect( actor, actor.Position, skillSpec.CastingEffect );
        newCastingEffect.transform.parent = GameInstance.Instance.EffectBase.transform;

        // At least one hit box must exist, since index 0 is read without a check.
        ActorHitBox hitBox = actor.actionControl.boxConnector.HitBoxes[0];

        hitBox.PowerfulHit( GameInstance.Instance.User.Actor.Position, false, true );

        actor.CheckAsDead();
        DamageTextManager.Manager.CreateDamageText( actor.HeroData, (int)actor.HeroData.Parameters.MaxHP(false), DamageTextManager.TextType.Normal );
        actor.soundControl.ActorSound_Skill_Main(null);
        actor.Tactics.StopTactics();

        // Releases every targeting count this actor holds, one at a time, until none remain.
        while ( actor.GetTargetedActors() > 0 )
        {
            actor.SubTargetedActor();
        }
    }
}
