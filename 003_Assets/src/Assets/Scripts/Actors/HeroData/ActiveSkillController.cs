using System.Collections;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// The active (force) skill of a hero, used on demand: the mana it needs, firing it,
/// and the "using active skill" status that lasts while the hero performs it.
/// </summary>
public class ActiveSkillController
{
    private HeroData hero;

    public ActiveSkillController(HeroData hero)
    {
        this.hero = hero;
    }

    private SkillSpec ActiveSkill
    {
        get
        {
            foreach (SkillSpec skill in hero.HeroSkill.ActiveSkills)
            {
                if (skill != null && skill.Type == SkillType.ForceSkill)
                    return skill;
            }
            return null;
        }
    }

    public int GetRequiredManaCount()
    {
        SkillSpec skill = ActiveSkill;
        return skill != null ? skill.ManaCost : 0;
    }

    public void UseSkill()
    {
        HeroActor actor = hero.Actor;
        if (actor == null)
            return;

        SkillSpec skill = hero.FindUsableSkill(SkillType.ForceSkill);
        if (skill == null)
            return;

        actor.Status.SetIsUsingActiveSkill(true);
        actor.actionControl.UseSkill(skill);

        actor.StartCoroutine(WaitSkillEnd(actor));
    }

    private IEnumerator WaitSkillEnd(HeroActor actor)
    {
        // the skill lasts while the hero attacks with it
        yield return null;
        while (actor.actorState != null
            && (actor.actorState.type == HeroActorStateType.Attack || actor.actorState.type == HeroActorStateType.AttackWithWarmUp))
        {
            yield return null;
        }

        RemoveUsingActiveSkillStatus();
    }

    public void RemoveUsingActiveSkillStatus()
    {
        if (hero.Actor != null)
        {
            hero.Actor.Status.SetIsUsingActiveSkill(false);
        }
    }
}
