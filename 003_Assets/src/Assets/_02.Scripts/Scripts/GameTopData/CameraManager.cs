/*
 * Hands out the camera of a view and shakes it with coroutines. GetViewCamera returns InnCamera
 * for the inn screen and DungeonCamera for every other screen type. A new shake on a camera stops
 * the one running there and restores its saved position first, so shakes never stack. Init must
 * run before CameraMoveControl is read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The cameras of the main scene: the inn view, the dungeon views and the hero detail view.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public Camera InnCamera;
    public Camera DungeonCamera;
    public Camera HeroDetailCamera;

    public CameraMoveControl CameraMoveControl { get; private set; }

    private readonly Dictionary<Transform, Coroutine> runningShakes = new Dictionary<Transform, Coroutine>();
    /// <summary>
    /// Holds a camera's rest position only while its shake runs, so SetShaking skips the stale
    /// runningShakes entries that finished shakes leave behind.
    /// </summary>
    private readonly Dictionary<Transform, Vector3> shakeOrigins = new Dictionary<Transform, Vector3>();

    public void Init()
    {
        CameraMoveControl = new CameraMoveControl(this);
    }

    public Camera GetViewCamera(ScreenType screenType)
    {
        if (screenType == ScreenType.Inn)
            return InnCamera;

        return DungeonCamera;
    }

    public Camera GetCurrentViewCamera()
    {
        return GetViewCamera(MainUiConnector.Instance.CurrentView);
    }

    /// <summary>
    /// Shakes the camera of the view for the duration, farther with a bigger strength.
    /// </summary>
    public void SetShaking(ScreenType screenType, float duration, float strength)
    {
        Camera camera = GetViewCamera(screenType);
        if (camera == null)
            return;

        Transform cameraTransform = camera.transform;
        Coroutine running;
        if (runningShakes.TryGetValue(cameraTransform, out running) && shakeOrigins.ContainsKey(cameraTransform))
        {
            StopCoroutine(running);
            cameraTransform.localPosition = shakeOrigins[cameraTransform];
        }

        runningShakes[cameraTransform] = StartCoroutine(Shake(cameraTransform, duration, strength));
    }

    private IEnumerator Shake(Transform cameraTransform, float duration, float strength)
    {
        const float amplitudePerStrength = 0.05f;

        Vector3 originalPos = cameraTransform.localPosition;
        // Saved before any move, so an interrupting SetShaking can put the camera back here.
        shakeOrigins[cameraTransform] = originalPos;
        float elapsed = 0f;
        while (elapsed < duration)
        {
            // the shake fades out toward the end
            float amplitude = strength * amplitudePerStrength * (1f - elapsed / duration);
            cameraTransform.localPosition = originalPos + Random.insideUnitSphere * amplitude;

            elapsed += Time.deltaTime;
            yield return null;
        }

        cameraTransform.localPosition = originalPos;
        shakeOrigins.Remove(cameraTransform);
    }
}
