public class HeroEvolutionServerControl
{
}
