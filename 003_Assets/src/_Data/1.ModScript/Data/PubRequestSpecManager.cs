/*
 * Create loads five pub tables: requests, pub level enchant bonuses, and the collecting, acting
 * and playing mission tables. Init then links them. Each collecting row gets five-slot item and
 * count lists. Each request row gets references to its collecting, acting and playing specs, found
 * through the request's type columns, and five-slot drop lists. Every lookup is a linear search
 * that returns the first match or null, and the pub level getters return 0 for a level the enchant
 * table lacks.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// Pub requests: the requests, their mission parts and the pub level bonuses.
/// </summary>
public class PubRequestSpecManager
{
    private SpecLoader<PubRequestSpec> specManager;
    private SpecLoader<PubRequestEnchantSpec> enchantSpecManager;
    private SpecLoader<PubCollectingRequestSpec> collectingSpecManager;
    private SpecLoader<PubActingRequestSpec> actingSpecManager;
    private SpecLoader<PubPlayingRequestSpec> playingSpecManager;

    /// <summary>
    /// requestList is the one list that Init adds to one row at a time; the other four are replaced
    /// with the loaders' lists.
    /// </summary>
    private List<PubRequestSpec> requestList = new List<PubRequestSpec>();
    private List<PubRequestEnchantSpec> enchantList = new List<PubRequestEnchantSpec>();
    private List<PubCollectingRequestSpec> collectingList = new List<PubCollectingRequestSpec>();
    private List<PubActingRequestSpec> actingList = new List<PubActingRequestSpec>();
    private List<PubPlayingRequestSpec> playingList = new List<PubPlayingRequestSpec>();

    public static PubRequestSpecManager Create()
    {
        PubRequestSpecManager manager = new PubRequestSpecManager();
        manager.specManager = new SpecLoader<PubRequestSpec>(SharedConstants.SpecName_PubRequestSpec);
        manager.enchantSpecManager = new SpecLoader<PubRequestEnchantSpec>(SharedConstants.SpecName_PubRequestEnchantSpec);
        manager.collectingSpecManager = new SpecLoader<PubCollectingRequestSpec>(SharedConstants.SpecName_PubRequestBaseSpec);
        manager.actingSpecManager = new SpecLoader<PubActingRequestSpec>(SharedConstants.SpecName_PubRequestActingSpec);
        manager.playingSpecManager = new SpecLoader<PubPlayingRequestSpec>(SharedConstants.SpecName_PubRequestPlayingSpec);

        manager.Init();

        return manager;
    }

    private void Init()
    {
        // The mission lists are filled before the request loop below, because the Find calls there
        // search them; reversing the order would link every request to null.
        enchantList = enchantSpecManager.GetAllSpecList();
        actingList = actingSpecManager.GetAllSpecList();
        playingList = playingSpecManager.GetAllSpecList();

        collectingList = collectingSpecManager.GetAllSpecList();
        // Always five slots, zeros included, so index i of ItemID pairs with index i of Number.
        foreach (var collecting in collectingList)
        {
            collecting.ItemID = new List<int> { collecting.ItemID_01, collecting.ItemID_02, collecting.ItemID_03, collecting.ItemID_04, collecting.ItemID_05 };
            collecting.Number = new List<int> { collecting.Num_01, collecting.Num_02, collecting.Num_03, collecting.Num_04, collecting.Num_05 };
        }

        foreach (var spec in specManager.GetAllSpecList())
        {
            // A type column with no matching UniqueID leaves that reference null; e.g.
            // RequestTypeActing 0 with no acting row of ID 0 gives a null ActingSpec.
            spec.CollectingSpec = FindBaseByIndex(spec.RequestTypeCollecting);
            spec.ActingSpec = FindRareByIndex(spec.RequestTypeActing);
            spec.PlayingSpec = FindEmergencyByIndex(spec.RequestTypePlaying);

            // The drop lists also keep all five slots, zeros included, so DropItemIDs[i] pairs
            // with DropItemCounts[i].
            spec.DropItemIDs = new List<int> { spec.DropItemID1, spec.DropItemID2, spec.DropItemID3, spec.DropItemID4, spec.DropItemID5 };
            spec.DropItemCounts = new List<int> { spec.DropItemCount1, spec.DropItemCount2, spec.DropItemCount3, spec.DropItemCount4, spec.DropItemCount5 };

            requestList.Add(spec);
        }
    }

    public PubRequestSpec FindRequestByIndex(int index)
    {
        // Matches on Id, while the three mission lookups below match on UniqueID.
        return requestList.Find(x => x.Id == index);
    }

    /// <summary>
    /// Collecting request
    /// </summary>
    public PubCollectingRequestSpec FindBaseByIndex(int index)
    {
        return collectingList.Find(x => x.UniqueID == index);
    }

    /// <summary>
    /// Acting (rare) request
    /// </summary>
    public PubActingRequestSpec FindRareByIndex(int index)
    {
        return actingList.Find(x => x.UniqueID == index);
    }

    /// <summary>
    /// Playing (emergency) request
    /// </summary>
    public PubPlayingRequestSpec FindEmergencyByIndex(int index)
    {
        return playingList.Find(x => x.UniqueID == index);
    }

    private PubRequestEnchantSpec FindEnchantByPubLevel(int pubLevel)
    {
        // Finds the first row whose PubLevel is exactly equal; a level with no row of its own
        // finds nothing.
        return enchantList.Find(x => x.PubLevel == pubLevel);
    }

    public int GetRequestMax(int pubLevel)
    {
        var spec = FindEnchantByPubLevel(pubLevel);
        // With no enchant row for the level, the request cap is 0.
        return spec == null ? 0 : spec.RequestGainMax;
    }

    public int GetAdditionalRewardGold(int pubLevel)
    {
        var spec = FindEnchantByPubLevel(pubLevel);
        // Each bonus getter repeats the enchant search on its own, so reading all four bonuses
        // searches four times; a missing level gives 0 for each.
        return spec == null ? 0 : spec.AdditionalGold;
    }

    public int GetAdditionalRewardStamina(int pubLevel)
    {
        var spec = FindEnchantByPubLevel(pubLevel);
        return spec == null ? 0 : spec.AdditionalStamina;
    }

    public int GetAdditionalRewardGem(int pubLevel)
    {
        var spec = FindEnchantByPubLevel(pubLevel);
        return spec == null ? 0 : spec.AdditionalGem;
    }

    public int GetAdditionalRewardHonorPoint(int pubLevel)
    {
        var spec = FindEnchantByPubLevel(pubLevel);
        return spec == null ? 0 : spec.AdditionalHonorPoint;
    }
}
