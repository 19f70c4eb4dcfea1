/*
 * Keeps the client's copy of the player's parties, each mapping formation positions to HeroData,
 * along with the list of owned formation spec IDs. LoadFromServer fills both from account info,
 * resolving hero instance IDs through the hero manager's HeroIdMap. Adding, updating, removing and
 * levelling up go to the server first and change local state only inside the response callback. A
 * party with InstanceID 0 is a temporary, local-only entry, and the static helpers read the
 * manager held by GameInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions;

public class FormationDataManager
{
    List<Party> partyList = new List<Party>();
    List<int> availableFormationIDList = new List<int>();

    public FormationDataManager()
    {
    }

    /// <summary>
    /// Appends to the existing lists without clearing them, and stores the recently used party IDs
    /// for normal, basic arena and honor arena play.
    /// </summary>
    public void LoadFromServer(AccountInfo info)
    {
        foreach (KeyValuePair<long, PartyInfo> each in info.PartyInfo)
        {
            partyList.Add(CreatePartyFromInfo(each.Value));
        }

        foreach (int id in info.FormationInventory)
        {
            availableFormationIDList.Add(id);
        }
        
        RecentPartyID = info.RecentlyUsedFormationID;
        RecentPartyIDOnBasicArena = info.RecentlyUsedFormationIDOnBasicArena;
        RecentPartyIDOnHonorArena = info.RecentlyUsedFormationIDOnHonorArena;
    }
    
    public Party CreatePartyFromInfo(PartyInfo info)
    {
        int specIndex = info.FormationSpecIndex;
        Dictionary<int, long> heroInstanceIDs = info.HeroList;

        Party party = new Party(info.InstanceID, new Dictionary<int, HeroData>(), specIndex);
        
        // Only positions 1 to 9 are read, and positions with no entry or with a hero missing from
        // HeroIdMap are skipped. For example, HeroList {1:100, 4:200, 12:300} with hero 200
        // unknown yields a party holding only position 1.
        for (int i = 1; i <= 9; ++i)
        {
            if (false == heroInstanceIDs.ContainsKey(i))
            {
                continue;
            }

            if( false == GameInstance.Instance.PlayerData.HeroManager.HeroIdMap.ContainsKey(heroInstanceIDs[i]))
            {
                continue;
            }

            HeroData hero = GameInstance.Instance.PlayerData.HeroManager.HeroIdMap[heroInstanceIDs[i]];
            party.Heroes.Add(i, hero);
        }

        return party;
    }

    /// <summary>
    /// Each party gets its own copy of the position dictionary, but the HeroData objects inside are
    /// shared with the source.
    /// </summary>
    public static List<Party> CopyPartyList(List<Party> source)
    {
        List<Party> parties = new List<Party>();

        for (int i = 0; i < source.Count; ++i)
        {
            Party nowParty = source[i];
            var targetHeroes = new Dictionary<int, HeroData>(nowParty.Heroes);
            parties.Add(new Party(nowParty.InstanceID, targetHeroes, nowParty.SpecID));
        }

        return parties;
    }

    /// <summary>
    /// Searches the party list of GameInstance's manager, matching HeroData by reference.
    /// </summary>
    public static bool IsHeroInParty(HeroData hero)
    {
        List<Party> parties = GameInstance.Instance.PlayerData.FormationDataManager.partyList;

        foreach (Party party in parties)
        {
            var partyHeroes = party.Heroes;

            if (partyHeroes.ContainsValue(hero))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True as soon as any one hero is in a party; an empty list gives false.
    /// </summary>
    public static bool IsHeroesInParty(List<HeroData> heroes)
    {
        foreach (HeroData hero in heroes)
        {
            if (true == IsHeroInParty(hero))
            {
                return true;
            }
        }

        return false;
    }
    public void RemoveHeroInParty(HeroData hero)
    {
        List<HeroData> heroes = new List<HeroData>() { hero };
        RemoveHeroesInParty(heroes);
    }

    public void RemoveHeroesInParty(List<HeroData> heroes)
    {
        foreach (HeroData hero in heroes)
        {
            if (true == IsHeroInParty(hero))
            {
                foreach (Party party in partyList)
                {
                    Dictionary<int, HeroData> partyHeroes = party.Heroes;

                    // Removes the hero from both the position map and HeroInstanceIDs, the latter
                    // matched by InstanceID.
                    if (partyHeroes.ContainsValue(hero))
                    {
                        int index = partyHeroes.FirstOrDefault(x => x.Value == hero).Key;
                        partyHeroes.Remove(index);
                        index = party.HeroInstanceIDs.FirstOrDefault(x => x.Value == hero.InstanceID).Key;
                        party.HeroInstanceIDs.Remove(index);
                    }
                }
            }
        }

        // Walks backwards so removals do not shift unvisited entries. Any party left without
        // heroes or IDs is dropped locally, with no server request.
        for (int i = partyList.Count - 1; i >= 0; --i)
        {
            Party nowParty = partyList[i];

            if (nowParty.Heroes.Count == 0 || nowParty.HeroInstanceIDs.Count == 0)
            {
                partyList.Remove(nowParty);
            }
        }
    }

    /// <summary>
    /// Sends the party's spec and hero IDs. When the response arrives, null entries are dropped
    /// from the local list before the callback runs.
    /// </summary>
    public void UpdateParty(Party party, CallbackDelegate callback)
    {
        GameInstance.Instance.Network.Party.Update(party.InstanceID, party.SpecID, party.HeroInstanceIDs, ((responseInfo) =>
        {
            partyList.RemoveAll(x => x == null);
            var targetIndex = partyList.Find(x => x.InstanceID == party.InstanceID);
            targetIndex = GameInstance.Instance.PlayerData.FormationDataManager.CreatePartyFromInfo(responseInfo);

            if (callback != null)
            {
                callback();
            }
        }));
    }

    /// <summary>
    /// The server assigns the instance, and the local list gets a new Party built from the
    /// response, not the object passed in.
    /// </summary>
    public void AddParty(Party party, CallbackDelegate callback)
    {
        GameInstance.Instance.Network.Party.Add(party.SpecID, party.HeroInstanceIDs, ((responseInfo) =>
        {
            Party newParty = GameInstance.Instance.PlayerData.FormationDataManager.CreatePartyFromInfo(responseInfo);
            partyList.Add(newParty);

            if (callback != null)
            {
                callback();
            }
        }));
    }

    /// <summary>
    /// Hands back and removes the party only when exactly one exists; otherwise it returns null and
    /// leaves the list unchanged.
    /// </summary>
    public Party GetBackPartyForTutorial()
    {
        if (partyList.Count == 1)
        {
            var tmp = partyList[0];
            partyList.Clear();
            return tmp;
        }

        return null;
    }

    /// <summary>
    /// Server removal is requested for each saved party, skipping temporary ones with InstanceID 0.
    /// The local list is cleared at once without waiting for the responses.
    /// </summary>
    public void ClearPartyForTutorial()
    {
        foreach (Party party in partyList)
        {
            if (party.InstanceID != 0)
            {
                GameInstance.Instance.Network.Party.Remove(party.InstanceID, ((responseInfo) => { }));
            }
 
        }
        partyList.Clear();
    }
    
    public void RemoveParty(long instanceID, CallbackDelegate callback)
    {
        GameInstance.Instance.Network.Party.Remove(instanceID, ((responseInfo) =>
        {
            partyList.RemoveAll(x => x.InstanceID == instanceID);

            if (callback != null)
            {
                callback();
            }
        }));
    }

    /// <summary>
    /// Only an InstanceID of 0 is accepted; any other value throws.
    /// </summary>
    public void AddTemporaryParty(Party party)
    {
        if (party.InstanceID != 0)
        {
            throw new System.Exception("Only Temporary Formation can be added");
        }

        partyList.Add(party);
    }

    /// <summary>
    /// Throws when no temporary party exists; otherwise removes every party with InstanceID 0.
    /// </summary>
    public void RemoveTemporaryParty()
    {
        if (false == partyList.Exists(x => x.InstanceID == 0))
        {
            throw new System.Exception("There is no Temporary Formation");
        }

        partyList.RemoveAll(x => x.InstanceID == 0);
    }

    /// <summary>
    /// On response, gold is paid from the response data, and the owned spec ID is replaced by the
    /// next one. Every party on that spec moves up too; for example, spec 3 becomes 4 in the
    /// available list and in each party using 3.
    /// </summary>
    public void LevelupFormation(int specID, CallbackDelegate callback)
    {
        GameInstance.Instance.Network.Formation.LevelupFormation(specID, ((response) =>
        {
            #region 소비
            AccountProcedure.Pay(CostType.Gold, response);
            #endregion
            #region 편대 업데이트
            availableFormationIDList.Remove(specID);
            availableFormationIDList.Add(specID + 1);
            foreach (var eachParty in partyList)
            {
                if (eachParty.SpecID == specID)
                {
                    eachParty.SetSpecID(specID + 1);
                }
            }
            #endregion
            if (callback != null)
            {
                callback();
            }
        }));
    }

    public Party FindPartyByInstanceID(long instanceID)
    {
        return partyList.Find(x => x.InstanceID == instanceID);
    }

    /// <summary>
    /// Indexes the list directly, so an index outside 0..Count-1 throws.
    /// </summary>
    public Party FindPartyByIndex(int index)
    {
        return partyList[index];
    }

    /// <summary>
    /// Returns the internal list itself, so changes made by the caller change this manager's state.
    /// </summary>
    public List<int> GetAllAvailableFormation()
    {
        return availableFormationIDList;
    }

    /// <summary>
    /// In each party holding a hero with the same InstanceID, replaces the first matching
    /// position's entry with heroData, so those parties point at the new object.
    /// </summary>
    public void UpdatePartyFromHeroEvolution(HeroData heroData)
    {
        List<Party> parties = partyList.FindAll(x => x.Heroes.Values.Select(y => y.InstanceID).Contains(heroData.InstanceID) == true);

        foreach (Party eachParty in parties)
        {
            int targetIndex = eachParty.Heroes.FirstOrDefault(x => x.Value.InstanceID == heroData.InstanceID).Key;
            eachParty.Heroes[targetIndex] = heroData;
        }
    }

    public int CurrnetPartyCount
    {
        get { return partyList.Count;}
    }

    /// <summary>
    /// These IDs come from LoadFromServer; the setters below only change the local values.
    /// </summary>
    public long RecentPartyID { get; private set; }

    public void SetRecentPartyID(long id)
    {
        RecentPartyID = id;
    }
    
    public long RecentPartyIDOnBasicArena { get; private set; }

    public void SetRecentPartyIDOnBasicArena(long id)
    {
        RecentPartyIDOnBasicArena = id;
    }
    public long RecentPartyIDOnHonorArena { get; private set; }
    
    public void SetRecentPartyIDOnHonorArena(long id)
    {
        RecentPartyIDOnHonorArena = id;
    }
    public delegate void CallbackDelegate();
}
