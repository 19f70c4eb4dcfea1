public class LevelPickingSoundSpecManager
{
}
