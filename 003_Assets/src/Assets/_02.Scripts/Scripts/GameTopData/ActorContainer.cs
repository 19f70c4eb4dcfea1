/// <summary>
/// Receives the hero actor that ActorControl.CreateActor makes.
/// </summary>
public class ActorContainer
{
    public HeroActor Actor { get; set; }
}
