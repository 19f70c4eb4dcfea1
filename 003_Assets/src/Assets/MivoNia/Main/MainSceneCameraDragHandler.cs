/*
 * Turns the drag, press and click events of the PanelDragHandler base into main-scene camera
 * movement and view switching. Start hooks the four handlers, sizes the horizontal thresholds from
 * screen width and hides the levels of every view but Inn. In the Inn view, vertical drags move
 * the Inn camera within LocalMinY..LocalMaxY, which Update recomputes each frame before
 * UpdateSpringBack eases the camera into a narrower band. Horizontal drags build up in
 * horizontalDragAmount until a threshold changes view, and a release reverts any partial move.
 * LateUpdate then sets which levels the main camera shows, skipping the work while the camera
 * height is unchanged.
 */
using System;
using Definitions;
using UnityEngine;
using Inn.Network.API.Definitions.Types;

/// <summary>
/// 카메라 밀어내기를 실제 구현한 핸들러
/// </summary>
public class MainSceneCameraDragHandler : PanelDragHandler
{
    public float XBaseForInn;
    /// <summary>
    /// Screen-pixel dead zone a single horizontal delta must exceed to start a horizontal drag.
    /// Start sets it to 1.5% of Screen.width, which is 16.2 on a 1080-pixel-wide screen.
    /// </summary>
    public float HorizontalDragDeltaLimit;
    /// <summary>
    /// Total horizontal drag that changes view: 45% of Screen.width, which is 486 on a 1080-pixel
    /// screen.
    /// </summary>
    public float HorizontalDragLimitOfViewChange;
    /// <summary>
    /// A single delta this large changes view at once: 5% of Screen.width, which is 54 on a
    /// 1080-pixel screen.
    /// </summary>
    public float HorizontalDragDeltaLimitOfViewChange;
    public bool DebugShowPickingRay;
    public bool DebugTurnOffLevelClipping;
    /// <summary>
    /// While true, clicks and both drag directions are ignored.
    /// </summary>
    public bool IsCustomViewChanging;
    /// <summary>
    /// Sum of horizontal deltas since the dead zone was passed. Zero means no horizontal move is in
    /// progress. It is cleared on a view change, on a vertical drag and on release.
    /// </summary>
    private float horizontalDragAmount;
    /// <summary>
    /// World units per screen pixel, 26.25 / Screen.height. For example, 26.25 / 1920 gives about
    /// 0.0137.
    /// </summary>
    private float PixelRatioFromScreenToWorld;
    /// <summary>
    /// LocalMinY and LocalMaxY bound the Inn camera height. Update recomputes them each frame while
    /// Inn is the current view.
    /// </summary>
    private float LocalMinY;
    private float LocalMaxY;
    private float LocalEffectiveLvCount;
    /// <summary>
    /// Horizontal drags only act while this is true. Press events set it, and a vertical drag, a
    /// view change or TriggerViewChangeToLevel clears it.
    /// </summary>
    public bool isVirtualPressing = true;
    public float NormalScreenFov = 51f;
    public float PvpScreenFov = 59f;
    /// <summary>
    /// Starts at float.MaxValue so the first visibility check does not match a real camera height
    /// and is skipped.
    /// </summary>
    private float lastKnownCameraPosY = float.MaxValue;

    void Start()
    {
        // Dividing by Screen.height makes a swipe of the full screen height move the camera 26.25
        // world units at any resolution.
        float PixelsToUnits = 26.25f;
        PixelRatioFromScreenToWorld = PixelsToUnits / Screen.height;

        OnDragHorizontalEvent += MainSceneCameraDragHandler_OnDragHorizontalEvent;
        OnDragVerticalEvent += MainSceneCameraDragHandler_OnDragVerticalEvent;
        OnPressEvent += MainSceneCameraDragHandler_OnPressEvent;
        OnClickedEvent += MainSceneCameraDragHandler_OnClickedEvent;

        // These limits are computed once, so they keep the screen width read at Start.
        HorizontalDragDeltaLimit = Screen.width * 0.015f;
        HorizontalDragLimitOfViewChange = Screen.width * 0.45f;
        HorizontalDragDeltaLimitOfViewChange = Screen.width * 0.05f;

        DebugLath.Log(string.Format("Screen W:{0}, DeltaLimit:{1}, LimitOfViewChange:{2}, DeltaLimitOfViewChange:{3}", Screen.width, HorizontalDragDeltaLimit, HorizontalDragLimitOfViewChange, HorizontalDragDeltaLimitOfViewChange));

        // SetViewInvisible reads PlayerData.LevelManager without a null check, so player data must
        // exist when Start runs.
        foreach (ScreenType screenType
            in Enum.GetValues(typeof(ScreenType)))
        {
            if (screenType != ScreenType.Inn)
                SetViewInvisible(screenType);
        }
    }

