public class LevelActorSoundVolumeControl
{
}
