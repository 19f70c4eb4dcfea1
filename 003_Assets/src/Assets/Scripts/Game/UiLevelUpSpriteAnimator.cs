/*
 * Shows a level-up sprite that shrinks from 4x scale to normal over 0.5 seconds when
 * StartAnimation receives true, and hides it otherwise. Awake hides the sprite so it stays off
 * until a level-up is reported.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class UiLevelUpSpriteAnimator : MonoBehaviour {
    public UISprite LevelUpSprite;

    void Awake() {
        LevelUpSprite.gameObject.SetActive(false);
    }
    public void StartAnimation(bool isLevelUp) {
        if (isLevelUp) {
            gameObject.SetActive(true);
            LevelUpSprite.gameObject.SetActive(true);
            StartCoroutine(LevelUpSpriteCoroutine());
        } else {
            Hide();
        }
    }

    public void Hide() {
        LevelUpSprite.gameObject.SetActive(false);
    }

    IEnumerator LevelUpSpriteCoroutine() {
        LevelUpSprite.transform.localScale = new Vector3(4, 4, 1);
        HOTween.To(LevelUpSprite.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one));
        yield return 0;
    }
}
