using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

/// <summary>
/// The levels of the tower: the inn's floors (1 and up), its decorations and the levels below ground, by instance id.
/// </summary>
public class LevelDataManager : MonoBehaviour
{
    public Dictionary<long, LevelData> LevelIdMap = new Dictionary<long, LevelData>();

    // decoration levels have no server instance id
    private List<LevelData> decorationLevels = new List<LevelData>();

    private IEnumerable<LevelData> AllLevels
    {
        get { return LevelIdMap.Values.Concat(decorationLevels); }
    }

    /// <summary>
    /// Number of the inn's floors above the ground
    /// </summary>
    public int InnLevelCount
    {
        get { return LevelIdMap.Values.Count(x => x.IsInnLevel && x.IsDecoLevel == false && x.Floor > 0); }
    }

    /// <summary>
    /// Number of event levels (below the ground)
    /// </summary>
    public int EventLevelCount
    {
        get { return LevelIdMap.Values.Count(x => x.Spec.Type == LevelType.Event); }
    }

    /// <summary>
    /// Instance ids of the inn's levels
    /// </summary>
    public List<long> InnLevelData
    {
        get { return LevelIdMap.Values.Where(x => x.IsInnLevel && x.IsDecoLevel == false).Select(x => x.InstanceID).ToList(); }
    }

    // Each level applies its rendering state once its status has changed (the camera's moves)
    void Update()
    {
        ForEachLevelData(lvData => lvData.Update());
    }

    public LevelData FindLevel(LevelType type)
    {
        return LevelIdMap.Values.FirstOrDefault(x => x.Spec.Type == type);
    }

    public LevelData FindById(long instanceID)
    {
        LevelData lvData = null;
        LevelIdMap.TryGetValue(instanceID, out lvData);
        return lvData;
    }

    public bool IsVaildLevelId(long instanceID)
    {
        return LevelIdMap.ContainsKey(instanceID);
    }

    public void ForEachLevelData(Action<LevelData> action)
    {
        foreach (var lvData in AllLevels.ToList())
        {
            action(lvData);
        }
    }

    /// <summary>
    /// Inn levels a hero can walk into from outside: they have a door and room left
    /// </summary>
    public List<LevelData> GetLevelsThatCanBeEnteredFromInventory()
    {
        return LevelIdMap.Values
            .Where(x => x.IsInnLevel && x.IsDecoLevel == false && x.IsRestrictedRandomAccess == false)
            .Where(x => x.Spec.FeatureTypes.Contains(LevelFeatureType.Door) && x.HasRoom)
            .ToList();
    }

    /// <summary>
    /// A lobby with nothing above it shows its ceiling, which fades too
    /// </summary>
    public bool NeedFaderForCeil(LevelData lvData)
    {
        if (lvData == null || lvData.Spec.Type != LevelType.Lobby)
        {
            return false;
        }

        return LevelIdMap.Values.Any(x => x.IsInnLevel && x.Floor > lvData.Floor) == false;
    }

    /// <summary>
    /// Adds a level at a floor; the inn floors from there up move one floor up.
    /// </summary>
    public IEnumerator AddLevelDataAt(LevelData lvData, int floor)
    {
        if (floor > 0)
        {
            var levelsAbove = LevelIdMap.Values.Where(x => x.IsInnLevel && x.Floor >= floor).ToList();
            foreach (var level in levelsAbove)
            {
                level.Floor++;
                GameInstance.Instance.LevelActorManager.MoveLevelActor(level, level.Floor);
            }
        }

        yield return GameInstance.Instance.LevelActorManager.StartCoroutine(AddLevelDataExplicitlyAt(lvData, floor));
    }

    /// <summary>
    /// Adds a level at the floor it names, moving no other level; it is found once its actor stands.
    /// </summary>
    public IEnumerator AddLevelDataExplicitlyAt(LevelData lvData, int floor)
    {
        lvData.Floor = floor;

        yield return GameInstance.Instance.LevelActorManager.StartCoroutine(GameInstance.Instance.LevelActorManager.AddLevelActor(lvData, floor));
        LevelIdMap[lvData.InstanceID] = lvData;
    }

    /// <summary>
    /// Adds an inn level above the top floor.
    /// </summary>
    public IEnumerator AddLevelDataAtTop(LevelData lvData)
    {
        int topFloor = 0;
        foreach (var level in LevelIdMap.Values)
        {
            if (level.IsInnLevel && level.Floor > topFloor)
            {
                topFloor = level.Floor;
            }
        }

        yield return GameInstance.Instance.LevelActorManager.StartCoroutine(AddLevelDataExplicitlyAt(lvData, topFloor + 1));
    }

    /// <summary>
    /// Adds the inn's decoration level at a floor (0: the ground, -1: below it); it is found once its actor stands.
    /// </summary>
    public IEnumerator AddInnDecoration(int floor)
    {
        var decoSpecs = GameInstance.Instance.LevelSpec.SpecList
            .Where(x => x.Type == LevelType.Deco && x.LevelCategory == LevelActorGroupType.LevelActorGroup_InnGroup)
            .ToList();
        if (decoSpecs.Count == 0)
        {
            yield break;
        }

        var lvData = new LevelData();
        lvData.Spec = decoSpecs[Math.Min(Math.Abs(floor), decoSpecs.Count - 1)];
        lvData.Name = lvData.Spec.UniqueName;

        yield return GameInstance.Instance.LevelActorManager.StartCoroutine(GameInstance.Instance.LevelActorManager.AddLevelActor(lvData, floor));
        decorationLevels.Add(lvData);
    }

    /// <summary>
    /// Brings the level's NPC (its spec's NpcActorName) into it.
    /// </summary>
    public IEnumerator InitNPCs(LevelData lvData)
    {
        string npcName = lvData.Spec.NpcActorName;
        if (CommonCalculator.IsEmptyOrNoneString(npcName))
        {
            yield break;
        }

        var heroManager = GameInstance.Instance.PlayerData.HeroManager;
        HeroData npc = heroManager.CreateHeroDataWithActor(npcName, ClientConstants.GenerateTempID(), 1, 0, 0, 0, null, false, 0, 0, 0, 0, 0);
        yield return GameInstance.Instance.ActorController.StartCoroutine(heroManager.WaitForActorCreationgDone(npc));

        lvData.AddActor(npc.Actor, ActorFoeType.NPC);
    }

    /// <summary>
    /// Takes a level out of the tower and removes its actor.
    /// </summary>
    public void RemoveLevelData(LevelData lvData)
    {
        if (lvData == null)
        {
            return;
        }

        LevelIdMap.Remove(lvData.InstanceID);
        decorationLevels.Remove(lvData);

        if (lvData.IsInnLevel)
        {
            GameInstance.Instance.LevelActorManager.RemoveInnLevelActor(lvData.LvRendering);
        }
        else
        {
            GameInstance.Instance.LevelActorManager.RemoveDungeonLevelActor(lvData.LvRendering);
        }
    }
}
