public class GlobalEffectSoundManager
{
}
