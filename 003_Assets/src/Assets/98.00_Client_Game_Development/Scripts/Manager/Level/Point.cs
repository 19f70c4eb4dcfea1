/// <summary>
/// A unit (cell) index of a level's LevelActorPropMatrix.
/// </summary>
public struct Point
{
	public int X;
	public int Y;

	public Point(int x, int y)
	{
		X = x;
		Y = y;
	}
}
