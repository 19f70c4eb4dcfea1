/*
 * Shared Unity helpers used across the game. They instantiate prefabs from Resources or from
 * prefab objects, and create empty objects with components. Several helpers attach objects under a
 * parent at zero local position while keeping the child's local scale. Other helpers tint
 * renderers, and one pulls a position back inside a rectangle set around a level origin. The rest
 * build chains of shortage popups, where inventory extension goes through confirmation, gem checks
 * and a network request before local state changes.
 */
using UnityEngine;
using gartaVel.Engine.Log;
using gartaVel.socket4u1hp.Common;
using LathGames.Scripts.UI;
using LathGames.Scripts.Service;
using Inn.Network.API.Definitions.Types;

public class CommonProcedure
{
    /// <summary>
    /// With no parent the child stays where it is; only its local rotation is reset.
    /// </summary>
    public static void SetParent(GameObject parent, GameObject child)
    {
        if (parent != null)
        {
            SetParentWithoutRotation(parent, child);
        }
        child.transform.localRotation = Quaternion.identity;
    }
    /// <summary>
    /// Reparents first, then sets local rotation to the child's world rotation after the move
    /// multiplied by the parent's rotation.
    /// </summary>
    public static void SetParentWithMergedRotation(GameObject parent, GameObject child)
    {
        SetParentWithoutRotation(parent, child);
        child.transform.localRotation = child.transform.rotation * parent.transform.rotation;
    }
    /// <summary>
    /// Assigning transform.parent keeps the world transform, which changes localScale under a
    /// scaled parent. The scale is saved first and restored after the move, and the position is
    /// snapped to the parent's origin.
    /// </summary>
    public static void SetParentWithoutRotation(GameObject parent, GameObject child)
    {
        Vector3 scale = child.transform.localScale;
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = scale;
    }

    /// <summary>
    /// Returns null when the path loads nothing or is not a GameObject. A load that throws is
    /// logged twice, once by each logger.
    /// </summary>
    public static GameObject CreateInstance(string path)
    {
        GameObject prefabObject = null;

        try
        {
            prefabObject = Resources.Load(path) as GameObject;
        }
        catch (System.Exception)
        {
            DebugLath.LogError("Failed to load resource : " + path);
        }

        if (prefabObject == null)
        {
            LoggerLT.Log("Failed to load resource : '" + path + "'");
            return null;
        }
        GameObject result = UnityEngine.Object.Instantiate(prefabObject) as GameObject;
        return result;
    }

    /// <summary>
    /// Writes to sharedMaterial, so every object using the same material is tinted as well.
    /// Materials without _TintColor are skipped.
    /// </summary>
    public static void SetColor(GameObject gameObject, Color color)
    {
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();

        int numRenderers = renderers.Length;
        for (int i = 0; i < numRenderers; ++i)
        {
            Renderer r = renderers[i];
            if (r.sharedMaterial.HasProperty("_TintColor"))
            {
                r.sharedMaterial.SetColor("_TintColor", color);
            }
        }
    }

    /// <summary>
    /// Uses a bare parent assignment, so the instance keeps its world placement. The prefab
    /// overload below snaps it to the parent through SetParent.
    /// </summary>
    public static GameObject CreateInstanceUnder(GameObject parentObject, string path)
    {
        GameObject gameObject = CommonProcedure.CreateInstance(path);
        if (gameObject != null)
        {
            gameObject.transform.parent = parentObject.transform;
        }
        return gameObject;
    }

