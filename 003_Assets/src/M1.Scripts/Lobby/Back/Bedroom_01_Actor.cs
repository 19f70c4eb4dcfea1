public class Bedroom_01_Actor : LevelActor
{
}
