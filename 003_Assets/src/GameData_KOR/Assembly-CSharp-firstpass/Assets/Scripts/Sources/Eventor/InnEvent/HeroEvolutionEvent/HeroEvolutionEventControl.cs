/*
 * Runs the hero evolution cutscene in the training room as coroutines on the actor controller.
 * ReadyHeroForEvolution must run first: it builds the helpers, loads and hides the target hero's
 * actor and sets HeroLoadingDone. Evolution then starts the camera work, plays the door clip and
 * lays a carpet. The target hero walks in, plays the evolution state and a three-second colour
 * change with icons. After the evolved actor finishes loading, it replaces the original in place
 * and rewards are shown. The scene is then torn down, and the callback runs once the main window
 * stack is active.
 */
using Inn.Network.API.Definitions.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroEvolutionEventControl
{
	private HeroData oriHero;
	private HeroData targetHero;
	private HeroData evolvedHero;

	private HeroEvolutionHeroActorControl heroControl;
	private HeroEvolutionUIIconControl iconControl;

	private LevelData trainingRoom;
	private TrainingRoom_01_Actor trainingRoomActor;

	private HeroEvolutionEventCameraControl cameraControl;

	/// <summary>
	/// False while ReadyHeroForEvolution loads and true after; Evolution does not reset it.
	/// </summary>
	public bool HeroLoadingDone { get; private set; }

	public HeroEvolutionEventControl()
	{
	}

	public IEnumerator ReadyHeroForEvolution(HeroData oriHero)
	{
		HeroLoadingDone = false;

		Init(oriHero);
		yield return GameInstance.Instance.ActorController.StartCoroutine(PrepareHero());

		HeroLoadingDone = true;
	}

	public IEnumerator Evolution(HeroData newHero, Action callback)
	{
		evolvedHero = newHero;
		heroControl.SetEvoloveHero(evolvedHero);

		cameraControl.BeginCameraWork(trainingRoom, OnEventSkipped);
		cameraControl.ShowFocusEffect();

		PrepareLevel();
		// The evolved actor loads alongside the door and walk-in; the wait loop after the main
		// event joins on it.
		GameInstance.Instance.ActorController.StartCoroutine(heroControl.LoadEvolvedActor(trainingRoom));
		yield return GameInstance.Instance.ActorController.StartCoroutine(EvolutionDoorOpen());
		PropActor carpet = CreateCarpet();

		RunToEvolutionPosition();
		yield return GameInstance.Instance.ActorController.StartCoroutine(WaitForHeroesReachingEvolutionPosition());

		yield return new WaitForSeconds(0.5f);
		targetHero.Actor.ChangeState(HeroActorStateType.Evolution);

		yield return GameInstance.Instance.ActorController.StartCoroutine(EvolutionMainEvent());

		while (!heroControl.isEvolvedHeroLoadDone)
			yield return null;

		heroControl.RestoreMainHeroColor();
		ShowFinalEffect();

		ChangeHeroToEvolovedOne();
		ShowRewardSkillIcon();

		cameraControl.HideFocusEffect();

		yield return GameInstance.Instance.ActorController.StartCoroutine(heroControl.ShowEvolutionDoneAnimation());

		cameraControl.FinCameraWork();

		heroControl.FinalizeEvolution();

		carpet.Destroy();

		yield return new WaitForSeconds(0.5f);

		trainingRoom.LvRendering.CreateRestoreEffectForAllHeroFromDisappearance();

		yield return new WaitForSeconds(0.3f);
		trainingRoom.LvRendering.FinalizeEvent();

		// The callback is held back until the main UI window stack's game object is active again.
		while (!MainUiConnector.Instance.WindowStack.gameObject.activeSelf)
		{
			yield return null;
		}

		if (callback != null) callback();
	}

	private void ChangeHeroToEvolovedOne()
	{
		// Position and rotation are copied before RemoveHeroActorOnly so the evolved actor appears
		// exactly where the original stood.
		evolvedHero.Actor.SetPosition(oriHero.Actor.Position);
		evolvedHero.Actor.transform.rotation = oriHero.Actor.transform.rotation;
		oriHero.Actor.moveControl.Stop();

		HeroProcedure.RemoveHeroActorOnly(oriHero);
	}

	private void Init(HeroData oriHero)
	{
		this.oriHero = oriHero;
		heroControl = new HeroEvolutionHeroActorControl(oriHero);
		iconControl = new HeroEvolutionUIIconControl();
		targetHero = heroControl.GetTargetHero();

		trainingRoom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.TrainingRoom);
		trainingRoomActor = trainingRoom.LvRendering as TrainingRoom_01_Actor;

		cameraControl = GameInstance.Instance.GlobalObjects.InnEventCameraControl.HeroEvolutionControl;
	}

	private IEnumerator PrepareHero()
	{
		yield return GameInstance.Instance.ActorController.StartCoroutine(heroControl.LoadHeroActor());
		HeroProcedure.HideHero(targetHero.Actor);

		heroControl.ReadyForEvolution(targetHero);
	}

	private void PrepareLevel()
	{
		List<HeroData> chair = new List<HeroData> { targetHero };

		trainingRoom.LvRendering.InitilizeEvent(chair);
	}

	public IEnumerator EvolutionDoorOpen()
	{
		string clipName = trainingRoomActor.AnimationNameForEvolutionEvent;
		// A training room with no evolution clip name skips the door animation.
		if (clipName == string.Empty)
		{
			yield break;
		}

		Animation animation = trainingRoomActor.GetComponent<Animation>();
		// Stop rewinds the clip so Blend plays it from the start; the loop then waits until it
		// ends.
		animation.Stop(clipName);
		animation.Blend(clipName);
		while (animation.IsPlaying(clipName))
		{
			yield return null;
		}
	}

	private PropActor CreateCarpet()
	{
		string specName = "Carpet_01";
		PropActorSpec spec = GameInstance.Instance.PropActorSpec.FindByName(specName);
		PropActor carpet = GameInstance.Instance.ActorController.CreateProp(spec.UniqueName);
		carpet.PropActorSpec = spec;
		carpet.Init(trainingRoomActor.gameObject, trainingRoomActor.gameObject.transform.position, trainingRoomActor.gameObject.transform.eulerAngles, trainingRoom);

		return carpet;
	}

	private void RunToEvolutionPosition()
	{
		trainingRoom.AddEnteringHeroFromDoor(targetHero, ActorFoeType.Friendly, "EvolutionHeroEntering", 1, true);
	}

	private IEnumerator WaitForHeroesReachingEvolutionPosition()
	{
		// Polled every 0.1 seconds until the hero's status marks the evolution move done.
		while (!targetHero.Actor.Status.IsEvolutionMoveDone)
		{
			yield return new WaitForSeconds(0.1f);
		}
	}
	private IEnumerator EvolutionMainEvent()
	{
		iconControl.Init(targetHero);
		iconControl.ShowIcons();
		// Example: at 60 fps the loop runs about 180 frames, passing elapsed values from 0 up to
		// just under 3; the check comes first, so 3 itself is never passed.
		float moveTimeLimit = 3f;
		float moveTimeElapsed = 0f;
		while (true)
		{
			if (moveTimeLimit <= moveTimeElapsed)
			{
				break;
			}

			heroControl.ChangeEvolutionTargetColor(targetHero, moveTimeElapsed, moveTimeLimit);

			moveTimeElapsed += Time.deltaTime;

			yield return null;
		}

		iconControl.DestroyIcons();
	}

	private void ShowFinalEffect()
	{
		EffectProcedure.CreateEvolutionFinalEffect(trainingRoom.LvRendering, targetHero.Actor.Position);
	}

	private void ShowRewardSkillIcon()
	{
		// Only evolution levels 2 and 4 show an icon, for the first and second passive skill
		// respectively.
		if (evolvedHero.HeroSpec.EvolutionLevel == 2)
		{
			EvolutionRewardIconHandler.ShowIcon(evolvedHero.HeroSkill.PassiveSkills[0], evolvedHero.HeroSkill.SkillLevel, evolvedHero.Actor.Position);
		}
		if (evolvedHero.HeroSpec.EvolutionLevel == 4)
		{
			EvolutionRewardIconHandler.ShowIcon(evolvedHero.HeroSkill.PassiveSkills[1], evolvedHero.HeroSkill.SkillLevel, evolvedHero.Actor.Position);
		}
	}

	private void OnEventSkipped()
	{

	}
}
