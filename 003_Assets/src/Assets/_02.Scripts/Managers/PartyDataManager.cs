/*
 * Keeps dungeon parties keyed by instance id, and for each PartyType a row of
 * UltimateMaxPartyCount track flags marking which dungeon tracks are taken. CreateParty claims a
 * track, builds a PartyData, records it in PartyMap when its id is non-zero and attaches heroes
 * with their buffs. RemoveParty frees the track only after the party has no heroes. PartyData
 * links heroes through their OwnerPartyID and treats a zero hero id as an empty slot.
 */
using System;
using System.Collections.Generic;
using gartaVel.Engine.Log;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using Random = UnityEngine.Random;

public class PartyData
{
    private delegate void RecallPartyMembersHandler();

    public int DungeonTrackIndex;
    public long InstanceID;

    public PartyType TargetDungeonType;
    public StageSpec TargetStageSpec;
    /// <summary>
    /// Ids of zero are empty slots and are skipped by HeroCount and UpdateDungeonTime.
    /// </summary>
    public List<long> HeroInstanceIdList = new List<long>();
    public List<long> EnteredHeroInstanceIdList = new List<long>();

    public Party Form;

    public int HeroCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < HeroInstanceIdList.Count; ++i)
            {
                long instanceId = HeroInstanceIdList[i];
                if (instanceId != 0)
                {
                    count++;
                }
            }

            return count;
        }
    }

    /// <summary>
    /// Scans formation slots 0 to 4 and converts the matching slot to a zero-based position through
    /// the formation spec, returning -1 when no slot holds this hero. Needs Form to be set, and a
    /// null heroData matches the first empty slot.
    /// </summary>
    public int GetPositionIndexInParty(HeroData heroData)
    {
        for (int i = 0; i < 5; i++)
        {
            HeroData tHeroData;
            Form.Heroes.TryGetValue(i, out tHeroData);
            if (tHeroData == heroData)
            {
                return GameInstance.Instance.FormationSpecManager.GetFormationPosition(Form.Spec, i) - 1;
            }
        }
        return -1;
    }

    public PartyData(long instanceID)
    {
        this.InstanceID = instanceID;
    }

    /// <summary>
    /// List.Remove takes out only the first occurrence of the id.
    /// </summary>
    public void RemoveFromParty(HeroData heroData)
    {
        heroData.OwnerPartyID = 0;
        HeroInstanceIdList.Remove(heroData.InstanceID);
    }

    public void AddToParty(HeroData heroData)
    {
        this.HeroInstanceIdList.Add(heroData.InstanceID);
        heroData.OwnerPartyID = this.InstanceID;
    }

    /// <summary>
    /// Registers the party under the new id and points every listed hero at it; a party created
    /// with id zero enters PartyMap only through this call.
    /// </summary>
    public void SetInstanceID(long id)
    {
        InstanceID = id;
        GameInstance.Instance.PlayerData.PartyManager.RegisterParty(id, this);

        for (int i = 0; i < HeroInstanceIdList.Count; i++)
        {
            var heroData = GameInstance.Instance.PlayerData.HeroManager.FindById(HeroInstanceIdList[i]);
            heroData.OwnerPartyID = id;
        }
    }

    public void UpdateDungeonTime()
    {
        var now = TimeManager.Now();

        for (var i = 0; i < HeroInstanceIdList.Count; i++)
        {
            if (HeroInstanceIdList[i] == 0)
                continue;
            var hero = GameInstance.Instance.PlayerData.HeroManager.FindById(HeroInstanceIdList[i]);
            hero.LastDungeonTime = now;

        }
    }
}

public class PartyDataManager
{
    /// <summary>
    /// Width of every track row; rows are sized in the constructor, so a later change affects only
    /// managers built afterward.
    /// </summary>
    public static int UltimateMaxPartyCount = 16;
    public Dictionary<long, PartyData> PartyMap = new Dictionary<long, PartyData>();
    /// <summary>
    /// A true flag means the track at that index is taken.
    /// </summary>
    public Dictionary<PartyType, List<bool>> PartyAssignTable = new Dictionary<PartyType, List<bool>>();

    // Each party type has its dungeon tracks, all free at first.
    public PartyDataManager()
    {
        foreach (PartyType type in Enum.GetValues(typeof(PartyType)))
        {
            PartyAssignTable[type] = new List<bool>(new bool[UltimateMaxPartyCount]);
        }
    }

