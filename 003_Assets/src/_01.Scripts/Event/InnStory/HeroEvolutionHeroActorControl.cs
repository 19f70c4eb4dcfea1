/*
 * Handles the hero actors shown during an evolution sequence. GetTargetHero must run before
 * LoadHeroActor, RestoreMainHeroColor and FinalizeEvolution, because they read targetHero.
 * SetEvoloveHero must run before LoadEvolvedActor, FinalizeEvolution and
 * ShowEvolutionDoneAnimation. When the hero belongs to a party, a temporary copy stands in for it,
 * and at the end the evolved hero leaves the inn instead of staying.
 */
using Inn.Network.API.Definitions.Types;
using System.Collections;
using UnityEngine;

public class HeroEvolutionHeroActorControl
{
	private HeroData oriHero;

	private HeroData targetHero;

	private HeroData evolvedHero;

	/// <summary>
	/// Set false when LoadEvolvedActor begins and true once the evolved actor has been placed, so
	/// other code can poll it.
	/// </summary>
	public bool isEvolvedHeroLoadDone { get; private set; }

	public HeroEvolutionHeroActorControl(HeroData main)
	{
		oriHero = main;
	}

	public void SetEvoloveHero(HeroData hero)
	{
		evolvedHero = hero;
	}

	public HeroData GetTargetHero()
	{
		// A hero in a party (nonzero OwnerPartyID) is copied under a temporary ID, so the scene
		// works on the copy rather than on the party member.
		if (oriHero.OwnerPartyID != 0L)
		{
			targetHero = GameInstance.Instance.PlayerData.HeroManager.CopyHeroDataWithoutActor(oriHero, ClientConstants.GenerateTempID());
		}
		else
		{
			targetHero = oriHero;
		}
		return targetHero;
	}

	public IEnumerator LoadHeroActor()
	{
		// An existing actor is removed with a disappear effect before a new one is created for the
		// same hero.
		if (targetHero.Actor != null)
		{
			EffectProcedure.CreateDisappearEffect(targetHero.Actor.Position);
			HeroProcedure.HideHero(targetHero.Actor);
			HeroProcedure.RemoveHeroActorOnly(targetHero);
		}
		GameInstance.Instance.InnHeroCountManager.AddHero(targetHero);
		GameInstance.Instance.InnHeroCountManager.SetHeroMustStay(targetHero);
		// The hero is registered and marked must-stay before its actor is created.
		yield return GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.CreateActor(targetHero));
	}

	public IEnumerator LoadEvolvedActor(LevelData trainingRoom)
	{
		isEvolvedHeroLoadDone = false;
		GameInstance.Instance.InnHeroCountManager.AddHero(evolvedHero);
		GameInstance.Instance.InnHeroCountManager.SetHeroMustStay(evolvedHero);
		yield return GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.CreateActor(evolvedHero));
		evolvedHero.Actor.DisablePicking();
		// The evolved actor is added as an ally at the camera-invisible position with picking
		// disabled; FinalizeEvolution turns picking back on.
		trainingRoom.AddActor(evolvedHero.Actor, ActorFoeType.Ally, ClientConstants.CameraInvisiblePosition, Vector3.zero, true);
		isEvolvedHeroLoadDone = true;
	}

	public void ReadyForEvolution(HeroData hero)
	{
		hero.Actor.DisablePicking();
		hero.Actor.Status.SetIsEvolutionMoveDone(false);
	}

	public void FinalizeEvolution()
	{
		// Reference comparison: equal only when GetTargetHero used the original hero rather than a
		// copy.
		if (targetHero == oriHero)
		{
			evolvedHero.StartTactics();
			evolvedHero.Actor.EnablePicking();
		}
		else
		{
			evolvedHero.StartTactics("InnLeavingRun");
		}
		// Undoes the must-stay mark set in LoadEvolvedActor.
		GameInstance.Instance.InnHeroCountManager.FreeHeroFromMustStayState(evolvedHero);
	}

	public void ChangeEvolutionTargetColor(HeroData target, float moveTimeElapsed, float moveTimeLimit)
	{
		// Brightness grows linearly with progress, e.g. 0.5 s of 2 s gives grey 0.25, reaching
		// white at the limit; the value is not clamped.
		float num = moveTimeElapsed / moveTimeLimit;
		Color color = new Color(num, num, num);
		target.Actor.MaterialControl.OutlineControl.ShowOutLine(color, 0f);
		target.Actor.MaterialControl.RimControl.ShowRimLight(color, 3f);
	}

	public void RestoreMainHeroColor()
	{
		targetHero.Actor.MaterialControl.OutlineControl.HideOutline();
		targetHero.Actor.MaterialControl.RimControl.HideRimLight();
	}

	public IEnumerator ShowEvolutionDoneAnimation()
	{
		evolvedHero.Actor.actionControl.BattleCry();
		// Polls every 0.2 s until the actor is standing again after the battle cry.
		while (!evolvedHero.Actor.actorState.IsStanding())
		{
			yield return new WaitForSeconds(0.2f);
		}
	}
}