    public static GameObject CreateInstanceUnder(GameObject parentObject, GameObject prefab)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
        CommonProcedure.SetParent(parentObject, gameObject);
        return gameObject;
    }

    /// <summary>
    /// Returns null if the prefab is missing or has no T on its root. In the second case the
    /// instance has already been created.
    /// </summary>
    public static T CreateInstance<T>(string path) where T : Component
    {
        GameObject prefabObject = null;

        try
        {
            prefabObject = Resources.Load(path) as GameObject;
        }
        catch (System.Exception)
        {
            DebugLath.LogError("Failed to load resource : " + path);
        }

        if (prefabObject == null)
        {
            LoggerLT.Log("Failed to load resource : '" + path + "'");
            return default(T);
        }

        GameObject gameObject = UnityEngine.Object.Instantiate(prefabObject) as GameObject;
        T result = gameObject.GetComponent<T>();
        if (result == null)
        {
            LoggerLT.Log("Failed to find component");
            return default(T);
        }
        return result;
    }

    /// <summary>
    /// The parent is skipped when parentObject is null, so the instance stays at the scene root.
    /// </summary>
    public static T CreateInstanceUnder<T>(GameObject parentObject, string path) where T : Component
    {
        T result = CommonProcedure.CreateInstance<T>(path);
        if (result != null && parentObject != null)
        {
            result.transform.parent = parentObject.transform;
        }
        return result;
    }

    public static T CreateInstanceUnder<T>(GameObject parentObject, GameObject prefabObject) where T : Component
    {
        T result = CreateInstance<T>(prefabObject);
        if (result != null)
        {
            result.transform.parent = parentObject.transform;
        }
        return result;
    }

    public static T CreateInstance<T>(Object prefabObject) where T : Component
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(prefabObject) as GameObject;
        T result = gameObject.GetComponent<T>();
        return result;
    }

    public static GameObject CreateInstance(Object prefabObject)
    {
        try
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(prefabObject) as GameObject;
            return gameObject;
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// GetComponent returns the first T on the object, which may be one that was already there
    /// rather than the one just added.
    /// </summary>
    public static T AddComponent<T>(GameObject target) where T : Component
    {
        target.AddComponent<T>();
        T result = target.GetComponent<T>();
        return result;
    }

    public static T CreateObject<T>(string objectName) where T : Component
    {
        GameObject target = new GameObject(objectName);
        target.AddComponent<T>();
        T result = target.GetComponent<T>();
        return result;
    }

    public static T CreateObjectUnder<T>(GameObject parentObject, string objectName) where T : Component
    {
        GameObject target = new GameObject(objectName);
        target.AddComponent<T>();
        CommonProcedure.SetParent(parentObject, target);
        T result = target.GetComponent<T>();
        return result;
    }

    public static GameObject CreateObjectUnder(GameObject parentObject, string objectName)
    {
        GameObject target = new GameObject(objectName);
        CommonProcedure.SetParent(parentObject, target);
        return target;
    }

    /// <summary>
    /// Clamps x to levelPos.x ± 6 and z to levelPos.z + 1 … + 11. After each clamp, the other axis
    /// is moved back along direction by the overshoot times its slope. With levelPos at 0, pos (8,
    /// 0, 5) and direction (1, 0, 1), x becomes 6 and z becomes 3.
    /// </summary>
    public static Vector3 TowardInsideWall(Vector3 pos, Vector3 direction, Vector3 levelPos)
    {

        Vector3 result = pos;

        float levelRight = levelPos.x + 6f;
        float levelLeft = levelPos.x + -6f;
        float levelTop = levelPos.z + 11f;
        float levelBottom = levelPos.z + 1f;

        float xResult = 0.0f;
        if (result.x > levelRight)
        {
            xResult = result.x - levelRight;
            result.x = levelRight;
        }

        if (result.x < levelLeft)
        {
            xResult = result.x - levelLeft;
            result.x = levelLeft;
        }

        if (xResult != 0.0f)
        {
            float alpha = (direction.z * xResult) / direction.x;
            result.z -= alpha;
        }


        float zResult = 0.0f;
        if (result.z > levelTop)
        {
            zResult = result.z - levelTop;
            result.z = levelTop;
        }

        if (result.z < levelBottom)
        {
            zResult = result.z - levelBottom;
            result.z = levelBottom;
        }

        if (zResult != 0.0f)
        {
            float alpha = (direction.x * zResult) / direction.z;
            result.x -= alpha;
        }

        return result;
    }

    /// <summary>
    /// Starts from the equipment messages and switches them for misc and hero inventories. The flow
    /// is a confirm popup, then a gem confirm, a max-size check, a gem check, and the network
    /// Extend. Gems are paid and the local size is grown only in the Extend callback. The 65 in the
    /// message formats and expandGemCost must be changed together.
    /// </summary>
    public static void CreateNotEnoughInventoryPopUp(InventoryType type)
    {
        string popupMsg = ConstString.UI_NotEnoughEquipInventorySizeMsg;
        string extendMsg = string.Format(ConstString.UI_EquipInventoryExtendConfirmFormatMsg, 65, 5);

        if (type == InventoryType.MiscItem)
        {
            popupMsg = ConstString.UI_NotEnoughMiscInventorySizeMsg;
            extendMsg = string.Format(ConstString.UI_MiscInventoryExtendConfirmFormatMsg, 65, 5);
        }
        else if (type == InventoryType.Hero)
        {
            popupMsg = ConstString.UI_NotEnoughHeroInventorySizeMsg;
            extendMsg = string.Format(ConstString.UI_HeroInventoryExtendConfirmFormatMsg, 65, 5);
        }

        int expandGemCost = 65;

        UiWinSimpleConfirm.CreateB1(popupMsg,
            () =>
            {
                UiWinSimpleConfirmUseGem.Create(expandGemCost, extendMsg, () =>
                {
                    if (GameInstance.Instance.PlayerData.InventoryData.IsSizeMax(type))
                    {
                        UiWinSimpleNotification.CreateA1(ConstString.UI_InventorySizeIsAlreadyMaxMsg);
                        return;
                    }

                    if (AccountProcedure.CanPay( CostType.Gem, expandGemCost) == false)
                    {
                        UiWinSimpleConfirm.CreateNotEnoughGemPopUp();
                    }
                    else
                    {
                        GameInstance.Instance.Network.Inventory.Extend(type,
                            () =>
                            {
                                AccountProcedure.Pay(CostType.Gem, expandGemCost);
                                GameInstance.Instance.PlayerData.InventoryData.ExtendInventory(type);
                            }
                        );
                    }
                }, null, true);
            }
        );
    }

    /// <summary>
    /// Confirming opens the cash shop on its gold charge page.
    /// </summary>
    public static void CreateNotEnoughGoldPopUp()
    {
        UiWinSimpleConfirm.CreateB1(string.Format(ConstString.UI_CashShop_MoveToChargePagePopUpMsgFormat, ConstString.Gold_Modified),
          () =>
          {
              UiWinCashShop.Create(ShopPageType.GoldChargeShop);
          }
        );
    }

    /// <summary>
    /// Confirming opens the cash shop on its gem charge page.
    /// </summary>
    public static void CreateNotEnoughGemPopUp()
    {
        UiWinSimpleConfirm.CreateB1(string.Format(ConstString.UI_CashShop_MoveToChargePagePopUpMsgFormat, ConstString.Gem),
            () =>
            {
                UiWinCashShop.Create(ShopPageType.GemChargeShop);
            }
        );
    }

    /// <summary>
    /// Only a notice with a confirm button; it has no follow-up action.
    /// </summary>
    public static void CreateNotEnoughMileagePopUp(string msg)
    {
        UiWinSimpleNotification.CreateA1(msg, ConstString.Confirm, null);
    }

    public static void CreateNotEnoughFriendshipPointPopUp()
    {
        UiWinSimpleNotification.CreateA1(ConstString.UI_ShortageFriendshipPoint, ConstString.Confirm, null);
    }

    /// <summary>
    /// Confirming hands off to the top panel's stamina purchase handler.
    /// </summary>
    public static void CreateNotEnoughStaminaPopUp()
    {
        UiWinSimpleConfirm.CreateB1(ConstString.UI_NotEnoughStaminaDesc,
            () =>
            {
                MainTopPanel.Instance.OnBuyStaminaClicked();
            }
        );
    }

}
