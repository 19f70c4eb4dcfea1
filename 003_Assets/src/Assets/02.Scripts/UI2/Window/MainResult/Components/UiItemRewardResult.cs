/*
 * Shows reward items in pre-placed holders. Init creates blank consumable-style icons, one per
 * expected reward. ShowReward fills them one every 0.1 seconds with clicks off, then turns default
 * clicking on for all of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiItemRewardResult : MonoBehaviour
{
    public List<GameObject> ItemRewardResultHolders;

    List<StandardIconHandler> rewardIcons;

    public void Init(int rewardCount)
    {
        rewardIcons = new List<StandardIconHandler>();

        for (int i = 0; i < rewardCount; ++i)
        {
            var icon = StandardIconHandler.CreateIconObjectUnder(ItemRewardResultHolders[i]);

            icon.ClearAndShowBaseBackgroundImage(HandlerType.Consumable);
            rewardIcons.Add(icon);
        }
    }

    public IEnumerator ShowReward(List<ItemInstance> rewardInfoList)
    {
        // Inside an iterator, this check throws on the first step rather than when ShowReward is
        // called. The list must also be no longer than the count passed to Init.
        if (rewardInfoList.Count > ItemRewardResultHolders.Count)
        {
            throw new System.Exception("too many item rewards.");
        }

        for (int i = 0; i < rewardInfoList.Count; ++i)
        {
            var icon = rewardIcons[i];
            var item = rewardInfoList[i];

            icon.UpdateFrom(item, false);
            icon.SetClickHandlerType(StandardIconClickHandler.NoClick);
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < rewardInfoList.Count; ++i)
        {
            var icon = rewardIcons[i];
            icon.SetClickHandlerType(StandardIconClickHandler.Default);
        }
    }
}
