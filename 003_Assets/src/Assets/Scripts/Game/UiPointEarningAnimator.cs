/*
 * Animates a point label counting up in stepped increments, with the text format and per-step
 * delay set through SetPrintFormat, SetDuration or SetBaseSetting. The one-argument StartAnimation
 * counts from 0 using PrintFormat. The two-argument overload counts from an existing total to that
 * total plus the gain, as a bare number. Hide clears the text and stops any running count, and
 * GetValue reads the label back as an integer.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class UiPointEarningAnimator : MonoBehaviour {
    public const string PrintFormatGained = "+{0}";
    public const string PrintFormatLost = "-{0}";

    public UISprite BackgroundSprite;
    public UILabel TargetLabel;
    private string PrintFormat = "+{0}";
    private float Duration = 0.08f;

    public void SetEmpty() {
        TargetLabel.text = string.Empty;
    }

    public void SetPrintFormat(string format) {
        PrintFormat = format;
    }

    public void SetDuration(float duration) {
        Duration = duration;
    }

    public void SetBaseSetting(string format, float duration) {
        SetPrintFormat(format);
        SetDuration(duration);
    }

    public void StartAnimation(int pointGained) {
        if (TargetLabel == null) {
            return;
        }

        // A zero or negative gain still writes the format applied to 0, for example "+0" with the
        // default format, so old text does not remain.
        if (pointGained <= 0) {
            SetValue(0);
            return;
        }

        // A coroutine cannot be started on an inactive object, so while inactive the final value
        // is written at once without counting.
        if (gameObject.activeInHierarchy) {
            StartCoroutine(PointUpdatingCoroutine(pointGained));
        } else {
            SetValue(pointGained);
        }
    }

    void SetValue(int point) {
        TargetLabel.text = string.Format(PrintFormat, point);
    }

    public void SetValue(string msg) {
        TargetLabel.text = msg;
    }

    public int GetValue() {
        try {
            var pointString = TargetLabel.text;
            // AllowLeadingSign accepts text such as "+120" or "-35", giving 120 and -35. Any other
            // text, such as an empty label or a format containing words, makes Parse throw, and
            // the method returns 0.
            var point = int.Parse(pointString, NumberStyles.AllowLeadingSign);
            return point;
        } catch (System.Exception) {
            return 0;
        }
    }
    public void Hide() {
        if (BackgroundSprite != null) {
            BackgroundSprite.gameObject.SetActive(false);
        }

        TargetLabel.text = string.Empty;

        // Stopping coroutines here keeps a running count from writing the label again after it was
        // cleared.
        StopAllCoroutines();
    }

    IEnumerator PointUpdatingCoroutine(int pointGained) {
        if (BackgroundSprite != null) {
            if (BackgroundSprite.gameObject.activeSelf == false) {
                BackgroundSprite.gameObject.SetActive(true);
            }
        }

        int lastUpdatedValue = 0;
        TargetLabel.text = "0";

        while (lastUpdatedValue < pointGained) {
            int increments = 0;
            int diff = pointGained - lastUpdatedValue;

            // Same step rule as the other coroutine. For 250 the steps are +100 twice, +10 four
            // times, +5 once and +1 five times.
            if (diff > 10000) {
                increments = 10000;
            } else if (diff > 1000) {
                increments = 1000;
            } else if (diff > 100) {
                increments = 100;
            } else if (diff > 10) {
                increments = 10;
            } else if (diff > 5) {
                increments = 5;
            } else {
                increments = 1;
            }

            lastUpdatedValue += increments;

            TargetLabel.text = string.Format(PrintFormat, lastUpdatedValue);

            yield return new WaitForSeconds(Duration);
        }

        yield break;
    }

    /// <summary>
    /// Unlike the one-argument overload, a zero or negative gain leaves the label untouched, and no
    /// activity check is made before starting.
    /// </summary>
    public void StartAnimation(long originalPoint, int pointGained) {
        if (TargetLabel == null) {
            return;
        }

        if (pointGained <= 0) {
            return;
        }

        StartCoroutine(PointUpdatingCoroutine(originalPoint, pointGained));
    }

    IEnumerator PointUpdatingCoroutine(long originalPoint, int pointGained) {
        if (BackgroundSprite != null) {
            if (BackgroundSprite.gameObject.activeSelf == false) {
                BackgroundSprite.gameObject.SetActive(true);
            }
        }

        // The running value and target are long so that a large total plus the gain stays in
        // range. For example, 1500 with a gain of 30 shows 1510, 1520, 1525, then 1526 through
        // 1530.
        long lastUpdatedValue = originalPoint;
        long result = originalPoint + pointGained;
        TargetLabel.text = string.Format("{0}", lastUpdatedValue);

        while (lastUpdatedValue < result) {
            int increments = 0;
            long diff = result - lastUpdatedValue;

            if (diff > 10000) {
                increments = 10000;
            } else if (diff > 1000) {
                increments = 1000;
            } else if (diff > 100) {
                increments = 100;
            } else if (diff > 10) {
                increments = 10;
            } else if (diff > 5) {
                increments = 5;
            } else {
                increments = 1;
            }

            lastUpdatedValue += increments;

            TargetLabel.text = string.Format("{0}", lastUpdatedValue);

            yield return new WaitForSeconds(0.08f);
        }

        TargetLabel.text = (originalPoint + pointGained).ToString();

        yield break;
    }
}