    /// <summary>
    /// These three entry points pass input straight to the base class's DoDragH, DoDragV and
    /// OnPress, so other code can drive this handler without touches.
    /// </summary>
    public void DoHorizontalDragFromOutside(float value)
    {
        DoDragH(value);
    }

    public void DoVerticalDragFromOutside(float value)
    {
        DoDragV(value);
    }

    public void DoPressFromOutside(bool value)
    {
        OnPress(value);
    }

    public static RaycastHit[] SortedRaycastAll(Ray pickingRay, float distance)
    {
        // RaycastAll returns hits in no set order, so they are sorted nearest first before the
        // click procedures see them.
        var results = Physics.RaycastAll(pickingRay, distance);
        Array.Sort(results, (a, b) => a.distance.CompareTo(b.distance));

        return results;
    }

    void MainSceneCameraDragHandler_OnClickedEvent(Vector2 screenPos)
    {
        if (IsCustomViewChanging)
            return;

        try
        {
            var pickingRay = UiProcedure.CreateRayForMainRenderTexture(screenPos);
            // Rays reach 100 world units from the render-texture picking origin.
            var results = SortedRaycastAll(pickingRay, 100);

            if (MainUiConnector.Instance.CurrentView == ScreenType.Inn)
            {
                FingerProcedure.CheckInnClick(results);

                // The bottom menu reopens on a click unless a view change is animating.
                if (MainViewTargetGroupController.Instance.IsViewChanging == false)
                {
                    var bottomMenu = GameInstance.Instance.GlobalObjects.InnBottomMenu;
                    if (bottomMenu.MenuStatus == false)
                        bottomMenu.ShowBottomMenu();
                }
            }
            else if (MainUiConnector.Instance.CurrentView == ScreenType.ScenarioDungeon)
            {
                // 싱글던전에서는 물체노드가 아니라 필드를 클릭했는지 여부만 판별하는 FingerKick.
                FingerKickProcedure.CheckFingerKick(results);

                if (MainViewTargetGroupController.Instance.IsViewChanging == false)
                {
                    var dungeonBottomMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
                    if (dungeonBottomMenu.MenuStatus == false)
                        dungeonBottomMenu.ShowBottomMenu();
                }
            }
        }
        catch (Exception ex)
        {
            // If the normal path throws, the error is logged and the click is retried with a fresh
            // ray, without reopening a bottom menu. An exception in this retry is not caught here.
            DebugLath.LogError("ClickException : " + ex.Message);

            var pickingRay = UiProcedure.CreateRayForMainRenderTexture(screenPos);
            var results = SortedRaycastAll(pickingRay, 100);

            if (MainUiConnector.Instance.CurrentView == ScreenType.Inn)
            {
                FingerProcedure.CheckInnClick(results);
            }
            else if (MainUiConnector.Instance.CurrentView == ScreenType.ScenarioDungeon)
            {
                // 싱글던전에서는 물체노드가 아니라 필드를 클릭했는지 여부만 판별하는 FingerKick.
                FingerKickProcedure.CheckFingerKick(results);
            }
        }
    }

    public void MainSceneCameraDragHandler_OnPressEvent(bool isDown)
    {
        // Pressing down only sets the flag. Releasing also undoes any partial horizontal move.
        isVirtualPressing = isDown;

        if (isVirtualPressing == false)
        {
            // A zero total means no horizontal preview was applied, so there is nothing to revert.
            if (horizontalDragAmount == 0)
                return;

            // The full accumulated distance is passed back so the view returns to where the press
            // began.
            MainViewTargetGroupController.Instance.RevertHorizontalMovement(horizontalDragAmount);
            horizontalDragAmount = 0;
        }
    }

