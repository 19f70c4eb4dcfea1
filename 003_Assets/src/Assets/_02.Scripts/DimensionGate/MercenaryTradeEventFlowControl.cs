/*
 * Plays the mercenary trade cutscene as one coroutine. It starts the event camera and waits for
 * the NPC to summon the gate, then closes all windows and spawns the gate prop. After waiting for
 * the traded heroes to walk out, it closes the gate and waits for the lobby window stack before
 * calling back. The gate prop's animation event 01 is reused: during the opening animation it
 * opens the wormhole, and during the closing animation it destroys it.
 */
using System;
using System.Collections;
using Inn.Network.API.Definitions.PacketInfo;
using UnityEngine;
using System.Collections.Generic;

public class MercenaryTradeEventFlowControl
{
	private MercenaryTradeEventNPCControl npcControl;
	private MercenaryBrokerManager tradeManager;
	private MercenaryTradeEventHeroMoveControl moveControl;

	private PropActor dimensionGate;
	private DimensionGateWormHoleControl dimensionGateControl;

	public MercenaryTradeEventFlowControl(MercenaryBrokerManager manager)
	{
		tradeManager = manager;
		npcControl = manager.NpcControl;
		moveControl = new MercenaryTradeEventHeroMoveControl();
		dimensionGateControl = new DimensionGateWormHoleControl();
	}

	public IEnumerator StartTradeEvent(List<HeroData> heroListToTrade, MercenaryTradeResultInfo rewardInfo, Action callback)
	{
		GameInstance.Instance.GlobalObjects.InnEventCameraControl.MercenaryTradeControl.BeginCameraWork(GameInstance.Instance.PlayerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.MainRoom), OnEventSkipped);

		GameInstance.Instance.GlobalObjects.InnEventCameraControl.MercenaryTradeControl.ShowFocusEffect();
		
		yield return GameInstance.Instance.ActorController.StartCoroutine(npcControl.NPCSummonGate());

		var windowStack = MainUiConnector.Instance.WindowStack;
		windowStack.CloseAllWindowStack();

		OpenDimensionGate();

		yield return GameInstance.Instance.ActorController.StartCoroutine(moveControl.SendHeores(heroListToTrade));

		GameInstance.Instance.GlobalObjects.InnEventCameraControl.MercenaryTradeControl.HideFocusEffect();

		GameInstance.Instance.GlobalObjects.InnEventCameraControl.MercenaryTradeControl.FinCameraWork();

		// Started without waiting, so the NPC walks back while the gate closes.
		GameInstance.Instance.StartCoroutine(npcControl.ReturnToSit());
		yield return GameInstance.Instance.StartCoroutine(CloseDimensionGate());


		//로비창 나오는 것을 기다림. Wait until the lobby opens
		while (!MainUiConnector.Instance.WindowStack.gameObject.activeSelf)
		{
			yield return null;
		}


		// Reached only after the gate prop is destroyed and the window stack is active again.
		if (callback != null)
		{
			callback();
		}

	}

	private void OpenDimensionGate()
	{
		var level = GameInstance.Instance.PlayerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.MainRoom);

		// The main room's rendering must be an InnOwnerRoom_01_Actor; otherwise the cast yields
		// null and reading the position throws.
		var pos = (level.LvRendering as InnOwnerRoom_01_Actor).DimensionGatePos;

		var actorSpecName = "DimensionGate_01";

		var actorSpec = GameInstance.Instance.PropActorSpec.FindByName(actorSpecName);
		dimensionGate = GameInstance.Instance.ActorController.CreateProp(actorSpec.UniqueName);
		dimensionGate.PropActorSpec = actorSpec;

		dimensionGate.Init(pos, pos.transform.position, pos.transform.eulerAngles, level);

		dimensionGate.actionControl.StartBegin();

		dimensionGateControl.Init(level, dimensionGate.gameObject);

		dimensionGate.actionControl.AddAnimationEvent01Handler(() =>
		{
			dimensionGateControl.OpenWormHole();
		});
	}

	private IEnumerator CloseDimensionGate()
	{
		// Clearing first stops the event from opening the wormhole again; the same event, fired by
		// the end animation, now destroys it.
		dimensionGate.actionControl.ClearAnimationEvent01Handler();

		dimensionGate.actionControl.AddAnimationEvent01Handler(() =>
		{
			dimensionGateControl.DestroyWormHole();
		});
		
		dimensionGate.actionControl.EndBegin();

		GameInstance.Instance.GlobalEffectSoundManager.PlayRecruitingEndSound();

		// Polls every 0.2 seconds, so the prop is destroyed up to 0.2 s after the end animation
		// stops.
		while (dimensionGate.actionControl.IsPlaying(PropAnimationType.END_01))
		{
			yield return new WaitForSeconds(0.2f);
		}

		dimensionGate.Destroy();
		dimensionGate = null;
	}

	private void OnEventSkipped()
	{
	}
}
