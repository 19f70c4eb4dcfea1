/*
 * Places one hero exp widget per party member in the pre-placed holders and runs all their gain
 * animations together. GainedExp starts every hero's coroutine on this component. It then yields
 * frame by frame until one full pass finds every widget reporting AllExpGained.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class UiHeroPartyExpResult : MonoBehaviour
{
    public List<GameObject> HeroExpResultHolders;
    List<UiHeroExpResult> heroExpResults;

    public void Init(List<long> heroIdList)
    {
        List<HeroData> heroDataList = new List<HeroData>();
        var heroMgr = GameInstance.Instance.PlayerData.HeroManager;
        for (int i = 0; i < heroIdList.Count; ++i)
        {
            heroDataList.Add(heroMgr.FindById(heroIdList[i]));
        }

        InitHolders(heroDataList);
    }

    public void Init(List<HeroData> heroList)
    {
        InitHolders(heroList);
    }



    void InitHolders(List<HeroData> heroList)
    {
        // hero instance holder
        if (heroList.Count > HeroExpResultHolders.Count)
        {
            throw new System.Exception("too many heroes in party.");
        }

        heroExpResults = new List<UiHeroExpResult>();
        for (int i = 0; i < heroList.Count; ++i)
        {
            var group = UiHeroExpResult.CreateIconObjectUnder(HeroExpResultHolders[i]);
            group.Init(heroList[i]);

            heroExpResults.Add(group);
        }
    }

    public IEnumerator GainedExp(int gainedExp)
    {
        for (int i = 0; i < heroExpResults.Count; ++i)
        {
            var expResult = heroExpResults[i];
            StartCoroutine(expResult.GainExp(gainedExp));
        }

        int checkIndex = 0;

        // Any unfinished widget makes the loop wait one frame and restart the scan at index 0. The
        // loop therefore ends only after a single pass sees every widget done, and an empty party
        // ends it at once.
        while (checkIndex < heroExpResults.Count)
        {
            var expResult = heroExpResults[checkIndex];

            if (expResult.AllExpGained == false)
            {
                yield return null;
                checkIndex = 0;
                continue;
            }

            ++checkIndex;
        }
    }
}
