public class SoundSourceSettingSpecManager
{
}
