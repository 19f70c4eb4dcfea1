public class SoundSourceAndVolume
{
}
