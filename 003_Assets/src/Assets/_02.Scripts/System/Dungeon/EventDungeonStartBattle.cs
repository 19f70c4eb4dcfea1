public class EventDungeonStartBattle
{
}
