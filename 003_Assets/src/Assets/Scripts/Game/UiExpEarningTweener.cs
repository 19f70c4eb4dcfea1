/*
 * Pops up a "+N EXP" label. It scales from 4x to normal over 0.5 seconds, then rises 36 units
 * while fading to alpha 0 over another 0.5 seconds. Awake records the label's rest position and
 * alpha, so every StartAnimation replays from the same starting point. An amount of zero or less
 * hides the label instead.
 */
using UnityEngine;
using Holoville.HOTween;

public class UiExpEarningTweener : MonoBehaviour {
    private const string LabelFormat = "+{0} EXP"; 

    public UILabel ExpLabel;

    private Vector3 startPosition;
    private float startAlpha;

    void Awake() {
        startPosition = ExpLabel.transform.localPosition;
        startAlpha = ExpLabel.alpha;
        Hide();
    }

    public void StartAnimation(int exp) {
        if (exp > 0) {
            gameObject.SetActive(true);
            ExpLabel.gameObject.SetActive(true);

            ExpLabel.text = string.Format(LabelFormat, exp.ToString());
            BeginTween();
        } else {
            Hide();
        }
    }

    void Hide() {
        ExpLabel.gameObject.SetActive(false);
    }

    void BeginTween() {
        ExpLabel.transform.localScale = new Vector3(4, 4, 1);
        ExpLabel.transform.localPosition = startPosition;
        ExpLabel.alpha = startAlpha;
            
        // The rise and fade start only when the scale tween completes, chained through OnComplete.
        HOTween.To(ExpLabel.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).OnComplete(delegate {
            MoveUp();
        }));   
    }

    void MoveUp() {
        var position = ExpLabel.transform.localPosition;
        position.y += 36;

        HOTween.To(ExpLabel.transform, 0.5f, new TweenParms().Prop("localPosition", position));
        HOTween.To(ExpLabel, 0.5f, new TweenParms().Prop("alpha", 0f));
    }
}