    public bool IsEmpty(PartyType type)
    {
        return this.PartyCount(type) == 0;
    }

    public int PartyCount(PartyType dungeonType)
    {
        int count = 0;

        foreach (var pair in PartyMap)
        {
            if (pair.Value.TargetDungeonType == dungeonType)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Logs an exception and keeps a party that still has heroes, so heroes must be removed first;
    /// otherwise the party leaves PartyMap and its track is freed for reuse.
    /// </summary>
    public void RemoveParty(long instanceID)
    {
        PartyData party = null;
        if (PartyMap.TryGetValue(instanceID, out party))
        {
            if (party.HeroCount > 0)
            {
                LoggerLT.Exception("[PartyManager] Failed to remove party : not-empty");
                return;
            }

            PartyMap.Remove(instanceID);
            PartyAssignTable[party.TargetDungeonType][party.DungeonTrackIndex] = false;
        }
        else
        {
            LoggerLT.Exception("[PartyManager] Failed to remove party : non-existent party");
        }
    }

    // 지역 던전, 매몰지 던전 사용
    // dungeonTrackIndex < 0: the first free track
    public PartyData CreateParty(long instanceID, PartyType partyType, List<HeroData> heroes, StageSpec stageSpec, int dungeonTrackIndex = -1, long formationID = 0, ItemGenBaseSpec helpItem = null)
    {
        PartyData party = CreateParty(instanceID, partyType, dungeonTrackIndex, formationID);
        if (party == null)
        {
            return null;
        }

        party.TargetStageSpec = stageSpec;

        for (int i = 0; i < heroes.Count; ++i)
        {
            if (heroes[i] != null)
            {
                party.AddToParty(heroes[i]);

                if (party.Form != null)
                {
                    heroes[i].Parameters.SetFormationBuff(party.Form.Spec);
                }
                
                heroes[i].Parameters.SetPartyBuffPassiveSkillValue(heroes);
                heroes[i].Parameters.SetItemBuff(helpItem);
            }
        }

        if (helpItem != null)
        {
            MainQuestProcedure.UpdateQuestProgress(Inn.Network.API.Definitions.Spec.PubRareRequestMissionType.Dungeon, "Dungeon");
        }

        return party;
    }

    /// <summary>
    /// With a negative index the first free track is taken; example: flags true, true, false give
    /// track 2. An explicit index is marked taken without a check, and one past the row width
    /// throws.
    /// </summary>
    public PartyData CreateParty(long instanceID, PartyType partyType, int dungeonTrackIndex, long formationInstanceID = 0)
    {
        PartyData party = new PartyData(instanceID);

        List<bool> trackList = PartyAssignTable[partyType];
        if (dungeonTrackIndex < 0)
        {
            for (int i = 0; i < trackList.Count; ++i)
            {
                if (false == trackList[i])
                {
                    dungeonTrackIndex = i;
                    break;
                }
            }
        }

        if (dungeonTrackIndex < 0)
        {
            LoggerLT.Exception("[Party] Failed to create new party : no empty dungeon track");
            return null;
        }

        party.TargetDungeonType = partyType;
        party.DungeonTrackIndex = dungeonTrackIndex;
        trackList[dungeonTrackIndex] = true;

        // Parties with id zero stay out of PartyMap until SetInstanceID registers them.
        if (party.InstanceID != 0)
        {
            PartyMap[party.InstanceID] = party;
        }

        party.Form = GameInstance.Instance.PlayerData.FormationDataManager.FindPartyByInstanceID(formationInstanceID);

        return party;
    }

    public void RegisterParty(long instanceID, PartyData party)
    {
        PartyMap[instanceID] = party;
    }

    public PartyData FindByID(long instanceID)
    {
        PartyData result = null;
        if (PartyMap.TryGetValue(instanceID, out result))
        {
            return result;
        }

        throw new Exception("Failed to find partyID : " + instanceID);
    }

    /// <summary>
    /// Returns whichever matching party the dictionary enumerates first, or null when none matches.
    /// </summary>
    public PartyData FindPartyData(PartyType type)
    {
        foreach (var pair in PartyMap)
        {
            if (pair.Value.TargetDungeonType == type)
            {
                return pair.Value;
            }
        }

        return null;
    }
}
