/*
 * Loads the advertisement reward rows and the ad gacha rows. It gives each ad row its own weighted
 * GachaTable, filled with the gacha rows of the same RewardType. After Create, callers look up
 * rows or tables by index or by reward type.
 */
using UnityEngine;
using System.Collections.Generic;
using gartaVel.Engine.Gacha;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class AdvertiseSpecManager {

    private SpecLoader<AdvertiseSpec> specManager;
    private SpecLoader<AdvertiseGachaSpec> gachaManager;

    private List<AdvertiseSpec> specList;
    private List<AdvertiseGachaSpec> gachaSpecList;

	public AdvertiseSpecManager(){}

    public static AdvertiseSpecManager Create()
    {
        AdvertiseSpecManager manager = new AdvertiseSpecManager();
        manager.specManager = new SpecLoader<AdvertiseSpec>("AdvertiseSpec_Data");
        manager.gachaManager = new SpecLoader<AdvertiseGachaSpec>("AdvertiseSpec_Gacha");
        manager.Init();

        return manager;
    }

    void Init()
    {
        specList = specManager.GetAllSpecList();
        gachaSpecList = gachaManager.GetAllSpecList();

        foreach (var spec in specList)
        {
            // Every table shares GameInstance's random generator. A gacha row is added, weighted
            // by GachaValueFrequency, to the table of every ad row with its RewardType.
            spec.GachaTable = new GachaTable<AdvertiseGachaSpec>(GameInstance.Instance.RandomGenerator);

            foreach (var gachaSpec in gachaSpecList.FindAll(x => x.RewardType == spec.RewardType))
            {
                spec.GachaTable.AddItem(gachaSpec, gachaSpec.GachaValueFrequency);
            }
        }
    }

    public List<AdvertiseSpec> AllList
    {
        get{ return specList;}
    }

    public GachaTable<AdvertiseGachaSpec> GetGachaTable(AdsRewardType type)
    {
        // Uses the first ad row of this type. With no such row, Find returns null and reading
        // GachaTable throws.
        return specList.Find(x => x.RewardType == type).GachaTable;
    }

    public AdvertiseSpec FindSpecByIndex(int index)
    {
        return specList.Find(x => x.UniqueIndex == index);
    }

    public AdvertiseSpec FindSpecByType(AdsRewardType type)
    {
        return specList.Find(x => x.RewardType == type);
    }
}