    void Update()
    {
        if (GameInstance.Instance.PlayerData == null)
            return; // 아직 게임 플레이 준비가 안됨.

        if (!GameInstance.Instance.IsGameStarted)
            return;

        // NGUI actions.
        BaseUpdate();

        if (DebugShowPickingRay)
        {
            var pickingRay = UiProcedure.CreateRayForMainRenderTexture(UICamera.lastEventPosition);
            Debug.DrawRay(pickingRay.origin, pickingRay.direction * 100, Color.yellow);
        }

        float baseYPos = 0;

        // Only the Inn view gets bounds and spring-back. In other views LocalMinY and LocalMaxY
        // keep their last Inn values, which SnapCameraY may still read.
        switch (MainUiConnector.Instance.CurrentView)
        {
            case ScreenType.Inn:
                // Example: 4 Inn levels give an effective count of 7, so with InnLvBase at y = 0,
                // LocalMaxY is 52.5. With 2 event levels, LocalMinY is -8 × 4 = -32.
                LocalEffectiveLvCount = GameInstance.Instance.PlayerData.LevelManager.InnLevelCount + 3.0f;
                baseYPos = GameInstance.Instance.LevelActorManager.InnLvBase.transform.position.y;

                LocalMaxY = (LocalEffectiveLvCount * 7.5f) + baseYPos;
                LocalMinY = -8.0f * (GameInstance.Instance.PlayerData.LevelManager.EventLevelCount + 2);

                UpdateSpringBack();
                break;
        }
    }

    void LateUpdate()
    {
        // Runs after every Update, so visibility reflects this frame's drag and spring-back.
        CheckVisibleLevelsForMainCamera(false);
    }

    void UpdateSpringBack()
    {
        // Only acts with no drag or during vertical inertia, so it never fights a finger that is
        // still dragging.
        if (DraggingState != DragState.Idle && DraggingState != DragState.DampingVertical)
            return;

        if (GameInstance.Instance.CameraManager.CameraMoveControl.IsCameraMoveAllowed == false)
            return;

        var viewPos = GameInstance.Instance.CameraManager.GetViewCamera(ScreenType.Inn).transform.position;

        viewPos.y = SnapCameraY(viewPos.y, 0.3f);

        GameInstance.Instance.CameraManager.GetViewCamera(ScreenType.Inn).transform.position = viewPos;
    }

    /// <summary>
    /// Pulls currentY toward a band inside the bounds by DampingRatio of the gap. With the bounds
    /// 52.5 and -32 in Inn, the band is 33.75 down to -20.75. A camera at -25 is 4.25 under it and,
    /// with ratio 0.3, moves to -23.725.
    /// </summary>
    private float SnapCameraY(float currentY, float DampingRatio)
    {
        // Band margins use 7.5 per step in Inn and 8 in other views: 2.5 steps below the top and
        // 1.5 steps above the bottom.
        float interval = MainUiConnector.Instance.CurrentView == ScreenType.Inn ? 7.5f : 8.0f;
        var validMaxY = LocalMaxY - interval * 2.5f;
        var validMinY = LocalMinY + interval * 1.5f;

        // Boundary 최종 정리.
        if (validMaxY < validMinY)
            validMaxY = validMinY;

        if (currentY < validMinY)
        {
            if (DraggingState == DragState.DampingVertical)
                StopDamping();

            var gap = validMinY - currentY;

            // A gap under 0.1 snaps exactly to the edge so the approach ends. A ratio of 1.0
            // clamps in one step.
            if (gap < 0.1f)
                currentY = validMinY;
            else
                currentY += gap * DampingRatio;
        }
        else if (currentY > validMaxY)
        {
            var regap = currentY - validMaxY;
            if (regap > 0)
            {
                if (DraggingState == DragState.DampingVertical)
                    StopDamping();

                if (regap < 0.1f)
                    currentY = validMaxY;
                else
                    currentY -= regap * DampingRatio;
            }
        }

        return currentY;
    }

    void MainSceneCameraDragHandler_OnDragVerticalEvent(float value)
    {
        if (GameInstance.Instance.CameraManager.CameraMoveControl.IsCameraMoveAllowed == false)
            return;

        if (MainViewTargetGroupController.Instance.IsViewChanging)
            return;

        if (IsCustomViewChanging)
            return;

        switch (MainUiConnector.Instance.CurrentView)
        {
            // The dungeon view handles its own vertical drag.
            case ScreenType.ScenarioDungeon:
                MainViewTargetGroupController.Instance.ExplorationView.OnDragVerticalEvent(value);
                break;
            case ScreenType.Inn:
                GameInstance.Instance.GlobalObjects.SoundControl.innLevelManager.AdjustSoundsExplicitly();
                // A vertical drag ends the horizontal gesture. Later horizontal deltas are ignored
                // until the next press, and the horizontal total is dropped below.
                isVirtualPressing = false;
                // A positive delta lowers the camera. For example, 100 pixels on a 1920-high
                // screen move it about 1.37 units down.
                float pixelCorrectionValue = value * PixelRatioFromScreenToWorld;

                var viewPos = GameInstance.Instance.CameraManager.GetViewCamera(ScreenType.Inn).transform.position;
                viewPos.y -= pixelCorrectionValue;

                // A hard clamp to the full bounds. The camera can sit in the margin outside the
                // spring band until UpdateSpringBack eases it back once the drag ends.
                if (viewPos.y < LocalMinY)
                    viewPos.y = LocalMinY;
                if (viewPos.y > LocalMaxY)
                    viewPos.y = LocalMaxY;

                GameInstance.Instance.CameraManager.GetViewCamera(ScreenType.Inn).transform.position = viewPos;
                horizontalDragAmount = 0;

                // Both bottom menus are hidden while scrolling.
                var invBottomMenu = GameInstance.Instance.GlobalObjects.InnBottomMenu;
                if (invBottomMenu.MenuStatus)
                    invBottomMenu.HideBottomMenu();

                var dungeonBottomMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
                if (dungeonBottomMenu.MenuStatus)
                    dungeonBottomMenu.HideBottomMenu();

                break;
        }
    }

