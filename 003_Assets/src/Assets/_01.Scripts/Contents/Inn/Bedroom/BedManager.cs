/*
 * Tracks the bedroom beds on the floor and the bedroom buffs heroes earn from resting. The beds
 * are registered by AddBeds and filled from the server at load or after a successful use-bed
 * request. Bed rows are mirrored into the bedroom actor's EventStates. Completing a rest adds a
 * timed buff keyed by hero id, and Update prunes expired buffs once per second by copying
 * survivors into a spare dictionary and swapping the two.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using gartaVel.Engine.Time;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class BedManager : MonoBehaviour
{
    /// <summary>
    /// Accumulated seconds since the last buff check, reset to zero each time a check runs.
    /// </summary>
    private float checkElapsedInS = 0f;
    /// <summary>
    /// Active bedroom buffs keyed by hero id; after LoadFromServer this is the dictionary object
    /// passed in by the server data.
    /// </summary>
    private Dictionary<long, BedroomBuffInfo> bedroomBuffInfo = new Dictionary<long, BedroomBuffInfo>();
    /// <summary>
    /// Spare dictionary that Update fills with unexpired buffs and then swaps in; it is empty
    /// between checks.
    /// </summary>
    private Dictionary<long, BedroomBuffInfo> tempBuffInfo = new Dictionary<long, BedroomBuffInfo>(); // swap용임..
    /// <summary>
    /// Beds in registration order: every BedL slot first, then every BedR slot, so a server
    /// BedIndex for a right bed is the left bed count plus its row index.
    /// </summary>
    private List<Bed> bedsInFloor = new List<Bed>();

    /// <summary>
    /// Throttles the expiry check to about once per second, since Time.deltaTime is summed until it
    /// reaches 1.
    /// </summary>
    private void Update()
    {
        checkElapsedInS += Time.deltaTime;

        if (checkElapsedInS < 1f)
        {
            return;
        }

        checkElapsedInS = 0f;

        if (bedroomBuffInfo.Count == 0)
        {
            return;
        }

        var nowTime = TimeManager.Now();
        foreach (var pair in bedroomBuffInfo)
        {
            // Entries for heroes the hero manager no longer holds are neither kept nor notified,
            // so they vanish at the swap.
            if (GameInstance.Instance.PlayerData.HeroManager.ContainsId(pair.Key) == false)
            {
                continue;
            }

            // A buff ending exactly now fails this test and is removed, whereas GetBuffInfoIfValid
            // still reports it as valid at that instant.
            if (pair.Value.BuffFinishTime > nowTime)
            {
                tempBuffInfo[pair.Key] = pair.Value;
                continue;
            }

            var heroData = GameInstance.Instance.PlayerData.HeroManager.FindById(pair.Key);
            heroData.BedroomBuffControl.OnBedroomBuffRemoved();
        }

        // Clearing before the swap leaves the old dictionary empty, ready to serve as the next
        // check's spare.
        bedroomBuffInfo.Clear();

        // swap
        var swap = bedroomBuffInfo;
        bedroomBuffInfo = tempBuffInfo;
        tempBuffInfo = swap;
    }

    #region From Server
    public void LoadFromServer(AccountInfo info)
    {
        LoadBedInfo(info.BedInfo);
        LoadBedroomBuffInfo(info.BedroomBuffs);
    }

    /// <summary>
    /// Starts one coroutine per occupied bed with a growing delay, for example 0 s, 2 s and 4 s for
    /// three beds, so heroes arrive at the bedroom one after another.
    /// </summary>
    private void LoadBedInfo(Dictionary<int, UsingBedInfo> bedInfo)
    {
        var delay = 0f;

        var enumerator = bedInfo.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var usingBedInfo = enumerator.Current.Value;
            GameInstance.Instance.StartCoroutine(UseBed(usingBedInfo, delay));
            delay += 2f;
        }
    }

    /// <summary>
    /// Marks the bed as taken right away, waits the stagger delay and only then moves the hero's
    /// actor to the bedroom.
    /// </summary>
    private IEnumerator UseBed(UsingBedInfo usingBedInfo, float timeDelay)
    {
        var hero = GameInstance.Instance.PlayerData.HeroManager.FindById(usingBedInfo.UsingHeroId);
        // BedIndex indexes bedsInFloor, so AddBeds must have run for the bedroom before any bed
        // info is loaded.
        Reserve(bedsInFloor[usingBedInfo.BedIndex], hero, usingBedInfo.BedLevel, usingBedInfo.FinishTime);

        yield return new WaitForSeconds(timeDelay);

        yield return GameInstance.Instance.StartCoroutine(BedProcedure.SendHeroToRest(hero));
    }

    private void LoadBedroomBuffInfo(Dictionary<long, BedroomBuffInfo> bedroomBuffInfo)
    {
        this.bedroomBuffInfo = bedroomBuffInfo;
    }
    #endregion

    public void AddBeds(Bedroom_01_Actor bedroom)
    {
        var bedL = bedroom.BedL;
        var bedR = bedroom.BedR;

        for (int i = 0; i < bedL.EventInits.Count; ++i)
        {
            var bed = new Bed(bedroom, LevelFeatureType.BedL, i);
            bedsInFloor.Add(bed);
        }

        for (int i = 0; i < bedR.EventInits.Count; ++i)
        {
            var bed = new Bed(bedroom, LevelFeatureType.BedR, i);
            bedsInFloor.Add(bed);
        }
    }

    // From Server
    private void Reserve(Bed bed, HeroData hero, int bedLevel, UTCDateTime finishTime)
    {
        bed.SetUser(hero, bedLevel, TimeManager.Now(), finishTime);
        hero.SetUsingBed(bed);

        if (bed.BedType == LevelFeatureType.BedL)
        {
            bed.Bedroom.BedL.EventStates[bed.BedIndex] = hero.Actor;
        }
        else
        {
            bed.Bedroom.BedR.EventStates[bed.BedIndex] = hero.Actor;
        }
    }

    /// <summary>
    /// A hero without a bed is ignored; otherwise both sides of the hero–bed link are cleared and
    /// the slot in the bedroom actor is emptied.
    /// </summary>
    public void LeaveTheBed(HeroData user)
    {
        if (user.UsingBed == null)
        {
            return;
        }

        var bed = user.UsingBed;
        bed.Clear();
        user.ClearUsingBed();

        if (bed.BedType == LevelFeatureType.BedL)
        {
            bed.Bedroom.BedL.EventStates[bed.BedIndex] = null;
        }
        else
        {
            bed.Bedroom.BedR.EventStates[bed.BedIndex] = null;
        }
    }

    public void RequestForUsingBed(int bedIndex, long heroId, Action successCallback)
    {
        var bedroom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Bedroom);
        var bedroomSpec = GameInstance.Instance.BedroomSpecManager.GetSpec(bedroom.Level);

        var packetData = new UseBedRequestInfo()
        {
            BedIndex = bedIndex,
            UsingHeroId = heroId
        };

        // On success the gold reported by the server is deducted and the hero is sent to the bed
        // with no delay; successCallback runs only on this path.
        GameInstance.Instance.Network.BedRoom.UseBed(packetData, (usingBedInfo) => 
        {
            AccountProcedure.Pay(CostType.Gold, usingBedInfo.UsedGold);

            GameInstance.Instance.StartCoroutine(UseBed(usingBedInfo, 0));

            if (successCallback != null)
            {
                successCallback();
            }
        });
    }
    
    public void RequestForLeavingBed(int bedIndex, int gemCost)
    {
        var packetData = new CompleteUsingBedRequestInfo()
        {
            BedIndex = bedIndex,
            GemCost = gemCost
        };

        GameInstance.Instance.Network.BedRoom.CompleteUsingBed(packetData, (buffInfo) => 
        {
            AccountProcedure.Pay(CostType.Jewel, gemCost);

            // 별도로 아이템 사용량 증가 필요없음! 이미 서버에서 했음
            bedroomBuffInfo.Add(buffInfo.UsingHeroId, buffInfo);
            var hero = GameInstance.Instance.PlayerData.HeroManager.FindById(buffInfo.UsingHeroId);
            hero.BedroomBuffControl.OnBedroomBuffAdded();

            var bed = bedsInFloor[bedIndex];
            // Reads the occupant from the bed before StopResting clears it through LeaveTheBed.
            BedProcedure.StopResting(bed.User);

            PubRequestProcedure.UpdateCommissionProgress(PubRareRequestMissionType.UseBed);
            AdventQuestProcedure.UpdateCommissionProgress(AdventRareQuestMissionType.Use_Bed);
            MainQuestProcedure.UpdateQuestProgress(PubRareRequestMissionType.UseBed);

            GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.MINI_GAME, 1);

            UiWinPopUpUsingBedResult.Create(buffInfo);
        });
    }

    public void RequestForCancellationUsingBed(int bedIndex, Action successCallback)
    {
        var packetData = new CancelUsingBedRequestInfo()
        {
            BedIndex = bedIndex,
        };

        GameInstance.Instance.Network.BedRoom.CancelUsingBed(packetData, () => 
        {
            var bed = bedsInFloor[bedIndex];
            BedProcedure.StopResting(bed.User);

            if (successCallback != null)
            {
                successCallback();
            }
        });
    }

    /// <summary>
    /// Returns a new list, but the Bed objects inside are the same live instances.
    /// </summary>
    public List<Bed> GetBedStates()
    {
        return new List<Bed>(bedsInFloor);
    }

    /// <summary>
    /// Returns the buff only if one is stored and has not ended yet; expired entries stay in the
    /// dictionary until Update removes them.
    /// </summary>
    public BedroomBuffInfo GetBuffInfoIfValid(long heroId)
    {
        BedroomBuffInfo buffInfo;
        if (bedroomBuffInfo.TryGetValue(heroId, out buffInfo) == false)
        {
            return null;
        }

        var nowTime = TimeManager.Now();
        if (buffInfo.BuffFinishTime < nowTime)
        {
            return null;
        }

        return buffInfo;
    }

    public bool HasBedroomBuff(long heroId)
    {
        var buffInfo = GetBuffInfoIfValid(heroId);
        return buffInfo != null;
    }

    /// <summary>
    /// Callers should check HasBedroomBuff first, because a missing or expired buff throws.
    /// </summary>
    public int GetBedroomBuffLevel(long heroId)
    {
        var buffInfo = GetBuffInfoIfValid(heroId);
        if (buffInfo != null)
        {
            return buffInfo.BedLevel;
        }

        throw new Exception(string.Format("Target hero(id:{0}) has not bedroom buff.", heroId));
    }

    /// <summary>
    /// Removes the hero from both dictionaries, so a removal during a check cannot be revived by
    /// the swap.
    /// </summary>
    public void RemoveHero(long instanceID)
    {
        if (bedroomBuffInfo.ContainsKey(instanceID))
            bedroomBuffInfo.Remove(instanceID);

        if (tempBuffInfo.ContainsKey(instanceID))
            tempBuffInfo.Remove(instanceID);
    }
}
