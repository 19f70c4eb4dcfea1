/*
 * Controls how many hired heroes wander the inn at once. Init must run first, since it creates the
 * time-event delegate and sets per-device limits; Start ties the maximum to account level-ups.
 * Each InGameTimeEventCallBack is skipped during tutorials. Otherwise it ages the queued heroes,
 * sends heroes away while the queue is over the maximum or when the head's time has run out, and
 * then spawns at most one idle hired hero. Must-stay heroes are put back in the queue instead of
 * leaving, and StopManager and ResumeManager gate only the spawning step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Inn.Network.API.Definitions.Types;

public class InnHeroCountManager : MonoBehaviour
{
    private const float checkInterval = 7;

    public InGameTimeEventManager.InGameTimeEventCallback timeEventCallback;
    private int maxInnHeroesCountOnDevice = 10;
    private int maxInnHeroesPerLevel = 3;


    public int MaxInnHeroesCount = 10;
    public Queue<HeroData> InnWanderingHeroes = new Queue<HeroData>();

    private List<HeroData> mustStayHeroes = new List<HeroData>();

    private float baseTimeQuantum = 180;
    private bool activateFlag = true;
    public int MaxInnHeroesPerLevel
    {
        get { return maxInnHeroesPerLevel; }
        private set { maxInnHeroesPerLevel = value; }
    }

    public void StopManager()
    {
        this.activateFlag = false;
    }

    public void ResumeManager()
    {
        this.activateFlag = true;
    }

    public float CheckInterval
    {
        get
        {
            return checkInterval;
        }
    }

    public void InGameTimeEventCallBack()
    {
        if ( GameInstance.Instance.TutorialManager.IsPlayingTutorial )
            return;

        this.AdjustActiveHeroCount();
    }

    private void Start()
    {
        EventProcedure.AccountLevelUp += AdjustMaxInnHeroesCount;
    }

    public void Init()
    {
        this.timeEventCallback = new InGameTimeEventManager.InGameTimeEventCallback(this.InGameTimeEventCallBack);
        this.SetMaxInnHeroesCount();
    }

    /// <summary>
    /// Device names containing Emulated get 5 heroes per level, a cap of 100 and a 600-second base
    /// wander time. Other devices get 3 per level, a cap of 30 and the 180-second default.
    /// MaxInnHeroesCount itself is only recomputed on level-up.
    /// </summary>
    private void SetMaxInnHeroesCount()
    {
        var graphicDeviceName = SystemInfo.graphicsDeviceName;
        if (graphicDeviceName.Contains("Emulated"))
        {
            this.maxInnHeroesPerLevel = 5;
            this.maxInnHeroesCountOnDevice = 100;
            
            this.baseTimeQuantum = 600;
        }
        else
        {
            this.maxInnHeroesPerLevel = 3;
            this.maxInnHeroesCountOnDevice = 30;
        }
    }

    public bool IsInInn(string heroActorName)
    {
        foreach (HeroData heroData in this.InnWanderingHeroes)
        {
            if (heroData.HeroSpec.ActorName == heroActorName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A hero already in the queue keeps its place and time. A new one goes to the back with a
    /// fresh wander time.
    /// </summary>
    public void AddHero(HeroData hero)
    {
        if (this.InnWanderingHeroes.Contains(hero))
            return;
        hero.InnWanderingTimeQuantum = this.GetTimeQuantum();

        this.InnWanderingHeroes.Enqueue(hero);
    }

    /// <summary>
    /// Entries are not deduplicated, and FreeHeroFromMustStayState removes one entry per call.
    /// </summary>
    public void SetHeroMustStay(HeroData hero)
    {
        mustStayHeroes.Add(hero);
    }
    public void FreeHeroFromMustStayState(HeroData hero)
    {
        mustStayHeroes.Remove(hero);
    }
    /// <summary>
    /// Starts at a random hero and checks each hero once, wrapping around. Because the increment
    /// happens before the first read, the first candidate is the one after the random start. A
    /// candidate must have no actor, be in neither inn queue and be idle.
    /// </summary>
    private void AddHeroFromHired()
    {
        var heroes = GameInstance.Instance.PlayerData.HeroManager.AllHiredHeroes;
        if (heroes.Count == 0)
            return;

        var startIndex = GameInstance.Instance.RandomGenerator.Next() % heroes.Count;
        HeroData newHero = null;
        for (int i = 0; i < heroes.Count; i++)
        {
            startIndex = ++startIndex >= heroes.Count ? 0 : startIndex;
            var hero = heroes[startIndex];
            if (hero.Actor == null && !IsInInn(hero.HeroSpec.ActorName) && !GameInstance.Instance.InnCitizenCountManager.IsInInn(hero.HeroSpec.ActorName)
                && hero.ActionType.IsActionType(HeroActionType.DoNothing))
            {
                newHero = hero;
                break;
            }
        }
        if (newHero != null)
        {
            StartCoroutine(GameInstance.Instance.HeroSpawnManager.SpawnHeroFromRandomFloorRandomDoorByInnHeroCountManager(newHero));
        }
    }

    /// <summary>
    /// Spreads the base time by 10% either way; a base of 180 gives 162 to 198 seconds.
    /// </summary>
    private float GetTimeQuantum()
    {
        return baseTimeQuantum * (0.9f + UnityEngine.Random.value / 5f);
    }

    /// <summary>
    /// Runs the aging pass first, so heroes no longer in an inn level are gone before the count is
    /// compared.
    /// </summary>
    public void AdjustActiveHeroCount()
    {
        this.AdjustTime();
        int currentHeroCount = this.InnWanderingHeroes.Count;
        var removedCount = 0;
        // Must-stay heroes go back into the queue, so this loop could cycle. It gives up after one
        // more removal than the starting count and logs an error.
        while (this.InnWanderingHeroes.Count > this.MaxInnHeroesCount)
        {
            HeroData removedHeroData = this.RemoveOneHeroFromInn();
            ++removedCount;
            if (removedCount > currentHeroCount)
            {
                gartaVel.Engine.Log.LoggerLT.Error("Cannot remove any hero in Inn");
                break;
            }
        }
        // Only the head is checked, so at most one hero leaves per tick because its time ran out.
        if (this.InnWanderingHeroes.Count > 0)
        {
            HeroData heroData = this.InnWanderingHeroes.Peek();
            if (heroData.InnWanderingTimeQuantum <= 0.0f)
            {
                HeroData removedHeroData = this.RemoveOneHeroFromInn();
            }
        }

        if ( this.activateFlag && this.InnWanderingHeroes.Count < this.MaxInnHeroesCount ) {
            this.AddHeroFromHired();
        }
    }

    /// <summary>
    /// Takes the inn level count minus one, minus one more if a Plaza exists, multiplies it by the
    /// per-level count and caps it per device. Example: 5 levels with a Plaza on a non-emulated
    /// device gives 3 × 3 = 9.
    /// </summary>
    public void AdjustMaxInnHeroesCount(int accountLevel)
    {
        int innLevelCount = GameInstance.Instance.PlayerData.LevelManager.InnLevelCount - 1;
        if (GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Plaza) != null)
        {
            innLevelCount--;
        }

        int innMaxHeroCount = innLevelCount * maxInnHeroesPerLevel;
        this.MaxInnHeroesCount = (innMaxHeroCount > maxInnHeroesCountOnDevice) ? maxInnHeroesCountOnDevice : innMaxHeroCount;
    }

    /// <summary>
    /// Rotates the queue once, keeping the order. Heroes whose actor is not in an inn level are
    /// dropped; the rest lose CheckInterval (7) seconds of wander time.
    /// </summary>
    private void AdjustTime()
    {
        int heroCount = this.InnWanderingHeroes.Count;
        for (int i = 0; i < heroCount; ++i)
        {
            HeroData heroData = this.InnWanderingHeroes.Dequeue();
            if (heroData != null && heroData.Actor != null && heroData.Actor.ContainingLevel != null && heroData.Actor.ContainingLevel.IsInnLevel)
            {
                heroData.InnWanderingTimeQuantum -= CheckInterval;
                this.InnWanderingHeroes.Enqueue(heroData);
            }
        }
    }

    /// <summary>
    /// A hero without an actor is dropped and null is returned. A must-stay hero is re-added at the
    /// back with a new time. Otherwise the actor is given the InnLeaving tactics and the hero is
    /// returned.
    /// </summary>
    private HeroData RemoveOneHeroFromInn()
    {
        HeroData heroData = this.InnWanderingHeroes.Dequeue();
        if (heroData.Actor != null)
        {
            if (this.mustStayHeroes.Contains(heroData))
            {
                this.AddHero(heroData);
                return null;
            }
            else
            {
                heroData.Actor.Tactics.SetPreemptiveTactics("InnLeaving");
                return heroData;
            }
        }
        return null;
    }
    /// <summary>
    /// Keeps the others in order and also clears the hero's must-stay entry.
    /// </summary>
    public void RemoveHeroFromQueue(HeroData heroData)
    {
        var heroes = this.InnWanderingHeroes.ToArray();
        this.InnWanderingHeroes.Clear();
        for (int i = 0; i < heroes.Length; ++i)
        {
            var hero = heroes[i];
            if (hero == heroData)
                continue;
            this.InnWanderingHeroes.Enqueue(hero);
        }
        FreeHeroFromMustStayState(heroData);
    }
}
