/*
 * Builds the actor's notification effect and button indicator managers and stores both in a map
 * keyed by head event type, so clearing and visibility checks go through the map. ClearAll walks
 * every HeadEventType value and skips a type that has no manager. Entering or leaving an inn level
 * registers or unregisters this head event with the HeadEventManager, while entering or leaving a
 * dungeon only changes its visibility. Turning off sets the showing type to Disabled, the value
 * NotificationEffectManager checks before showing an effect.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The UIs over an actor's head in the inn: notification effects and button indicators.
/// </summary>
public class TavernHeadEvent : HeadEvent
{
	private Dictionary<HeadEventType, HeadEventItemManagerBase> ManagerMap;

	public NotificationEffectManager NotificationEffectManager;
	public ButtonIndicatorManager ButtonIndicatorManager;

	public TavernHeadEvent(Actor actor)
	{
		TargetActor = actor;

		NotificationEffectManager = new NotificationEffectManager(actor);
		ButtonIndicatorManager = new ButtonIndicatorManager(actor);

		ManagerMap = new Dictionary<HeadEventType, HeadEventItemManagerBase>();

		ManagerMap[HeadEventType.NotificationEffect] = NotificationEffectManager;
		ManagerMap[HeadEventType.ButtonIndicator] = ButtonIndicatorManager;
	}

	public void MoveOutFromLevel()
	{
		HeadEventManager.Instance.RemoveHeadEventFromInnLevel(this);
	}

	public void MoveInToLevel()
	{
		HeadEventManager.Instance.AddHeadEventToInnLevel(this);
	}

	// In a dungeon the combat head event shows instead.
	public void MoveInToDungeon()
	{
		SetVisibility(false);
	}

	public void MoveOutFromDungeon()
	{
		SetVisibility(true);
	}

	public void ClearAll()
	{
		foreach (HeadEventType type in Enum.GetValues(typeof(HeadEventType)))
		{
			ClearEvent(type);
		}
	}

	public void ClearEvent(HeadEventType type)
	{
		HeadEventItemManagerBase manager;
		if (ManagerMap.TryGetValue(type, out manager))
		{
			manager.Clear();
		}
	}

	protected override void CheckShowingStatusOfAll()
	{
		foreach (HeadEventItemManagerBase manager in ManagerMap.Values)
		{
			manager.CheckVisibility();
		}
	}

	protected override void TurnOnHeadEvent()
	{
		CurrentShowingType = HeadEventType.None;
	}

	protected override void TurnOffHeadEvent()
	{
		CurrentShowingType = HeadEventType.Disabled;
	}
}
