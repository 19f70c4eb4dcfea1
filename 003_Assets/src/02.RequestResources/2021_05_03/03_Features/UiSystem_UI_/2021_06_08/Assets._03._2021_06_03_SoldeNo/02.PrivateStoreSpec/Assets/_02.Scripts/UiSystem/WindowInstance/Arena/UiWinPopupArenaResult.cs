/*
 * Shows the outcome of an arena battle. Create stores the status and both players' info before
 * calling Initialize, which reads them. Initialize fills the win or lose sprite, streak, score
 * change and rank movement, then the per-hero analysis bars on one shared scale, then the
 * leaderboard neighbours. Last it totals party power from the heroes on the analysis icons. Awake
 * blanks the labels so that parts without data stay empty. The two buttons close the popup and
 * either start the next arena match with the newest rank and score or reopen the arena main
 * window.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Assets._02.Scripts.Arena;
using System.Linq;
using UnityEngine;

public class UiWinPopupArenaResult : UiWindow
{
    public UILabel MainTitleLabel;

    public UISprite WinSprite;
    public UISprite LoseSprite;

    public UILabel WinStreakLabel;
    public UILabel ScoreDeltaLabel;

    public UILabel RankNameLabel;
    public UILabel RankValueLabel;

    public UILabel PrevRankUserNameLabel;
    public UILabel PrevRankScore;

    public UILabel NextRankUserNameLabel;
    public UILabel NextRankScore;

    public UILabel MyUserNameLabel;
    public UILabel EnemyUserNameLabel;

    public UILabel MyPartyPowerLabel;
    public UILabel EnemyPartyPowerLabel;

    public UiArenaBattleAnalysis[] MyAnalysis;
    public UiArenaBattleAnalysis[] EnemyAnalysis;

    public UILabel FindNextEnemyButtonLabel;
    public UILabel GoToArenaButtonLabel;
    public UILabel GoToInnButtonLabel;

    ArenaStatusInfo currentStatus;
    ArenaPlayerInfo playerInfo;
    ArenaPlayerInfo enemyInfo;

    public static UiWinPopupArenaResult Create(
        ArenaBattleResultInfo battleResult, 
        ArenaStatusInfo currentStatus, 
        ArenaPlayerInfo playerInfo,
        ArenaPlayerInfo enemyInfo,
        ArenaRankerShortProfile prevRival,
        ArenaRankerShortProfile lastRival)
    {
        var win = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Arena/WinPopupArenaResult") as UiWinPopupArenaResult;

        win.currentStatus = currentStatus;
        win.playerInfo = playerInfo;
        win.enemyInfo = enemyInfo;

        win.Initialize(battleResult, prevRival, lastRival);

        win.Show();

        return win;
    }

    public void Awake()
    {
        // Blanks every result label, so a section that Initialize skips, such as a missing rival,
        // shows nothing rather than prefab text.
        WinStreakLabel.text = string.Empty;
        ScoreDeltaLabel.text = string.Empty;

        RankNameLabel.text = string.Empty;
        RankValueLabel.text = string.Empty;

        PrevRankUserNameLabel.text = string.Empty;
        PrevRankScore.text = string.Empty;

        NextRankUserNameLabel.text = string.Empty;
        NextRankScore.text = string.Empty;
    }

    public void Initialize(
        ArenaBattleResultInfo battleResult, 
        ArenaRankerShortProfile prevRival,
        ArenaRankerShortProfile lastRival)
    {
        MainTitleLabel.text = ConstString.UI_PvpResultTitle;
        RankNameLabel.text = ConstString.UI_PvPResultRankLabel;
        GoToArenaButtonLabel.text = ConstString.UI_Pvp_Title;
        FindNextEnemyButtonLabel.text = ConstString.UI_PvPResultStartButtonLabel;
        GoToInnButtonLabel.text = ConstString.UI_PvPResultToInnButtonLabel;

        // Only one of the two sprites is visible at a time, toggled through alpha; the streak text
        // appears only on a victory.
        if (battleResult.IsVictory)
        {
            WinSprite.alpha = 1.0f;
            LoseSprite.alpha = 0.0f;

            WinStreakLabel.text = string.Format(ConstString.UI_ArenaWinningStreakMsgFormat, currentStatus.WinningStreak);
        }
        else
        {
            WinSprite.alpha = 0.0f;
            LoseSprite.alpha = 1.0f;

            WinStreakLabel.text = string.Empty;
        }

        ScoreDeltaLabel.text = string.Format(ConstString.UI_ArenaScoreMsgFormat, battleResult.ScoreDelta.ToString());

        RankNameLabel.text = ConstString.UI_PvPResultMyRank;
        // Ranks are zero-based in the data and shown plus one. A negative RankDelta uses the
        // rank-up format: CurrentRank 4 with RankDelta -3 shows rank 5, up 3. A positive delta
        // uses the rank-down format, and zero uses the default format.
        if (battleResult.RankDelta < 0)
        {
            RankValueLabel.text = string.Format(ConstString.UI_ArenaResultRankUpFormat, battleResult.CurrentRank + 1, System.Math.Abs(battleResult.RankDelta));
        }
        else if (battleResult.RankDelta > 0)
        {
            RankValueLabel.text = string.Format(ConstString.UI_ArenaResultRankDownFormat, battleResult.CurrentRank + 1, System.Math.Abs(battleResult.RankDelta));
        }
        else
        {
            RankValueLabel.text = string.Format(ConstString.UI_ArenaResultRankDefaultFormat, battleResult.CurrentRank + 1, battleResult.RankDelta);
        }

        // Despite its name, minValue ends up as the largest ResultValue of both sides. With a top
        // of 1200 for us and 900 for the enemy, 1200 goes to every bar, so both sides share one
        // scale.
        int minValue1 = battleResult.MyBattleAnalysis.Max(x => x.ResultValue);
        int minValue2 = battleResult.EnemyBattleAnalysis.Max(x => x.ResultValue);

        int minValue = minValue1 > minValue2 ? minValue1 : minValue2;

        // Analysis entry i goes to slot i, so MyAnalysis and EnemyAnalysis need at least as many
        // slots as the result has entries.
        for (int i = 0; i < battleResult.MyBattleAnalysis.Length; i++)
        {
            MyAnalysis[i].UpdateForm( battleResult.MyBattleAnalysis[i], minValue);
        }

        for (int i = 0; i < battleResult.EnemyBattleAnalysis.Length; i++)
        {
            EnemyAnalysis[i].UpdateForm(battleResult.EnemyBattleAnalysis[i], minValue);
        }

        // A null rival leaves its two labels as the blank text set in Awake.
        if (prevRival != null)
        {
            PrevRankUserNameLabel.text = prevRival.UserName;
            PrevRankScore.text = string.Format(ConstString.UI_Pvp_RankFormat, prevRival.Rank + 1);
        }
        if (lastRival != null)
        {
            NextRankUserNameLabel.text = lastRival.UserName;
            NextRankScore.text = string.Format(ConstString.UI_Pvp_RankFormat, lastRival.Rank + 1);
        }

        MyUserNameLabel.text = playerInfo.UserName;
        EnemyUserNameLabel.text = enemyInfo.UserName;

        // Runs after the analysis loops; both totals read hero data from the icons of those same
        // analysis slots.
        UpdateMyPartyPower();
        UpdateEnemyPartyPower();
    }

    /// <summary>
    /// Adds BattlePower for each hero found on our analysis icons and skips slots without a hero;
    /// if every slot is empty, it shows 0.
    /// </summary>
    private void UpdateMyPartyPower()
    {
        var totalPartyPower = 0;
        for (int i = 0; i < MyAnalysis.Length; i++)
        {
            HeroData heroData = MyAnalysis[i].Icon.Icon.HeroIconControl.TargetHeroData;
            if (heroData == null)
            {
                continue;
            }

            totalPartyPower += heroData.Parameters.BattlePower();
        }
        MyPartyPowerLabel.text = totalPartyPower.ToString();
    }

    /// <summary>
    /// Same sum as UpdateMyPartyPower, taken over the enemy's analysis slots.
    /// </summary>
    private void UpdateEnemyPartyPower()
    {
        var totalPartyPower = 0;
        for (int i = 0; i < EnemyAnalysis.Length; i++)
        {
            HeroData heroData = EnemyAnalysis[i].Icon.Icon.HeroIconControl.TargetHeroData;
            if (heroData == null)
            {
                continue;
            }
            totalPartyPower += heroData.Parameters.BattlePower();
        }
        EnemyPartyPowerLabel.text = totalPartyPower.ToString();
    }

    public void OnClickFindNextPlayer()
    {
        // This popup is closed before the next arena process starts.
        OnButtonClicked_Base_Close();

        // The newest rank and score from currentStatus are copied into playerInfo, so the next
        // match starts from the post-battle standing.
        playerInfo.Rank = currentStatus.Rank;
        playerInfo.Score = currentStatus.Score;

        ArenaProcedure.EnterArenaProcess(currentStatus, playerInfo, false, null, false, null);
    }

    public void OnClickGoToArena()
    {
        OnButtonClicked_Base_Close();

        UiWinArena.Create();
    }
}
