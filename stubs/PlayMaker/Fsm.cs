// Stand-in for PlayMaker (HutongGames.PlayMaker): the game only imports the namespace (HeroActorStateAttack.cs,
// HeroActorSoundControl.cs) and calls none of its members, so the stand-in is the one type that names it.
namespace HutongGames.PlayMaker
{
    public class Fsm
    {
    }
}
