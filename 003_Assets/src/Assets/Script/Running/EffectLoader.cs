public class EffectLoader
{
}
