// The bottom menu of the dungeon screen.
public class DungeonBottomMenu : BottomMenuBase
{
}
