/*
 * Shows the heroes of a cleared scenario dungeon in a row of icons, each with an EXP gauge that
 * fills one level at a time. Callers Add each hero, then call UpdateHeroIcons once with each
 * hero's old EXP and the level-up thresholds to cross. BeginEXPGaugeAnimation then chains HOTween
 * fills, one per threshold, and applies the EXP to the icon when the chain ends.
 */
using System.Collections.Generic;

public class UiWinPopUpScenarioDungeonClearHeroList : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// 열에 나오는 영웅 아이콘 카운트
    /// </summary>
    private const int IconCountInRow = 5;

    /// <summary>
    /// 영웅 아이콘 표시
    /// </summary>
    public StandardIconDefaultHolders IconHolders;

    /// <summary>
    /// 잠긴 영웅 아이콘
    /// </summary>
    public List<UISprite> BlockedHeroIcons;

    /// <summary>
    /// EXP 차오르는 게이지
    /// </summary>
    public List<UISprite> EXPGauge;

    /// <summary>
    /// 획득한 영웅 리스트
    /// </summary>
    private List<HeroData> heroDataList = new List<HeroData>();

    /// <summary>
    /// 영웅을 리스트에 추가
    /// </summary>
    /// <param name="heroData"></param>
    public void Add(HeroData heroData)
    {
        heroDataList.Add(heroData);
    }

    /// <summary>
    /// 영웅 아이콘 정보들을 업데이트
    /// </summary>
    /// <param name="gainedExp">영웅들이 획득한 EXP(다 같은값)</param>
    public void UpdateHeroIcons(int gainedExp, List<long> oldExps,
        List<List<long>> maxExpsForLevelUp)
    {
        // oldExps, maxExpsForLevelUp, BlockedHeroIcons, EXPGauge and IconHolders.Icons are all
        // indexed by hero position, so each must hold at least heroDataList.Count entries.
        for (int i = 0; i < heroDataList.Count; i++)
        {
            IconHolders.Icons[i].UpdateFrom(heroDataList[i]);
            BlockedHeroIcons[i].enabled = false;

            // A hero with no thresholds gets an empty gauge and no animation, so AddExp is never
            // called for that hero.
            if (maxExpsForLevelUp[i].Count > 0)
            {
                // The gauge starts at the old fraction of the first threshold, e.g. 80 / 100 =
                // 0.8.
                EXPGauge[i].fillAmount = (float) oldExps[i] / maxExpsForLevelUp[i][0];
                BeginEXPGaugeAnimation(oldExps[i], gainedExp, gainedExp, EXPGauge[i], maxExpsForLevelUp[i], 0, IconHolders.Icons[i]);
            }
            else
            {
                EXPGauge[i].fillAmount = 0f;
            }
        }

        // Unused slots are blocked and emptied only when there are fewer than IconCountInRow
        // heroes, e.g. three heroes with five icons blocks slots 3 and 4.
        if (heroDataList.Count < IconCountInRow)
        {
            for (int i = heroDataList.Count; i < IconHolders.Icons.Count; i++)
            {
                IconHolders.Icons[i].ClearAndShowBaseBackgroundImage();
                BlockedHeroIcons[i].enabled = true;
                EXPGauge[i].fillAmount = 0f;
            }
        }
	}

    /// <summary>
	/// 경험치 업데이트를 연출합니다.
	/// </summary>
	private void BeginEXPGaugeAnimation(float oldExp, float gainedExp, int totalGainedExp, UISprite gauge, List<long> maxExpsForLevelUp, int levelUpCheckCount, StandardIconHandler icon)
    {
        // The chain ends once every threshold has been visited; only then is the full gained EXP
        // applied to the icon.
        if (maxExpsForLevelUp.Count <= levelUpCheckCount)
        {
            // 마지막 경험치 처리는 이 쪽에서.
            icon.HeroIconControl.AddExp(totalGainedExp);

            var heroData = icon.HeroIconControl.TargetHeroData;
            if (heroData.CurrentLevel >= heroData.HeroSpec.MaxLevel)
            {
                UiWinSimpleNotification.CreateForMaxLevelHero(
                    string.Format(ConstString.UI_HeroMaxLevelMsgFormat,
                    GameInstance.Instance.HeroNameLangSpec.FindByName(heroData.HeroSpec.UiNameId)));
                GameInstance.Instance.PlayerData.MailBox.UpdateNow();
            }

            return;
        }

        // The level-up marker is off during the first step and turned on for every later step,
        // meaning at least one threshold was crossed.
        CheckLevelUp(levelUpCheckCount, icon);

        // Example with old 80, gain 50, thresholds [100, 200]: step 0 totals 130 ≥ 100, fills to 1
        // in 0.5 s and leaves 30. Step 1 totals 30 < 200 and fills to 0.15 in 0.075 s. Step 2
        // reaches the end and calls AddExp(50).
        float totalExp = oldExp + gainedExp;
        float maxExpForLevelUp = maxExpsForLevelUp[levelUpCheckCount];
        float nowExp = oldExp / maxExpForLevelUp;
        float maxExp = 0f;
        float time = 0f;
        float remainingExp = 0f;

        if (totalExp >= maxExpForLevelUp)
        {
            maxExp = 1f;
            time = 0.5f;
            remainingExp = totalExp - maxExpForLevelUp;
        }
        else
        {
            maxExp = totalExp / maxExpForLevelUp;
            // A full bar takes 0.5 s, and a partial fill takes proportionally less.
            time = 0.5f / maxExpForLevelUp * totalExp;
            remainingExp = 0f;
        }

        levelUpCheckCount += 1;
        gauge.fillAmount = nowExp;

        Holoville.HOTween.HOTween.To(gauge, time, new Holoville.HOTween.TweenParms().Prop("fillAmount", maxExp)
        .OnComplete(() =>
        {
            // The next step starts from an empty bar carrying only the leftover EXP, while
            // totalGainedExp passes through unchanged.
            BeginEXPGaugeAnimation(0f, remainingExp, totalGainedExp, gauge, maxExpsForLevelUp, levelUpCheckCount, icon);
        }));
    }

    /// <summary>
    /// 레벨업 표시
    /// </summary>
    /// <param name="levelUpCheckCount"></param>
    /// <param name="icon"></param>
    private void CheckLevelUp(int levelUpCheckCount, StandardIconHandler icon)
    {
        if (levelUpCheckCount == 0)
        {
            icon.HeroIconControl.SetLevelUpMarker(false);
        }
        else
        {
            icon.HeroIconControl.SetLevelUpMarker(true);
        }
    }
}