    public void CheckVisibleLevelsForMainCamera(bool isForced)
    {
        if (GameInstance.Instance.PlayerData == null)
            return;

        Vector3 currentCamPos = GameInstance.Instance.CameraManager.GetCurrentViewCamera().transform.position;

        // Skipped only when not forced, no view change is animating and the height equals the last
        // checked one. During a view change it runs every frame.
        if (!isForced && !MainViewTargetGroupController.Instance.IsViewChanging && currentCamPos.y == lastKnownCameraPosY)
            return;

        lastKnownCameraPosY = currentCamPos.y;

        var lvManager = GameInstance.Instance.PlayerData.LevelManager;

        // 실제 구현은 해보니 불가능. MainCam 하나에 모두 출력함.
        if (DebugTurnOffLevelClipping)
        {
            // The debug switch shows every level of every view.
            foreach (var pair in lvManager.LevelIdMap)
            {
                var levelData = pair.Value;
                levelData.SetIsMainCamVisible(true);
            }

            return;
        }
        var view = MainUiConnector.Instance.CurrentView;
        // For views other than Inn this only turns levels on. Hiding them is left to
        // SetViewInvisible.
        SetViewVisible(view);
    }

    public void SetInnViewVisible()
    {
            var lvManager = GameInstance.Instance.PlayerData.LevelManager;

            var viewPos = GameInstance.Instance.CameraManager.GetViewCamera(ScreenType.Inn).transform.position;
            // A 30-unit window centred on the Inn camera. For example, a camera at 20 gives a
            // window from 5 to 35.
            var camRange = new Vector2 (viewPos.y - 15, viewPos.y + 15);

            bool isForceDragAllow = false;

            // When the camera is at or above the last level's top, its y plus 7.5, that level
            // stays visible even outside the window.
            var lastLevel = lvManager.FindLevel(LevelType.LastLevel);
            if (lastLevel != null)
            {
                var lastLvPosY = lastLevel.LvRendering.transform.position.y;
                var topY = lastLvPosY + 7.5f;

                if (topY <= viewPos.y)
                    isForceDragAllow = true;
            }

            foreach( var pair in lvManager.LevelIdMap)
            {
                var levelData = pair.Value;

                // Force-rendered levels are shown whatever screen they belong to.
                if (levelData.LvRendering.IsForceEnableRender)
                {
                    levelData.SetIsMainCamVisible(true);
                    continue;
                }

                // Levels of other screens keep their current visibility.
                if (!levelData.IsMyScreen(ScreenType.Inn)) continue;

                if (isForceDragAllow && levelData.Spec.Type == LevelType.LastLevel)
                {
                    levelData.SetIsMainCamVisible(true);
                    continue;
                }

                var isVisible = IsContainedInCameraRange(camRange, levelData);
                levelData.SetIsMainCamVisible(isVisible);
            }
    }

    public void SetViewVisible(ScreenType view)
    {
        if (view == ScreenType.Inn)
        {
            SetInnViewVisible();
            return;
        }

        var lvManager = GameInstance.Instance.PlayerData.LevelManager;

        foreach (var pair in lvManager.LevelIdMap)
        {
            var levelData = pair.Value;
            if (levelData.IsMyScreen(view))
                levelData.SetIsMainCamVisible(true);
        }
    }

    public void SetViewInvisible(ScreenType view)
    {
        var lvManager = GameInstance.Instance.PlayerData.LevelManager;

        foreach (var pair in lvManager.LevelIdMap)
        {
            var levelData = pair.Value;
            if (levelData.IsMyScreen(view))
                levelData.SetIsMainCamVisible(false);
        }
    }

