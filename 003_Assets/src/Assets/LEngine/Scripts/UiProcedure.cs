/*
 * Static UI helpers that pick cost pop-ups, labels and colors, attach and remove the per-level UI,
 * and convert positions between world space, the main render texture and the UI root. The
 * world-to-texture conversions center coordinates on the middle of the texture.
 * TexturePosToUiRootPosition scales such coordinates into offsets from the UI root, so
 * ToUiRootPosition chains the two. Several helpers read singletons such as GameInstance,
 * MainUiConnector and MainViewTargetGroupController, which must exist when they are called.
 */
using Inn;

using UnityEngine;

using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Types;

public class UiProcedure
{
    public static void CreatePopUpNotEnoughCost(CostType costType)
    {
        // Any cost type other than Gem and Gold shows nothing.
        if (costType == CostType.Gem)
        {
            UiWinSimpleConfirm.CreateNotEnoughGemPopUp();
        }
        else if (costType == CostType.Gold)
        {
            UiWinSimpleNotification.CreateA1(ConstString.NotEnoughGold);
        }
    }

    public static void AttachLevelBaseUI(LevelData lvData)
    {
        LevelBaseUI levelUi = null;

        // Only hunting dungeon and inn levels get a UI; for any other level, LevelUi is left as it
        // was.
        if (lvData.IsHuntingDungeonLevel)
        {
            levelUi = CommonProcedure.CreateInstance<LevelBaseUI>("UI2/Level/LevelBaseUiForDgn");
        }
        else if (lvData.IsInnLevel)
        {
            levelUi = CommonProcedure.CreateInstance<LevelBaseUI>("UI2/Level/LevelBaseUiForInn");
        }
        else
        {
            return;
        }

        lvData.LevelUi = levelUi;
        levelUi.name = "UI-" + lvData.Spec.UniqueName;
        levelUi.Initialize(lvData);
        CommonProcedure.SetParent(MainBaseUiPanel.Instance.PanelContents, levelUi.gameObject);
        levelUi.UpdatePosition();
        levelUi.transform.localScale = Vector3.one;
    }

    public static void DetachLevelBaseUI(LevelData lvData)
    {
        if (lvData.LevelUi != null)
        {
            LevelBaseUI ui = lvData.LevelUi;
            // Unparented first because GameObject.Destroy only takes effect at the end of the
            // frame; this takes the UI out of its parent at once.
            ui.gameObject.transform.parent = null;
            lvData.LevelUi = null;
            GameObject.Destroy(ui.gameObject);
        }
    }

    public static void StretchPanelWidth(UIPanel panel)
    {
    }

    public static Vector2 UserTouchPositionToTexturePosition(Vector2 touchPos)
    {
        // Maps the touch to a 0..1 ratio of the camera's pixel size, then scales by 720 and 1280;
        // e.g. a touch at the screen center gives (360, 640), and with an InnView height of 1400
        // the y shift of 60 makes it (360, 700).
        float rateX = touchPos.x / UICamera.mainCamera.pixelWidth;
        float rateY = touchPos.y / UICamera.mainCamera.pixelHeight;

        Vector2 result = Vector2.zero;
        result.x = rateX * 720f;
        result.y = rateY * 1280f;
        result.y += (MainViewTargetGroupController.Instance.InnView.Height - 1280) / 2;
        return result;
    }

    public static void SnapUiToOwnerLevel(Transform transform, float uiHeight, LevelData lvData)
    {
        if (lvData == null)
        {
            return;
        }
        if (lvData.IsInnLevel == false)
        {
            return;
        }

        // UiLimit.x is the lowest and UiLimit.y the highest allowed y; e.g. y 100, uiHeight 40 and
        // UiLimit (0, 110) put the top at 120, so y drops to 90. The bottom check runs last, so it
        // wins when the UI is taller than the allowed range.
        Vector3 localPos = transform.localPosition;
        float uiTopY = localPos.y + uiHeight * 0.5f;
        float uiBottomY = localPos.y - uiHeight * 0.5f;

        if (uiTopY > lvData.LvRendering.UiLimit.y)
        {
            localPos.y -= uiTopY - lvData.LvRendering.UiLimit.y;
        }
        if (uiBottomY < lvData.LvRendering.UiLimit.x)
        {
            localPos.y += lvData.LvRendering.UiLimit.x - uiBottomY;
        }

        transform.localPosition = localPos;
    }

    public static Vector3 ToUiRootPosition(Vector3 worldPos)
    {
        Vector3 mainRenderTexturePos = WorldToMainRenderTextureRelative(worldPos);
        return TexturePosToUiRootPosition(mainRenderTexturePos);
    }

    public static Vector3 TexturePosToUiRootPosition(Vector3 texturePos)
    {
        Vector3 uiRootPos = MainUiConnector.Instance.UiRoot.transform.position;
        // Removes half of the InnView height beyond 1280 from y, then divides both axes by 640 to
        // get offsets that are added to the UI root's world position.
        float offsetV = MainViewTargetGroupController.Instance.InnView.Height - 1280;
        texturePos.y -= offsetV / 2;

        texturePos.x /= 640f;
        texturePos.y /= 640f;
        uiRootPos.x += texturePos.x;
        uiRootPos.y += texturePos.y;

        return uiRootPos;
    }



