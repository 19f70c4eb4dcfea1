/*
 * Loads main quest specs and the quest-item request table, links each quest to the request specs
 * it refers to, and turns numbered item columns into parallel lists. Init must build the
 * quest-item list first, because FindSpecialRareByIndex searches it while quests are being linked.
 * Init also reads PubRequestSpecManager from GameInstance, so that manager has to exist before
 * Create is called. Lookups scan the lists in order and return null on a miss.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class MainQuestSpecManager
{
    private List<MainQuestSpec> specList = new List<MainQuestSpec>();
    private List<PubQuestItemRequestSpec> specialList = new List<PubQuestItemRequestSpec>();
    
    private SpecLoader<MainQuestSpec> specManager;
    private SpecLoader<PubQuestItemRequestSpec> specialActingSpecManager;

    public static MainQuestSpecManager Create()
    {
        MainQuestSpecManager res = new MainQuestSpecManager();

        res.specManager = new SpecLoader<MainQuestSpec>("PubRequestSpec_Main");

        res.specialActingSpecManager = new SpecLoader<PubQuestItemRequestSpec>("PubRequestSpec_TypeQuestItem");
        
        res.Init();

        return res;
    }

    private void Init()
    {
        specialList = specialActingSpecManager.GetAllSpecList();

        foreach (var special in specialList)
        {
            special.QuestItemIDs = new List<int>();
            special.QuestItemCounts = new List<int>();

            // Only slots whose ID differs from ItemGenBaseSpec.InvalidIndex are copied, which
            // keeps QuestItemIDs and QuestItemCounts index-aligned. For example, valid IDs in
            // slots 1 and 3 give two-entry lists.
            if (special.MaterialItemID1 != ItemGenBaseSpec.InvalidIndex)
            {
                special.QuestItemIDs.Add(special.MaterialItemID1);
                special.QuestItemCounts.Add(special.MaterialItemCount1);
            }
            if (special.MaterialItemID2 != ItemGenBaseSpec.InvalidIndex)
            {
                special.QuestItemIDs.Add(special.MaterialItemID2);
                special.QuestItemCounts.Add(special.MaterialItemCount2);
            }
            if (special.MaterialItemID3 != ItemGenBaseSpec.InvalidIndex)
            {
                special.QuestItemIDs.Add(special.MaterialItemID3);
                special.QuestItemCounts.Add(special.MaterialItemCount3);
            }
            if (special.MaterialItemID4 != ItemGenBaseSpec.InvalidIndex)
            {
                special.QuestItemIDs.Add(special.MaterialItemID4);
                special.QuestItemCounts.Add(special.MaterialItemCount4);
            }
            if (special.MaterialItemID5 != ItemGenBaseSpec.InvalidIndex)
            {
                special.QuestItemIDs.Add(special.MaterialItemID5);
                special.QuestItemCounts.Add(special.MaterialItemCount5);
            }
        }

        foreach (var spec in specManager.GetAllSpecList())
        {
            spec.CollectingSpec = GameInstance.Instance.PubRequestSpecManager.FindBaseByIndex(spec.RequestTypeCollecting);
            spec.ActingSpec = GameInstance.Instance.PubRequestSpecManager.FindRareByIndex(spec.RequestTypeActing);
            spec.PlayingSpec = GameInstance.Instance.PubRequestSpecManager.FindEmergencyByIndex(spec.RequestTypePlaying);
            spec.QuestItemRequestSpec = FindSpecialRareByIndex(spec.RequestTypeQuestItem);

            // Unlike the quest-item lists, all five drop slots are copied, including invalid ones.
            // Both lists therefore always have five entries, and index i pairs slot i+1's ID with
            // its count.
            spec.DropItemCounts = new List<int>();
            spec.DropItemIDs = new List<int>();
            spec.DropItemIDs.Add(spec.DropItemID1);
            spec.DropItemIDs.Add(spec.DropItemID2);
            spec.DropItemIDs.Add(spec.DropItemID3);
            spec.DropItemIDs.Add(spec.DropItemID4);
            spec.DropItemIDs.Add(spec.DropItemID5);

            spec.DropItemCounts.Add(spec.DropItemCount1);
            spec.DropItemCounts.Add(spec.DropItemCount2);
            spec.DropItemCounts.Add(spec.DropItemCount3);
            spec.DropItemCounts.Add(spec.DropItemCount4);
            spec.DropItemCounts.Add(spec.DropItemCount5);

            specList.Add(spec);
        }
    }

    public List<MainQuestSpec> AllSpecs
    {
        get
        {
            return specList;
        }
    }

    public MainQuestSpec FindQuestByIndex(int index)
    {
        // Find returns the first quest with that Id, or null when none has it.
        return specList.Find(x => x.Id == index);
    }

    private PubQuestItemRequestSpec FindSpecialRareByIndex(int index)
    {
        return specialList.Find(x => x.UniqueID == index);
    }

    public MainQuestSpec GetLevelOpenSpec(Inn.Network.API.Definitions.Types.LevelType levelType)
    {
        for (int i = 0; i < specList.Count; i++)
        {
            var spec = specList[i];

            // The enum name is compared with OpenContentValue, except that Laboratory is matched
            // under the string "AlchemyRoom".
            string open = levelType.ToString();
            if (levelType == LevelType.Laboratory)
            {
                open = "AlchemyRoom";
            }

            // Only Contents-type rows count, and the first match in list order is returned.
            if (spec.OpenContentType == MainQuestOpenContentType.Contents)
            {
                if (spec.OpenContentValue == open)
                {
                    return spec;
                }
            }
        }

        return null;
    }
}
