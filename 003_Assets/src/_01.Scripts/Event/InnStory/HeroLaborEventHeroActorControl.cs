/*
 * Brings a hero on stage for a labor event and marks it must-stay. A hero without an actor is
 * registered and gets a new actor. One that already has an actor is pulled out of its current
 * level and has its tactics stopped.
 */
using Inn.Network.API.Definitions.Types;
using System.Collections;
using UnityEngine;

public class HeroLaborEventHeroActorControl
{
	public IEnumerator LoadHeroActor(HeroData hero)
	{
		if (hero.Actor == null)
		{
			GameInstance.Instance.InnHeroCountManager.AddHero(hero);
			GameInstance.Instance.InnHeroCountManager.SetHeroMustStay(hero);
			yield return GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.CreateActor(hero));
		}
		else
		{
			GameInstance.Instance.InnHeroCountManager.SetHeroMustStay(hero);
			HeroProcedure.TeleportHeroFromContainingLevel(hero.Actor);
			hero.Actor.Tactics.StopTactics();
		}
	}
}
