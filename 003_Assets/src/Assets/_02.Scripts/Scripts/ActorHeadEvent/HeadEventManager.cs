using System.Collections.Generic;

/// <summary>
/// The head events of the actors in the inn's levels and in the dungeon's levels.
/// </summary>
public class HeadEventManager
{
	private static HeadEventManager instance;

	public static HeadEventManager Instance
	{
		get { return instance ?? (instance = new HeadEventManager()); }
	}

	private readonly List<HeadEvent> innLevelEvents = new List<HeadEvent>();
	private readonly List<HeadEvent> dungeonLevelEvents = new List<HeadEvent>();

	public void AddHeadEventToInnLevel(HeadEvent headEvent)
	{
		Add(innLevelEvents, headEvent);
	}

	public void RemoveHeadEventFromInnLevel(HeadEvent headEvent)
	{
		innLevelEvents.Remove(headEvent);
	}

	public void AddHeadEventToDungeonLevel(HeadEvent headEvent)
	{
		Add(dungeonLevelEvents, headEvent);
	}

	public void RemoveHeadEventFromDungeonLevel(HeadEvent headEvent)
	{
		dungeonLevelEvents.Remove(headEvent);
	}

	// Each level's head events are drawn in the order they came in.
	private static void Add(List<HeadEvent> events, HeadEvent headEvent)
	{
		if (events.Contains(headEvent))
			return;
		events.Add(headEvent);
		headEvent.UIDepth = events.Count;
	}
}
