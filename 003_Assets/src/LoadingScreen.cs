/*
 * Shows a loading panel with a progress bar and a changing play tip while a caller reports
 * progress. PrepareLoading sets isStarted and starts two coroutines. The caller sets the total
 * with SetLoadingMaxValue and raises the count with AddCurrentLoadingValue. Both coroutines check
 * isStarted each frame and end once Hide clears it.
 */
using System.Collections;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public GameObject Contents;

    public bool isStarted = false;

    public UIProgressBar LoadingProgressBar;
    public UILabel LoadingProgressValueLabel;
    public UILabel LoadingPlayTipLabel;

    int loadingMaxCount = 0;
    int loadedCount = 0;

    public void PrepareLoading()
    {
        isStarted = true;
        Contents.gameObject.SetActive(true);
        LoadingProgressBar.value = 0;
        StartCoroutine(PlayTipUpdateCoroutine());
        StartCoroutine(LoadingProgressUpdator());
    }

    public void SetLoadingMaxValue(int maxCount)
    {
        loadingMaxCount = maxCount;
        // Resets the count, so a new total starts from zero.
        loadedCount = 0;
    }

    public void AddCurrentLoadingValue(int value = 1)
    {
        loadedCount += value;
    }

    public void Hide()
    {
        isStarted = false;
        StopCoroutine(PlayTipUpdateCoroutine());
        StopCoroutine(LoadingProgressUpdator());
        Contents.gameObject.SetActive(false);
    }

    IEnumerator PlayTipUpdateCoroutine()
    {
        // Starts above the 2-second threshold so the first frame shows a tip at once.
        float elapsedInS = 100f;
        while (true)
        {
            if (!isStarted)
                yield break;

            elapsedInS += Time.deltaTime;

            if (elapsedInS > 2f)
            {
                elapsedInS = 0f;

                var tipString = GameInstance.Instance.PlayTipLang.FindRandomly();
                LoadingPlayTipLabel.text = tipString;
            }

            yield return 0;
        }
    }


    IEnumerator LoadingProgressUpdator()
    {
        LoadingProgressValueLabel.text = "0.0 (test)";
        LoadingProgressBar.value = 0;
        // Starts at -1 so the first frame draws the current count.
        int lastKnownLoadedCount = -1;

        while (true)
        {
            if (!isStarted)
                yield break;

            if(lastKnownLoadedCount != loadedCount)
            {
                lastKnownLoadedCount = loadedCount;
                float ratio = 0;

                // Example: 3 of 8 gives 0.375 and the label "37.5%". Counts past the total clamp
                // to 100%, and a total of 0 shows "0.0%".
                if (loadingMaxCount > 0)
                {
                    ratio = loadedCount / (float)loadingMaxCount;
                    if (ratio > 1)
                        ratio = 1;
                }

                LoadingProgressBar.value = ratio;
                LoadingProgressValueLabel.text = string.Format("{0:0.0}%", ratio * 100);
            }
            yield return 0;
        }
    }
}
