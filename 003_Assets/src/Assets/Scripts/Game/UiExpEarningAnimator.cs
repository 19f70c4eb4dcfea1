/*
 * Counts a label up from 0 to an experience total as "Exp +N", one step every 0.08 seconds, with
 * the optional background shown first. StartAnimation checks the label and amount, activates the
 * object so the coroutine can run, and starts ExpUpdatingCoroutine. Hide turns off the background
 * and clears the text.
 */
using UnityEngine;
using System.Collections;

public class UiExpEarningAnimator : MonoBehaviour {
    public UISprite BackgroundSprite;
    public UILabel TargetLabel;
    public void StartAnimation(int expGained) {
        if (TargetLabel == null) {
            return;
        }

        if (expGained <= 0) {
            return;
        }

        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }
        
        StartCoroutine(ExpUpdatingCoroutine(expGained));
    }

    public void Hide() {
        if (BackgroundSprite != null) {
            BackgroundSprite.gameObject.SetActive(false);
        }

        TargetLabel.text = string.Empty;
    }

    IEnumerator ExpUpdatingCoroutine(int expGained) {
        if (BackgroundSprite != null) {
            if (BackgroundSprite.gameObject.activeSelf == false) {
                BackgroundSprite.gameObject.SetActive(true);
            }
        }

        if (TargetLabel.gameObject.activeSelf == false) {
            TargetLabel.gameObject.SetActive(true);
        }

        int lastUpdatedValue = 0;
        TargetLabel.text = "0";
        
        // Each step is the largest of 10000, 1000, 100, 10 or 5 that is strictly below the
        // remaining gap, else 1, so the count never passes the target. For 1234 the steps are
        // +1000, +100 twice, +10 three times and +1 four times: ten steps of 0.08 seconds each.
        while (lastUpdatedValue < expGained) {
            int increments = 0;
            int diff = expGained - lastUpdatedValue;
            
            if (diff > 10000) {
                increments = 10000;
            } else if(diff > 1000) {
                increments = 1000;
            } else if (diff > 100) {
                increments = 100;
            } else if (diff > 10) {
                increments = 10;
            } else if (diff > 5) {
                increments = 5;
            } else  {
                increments = 1;
            }

            lastUpdatedValue += increments;

            TargetLabel.text = string.Format("Exp +{0}", lastUpdatedValue);

            yield return new WaitForSeconds(0.08f);
        }
        
        yield break;
    }
}
