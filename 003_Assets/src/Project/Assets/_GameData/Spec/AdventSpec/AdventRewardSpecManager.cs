/*
 * Loads the advent reward tiers and chooses the current and next tiers. Each choice compares the
 * active advent group and the player's AdventPoint with each tier's AchievePoint. CurrRewardSpec
 * is worked out from NextRewardSpec.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Network.API.Definitions.Spec;

public class AdventRewardSpecManager {

    private SpecLoader<AdventRewardSpec> specManager;
    private List<AdventRewardSpec> specList = new List<AdventRewardSpec>();

    public AdventRewardSpecManager()
    {
    }

    public static AdventRewardSpecManager Create()
    {
        AdventRewardSpecManager specManager = new AdventRewardSpecManager();
        specManager.specManager = new SpecLoader<AdventRewardSpec>("AdventSpec_Reward");

        specManager.Init();

        return specManager;
    }

    private void Init()
    {
        List<AdventRewardSpec> listspec = specManager.GetAllSpecList();

        foreach (var spec in listspec)
        {
            specList.Add(spec);
        }
    }

    public AdventRewardSpec CurrRewardSpec
    {
        get
        {
            // The current tier is the one whose RewardID sits one below the next tier in the same
            // group. For example, with 150 points and tiers ID 1 at 100 and ID 2 at 200, the next
            // tier is ID 2 and the current tier is ID 1.
            AdventRewardSpec next = NextRewardSpec;
            if(next != null && next.RewardID > 1)
                return specList.Find(x => x.RewardGroupID == next.RewardGroupID && x.RewardID == next.RewardID - 1);

            // With no next tier, or when the next tier is ID 1, the result is an empty new spec
            // rather than null.
            return new AdventRewardSpec();
        }
    }

    public AdventRewardSpec NextRewardSpec
    {
        get
        {
            AdventRewardSpec reward = null;
            // Takes the first tier in table order whose AchievePoint is above the player's points,
            // so tiers are expected in ascending order. Returns null once every tier is reached,
            // or when no advent is active.
            List<AdventRewardSpec> list = specList.FindAll(x => x.RewardGroupID == GameInstance.Instance.AdventSpecManager.AdventGroupID);

            for(int i = 0; i < list.Count; i++)
            {
                AdventRewardSpec spec = list[i];
                if(spec.AchievePoint > GameInstance.Instance.PlayerData.AccountData.AdventPoint)
                {
                    reward = spec; 
                    break;
                }
            }

            return reward;
        }
    }

    public List<AdventRewardSpec> AllSpecs
    {
        get{ return specList; }
    }
}
