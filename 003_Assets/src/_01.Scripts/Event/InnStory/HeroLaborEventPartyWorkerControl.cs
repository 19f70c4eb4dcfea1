/*
 * Splits a labor party into up to two randomly chosen working heroes and a ready list holding the
 * rest. Init must run before either list is read. HeroLaborEventParty then edits both lists
 * directly while the event runs.
 */
using gartaVel.Engine.Log;
using System.Collections.Generic;
using UnityEngine;

public class HeroLaborEventPartyWorkerControl
{
	private const int maxWorkHeroCount = 2;

	private List<HeroData> party;

	private HeroLaborEventType type;

	public List<HeroData> WorkingHeroes { get; private set; }

	public List<HeroData> WorkingReadyHeroes { get; private set; }

	public void Init(List<HeroData> heroes, HeroLaborEventType type)
	{
		party = heroes;
		WorkingHeroes = new List<HeroData>();
		WorkingReadyHeroes = new List<HeroData>();
		this.type = type;
		GetWorkingHeroes();
		GetReadyHeroes();
	}

	private void GetWorkingHeroes()
	{
		// Stops early when the party has fewer than two members.
		for (int i = 0; i < 2; i++)
		{
			if (party.Count <= i)
			{
				break;
			}
			HeroData candidateHero = GetCandidateHero();
			if (candidateHero == null)
			{
				LoggerLT.Error("Cannot get HeroLaborEventPartyMember!!");
				break;
			}
			WorkingHeroes.Add(candidateHero);
		}
	}

	private void GetReadyHeroes()
	{
		for (int i = 0; i < party.Count; i++)
		{
			HeroData heroData = party[i];
			if (!WorkingHeroes.Contains(heroData))
			{
				WorkingReadyHeroes.Add(heroData);
			}
		}
	}

	/// <summary>
	/// Starts at a random index and scans forward, wrapping to 0. For example, with 3 heroes, start
	/// 2 and hero 2 already working, it returns hero 0. It returns null only when every entry is
	/// already working.
	/// </summary>
	private HeroData GetCandidateHero()
	{
		int num = Random.Range(0, party.Count);
		for (int i = 0; i < party.Count; i++)
		{
			HeroData heroData = party[num];
			if (!WorkingHeroes.Contains(heroData))
			{
				return heroData;
			}
			num++;
			if (num >= party.Count)
			{
				num = 0;
			}
		}
		return null;
	}
}
