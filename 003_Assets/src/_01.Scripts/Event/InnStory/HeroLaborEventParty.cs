/*
 * Runs one labor event in a level. At most two party members work at a time, and the others wait
 * in the ready list held by HeroLaborEventPartyWorkerControl. The constructor tags every hero with
 * this party and picks the work tactics from the event type. StartWorking sends the working heroes
 * in through the doors, then sends the ready heroes out of the inn. ChangeHero, AddHeroesToParty
 * and RemoveHeroesFromParty swap heroes between the two lists while the event runs, and
 * FreeFromLabor releases everyone.
 */
using Inn.Network.API.Definitions.ItemGen;
using System;
using System.Collections;
using System.Collections.Generic;

public class HeroLaborEventParty
{
	private LevelData level;

	private HeroLaborEventHeroActorControl actorControl;

	private HeroLaborEventPartyWorkerControl workerControl;

	private string tacticsName;

	public List<HeroData> Party { get; private set; }

	public HeroLaborEventType Type { get; private set; }

	public HeroLaborEventParty(List<HeroData> heroes, HeroLaborEventType eventType, LevelData targetLevel)
	{
		// Copies the list, so later changes to Party do not touch the caller's list.
		Party = new List<HeroData>(heroes);
		Type = eventType;
		level = targetLevel;
		actorControl = new HeroLaborEventHeroActorControl();
		workerControl = new HeroLaborEventPartyWorkerControl();
		SetWorkingDungeonPartyInfo();
		SetTacticsName();
	}

	public static HeroLaborEventParty Create(List<HeroData> heroes, HeroLaborEventType eventType, LevelData targetLevel)
	{
		return new HeroLaborEventParty(heroes, eventType, targetLevel);
	}

	private void SetTacticsName()
	{
		// Event types not listed leave tacticsName null.
		switch (Type)
		{
		case HeroLaborEventType.CookingFood:
			tacticsName = "Labor_Restaurant";
			break;
		case HeroLaborEventType.ModifyingItem:
			tacticsName = "Labor_Blacksmith";
			break;
		case HeroLaborEventType.FloorReinforce:
			tacticsName = "Labor_EnhancingLevel";
			break;
		case HeroLaborEventType.AlchemyItem:
			tacticsName = "Labor_AlchemyRoom";
			break;
		}
	}

	private void SetWorkingDungeonPartyInfo()
	{
		for (int i = 0; i < Party.Count; i++)
		{
			Party[i].WorkingDungeonPartyInfo.SetWorkingParty(this);
		}
	}

	/// <summary>
	/// The worker lists are built first, and ready heroes are sent away only after every working
	/// hero has entered.
	/// </summary>
	public IEnumerator StartWorking()
	{
		workerControl.Init(Party, Type);
		yield return GameInstance.Instance.ActorController.StartCoroutine(MakeWork());
		MakeReadyToWork();
	}

	public IEnumerator MakeWork()
	{
		int i = 0;
		while (i < workerControl.WorkingHeroes.Count)
		{
			HeroData hero = workerControl.WorkingHeroes[i];
			yield return GameInstance.Instance.ActorController.StartCoroutine(actorControl.LoadHeroActor(hero));
			// Doors alternate by order: the first worker uses door 1 and the second door 0.
			int doorIndex = (i + 1) % 2;
			hero.WorkingDungeonPartyInfo.SetDoorIndex(doorIndex);
			hero.Actor.Line = level.LvRendering.ReserverLine();
			// The hero enters only if it is still tagged with a party after its actor loaded.
			if (hero.WorkingDungeonPartyInfo.workingParty != null)
			{
				level.AddEnteringHeroFromDoor(hero, Inn.Network.API.Definitions.Types.ActorFoeType.Ally, tacticsName, doorIndex, false);
			}
			i++;
		}
	}

