/// <summary>
/// The buff side of a hero's skill handler: the hero whose skills put the buffs.
/// </summary>
public class SkillHandlerBuffControl {
    public HeroActor OwnerActor { get; private set; }

    public SkillHandlerBuffControl(HeroActor actor) {
        OwnerActor = actor;
    }
}
