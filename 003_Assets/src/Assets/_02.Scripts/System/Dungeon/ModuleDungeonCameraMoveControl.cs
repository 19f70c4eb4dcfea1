public class ModuleDungeonCameraMoveControl
{
}