	/// <summary>
	/// Ready heroes that have actors are sent out with InnLeaving and taken off the inn queue;
	/// those without actors are left as they are.
	/// </summary>
	public void MakeReadyToWork()
	{
		for (int i = 0; i < workerControl.WorkingReadyHeroes.Count; i++)
		{
			HeroData heroData = workerControl.WorkingReadyHeroes[i];
			if (heroData.Actor != null)
			{
				heroData.Actor.Tactics.SetPreemptiveTactics("InnLeaving");
				GameInstance.Instance.InnHeroCountManager.RemoveHeroFromQueue(heroData);
			}
		}
	}

	public void FreeFromLabor()
	{
		for (int i = 0; i < Party.Count; i++)
		{
			HeroData heroData = Party[i];
			heroData.WorkingDungeonPartyInfo.FreeFromLabor();
			if (!(heroData.Actor != null))
			{
				continue;
			}
			heroData.Actor.SetAnimSpeed(1f);
			level.LvRendering.FreeLine(heroData.Actor.Line);
			// A hero still inside a level is told to escape to a safe spot; one outside any level
			// re-enters through door 0 with its standby tactics.
			if (heroData.Actor.ContainingLevel != null)
			{
				heroData.SetInterrupt(TacticsContext.InterruptFlagType.EscapeToSafePosition, heroData.HeroSpec.StandbyTacticsName);
				continue;
			}
			heroData.Actor.Tactics.StopTactics();
			level.AddEnteringHeroFromDoor(heroData, Inn.Network.API.Definitions.Types.ActorFoeType.Ally, heroData.HeroSpec.StandbyTacticsName, 0, false);
		}
	}

	/// <summary>
	/// Swaps a worker whose work ended for a random ready hero, which takes over the same door.
	/// </summary>
	public IEnumerator ChangeHero(HeroActor terminatedHeroActor)
	{
		HeroData terminatedHero = terminatedHeroActor.HeroData;
		int doorIndex = terminatedHero.WorkingDungeonPartyInfo.WorkingDoorIndex;
		// Without a ready hero that has no actor or is in this level, no swap happens and the
		// finished worker simply restarts its tactics.
		if (workerControl.WorkingReadyHeroes.Count == 0 || !workerControl.WorkingReadyHeroes.Exists((HeroData x) => x.Actor == null || x.Actor.ContainingLevel == level))
		{
			terminatedHeroActor.Tactics.RestartTactics();
			yield break;
		}
		if (terminatedHeroActor.IsBoostButtonActivated)
		{
			terminatedHeroActor.TavernHeadEvent.ClearAll();
		}
		HeroData newCandidateHero;
		// Retries random picks until a usable hero comes up; the check above guarantees at least
		// one exists.
		do
		{
			int candidateHeroIndex = GameInstance.Instance.RandomGenerator.Next() % workerControl.WorkingReadyHeroes.Count;
			newCandidateHero = workerControl.WorkingReadyHeroes[candidateHeroIndex];
		}
		while (newCandidateHero.Actor != null && newCandidateHero.Actor.ContainingLevel != level);
		// Nothing changes if the pick is already a worker.
		if (workerControl.WorkingHeroes.Exists((HeroData x) => x.InstanceID == newCandidateHero.InstanceID))
		{
			yield break;
		}
		// The swap happens only if the finished hero is not already in the ready list.
		if (!workerControl.WorkingReadyHeroes.Exists((HeroData x) => x.InstanceID == terminatedHero.InstanceID))
		{
			workerControl.WorkingHeroes.Add(newCandidateHero);
			workerControl.WorkingReadyHeroes.RemoveAll((HeroData x) => x.InstanceID == newCandidateHero.InstanceID);
			if (terminatedHero.Actor != null)
			{
				// The finished worker's actor is destroyed, taken off the queue and its line
				// freed; the hero then moves to the ready list.
				terminatedHero.Actor.Tactics.SetPreemptiveTactics("DestroySelf");
				GameInstance.Instance.InnHeroCountManager.RemoveHeroFromQueue(terminatedHero);
				level.LvRendering.FreeLine(terminatedHero.Actor.Line);
			}
			workerControl.WorkingHeroes.RemoveAll((HeroData x) => x.InstanceID == terminatedHero.InstanceID);
			workerControl.WorkingReadyHeroes.Add(terminatedHero);
			if (newCandidateHero.Actor == null)
			{
				yield return GameInstance.Instance.ActorController.StartCoroutine(actorControl.LoadHeroActor(newCandidateHero));
			}
			// A candidate that lost its party tag while loading enters with standby tactics
			// instead of work tactics.
			if (newCandidateHero.WorkingDungeonPartyInfo.workingParty == null)
			{
				level.AddEnteringHeroFromDoor(newCandidateHero, Inn.Network.API.Definitions.Types.ActorFoeType.Ally, newCandidateHero.HeroSpec.StandbyTacticsName, doorIndex, false);
				yield break;
			}
			newCandidateHero.WorkingDungeonPartyInfo.SetDoorIndex(doorIndex);
			newCandidateHero.Actor.Line = level.LvRendering.ReserverLine();
			level.AddEnteringHeroFromDoor(newCandidateHero, Inn.Network.API.Definitions.Types.ActorFoeType.Ally, tacticsName, doorIndex, false);
		}
	}

