/*
 * Shows the account's level and exp gain on a result screen. Init sets the label and gauge from
 * the current account values and clears the flags. GainExp adds the exp to the account at once and
 * records whether the level went up. It returns a coroutine that fills the gauge threshold by
 * threshold, updating the label and playing the level-up marker on each crossing.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class UiPlayerExpResult : MonoBehaviour
{
    private const float expGaugeFillingDuration = 0.6f;
    private const float lvUpShowingDuration = 0.5f;
    public UILabel Level;
    public UIProgressBar ExpGauge;
    public UISprite LevelUpMarker;
    private Vector3 levelUpMarkerOriPos;

    public bool ExpGained { get; private set; }
    public bool IsLevelUp { get; private set; }

    public void Init()
    {
        var account = GameInstance.Instance.PlayerData.AccountData;

        this.SetLevel(account.AccountLevel);
        this.SetExp(account.AccountLevel, account.AccountExp);

        this.LevelUpMarker.alpha = 0f;
        this.levelUpMarkerOriPos = this.LevelUpMarker.transform.localPosition;

        this.ExpGained = false;
        this.IsLevelUp = false;
    }

    private void SetLevel(int lv)
    {
        this.Level.text = string.Format(ConstString.UI_LevelFormat, lv);
    }

    private void SetExp(int lv, long exp)
    {
        // At the player max level the gauge is drawn empty rather than as a fraction.
        if (lv >= GameInstance.Instance.PlayerLevelSpec.MaxLevel)
        {
            this.ExpGauge.value = 0f;
            return;
        }

        var maxExp = AccountProcedure.GetMaxExp(lv);

        this.ExpGauge.value = (float)exp / (float)maxExp;
    }

    public IEnumerator GainExp(int gainedExp)
    {
        var account = GameInstance.Instance.PlayerData.AccountData;

        // The level is read before AddPlayerExp, so IsLevelUp compares the old level with the one
        // that call leaves.
        int curLv = account.AccountLevel;
        long curExp = account.AccountExp + gainedExp;

        var list = account.AddPlayerExp(gainedExp);

        // Both flags are set when GainExp is called, before any animation has played.
        this.ExpGained = true;
        this.IsLevelUp = (account.AccountLevel > curLv);

        return this.Gaining(curLv, curExp, list);
    }

    private IEnumerator Gaining(int curLv, long curExp, List<long> maxExpList)
    {
        // For example, 120 exp after the gain against thresholds [100, 300] first fills the gauge
        // completely. The level goes up with 20 left over, then the gauge fills to 20/300, about
        // 0.07.
        for (int i = 0; i < maxExpList.Count; ++i)
        {
            long maxExp = maxExpList[i];
            float ratio = 1f;
            if (curExp < maxExp)
            {
                ratio = (float)curExp / (float)maxExp;
            }

            HOTween.To(this.ExpGauge, expGaugeFillingDuration, new TweenParms().Prop("value", ratio));
            yield return new WaitForSeconds(expGaugeFillingDuration);

            curExp -= maxExp;
            if (curExp >= 0)
            {
                curLv++;
                this.SetLevel(curLv);

                ExpGauge.value = 0f;
                this.ShowLevelUp();
            }
        }
    }

    private void ShowLevelUp()
    {
        float lvUpShowingDuration = 0.5f;

        var oriPos = this.levelUpMarkerOriPos;
        var destPos = oriPos;
        destPos.y += 20;

        // Each level-up restarts the marker from its stored origin, raises it 20 units while
        // fading it in, and hides it again on completion.
        LevelUpMarker.cachedTransform.localPosition = oriPos;
        HOTween.To(LevelUpMarker.cachedTransform, lvUpShowingDuration, new TweenParms().Prop("localPosition", destPos).Ease(EaseType.EaseInExpo).OnComplete(() =>
                {
                    LevelUpMarker.cachedTransform.localPosition = destPos;
                }));
        HOTween.To(LevelUpMarker, lvUpShowingDuration, new TweenParms().Prop("alpha", 1).Ease(EaseType.EaseOutExpo).OnComplete(() =>
                {
                    LevelUpMarker.alpha = 0f;
                }));
    }
}
