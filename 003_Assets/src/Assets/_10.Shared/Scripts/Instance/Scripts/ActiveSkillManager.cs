/// <summary>
/// The game-wide holder of the active skills' state, made with the game instance.
/// </summary>
public class ActiveSkillManager
{
}