	public List<HeroData> CurrentWorkingHeroes()
	{
		return workerControl.WorkingHeroes;
	}

	public List<HeroData> CurrentWorkingReadyHeroes()
	{
		return workerControl.WorkingReadyHeroes;
	}

	/// <summary>
	/// New heroes join as ready heroes after their actors from other parties are removed. Their
	/// actors are sent out of the inn.
	/// </summary>
	public IEnumerator AddHeroesToParty(List<HeroData> heroes)
	{
		List<long> instanceIDList = new List<long>();
		foreach (HeroData item in heroes)
		{
			instanceIDList.Add(item.InstanceID);
		}
		yield return GameInstance.Instance.ActorController.StartCoroutine(HeroProcedure.RemoveHeroActorsOfParty(instanceIDList.ToArray()));
		foreach (HeroData hero in heroes)
		{
			HeroActor actor = hero.Actor;
			workerControl.WorkingReadyHeroes.Add(hero);
			Party.Add(hero);
			hero.WorkingDungeonPartyInfo.SetWorkingParty(this);
			if (actor != null)
			{
				actor.Tactics.SetPreemptiveTactics("InnLeaving");
				GameInstance.Instance.InnHeroCountManager.RemoveHeroFromQueue(hero);
			}
		}
		// With a single worker, one random ready hero is added at the other door, e.g. beside a
		// worker on door 1 it enters at door 0. With no worker at all, the method throws.
		if (workerControl.WorkingHeroes.Count < 2)
		{
			if (workerControl.WorkingHeroes.Count <= 0)
			{
				throw new InvalidOperationException();
			}
			int doorIndex = workerControl.WorkingHeroes[0].WorkingDungeonPartyInfo.WorkingDoorIndex;
			HeroData newCandidateHero = workerControl.WorkingReadyHeroes[GameInstance.Instance.RandomGenerator.Next() % workerControl.WorkingReadyHeroes.Count];
			// Not awaited: the lists below change at once while the new hero loads and enters.
			GameInstance.Instance.ActorController.StartCoroutine(InsertNewHero(newCandidateHero, (doorIndex + 1) % 2));
			workerControl.WorkingReadyHeroes.RemoveAll((HeroData x) => x.InstanceID == newCandidateHero.InstanceID);
			workerControl.WorkingHeroes.Add(newCandidateHero);
		}
	}

