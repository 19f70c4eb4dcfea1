/*
 * Shows a spot's guerrilla reward badges: a gold or exp badge for each reward type among the
 * event's stages, and double-reward badges while the account's 2x events are still running. Init
 * hides all four groups, and UpdateFrom only turns groups on. The 2x badges are turned off by
 * callbacks registered with the real-time event manager for each event's end time.
 */
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using UnityEngine;

public class UiExplorationRegionSpotGuerrillaInfo : MonoBehaviour
{
	#region IMPL_REF_PROPERTIES
	public GameObject GoldGroup;
	public GameObject Gold2xEventGroup;
	public GameObject ExpGroup;
	public GameObject Exp2xEventGroup;
	#endregion

	public void Init()
	{
		GoldGroup.SetActive(false);
		Gold2xEventGroup.SetActive(false);
		ExpGroup.SetActive(false);
		Exp2xEventGroup.SetActive(false);
	}

	public void UpdateFrom(Inn.Network.API.Definitions.Spec.ExplorationSpec spec)
	{
		// Each stage name is resolved to a GuerrillaDungeonStageSpec; reward types other than GOLD
		// and EXP show no badge.
		var stageNameList = GameInstance.Instance.ExplorationSpec.FindGuerrillaEventGuerrillaStageUniqueNameList(spec.TargetGuerrillaEventId);
		for (int i = 0; i < stageNameList.Count; ++i)
		{
			var stageName = stageNameList[i];
			var guerrillaStage = GameInstance.Instance.GuerrillaDungeonStageSpec.FindByName(stageName) as GuerrillaDungeonStageSpec;
			if (guerrillaStage.GuerrillaRewardType == GuerrillaRewardType.GOLD)
			{
				TurnOnGold();
			}
			else if (guerrillaStage.GuerrillaRewardType == GuerrillaRewardType.EXP)
			{
				TurnOnExp();
			}
		}

		SetEvents();
	}

	private void SetEvents()
	{
		SetGoldx2Event();
		SetExpx2Event();
	}

	/// <summary>
	/// Does nothing when there is no event info, no gold event, or its end time has passed;
	/// otherwise shows the badge and schedules its removal at that end time. Every call that finds
	/// a running event registers another such callback.
	/// </summary>
	private void SetGoldx2Event()
	{
		Inn.Network.API.Definitions.PacketInfo.EventInfo eventInfo = GameInstance.Instance.PlayerData.AccountData.EventInfo;
		if (eventInfo == null)
		{
			return;
		}

		Inn.Network.API.Definitions.PacketInfo.GuerrillaGoldx2EventInfo guerrillaGold = eventInfo.GuerrillaGoldx2EventInfo;
		if(guerrillaGold == null)
		{
			return;
		}

		gartaVel.Engine.Time.UTCDateTime currentTime = TimeManager.Now();
		gartaVel.Engine.Time.UTCDateTime eventEndTime = guerrillaGold.GMTEndTime;

		if (currentTime > eventEndTime)
		{
			return;
		}

		TurnOnGold2xEvent();

		GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(eventEndTime, TurnOffGold2xEvent);
	}

	/// <summary>
	/// Same rules as SetGoldx2Event, applied to the exp double event and its badge.
	/// </summary>
	private void SetExpx2Event()
	{
		Inn.Network.API.Definitions.PacketInfo.EventInfo eventInfo = GameInstance.Instance.PlayerData.AccountData.EventInfo;
		if (eventInfo == null)
		{
			return;
		}

		Inn.Network.API.Definitions.PacketInfo.GuerrillaExpx2EventInfo guerrillaExp = eventInfo.GuerrillaExpx2EventInfo;
		if (guerrillaExp == null)
		{
			return;
		}

		gartaVel.Engine.Time.UTCDateTime currentTime = TimeManager.Now();
		gartaVel.Engine.Time.UTCDateTime eventEndTime = guerrillaExp.GMTEndTime;

		if (currentTime > eventEndTime)
		{
			return;
		}

		TurnOnExp2xEvent();

		GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(eventEndTime, TurnOffExp2xEvent);
	}

	public void TurnOnGold()
	{
		GoldGroup.SetActive(true);
	}

	public void TurnOnGold2xEvent()
	{
		Gold2xEventGroup.SetActive(true);
	}

	public void TurnOnExp()
	{
		ExpGroup.SetActive(true);
	}

	public void TurnOnExp2xEvent()
	{
		Exp2xEventGroup.SetActive(true);
	}

	public void TurnOffGold2xEvent()
	{
		Gold2xEventGroup.SetActive(false);
	}

	public void TurnOffExp2xEvent()
	{
		Exp2xEventGroup.SetActive(false);
	}
}
