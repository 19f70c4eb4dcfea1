public class SoundSource
{
}
