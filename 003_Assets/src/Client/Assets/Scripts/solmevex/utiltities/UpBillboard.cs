using UnityEngine;
using System.Collections;

/// <summary>
/// It draws custom up-billboard plane and any states can be changed in game
/// </summary>

public class UpBillboard : MonoBehaviour
{
    private static Vector3 worldUp = new Vector3(0, 1, 0);
    public Plane Billboard;
    void Start()
    {
        StartCoroutine(Updator());
    }

    IEnumerator Updator()
    {
        while(true)
        {
            ModifyTransform();
            // WaitForSeconds uses scaled time, so updates stop while Time.timeScale is 0.
            yield return new WaitForSeconds(0.01f);
        }
    }

    private void ModifyTransform()
    {
        Camera mainCamera = null;

        mainCamera = GameInstance.Instance.CameraManager.GetCurrentViewCamera();
        Transform cameraTransform = mainCamera.transform;
        // LookAt points +Z at the camera, and the up hint keeps the object upright as it tilts
        // toward the camera.
        transform.LookAt(cameraTransform, worldUp);
        // Rotate uses self space by default. Turning 180° about local Y leaves the object's -Z
        // facing the camera.
        transform.Rotate(worldUp, 180);
    }
}
