/*
 * Keeps the combat head display for one actor, and its only item manager is the HP gauge, held
 * both as a field and in a type-keyed map. The Move methods register this object with the shared
 * HeadEventManager or remove it from it. Entering the dungeon builds a new gauge, makes it visible
 * and registers it. Leaving the dungeon hides it, unregisters it and clears it. Both dungeon
 * transitions also pass the same move on to the actor's tavern head event.
 */
using System;
using System.Collections.Generic;

public class CombatHeadEvent : HeadEvent
{
	private Dictionary<HeadEventType, HeadEventItemManagerBase> ManagerMap;

	public HPGaugeManager HPGaugeManager;

	public CombatHeadEvent(Actor actor)
	{
		TargetActor = actor;

		HPGaugeManager = new HPGaugeManager(actor);

		ManagerMap = new Dictionary<HeadEventType, HeadEventItemManagerBase>();

		ManagerMap[HeadEventType.HPGauge] = HPGaugeManager;
	}

	public void MoveOutFromLevel()
	{
		HeadEventManager.Instance.RemoveHeadEventFromDungeonLevel(this);
	}

	public void MoveInToLevel()
	{
		HeadEventManager.Instance.AddHeadEventToDungeonLevel(this);
	}

	public void MoveOutFromDungeon()
	{
		SetVisibility(false);

		HeadEventManager.Instance.RemoveHeadEventFromDungeonLevel(this);

		HPGaugeManager.Clear();

		TargetActor.TavernHeadEvent.MoveOutFromDungeon();
	}

	public void MoveInToDungeon()
	{
		HPGaugeManager.CreateHPGauge();
		
		SetVisibility(true);

		HeadEventManager.Instance.AddHeadEventToDungeonLevel(this);

		TargetActor.TavernHeadEvent.MoveInToDungeon();
	}

	public void ClearAll()
	{
		// Walks every enum value, but only HPGauge has a case in ClearEvent, so every other value
		// does nothing.
		foreach(HeadEventType type in Enum.GetValues(typeof(HeadEventType)))
		{
			ClearEvent(type);
		}
	}

	public void ClearEvent(HeadEventType type)
	{
		switch(type)
		{
			case HeadEventType.HPGauge:
				{
					HPGaugeManager.Clear();
					break;
				}
		}
	}

	protected override void CheckShowingStatusOfAll()
	{
		HPGaugeManager.CheckVisibility();
	}

	/// <summary>
	/// Sets None rather than Disabled, and Disabled is the value HPGaugeManager.CanBeShown checks
	/// before it allows the gauge to appear.
	/// </summary>
	protected override void TurnOnHeadEvent()
	{
		CurrentShowingType = HeadEventType.None;
	}

	protected override void TurnOffHeadEvent()
	{
		CurrentShowingType = HeadEventType.Disabled;
	}
}
