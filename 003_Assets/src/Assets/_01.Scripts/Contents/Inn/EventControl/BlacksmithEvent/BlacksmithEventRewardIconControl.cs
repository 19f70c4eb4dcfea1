/*
 * Turns forge results into reward icons that burst from just above the anvil top. It sets a flag
 * through a timed event once the last icon's move has begun, and the cutscene polls that flag
 * through WaitForLastIconMoveBegun.
 */
using System.Collections;
using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class BlacksmithEventRewardIconControl
{
    /// <summary>
    /// A new instance is made per event, so this starts false; ShowRewardMaterials also resets it
    /// before showing icons.
    /// </summary>
    bool lastIconMoveBegun = false;
    BlacksmithRoom_01_Actor blacksmithRoomActor;

    public BlacksmithEventRewardIconControl(BlacksmithRoom_01_Actor blacksmithRoomActor)
    {
        this.blacksmithRoomActor = blacksmithRoomActor;
    }

    public void ShowRewardMaterials(Dictionary<int, int> resultMaterials)
    {
        List<ItemInstance> targetItems = new List<ItemInstance>();
        Dictionary<int, int>.Enumerator e = resultMaterials.GetEnumerator();
        while (e.MoveNext())
        {
            KeyValuePair<int, int> pair = e.Current;
            // The dictionary key is passed as the item id and the value as the stack count.
            targetItems.Add(GameInstance.Instance.ItemGenSpec.CreateMiscItem(pair.Key, pair.Value));
        }

        lastIconMoveBegun = false;
        ShowRewards(targetItems);
    }

    public void ShowRewards(List<ItemInstance> targetItems)
    {
        Vector3 beginPos = blacksmithRoomActor.AnvilControl.AnvilTop.gameObject.transform.position;
        beginPos.y += 0.3f; // 효과 발동 높이보다 조금 높이 ( 5 Pixel )

        blacksmithRoomActor.AnvilControl.AfterAnvilHot();

        var totalDelay = BlacksmithEventRewardIconHandler.ShowIcons(targetItems, beginPos);
        // totalDelay is the icon handler's delay until the last icon starts moving, so the flag
        // flips at that moment.
        GameInstance.Instance.InGameTimeEventManager.RegisterInstantEvent(totalDelay, () => { lastIconMoveBegun = true; });
    }

    public IEnumerator WaitForLastIconMoveBegun()
    {
        while (!lastIconMoveBegun)
        {
            yield return null;
        }
    }
}
