/*
 * Finds where an advent point total stands among a reward group's steps. NextRewardSpec picks the
 * first unreached step in list order, and CurrRewardSpec derives the last reached step from it.
 * Both read the full spec list from the loader on every access and filter it by RewardGroupID.
 */
using Inn.Base.Common.Spec;
using Inn.Network.API.Definitions.Spec;
using System.Collections.Generic;

public class AdventRewardServerSpecManager {
    private ISpecLoader<AdventRewardSpec> specManager;

    public AdventRewardServerSpecManager(ISpecLoader<AdventRewardSpec> manager) {
        this.specManager = manager;
    }
    /// <summary>
    /// 해당 포인트로 보상을 받을 수 있는 최대 스펙
    /// </summary>
    /// <param name="adventPoint"></param>
    /// <param name="adventGroupID"></param>
    /// <returns></returns>
    public AdventRewardSpec CurrRewardSpec(long adventPoint, int adventGroupID) {
        AdventRewardSpec _next = NextRewardSpec(adventPoint, adventGroupID);
        // When no step is unreached, NextRewardSpec falls back to RewardID 1, so a fallback that
        // is already reached means every step is done and the highest RewardID wins. With steps 1
        // to 3 at 100, 300 and 600 points, listed in that order, 700 points returns step 3.
        if (_next != null && _next.AchievePoint <= adventPoint) {
            AdventRewardSpec _top = _next;
            foreach (var _spec in AllSpecs.FindAll(x => x.RewardGroupID == adventGroupID)) {
                if (_spec.RewardID > _top.RewardID)
                    _top = _spec;
            }
            return _top;
        }
        // With 350 points the next step is RewardID 3, so RewardID 2 is returned. Below 100 points
        // the next step is RewardID 1, and a placeholder with RewardID 0 stands for nothing
        // reached.
        if (NextRewardSpec(adventPoint, adventGroupID).RewardID > 1)
            return AllSpecs.Find(x => x.RewardGroupID == adventGroupID && x.RewardID == NextRewardSpec(adventPoint, adventGroupID).RewardID - 1);
        else {
            return new AdventRewardSpec() { RewardGroupID = adventGroupID, RewardID = 0 };
        }
    }

    /// <summary>
    /// 다음 보상 스펙을 반환함
    /// </summary>
    /// <param name="adventPoint"></param>
    /// <param name="adventGroupID"></param>
    /// <returns></returns>
    public AdventRewardSpec NextRewardSpec(long adventPoint, int adventGroupID) {
        AdventRewardSpec _result = AllSpecs.Find(x => x.RewardGroupID == adventGroupID && x.RewardID == 1);

        var _adventRewardSpec_list = AllSpecs.FindAll(x => x.RewardGroupID == adventGroupID);

        for (int i = 0; i < _adventRewardSpec_list.Count; i++) {
            var _adventRewardSpec = _adventRewardSpec_list[i];

            if (_adventRewardSpec.AchievePoint > adventPoint) {
                _result = _adventRewardSpec;
                break;
            }
        }
        return _result;
    }

    public List<AdventRewardSpec> AllSpecs {
        get { return specManager.GetAllSpecList(); }
    }
}
