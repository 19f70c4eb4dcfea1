/*
 * Moves the dungeon camera relative to one recorded stage position. UpdateCameraPosition must run
 * first, because every Play method returns at once until it has; Reset forgets the position again.
 * Each move eases from a start point to a target with SmoothStep and ends exactly on the target.
 * The Play methods are coroutines to be yielded or started. IsPlayingActiveSkillCamera is true
 * from the start of the skill move until the camera is back.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The camera work of a dungeon: the stage's place, and the moves on entering, clearing,
/// dying, rebirth and the active skills. The moves run on real time (the game slows down for skills).
/// </summary>
public class ModuleDungeonCameraMoveControl
{
    /// <summary>
    /// The offsets are added to the stage position; for example, the enter move starts 1 unit up
    /// and 4 toward negative z, then glides to the stage position.
    /// </summary>
    private static readonly Vector3 EnterOffset = new Vector3(0f, 1f, -4f);
    private static readonly Vector3 ClearOffset = new Vector3(0f, -0.5f, 2f);
    private static readonly Vector3 DeathOffset = new Vector3(0f, 1f, -2f);
    private static readonly Vector3 SkillUserOffset = new Vector3(0f, 2f, -6f);

    private Vector3 stageCameraPosition;
    private bool hasStageCameraPosition = false;

    public bool IsPlayingActiveSkillCamera { get; private set; }

    private Camera DungeonCamera
    {
        get { return GameInstance.Instance.CameraManager.DungeonCamera; }
    }

    public void Reset()
    {
        hasStageCameraPosition = false;
        IsPlayingActiveSkillCamera = false;
    }

    /// <summary>
    /// Places the camera on the stage's level: at the level's camera point, or in front of the level.
    /// </summary>
    public void UpdateCameraPosition(StageData stage)
    {
        Camera camera = DungeonCamera;
        // Without a camera or stage, the recorded position and its flag stay as they were.
        if (camera == null || stage == null || stage.LevelData == null)
            return;

        LevelActor level = stage.LevelData.LvRendering;
        // A custom camera point on the level's box connector takes priority over the computed
        // place.
        if (level.BoxConnector != null && level.BoxConnector.CustomCameraPosition != null)
        {
            stageCameraPosition = level.BoxConnector.CustomCameraPosition.transform.position;
        }
        else
        {
            Vector3 levelPos = level.transform.position;
            // Otherwise only x follows the level: a level at x = 30 with the camera at (0, 5, -10)
            // gives (30, 5, -10).
            stageCameraPosition = new Vector3(levelPos.x, camera.transform.position.y, camera.transform.position.z);
        }

        hasStageCameraPosition = true;
        // The camera jumps there at once, without a move.
        camera.transform.position = stageCameraPosition;
    }

    public IEnumerator PlayDungeonEnterCamera()
    {
        if (!hasStageCameraPosition)
            yield break;

        // The move starts from the offset point, not from where the camera currently is.
        yield return Move(stageCameraPosition + EnterOffset, stageCameraPosition, 1.0f);
    }

    public IEnumerator PlayDungeonClearCamera()
    {
        if (!hasStageCameraPosition)
            yield break;

        yield return Move(CurrentPosition, stageCameraPosition + ClearOffset, 1.0f);
        // Holds the cleared view for half a second of real time.
        yield return Wait(0.5f);
    }

    public IEnumerator PlayDeathCamera()
    {
        if (!hasStageCameraPosition)
            yield break;

        yield return Move(CurrentPosition, stageCameraPosition + DeathOffset, 1.5f);
    }

    public IEnumerator PlayRebirthCamera()
    {
        if (!hasStageCameraPosition)
            yield break;

        yield return Move(CurrentPosition, stageCameraPosition, 1.0f);
    }

    /// <summary>
    /// Turns to the hero using its active skill for a moment, then back to the stage.
    /// </summary>
    public IEnumerator PlayDungeonUseActiveSkillCamera(HeroActor skillUser)
    {
        if (!hasStageCameraPosition || skillUser == null)
            yield break;

        IsPlayingActiveSkillCamera = true;

        // The focus is taken once, so a hero that moves during the 1.3 seconds (0.3 in, 0.7 hold,
        // 0.3 out) is not followed.
        Vector3 focus = skillUser.Position + SkillUserOffset;
        yield return Move(CurrentPosition, focus, 0.3f);
        yield return Wait(0.7f);
        // The way back starts from the focus point, where the first move ended.
        yield return Move(focus, stageCameraPosition, 0.3f);

        IsPlayingActiveSkillCamera = false;
    }

    private Vector3 CurrentPosition
    {
        // Falls back to the stage position when the camera is gone.
        get { return DungeonCamera != null ? DungeonCamera.transform.position : stageCameraPosition; }
    }

    private IEnumerator Move(Vector3 from, Vector3 to, float durationInS)
    {
        Camera camera = DungeonCamera;
        // With no camera the move is skipped entirely, including its duration.
        if (camera == null)
            yield break;

        float elapsed = 0f;
        while (elapsed < durationInS)
        {
            // The position is set before time is added, so the first frame shows the start point.
            // At a quarter of the duration SmoothStep gives 0.15625 of the way, and at half it
            // gives 0.5.
            camera.transform.position = Vector3.Lerp(from, to, Mathf.SmoothStep(0f, 1f, elapsed / durationInS));
            elapsed += Time.unscaledDeltaTime;
            yield return null;
        }

        // The loop stops before t reaches 1, so the target is set exactly here.
        camera.transform.position = to;
    }

    private IEnumerator Wait(float durationInS)
    {
        float elapsed = 0f;
        while (elapsed < durationInS)
        {
            elapsed += Time.unscaledDeltaTime;
            yield return null;
        }
    }
}
