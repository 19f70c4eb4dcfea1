/*
 * Shows one hero's experience gain on a result screen. Init builds a non-clickable hero icon under
 * IconHolder and sets the gauge from the hero's current level and exp. GainExp then applies the
 * gain through HeroProcedure and returns a coroutine that animates the gauge threshold by
 * threshold. On each level-up it bumps the level label, plays the level-up marker, and fires the
 * max-level notification when that level is reached. AllExpGained turns true only when that
 * coroutine has run to its end, and the party view polls that flag.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class UiHeroExpResult : MonoBehaviour
{
    private const float expGaugeFillingDuration = 0.6f;
    private const float lvUpShowingDuration = 0.5f;
    private const float gainedExpComingDuration = 0.3f;
    private const float gainedExpShowingDuration = 1.5f;
    public GameObject IconHolder;
    public UIProgressBar ExpGauge;
    public UISprite LevelUpMarker;
    private StandardIconHandler icon;
    private Vector3 levelUpMarkerOriPos;

    public bool AllExpGained { get; private set; }

    /// <summary>
    /// Creates the prefab under parent and resets its scale and position so it sits at the holder's
    /// origin.
    /// </summary>
    public static UiHeroExpResult CreateIconObjectUnder(GameObject parent)
    {
        UiHeroExpResult icon =
            CommonProcedure.CreateInstanceUnder<UiHeroExpResult>(parent,
                "UI2/Window/ResultWinBase/HeroExpResult");
        icon.transform.localScale = Vector3.one;
        icon.transform.localPosition = Vector3.zero;
        return icon;
    }

    public void Init(HeroData heroData)
    {
        this.icon = StandardIconHandler.CreateIconObjectUnder(this.IconHolder);
        this.icon.UpdateFrom(heroData, false);
        this.icon.SetClickHandlerType(StandardIconClickHandler.NoClick);

        this.SetExp(heroData, heroData.CurrentLevel, heroData.CurrentExp);

        this.LevelUpMarker.alpha = 0f;
        // ShowLevelUp restarts the marker from this stored position, so it must be captured before
        // any level-up plays.
        this.levelUpMarkerOriPos = this.LevelUpMarker.transform.localPosition;
    }

    private void SetLevel(int lv, int maxLv)
    {
        this.icon.HeroIconControl.SetHeroLevelLabel(lv, maxLv);
    }

    private void SetExp(HeroData heroData, int lv, long exp)
    {
        if (lv >= heroData.HeroSpec.MaxLevel)
        {
            this.ExpGauge.value = 0f;
            return;
        }

        var baseExp = HeroProcedure.BaseExpNeededToLevelUp(heroData);

        this.ExpGauge.value = (float)exp / (float)baseExp;
    }

    public IEnumerator GainExp(int gainedExp)
    {
        // GainExp has no yield, so its body runs as soon as it is called. The hero data update
        // happens immediately, and only Gaining is deferred.
        HeroData targetHero = this.icon.HeroIconControl.TargetHeroData;

        int curLv = targetHero.CurrentLevel;
        // The level and summed exp are read before HandleExpGained, so the animation starts from
        // the values the hero had before that call.
        long curExp = targetHero.CurrentExp + gainedExp;

        List<long> list = HeroProcedure.HandleExpGained(targetHero, gainedExp);

        return this.Gaining(curLv, curExp, list, targetHero);
    }

    private IEnumerator Gaining(int curLv, long curExp, List<long> maxExpList, HeroData targetHero)
    {
        this.AllExpGained = false;

        int maxLevel = targetHero.HeroSpec.MaxLevel;
        this.SetLevel(curLv, maxLevel);

        // Each entry is treated as the exp needed for one level, taken in turn. For example, level
        // 5 with 80 exp gains 50 against thresholds [100, 200]. The total of 130 fills the gauge,
        // 30 remains, the level becomes 6 and the gauge resets. Then 30/200 fills it to 0.15 and
        // the remainder goes negative, so there is no further level-up.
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
                this.SetLevel(curLv, maxLevel);

                // Reaching max level shows a notification, increments the max-level counter only
                // while the matching limited event is active, and asks the mailbox to refresh.
                if (curLv == maxLevel)
                {
                    UiWinSimpleNotification.CreateForMaxLevelHero(
                        string.Format(
                            ConstString.UI_HeroMaxLevelMsgFormat,
                            GameInstance.Instance.HeroNameLangSpec.FindByName(targetHero.HeroSpec.UiNameId)));

                    if (CommonCalculator.IsEventActivated(GameInstance.Instance.PlayerData.AccountData.EventInfo, LimitedEventType.HeroLevelMax))
                    {
                        GameInstance.Instance.PlayerData.AccountData.HeroMaxLevelCount++;
                    }

                    GameInstance.Instance.PlayerData.MailBox.UpdateNow();
                }

                ExpGauge.value = 0f;
                this.ShowLevelUp();
            }
        }

        this.AllExpGained = true;
    }

    private void ShowLevelUp()
    {
        float lvUpShowingDuration = 0.5f;

        var oriPos = this.levelUpMarkerOriPos;
        var destPos = oriPos;
        destPos.y += 20;

        // The marker snaps back to its origin, then tweens up 20 units while fading in. On
        // completion it is pinned at the end position and made invisible again, so each level-up
        // replays from the start.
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
