using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Shows a level newly added to the inn: the camera goes from the inn owner's room to the new level,
/// which appears with its restore effect.
/// </summary>
public class InnCustomizingPresentationManager : MonoBehaviour
{
    public float PresentationDurationInS = 1.0f;

    public void AddNewInnLevel(bool skipPresentation, LevelData fromLevel, LevelData newLevel, Action onLevelShown, Action onFinished)
    {
        StartCoroutine(AddNewInnLevelCoroutine(skipPresentation, fromLevel, newLevel, onLevelShown, onFinished));
    }

    private IEnumerator AddNewInnLevelCoroutine(bool skipPresentation, LevelData fromLevel, LevelData newLevel, Action onLevelShown, Action onFinished)
    {
        if (!skipPresentation)
        {
            bool viewChanged = false;
            MainUiConnector.Instance.CameraDragHandler.TriggerViewChangeToLevel(newLevel, () => { viewChanged = true; });
            while (!viewChanged)
            {
                yield return null;
            }

            newLevel.LvRendering.SwingLevelFlagImmediately();
        }

        if (onLevelShown != null)
        {
            onLevelShown();
        }

        if (!skipPresentation)
        {
            yield return new WaitForSeconds(PresentationDurationInS);
        }

        if (onFinished != null)
        {
            onFinished();
        }
    }
}