    public static Vector3 WorldToMainRenderTextureRelative(Vector3 worldPos, Camera targetCamera)
    {
        if (targetCamera == null)
        {
            return Vector3.zero;
        }

        Vector3 viewportPoint = targetCamera.WorldToViewportPoint(worldPos);
        Vector2 mainViewSize = ResolutionSetting.ToScreenResolution(ResolutionSetting.ResolutionOption.Res_800x1280);
        float x = mainViewSize.x * viewportPoint.x;
        float y = mainViewSize.y * viewportPoint.y;
        // Subtracting half the size, truncated to an integer, moves the origin to the texture
        // center, so viewport (0.5, 0.5) maps to about (0, 0); viewport depth is dropped.
        x -= (int)(mainViewSize.x) >> 1;
        y -= (int)(mainViewSize.y) >> 1;

        return new Vector3(x, y, 0);
    }

    public static Vector3 WorldToMainRenderTextureRelative(Vector3 worldPos)
    {
        Vector3 vecRaw = Vector3.zero;

        // Without a camera manager the result is the zero vector, the same as for a missing
        // camera.
        if (GameInstance.Instance.CameraManager != null)
        {
            vecRaw = WorldToMainRenderTextureRelative(worldPos, GameInstance.Instance.CameraManager.GetCurrentViewCamera());
        }
        return vecRaw;
    }

    public static Vector3 WorldToMainRenderTextureRelative(Transform baseTransform, Vector3 worldPos)
    {
        return WorldToMainRenderTextureRelative(baseTransform, MainUiConnector.Instance.CurrentView, worldPos);
    }

    public static Vector3 WorldToMainRenderTextureRelative(Transform baseTransform, ScreenType viewType, Vector3 worldPos)
    {
        UITexture texture = MainViewTargetGroupController.Instance.GetViewTexture(viewType);
        if (texture != null)
        {
			// Side effect: baseTransform is reparented under the view's texture before the
			// position is computed; with no texture it is left alone and zero is returned.
			baseTransform.parent = texture.transform;
            Vector3 vecRaw = WorldToMainRenderTextureRelative(worldPos, GameInstance.Instance.CameraManager.GetViewCamera(viewType));
            return vecRaw;
        }

        return Vector3.zero;
    }



    public static Ray CreateRayForMainRenderTexture(Vector2 screenPos)
    {
        // The ray is built from UICamera.lastEventPosition.
        Vector2 mousePos = UICamera.lastEventPosition;

        Vector2 texSize = ResolutionSetting.ToScreenResolution(ResolutionSetting.ResolutionOption.Res_800x1280);
        float rateResolution = texSize.x / texSize.y;
        int screenHeight = Screen.height;                               // Portrait Mode
        // The screen width is taken as the height times the texture's aspect, centered
        // horizontally; e.g. height 1000, aspect 0.5 and Screen.width 600 give a width of 500 and
        // cRateX = (x - 50) / 500, so x 50 maps to 0 and x 550 maps to 1.
        float screenWidth = Screen.height * rateResolution;      // Portrait Mode

        float cRateY = mousePos.y / screenHeight;
        float cRateX = (mousePos.x + (screenWidth - Screen.width) / 2f) / screenWidth;

        Ray ray = GameInstance.Instance.CameraManager.GetCurrentViewCamera().ViewportPointToRay(new Vector3(cRateX, cRateY, 0.0f));
        return ray;
    }

    public static string CostTypeToString(CostType type)
    {
        switch (type)
        {
            case CostType.Gold:
                return "G";
            case CostType.Gem:
                return ConstString.UI_InnCustom_EnhanceCostTypeGem;
        }

        // Unlisted types give "??"; CostTypeToColor falls back to white in the same way.
        return "??";
    }

    public static Color CostTypeToColor(CostType type)
    {
        switch (type)
        {
            case CostType.Gold:
                return Color.yellow;
            case CostType.Gem:
                return ClientConstants.UI_InnCustom_GemColor;
        }

        return Color.white;
    }

    public static string LevelTypeToString(Inn.Network.API.Definitions.Types.LevelType type)
    {
        string specName = CommonCalculator.GetLevelSpecNameFromInnLevelType(type);
        LevelActorSpec spec = GameInstance.Instance.LevelSpec.FindByName(specName);
        if (spec == null)
        {
            // A level type with no matching spec gives "??" instead of a localized name.
            return "??";
        }

        return GameInstance.Instance.LevelActorNameLang.FindByName(spec.UiId);
    }

    public static void ChangeLayersRecursively(Transform trans, string name)
    {
        // Applies the named layer to the transform and its whole subtree, depth first.
        if (trans.gameObject != null)
        {
            trans.gameObject.layer = LayerMask.NameToLayer(name);
            foreach (Transform child in trans)
            {
                ChangeLayersRecursively(child, name);
            }
        }
    }
}
