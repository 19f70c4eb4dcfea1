/*
 * Plays the blacksmith room cutscenes for disassembling and upgrading items. Each run calls Init
 * to gather the room, its first NPC and fresh icon and reward helpers, then freezes the NPC and
 * zooms the camera in. It lays out the item icons, moves them to the anvil and plays four hammer
 * hits that heat the anvil. It then shows the results, zooms back out, returns the NPC to its
 * tactics, cools the anvil and calls the callback. The two public coroutines share these steps and
 * differ only in which icons are set up and which rewards are shown.
 */
using System.Collections;
using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

/// <summary>
/// Holds no state between runs beyond what Init overwrites, so each event must start with Init.
/// </summary>
public class BlacksmithEventControl
{
    BlacksmithEventCameraControl cameraControl;
    BlacksmithEventUIIconControl iconControl;
    LevelData blacksmithRoom;
    BlacksmithRoom_01_Actor blacksmithRoomActor;
    HeroActor blacksmithNPCActor;
    BlacksmithEventRewardIconControl rewardControl;

    /// <summary>
    /// resultMaterials maps an item id to a count, and each pair becomes a misc item icon in the
    /// reward display.
    /// </summary>
    public IEnumerator Disassemble(ItemInstance[] toDisassembleList, Dictionary<int, int> resultMaterials, System.Action callback)
    {
        Init();
        yield return blacksmithRoomActor.StartCoroutine(blacksmithRoomActor.WaitForEventTextureLoading());

        ReadyActor();
        blacksmithNPCActor.actionControl.PlayAnimation("BStand_01");

        // 카메라 동작..
        float cameraZoomInTime = 1.5f;
        bool cameraMoveInDone = false;
        // The handler is added on each run and only flips the local flag that the later wait loop
        // polls.
        cameraControl.OnCamerMoveInDone += () => { cameraMoveInDone = true; };
        // The zoom runs alongside the icon setup; the code only waits for it after the icons are
        // placed.
        cameraControl.BeginCameraWork(blacksmithRoom, cameraZoomInTime, OnEventSkipped);

        cameraControl.ShowFocusEffect();
        yield return new WaitForSeconds(1f);

        // 아이템 아이콘 처리 ..
        yield return blacksmithRoomActor.StartCoroutine(iconControl.SetDisassembleMaterials(toDisassembleList));

        // 카메라 대기.
        while (!cameraMoveInDone) { yield return new WaitForSeconds(0.1f); }

        yield return new WaitForSeconds(0.2f);

        // 분해 할꺼에요~
        yield return blacksmithRoomActor.StartCoroutine(iconControl.MoveItemFromInitToTargetPosition());

        yield return blacksmithRoomActor.StartCoroutine(HitHitHitHit());

        rewardControl.ShowRewardMaterials(resultMaterials);

        cameraControl.HideFocusEffect();

        // 아이템 움직이는거 보시라고.
        yield return blacksmithRoomActor.StartCoroutine(rewardControl.WaitForLastIconMoveBegun());

        float cameraZoomOutTime = 1.5f;
        bool cameraMoveOutDone = false;
        cameraControl.OnCamerMoveOutDone += () => { cameraMoveOutDone = true; };
        cameraControl.FinCameraWork(cameraZoomOutTime);

        // 카메라 대기.
        while (!cameraMoveOutDone) { yield return null; }

        RestoreActor();

        Finish();

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Shows the target item and its materials going in and a single resultItem icon coming out.
    /// </summary>
    public IEnumerator Upgrade(ItemInstance targetItem, ItemInstance resultItem, ItemInstance[] materials, System.Action callback)
    {
        Init();
        yield return blacksmithRoomActor.StartCoroutine(blacksmithRoomActor.WaitForEventTextureLoading());

        ReadyActor();
        blacksmithNPCActor.actionControl.PlayAnimation("BStand_01");

        // 카메라 동작..
        float cameraZoomInTime = 1.5f;
        bool cameraMoveInDone = false;
        cameraControl.OnCamerMoveInDone += () => { cameraMoveInDone = true; };
        cameraControl.BeginCameraWork(blacksmithRoom, cameraZoomInTime, OnEventSkipped);

        cameraControl.ShowFocusEffect();
        yield return new WaitForSeconds(1f);

        // 아이템 아이콘 처리 ..
        yield return blacksmithRoomActor.StartCoroutine(iconControl.SetTargetItemAndMaterials(targetItem, materials));

        // 카메라 대기.
        while (!cameraMoveInDone) { yield return new WaitForSeconds(0.1f); }

        yield return blacksmithRoomActor.StartCoroutine(iconControl.MoveItemFromInitToTargetPosition());

        yield return blacksmithRoomActor.StartCoroutine(HitHitHitHit());

        rewardControl.ShowRewards(new List<ItemInstance> { resultItem });

        cameraControl.HideFocusEffect();

        // 아이템 움직이는거 보시라고.
        yield return blacksmithRoomActor.StartCoroutine(rewardControl.WaitForLastIconMoveBegun());

        float cameraZoomOutTime = 1.5f;
        bool cameraMoveOutDone = false;
        cameraControl.OnCamerMoveOutDone += () => { cameraMoveOutDone = true; };
        cameraControl.FinCameraWork(cameraZoomOutTime);

        // 카메라 대기.
        while (!cameraMoveOutDone) { yield return null; }

        RestoreActor();

        Finish();

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Plays the start swing to its end, then four loop swings each paired with an icon hit; the
    /// delegate runs inside Hit before the loop advances, so it reads the current i, heating the
    /// anvil to levels 1 through 4.
    /// </summary>
    private IEnumerator HitHitHitHit()
    {
        blacksmithNPCActor.actionControl.PlayAnimation("SkillStart_01");

        while (blacksmithNPCActor.actionControl.IsPlaying("SkillStart_01"))
        {
            yield return null;
        }

        for (int i = 1; i <= 4; ++i)
        {
            blacksmithNPCActor.actionControl.PlayAnimation("SkillLoop_01");
            yield return blacksmithRoomActor.StartCoroutine(iconControl.Hit(delegate
            {
                blacksmithRoomActor.AnvilControl.SetAnvilHot(i);
            }, i == 4));
        }

        // Icons are destroyed after the fourth hit, which leaves them flattened, and before the
        // end swing plays.
        iconControl.DestroyIcons();

        blacksmithNPCActor.actionControl.PlayAnimation("SkillEnd_01");
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// The room's first NPC is taken as the blacksmith, and it is the only hero passed to the
    /// room's event setup.
    /// </summary>
    private void Init()
    {
        blacksmithRoom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.BlacksmithRoom);
        blacksmithRoomActor = blacksmithRoom.LvRendering as BlacksmithRoom_01_Actor;
        blacksmithNPCActor = blacksmithRoom.NpcActors[0];
        iconControl = new BlacksmithEventUIIconControl(blacksmithRoomActor);
        rewardControl = new BlacksmithEventRewardIconControl(blacksmithRoomActor);
        cameraControl = GameInstance.Instance.GlobalObjects.InnEventCameraControl.BlacksmithControl;

        var datas = new System.Collections.Generic.List<HeroData>();
        datas.Add( blacksmithNPCActor.HeroData);
        blacksmithRoomActor.InitilizeEvent(datas);
    }

    /// <summary>
    /// Resets the anvil heat to level 0 before the room's event teardown.
    /// </summary>
    private void Finish()
    {
        blacksmithRoomActor.AnvilControl.SetAnvilHot(0);
        blacksmithRoomActor.FinalizeEvent();
    }

    /// <summary>
    /// Stops the NPC's tactics and picking so nothing moves or selects it during the cutscene;
    /// RestoreActor reverses this.
    /// </summary>
    private void ReadyActor()
    {
        blacksmithNPCActor.Tactics.StopTactics();
        blacksmithNPCActor.TavernHeadEvent.ClearAll();
        blacksmithNPCActor.DisablePicking();
    }

    private void RestoreActor()
    {
        blacksmithNPCActor.HeroData.StartTactics();
        blacksmithNPCActor.EnablePicking();
    }

    private void OnEventSkipped()
    {
    }
}