	/// <summary>
	/// Ready heroes in the list are simply dropped. Every remaining hero must be a worker, or the
	/// method throws; each such worker leaves and a random ready hero takes its door. The passed
	/// list is modified.
	/// </summary>
	public void RemoveHeroesFromParty(List<HeroData> heroes)
	{
		// Backward loop, so removals never shift entries still to be visited.
		for (int num = workerControl.WorkingReadyHeroes.Count - 1; num >= 0; num--)
		{
			HeroData readyHero = workerControl.WorkingReadyHeroes[num];
			if (heroes.Exists((HeroData x) => x != null && x.InstanceID == readyHero.InstanceID))
			{
				workerControl.WorkingReadyHeroes.RemoveAll((HeroData x) => x.InstanceID == readyHero.InstanceID);
				// Removed from the argument too, so the second pass sees only workers.
				heroes.RemoveAll((HeroData x) => x.InstanceID == readyHero.InstanceID);
				Party.RemoveAll((HeroData x) => x.InstanceID == readyHero.InstanceID);
				readyHero.WorkingDungeonPartyInfo.FreeFromLabor();
			}
		}
		foreach (HeroData hero in heroes)
		{
			// A local copy, so each lambda captures this iteration's hero.
			HeroData heroData = hero;
			Party.RemoveAll((HeroData x) => x.InstanceID == heroData.InstanceID);
			if (!workerControl.WorkingHeroes.Exists((HeroData x) => x.InstanceID == heroData.InstanceID))
			{
				throw new InvalidOperationException();
			}
			if (heroData.Actor == null)
			{
				heroData.WorkingDungeonPartyInfo.FreeFromLabor();
				continue;
			}
			heroData.Actor.SetAnimSpeed(1f);
			level.LvRendering.FreeLine(heroData.Actor.Line);
			if (heroData.Actor.ContainingLevel != null)
			{
				heroData.SetInterrupt(TacticsContext.InterruptFlagType.EscapeToSafePosition, heroData.HeroSpec.StandbyTacticsName);
			}
			else
			{
				level.AddEnteringHeroFromDoor(heroData, Inn.Network.API.Definitions.Types.ActorFoeType.Ally, heroData.HeroSpec.StandbyTacticsName, 0, false);
			}
			if (workerControl.WorkingReadyHeroes.Count > 0)
			{
				HeroData newCandidateHero = workerControl.WorkingReadyHeroes[GameInstance.Instance.RandomGenerator.Next() % workerControl.WorkingReadyHeroes.Count];
				// The door index is read before FreeFromLabor runs below. Not awaited.
				GameInstance.Instance.ActorController.StartCoroutine(InsertNewHero(newCandidateHero, heroData.WorkingDungeonPartyInfo.WorkingDoorIndex));
				workerControl.WorkingReadyHeroes.RemoveAll((HeroData x) => x.InstanceID == newCandidateHero.InstanceID);
				workerControl.WorkingHeroes.Add(newCandidateHero);
			}
			workerControl.WorkingHeroes.RemoveAll((HeroData x) => x.InstanceID == heroData.InstanceID);
			heroData.WorkingDungeonPartyInfo.FreeFromLabor();
		}
	}

	/// <summary>
	/// Loads the actor if needed, then sets the door, reserves a line and sends the hero in with
	/// the work tactics.
	/// </summary>
	private IEnumerator InsertNewHero(HeroData candidateHero, int doorIndex)
	{
		if (candidateHero.Actor == null)
		{
			yield return GameInstance.Instance.ActorController.StartCoroutine(actorControl.LoadHeroActor(candidateHero));
		}
		candidateHero.WorkingDungeonPartyInfo.SetDoorIndex(doorIndex);
		candidateHero.Actor.Line = level.LvRendering.ReserverLine();
		level.AddEnteringHeroFromDoor(candidateHero, Inn.Network.API.Definitions.Types.ActorFoeType.Ally, tacticsName, candidateHero.WorkingDungeonPartyInfo.WorkingDoorIndex, false);
	}
}
