/*
 * Keeps a queue of heroes wandering the inn as citizens, which IsInInn checks and CurrentCount
 * counts. Adding skips a hero already queued and gives a new one a wandering time of 300 to 310
 * seconds. The time callback and Init do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Inn.Network.API.Definitions.Types;

public class InnCitizenCountManager : MonoBehaviour
{
    private const float checkInterval = 11;

    public int MaxInnCitizensCount = 15;
    public Queue<HeroData> InnWanderingCitizens = new Queue<HeroData>();

    private float baseTimeQuantum = 5 * 60.0f;

    private int CurrentCount;

    public float CheckInterval
    {
        get
        {
            return checkInterval;
        }
    }

    public void InGameTimeEventCallBack()
    {
    }

    public void Init()
    {
    }

    public bool IsInInn(string heroActorName)
    {
        foreach (HeroData heroData in this.InnWanderingCitizens)
        {
            if (heroData.HeroSpec.ActorName == heroActorName)
            {
                return true;
            }
        }
        return false;
    }

    public void AddCitizen(HeroData citizen)
    {
        if (this.InnWanderingCitizens.Contains(citizen))
        {
            return;
        }
        citizen.InnWanderingTimeQuantum = GetTimeQuantum();
        this.InnWanderingCitizens.Enqueue(citizen);
        ++this.CurrentCount;
    }

    /// <summary>
    /// Rebuilds the queue without the hero, keeping the others in order, and lowers CurrentCount
    /// once per matching entry.
    /// </summary>
    public void RemoveHeroFromQueue(HeroData heroData)
    {
        HeroData[] citizens = this.InnWanderingCitizens.ToArray();
        this.InnWanderingCitizens.Clear();
        for (int i = 0; i < citizens.Length; i++)
        {
            HeroData citizen = citizens[i];
            if (citizen == heroData)
            {
                this.CurrentCount--;
                continue;
            }
            this.InnWanderingCitizens.Enqueue(citizen);
        }
    }

    private float GetTimeQuantum()
    {
        return baseTimeQuantum + UnityEngine.Random.value * 10;
    }
}
