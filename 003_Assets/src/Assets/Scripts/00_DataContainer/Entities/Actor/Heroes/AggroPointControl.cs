using System.Collections.Generic;

/// <summary>
/// The aggro points a hero gathered against each attacker (the skills' AggroPoint of their hits).
/// </summary>
public class AggroPointControl
{
	private HeroActor owner;
	private Dictionary<HeroActor, float> points = new Dictionary<HeroActor, float>();

	public AggroPointControl(HeroActor owner)
	{
		this.owner = owner;
	}

	public void Add(HeroActor attacker, float point)
	{
		if (attacker == null || attacker == owner)
			return;

		float current;
		points.TryGetValue(attacker, out current);
		points[attacker] = current + point;
	}

	public void Clear()
	{
		points.Clear();
	}
}
