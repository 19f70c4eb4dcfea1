public class DustControl
{
	public DustControl(LevelActor a) { }
}