    private bool IsContainedInCameraRange(Vector2 camRange, LevelData lvData)
    {
        // A level spans its y to y plus 7.5 and passes if that span touches the window at all.
        // With a window of 5 to 35, a level at -1 (top 6.5) passes, and one at 36 fails.
        var lvPosY = lvData.LvRendering.transform.position.y;
        var topY = lvPosY + 7.5f;

        var pass = true;
        if (lvPosY > camRange.y)
            pass = false;
        else if (topY < camRange.x)
            pass = false;

        return pass;
    }

    public void MainSceneCameraDragHandler_OnDragHorizontalEvent(float value)
    {
        if (GameInstance.Instance.CameraManager.CameraMoveControl.IsCameraMoveAllowed == false)
            return;

        if (GameInstance.Instance.CameraManager.CameraMoveControl.IsCameraHorizontalMoveAllowed == false)
            return;

        if (MainViewTargetGroupController.Instance.IsViewChanging)
            return;

        if (IsCustomViewChanging)
            return;

        // Horizontal drags act only while the press flag is set.
        if (!isVirtualPressing)
            return;

        // Dead zone: a new drag starts only with a delta larger than the limit. Once started,
        // deltas of any size add up.
        if (horizontalDragAmount == 0 && Math.Abs(value) <= HorizontalDragDeltaLimit)
            return;

        horizontalDragAmount += value;

        // A leftward total or a single fast flick moves to the view on the right. On a 1080-pixel
        // screen that is a total of -486 or one delta of -54 or below. Clearing the flag stops the
        // same gesture from causing a second change.
        if (horizontalDragAmount <= -HorizontalDragLimitOfViewChange || value <= -HorizontalDragDeltaLimitOfViewChange)
        {
            isVirtualPressing = false;
            MainViewTargetGroupController.Instance.ChangeToNextRightView(true);
            // The total is zeroed here, so the later release reverts nothing.
            horizontalDragAmount = 0;
        }
        else if (horizontalDragAmount >= HorizontalDragLimitOfViewChange || value >= HorizontalDragDeltaLimitOfViewChange)
        {
            isVirtualPressing = false;
            MainViewTargetGroupController.Instance.ChangeToNextLeftView(true);
            horizontalDragAmount = 0;
        }
        else if (value != 0)
        {
            // Below both limits, the delta moves the view as a preview that the release handler
            // reverts.
            MainViewTargetGroupController.Instance.HorizontalMovementTemporally(value);
        }

        // Only the current view's bottom menu is hidden.
        switch (MainUiConnector.Instance.CurrentView)
        {
            case ScreenType.Inn:
                var invBottomMenu = GameInstance.Instance.GlobalObjects.InnBottomMenu;
                if (invBottomMenu.MenuStatus)
                    invBottomMenu.HideBottomMenu();
                break;
            case ScreenType.ScenarioDungeon:
                var dungeonBottomMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
                if (dungeonBottomMenu.MenuStatus)
                    dungeonBottomMenu.HideBottomMenu();
                break;
        }
    }

    public void TriggerViewChangeToLevel(LevelData lvData, Action action, float tweenDuration)
    {
        // Shortcut overloads with no snapping and no offset. The two-argument form also uses the
        // default 0.5 s tween.
        TriggerViewChangeToLevel(lvData, action, false, 0, tweenDuration);
    }

    public void TriggerViewChangeToLevel(LevelData lvData, Action action)
    {
        TriggerViewChangeToLevel(lvData, action, false, 0);
    }

    /// Inn을 제외한 View만 적용이 가능함.
    public void TriggerViewChangeToLevel(LevelData lvData, Action action, bool snapY, float yOffset, float tweenDuration = 0.5f)
    {
        // With a null level or rendering object, nothing moves and the action is never called.
        if (lvData == null)
            return;

        var lv = lvData.LvRendering;
        if (lv == null)
            return;

        var ui2 = MainUiConnector.Instance;

        var toScreenType = ScreenTypeProcedure.GetScreenType(lvData);
        // The target is 1.5 × 7.5 = 11.25 units above the level's base plus yOffset. A level at y
        // = 30 with no offset gives 41.25.
        float toViewPosY = lv.transform.position.y + (7.5f * 1.5f) + yOffset;

        // Clearing the flag stops any running horizontal gesture from changing view mid-move.
        isVirtualPressing = false;

        if (snapY)
            toViewPosY = SnapCameraY(toViewPosY, 1.0f);

        if(toScreenType != ui2.CurrentView)
            MainViewTargetGroupController.Instance.ChangeViewTo(toScreenType);
        
        // 뷰 자동 변경
        GameInstance.Instance.CameraManager.CameraMoveControl.MoveCameraHeight(toScreenType, toViewPosY, tweenDuration, action);
    }
}
