public class LevelDataStatus
{
}
