/// <summary>
/// A row of the hero actor table: how a hero's actor looks, moves and sounds.
/// </summary>
public class HeroActorSpec
{
    public string ActorUniqueName;
    public string PrefabName;

    public float ModelScale;
    public float BodyRadius;
    public float CollisionRadius;

    public float WalkSpeed;
    public float RunSpeed;
    public float FusionMoveSpeed;
    public float RotateSpeed;
    public float StaringAngle;

    // indices into ClientConstants.CharacterAnimationNames
    public int InnWalkAniType;
    public int InnRunAniType;
    public int DungeonWalkAniType;
    public int DungeonRunAniType;

    public string SleepBaseEffect;
    public string DownStartEffect;
    public string DownSound;
    public string DrinkProp;

    public string[] SoundNames;
    public int SoundCount;
}
