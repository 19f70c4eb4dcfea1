using Inn.Network.API.Definitions.Spec;
using UnityEngine;

/// <summary>
/// The actor uses the skill its tactics selected on its target; the action lasts while it attacks.
/// The hit comes from the skill animation's event; an actor without that animation clip takes the hit
/// after the skill's wind-up (AttackReadyInS) instead.
/// </summary>
public class ActionProcUseSkill : ActionProcBase
{
    private SkillSpec skill;
    private bool hitPending;
    private float elapsedInS;

    internal override void OnStateStart(TacticsContext context)
    {
        HeroActor owner = context.OwnerActor;
        skill = context.SelectedSkill;
        owner.actionControl.UseSkill(skill);

        hitPending = owner.actorState.IsAttacking() && !owner.actionControl.IsExist(skill.SkillAnimName);
        elapsedInS = 0f;
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        HeroActor owner = context.OwnerActor;
        if (GameInstance.IsActorStatusLogging)
        {
            context.DevActionProcState = "UseSkill:" + owner.actorState.DevGetStateString();
        }

        if (hitPending)
        {
            elapsedInS += Time.deltaTime;
            if (elapsedInS < skill.AttackReadyInS)
            {
                return TacticsActionProcessor.Return.Running;
            }

            hitPending = false;
            if (owner.AmIAlive && owner.CurrentSkillSpec == skill)
            {
                owner.actionControl.ActorAction_LogicalTargetHit();
            }
        }

        if (owner.actorState.IsAttacking())
        {
            return TacticsActionProcessor.Return.Running;
        }

        return TacticsActionProcessor.Return.Success;
    }

    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        context.ClearInterrupt();
        return TacticsActionProcessor.Return.Failure;
    }
}
