public class BlacksmithRoom_01_Actor : LevelActor
{
}
