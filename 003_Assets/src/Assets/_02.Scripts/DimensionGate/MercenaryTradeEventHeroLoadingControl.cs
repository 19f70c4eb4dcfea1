/*
 * Prepares traded heroes for the cutscene. ReadyHeroes starts one coroutine per hero that removes
 * any existing actor and, for the first five heroes, creates a fresh actor that must stay in the
 * inn. Callers poll AreHeroesReady until every coroutine has counted its hero.
 */
using System.Collections;
using System.Collections.Generic;

public class MercenaryTradeEventHeroLoadingControl
{
	private const int maxHeroCountForEvent = 5;

	private List<HeroData> heroList;
	private int readyHeroCount;

	public void ReadyHeroes(List<HeroData> heroes)
	{
		heroList = heroes;
		readyHeroCount = 0;

		LoadHeroes();
	}

	public bool AreHeroesReady()
	{
		// Each hero adds exactly one to the count, either at once or after its actor is created,
		// so an empty list is ready at once. Call only after ReadyHeroes, since heroList is null
		// before then.
		if (heroList.Count == readyHeroCount)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	private void LoadHeroes()
	{
		for (int i = 0; i < heroList.Count; i++)
		{
			var hero = heroList[i];

			// With seven heroes, indices 0 to 4 get actors, while 5 and 6 are only removed and
			// counted.
			bool showActor = false;
			//용병거래 연출갯수보다 많으면 안보인다. 로비에 도착하면 따로 처리.
			if (i < maxHeroCountForEvent)
			{
				showActor = true;
			}
			

			GameInstance.Instance.ActorController.StartCoroutine(WaitForActorReady(hero, showActor));
		}
	}

	private IEnumerator WaitForActorReady(HeroData hero, bool showActor)
	{
		var actor = hero.Actor;

		if (actor != null)
		{
			EffectProcedure.CreateDisappearEffect(actor.Position);
			HeroProcedure.HideHero(actor);
			HeroProcedure.RemoveHeroActorOnly(hero);
		}

		if (!showActor)
		{
			readyHeroCount++;
			yield break;
		}


		yield return GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.CreateActor(hero));

		actor = hero.Actor;
		GameInstance.Instance.InnHeroCountManager.AddHero(hero);
		GameInstance.Instance.InnHeroCountManager.SetHeroMustStay(hero);
		readyHeroCount++;
	}
}
