/*
 * Drives the floating item icons of the blacksmith event scene. SetTargetItemAndMaterials, or
 * SetDisassembleMaterials with no target, spawns at most ten material icons and an optional target
 * icon above the anvil in render-texture space. It runs their material movement, waits until all
 * have stopped, and then keeps only the first icon. MoveItemFromInitToTargetPosition and Hit then
 * animate that remaining icon, and DestroyIcons removes whatever is left. All coroutines run on
 * the blacksmith room actor given to the constructor.
 */
using Inn.Network.API.Definitions.ItemGen;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlacksmithEventUIIconControl
{
    #region Field
    private BlacksmithRoom_01_Actor blacksmithRoomActor;
    private List<BlacksmithEventUIIcon> iconList = new List<BlacksmithEventUIIcon>();
    private Vector3 movementTargetPosition;
    private Vector3 movementInitPosition;
    /// <summary>
    /// The icon that MoveItemFromInitToTargetPosition moves and that Hit reaches through
    /// iconList[0]. When no target item is given, it becomes the first material icon.
    /// </summary>
    private BlacksmithEventUIIcon targetItemIcon;
    #endregion

    #region Constructor
    public BlacksmithEventUIIconControl(BlacksmithRoom_01_Actor blacksmithRoomActor)
    {
        this.blacksmithRoomActor = blacksmithRoomActor;
    }
    #endregion

    #region Procedure
    public IEnumerator SetDisassembleMaterials(ItemInstance[] toDisassembleList)
    {
        yield return blacksmithRoomActor.StartCoroutine(SetTargetItemAndMaterials(null, toDisassembleList));
        yield break;
    }

    public IEnumerator SetTargetItemAndMaterials(ItemInstance targetItemInstance, ItemInstance[] materials)
    {
        iconList.Clear();

        // Icons start 1.2 above and stop 0.3 above a point offset from the anvil top. Both points
        // are then converted from world space to the main render texture as seen by the event
        // camera.
        var anvilTopPos = blacksmithRoomActor.AnvilControl.AnvilTop.position + new Vector3(0.2f, -0.1f, 0f);
        movementTargetPosition = anvilTopPos;
        movementInitPosition = movementTargetPosition;
        movementInitPosition.y += 1.2f;
        movementTargetPosition.y += 0.3f;

        var eventCam = GameInstance.Instance.GlobalObjects.InnEventCameraControl.InnEventCamera;
        movementInitPosition = UiProcedure.WorldToMainRenderTextureRelative(movementInitPosition, eventCam);
        movementTargetPosition = UiProcedure.WorldToMainRenderTextureRelative(movementTargetPosition, eventCam);

        // The icon count is the sum of the stack counts, capped at 10. For example, stacks of 4
        // and 9 give 13, which is cut to 10.
        int totalMaterialCount = 0;
        for (int i = 0; i < materials.Length; i++)
        {
            totalMaterialCount += materials[i].StackCount;
        }
        if (totalMaterialCount > 10)
            totalMaterialCount = 10;

        // Depth starts three per icon above the render texture depth. Each material icon gets 3
        // less than the one before it, and the target gets 5 above the first, so earlier icons
        // hold higher depth values.
        int depth = GameInstance.Instance.GlobalObjects.InnEventCameraControl.InnEventCamera.targetTexture.depth
            + (totalMaterialCount * 3);
        if (targetItemInstance != null)
        {
            targetItemIcon = CreateIconSprite(targetItemInstance.BaseSpec, depth + 5);
            targetItemIcon.SetPosition(movementInitPosition);
            iconList.Add(targetItemIcon);
        }
        else targetItemIcon = null;
        for (int i = 0; i < totalMaterialCount; ++i)
        {
            // Picks a random material and retries the same index when its stack is empty. Each
            // spawned icon lowers one stack by one. Because the capped count never exceeds the
            // total stack, a non-empty stack always remains until the loop ends.
            ItemInstance candidateMaterial = materials[GameInstance.Instance.RandomGenerator.Next() % materials.Length];
            if (candidateMaterial.StackCount == 0)
            {
                //Retry this index
                --i;
            }
            else
            {
                candidateMaterial.SetStackCount(candidateMaterial.StackCount - 1);
                var icon = CreateIconSprite(candidateMaterial.BaseSpec, depth);
                // The start angles are spread evenly over 360 degrees; with 4 icons they are 0,
                // 90, 180 and 270. The last argument tells the icon whether a target item exists.
                blacksmithRoomActor.StartCoroutine(icon.MoveAsMaterial(movementInitPosition, 360f * i / totalMaterialCount, targetItemIcon != null));
                iconList.Add(icon);
                depth -= 3;
            }
        }
        if (targetItemIcon == null)
        {
            targetItemIcon = iconList[0];
        }

        yield return blacksmithRoomActor.StartCoroutine(WaitForIconMovement());
    }

    /// <summary>
    /// Polls once per frame until no icon reports IsMoving, then destroys every icon except
    /// iconList[0], which is the target or the first material.
    /// </summary>
    private IEnumerator WaitForIconMovement()
    {
        while (true)
        {
            bool allStopped = true;
            for(int i = 0; i < iconList.Count; i++)
            {
                if(iconList[i].IsMoving)
                {
                    allStopped = false;
                    break;
                }
            }
            if (allStopped) break;
            yield return null;
        }
        DestroyIconsExceptFirst();
    }

    public IEnumerator MoveItemFromInitToTargetPosition()
    {
        yield return blacksmithRoomActor.StartCoroutine(targetItemIcon.Move(movementInitPosition, movementTargetPosition, 0f));
    }

    public IEnumerator Hit(System.Action hitAction, bool isLastHit)
    {
        var firstIcon = iconList[0];
        yield return blacksmithRoomActor.StartCoroutine(firstIcon.Hit(hitAction, isLastHit));
    }

    #endregion

    #region Private Methods
    private BlacksmithEventUIIcon CreateIconSprite(ItemGenBaseSpec spec, int frontDepth)
    {
        var instance = CommonProcedure.CreateInstance<BlacksmithEventUIIcon>(
            "UI2/BlacksmithEvent/BlacksmithEventItemIcon");
        CommonProcedure.SetParent(
            GameInstance.Instance.GlobalObjects.InnEventCameraControl.InnEventControlUI.CameraTargetTexture.gameObject,
            instance.gameObject);
        instance.Init(spec, frontDepth);
        return instance;
    }

    /// <summary>
    /// Index 0 stays alive, so afterwards the list holds only that icon for Hit.
    /// </summary>
    private void DestroyIconsExceptFirst()
    {
        for (int i = 1; i < iconList.Count; ++i)
        {
            GameObject.Destroy(iconList[i].gameObject);
        }
        iconList.RemoveRange(1, iconList.Count - 1);
    }
    #endregion

    public void DestroyIcons()
    {
        for (int i = 0; i < iconList.Count; ++i)
        {
            GameObject.Destroy(iconList[i].gameObject);
        }
        iconList.Clear();
    }
}
