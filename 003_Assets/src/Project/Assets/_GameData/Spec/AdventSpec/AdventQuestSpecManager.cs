/*
 * Loads three advent quest tables: base quest types, rare quest types and the quests themselves.
 * It links each quest to its base and rare entries through RequestTypeBase and RequestTypeRare.
 * Init fills baseList and rareList before questList, because linking looks up the first two.
 * Lookups afterwards are linear searches over these lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Network.API.Definitions.Spec;

public class AdventQuestSpecManager{

    private SpecLoader<AdventQuestSpec> specManager;
    private SpecLoader<AdventBaseQuestSpec> baseManager;
    private SpecLoader<AdventRareQuestSpec> rareManager;


    private List<AdventQuestSpec> questList = new List<AdventQuestSpec>();
    private List<AdventBaseQuestSpec> baseList = new List<AdventBaseQuestSpec>();
    private List<AdventRareQuestSpec> rareList = new List<AdventRareQuestSpec>();


    public AdventQuestSpecManager()
    {
    }

    public static AdventQuestSpecManager Create()
    {
        AdventQuestSpecManager SpecManager = new AdventQuestSpecManager();
        // The loaders must be set before Init, which reads all three.
        SpecManager.specManager = new SpecLoader<AdventQuestSpec>("AdventSpec_DungeonQuest");
        SpecManager.baseManager = new SpecLoader<AdventBaseQuestSpec>("AdventSpec_QuestTypeBase");
        SpecManager.rareManager = new SpecLoader<AdventRareQuestSpec>("AdventSpec_QuestTypeRare");

        SpecManager.Init();

        return SpecManager;
    }

    private void Init()
    {
        List<AdventBaseQuestSpec> baselistspec = baseManager.GetAllSpecList();

        foreach (var Base in baselistspec)
        {

            // New lists are made for every row, and the five numbered columns are copied into them
            // in order. Position i of ItemID, Num and ShortCut describes the same slot, with slot
            // 0 holding the _01 values.
            Base.ItemID = new List<int>();
            Base.Num = new List<int>();
            Base.ShortCut = new List<int>();

            Base.ItemID.Add(Base.ItemID_01);
            Base.ItemID.Add(Base.ItemID_02);
            Base.ItemID.Add(Base.ItemID_03);
            Base.ItemID.Add(Base.ItemID_04);
            Base.ItemID.Add(Base.ItemID_05);

            Base.Num.Add(Base.Num_01);
            Base.Num.Add(Base.Num_02);
            Base.Num.Add(Base.Num_03);
            Base.Num.Add(Base.Num_04);
            Base.Num.Add(Base.Num_05);

            Base.ShortCut.Add(Base.ShortCut_01);
            Base.ShortCut.Add(Base.ShortCut_02);
            Base.ShortCut.Add(Base.ShortCut_03);
            Base.ShortCut.Add(Base.ShortCut_04);
            Base.ShortCut.Add(Base.ShortCut_05);

            baseList.Add(Base);
        }

        List<AdventRareQuestSpec> ragelistspec = rareManager.GetAllSpecList();

        foreach (var rare in ragelistspec)
        {
            rareList.Add(rare);
        }

        // Quests load last so FindBaseQuestByIndex and FindRareQuestByIndex search lists that are
        // already full. An index with no matching UniqueID leaves baseSpec or rareSpec null.
        List<AdventQuestSpec> listspec = specManager.GetAllSpecList();

        foreach (var quest in listspec)
        {
            quest.baseSpec = FindBaseQuestByIndex(quest.RequestTypeBase);
            quest.rareSpec = FindRareQuestByIndex(quest.RequestTypeRare);
            questList.Add(quest);
        }   
    }

    public AdventQuestSpec FindQuestByIndex(int groupID, int index)
    {
        // The second argument is matched against QuestID, and the group against QuestGroupID.
        return questList.Find(x => x.QuestID == index && x.QuestGroupID == groupID);
    }

    public AdventBaseQuestSpec FindBaseQuestByIndex(int index)
    {
        return baseList.Find(x => x.UniqueID == index);
    }

    public AdventRareQuestSpec FindRareQuestByIndex(int index)
    {
        return rareList.Find(x => x.UniqueID == index);
    }

    /// <summary>
    /// Returns the highest QuestID in the group, for example 7 for IDs 3, 7 and 5. It returns 0 for
    /// an unknown group or when every ID is 0 or below.
    /// </summary>
    public int LastQuestID(int groupID)
    {
        List<AdventQuestSpec> list = questList.FindAll(x => x.QuestGroupID == groupID);

        int lastID = 0;

        foreach(var quest in list)
        {
            if(lastID < quest.QuestID)
            {
                lastID = quest.QuestID;
            }
        }

        return lastID; 
    }

    public List<AdventQuestSpec> FindAllQuestsInGroup(int groupID)
    {
        return questList.FindAll(x => x.QuestGroupID == groupID);
    }
}
