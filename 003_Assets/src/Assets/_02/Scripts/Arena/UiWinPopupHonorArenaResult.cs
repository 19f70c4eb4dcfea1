/*
 * Shows the result of an honor arena battle: win or loss, winning streak, score change, rank
 * change, the rivals just above and below, per-hero analysis bars and both party powers. Create
 * stores the status and both players before Initialize, which reads all of them. The buttons close
 * this window and either fetch new candidates to reopen the matching list or open the arena
 * window.
 */
using Inn.Network.API.Definitions.PacketInfo;
using System;
using System.Linq;
using UnityEngine;

public class UiWinPopupHonorArenaResult : UiWindow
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

	public Assets._02.Scripts.Arena.UiArenaBattleAnalysis[] MyAnalysis;
	public Assets._02.Scripts.Arena.UiArenaBattleAnalysis[] EnemyAnalysis;

	public UILabel FindNextEnemyButtonLabel;
	public UILabel GoToArenaButtonLabel;
	public UILabel GoToInnButtonLabel;

	private ArenaStatusInfo currentStatus;
	private ArenaPlayerInfo playerInfo;
	private ArenaPlayerInfo enemyInfo;

	public static UiWinPopupHonorArenaResult Create(Assets._02.Scripts.Arena.ArenaBattleResultInfo battleResult, ArenaStatusInfo currentStatus, ArenaPlayerInfo playerInfo, ArenaPlayerInfo enemyInfo, ArenaRankerShortProfile prevRival, ArenaRankerShortProfile lastRival)
	{
		UiWinPopupHonorArenaResult window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/HonorArena/WinPopupHonorArenaResult") as UiWinPopupHonorArenaResult;
		window.currentStatus = currentStatus;
		window.playerInfo = playerInfo;
		window.enemyInfo = enemyInfo;
		window.Initialize(battleResult, prevRival, lastRival);
		window.Show();
		return window;
	}

	public void Awake()
	{
		// The rival labels are cleared here and filled only when a rival is given, so a missing
		// rival leaves them blank.
		WinStreakLabel.text = string.Empty;
		ScoreDeltaLabel.text = string.Empty;
		RankNameLabel.text = string.Empty;
		RankValueLabel.text = string.Empty;
		PrevRankUserNameLabel.text = string.Empty;
		PrevRankScore.text = string.Empty;
		NextRankUserNameLabel.text = string.Empty;
		NextRankScore.text = string.Empty;
	}

	public void Initialize(Assets._02.Scripts.Arena.ArenaBattleResultInfo battleResult, ArenaRankerShortProfile prevRival, ArenaRankerShortProfile lastRival)
	{
		MainTitleLabel.text = ConstString.UI_PvpResultTitle;
		RankNameLabel.text = ConstString.UI_PvPResultRankLabel;

		GoToArenaButtonLabel.text = ConstString.UI_Pvp_Title;
		FindNextEnemyButtonLabel.text = ConstString.UI_HonorArena_SelectEnemy;
		GoToInnButtonLabel.text = ConstString.UI_PvPResultToInnButtonLabel;

		if (battleResult.IsVictory)
		{
			WinSprite.alpha = 1f;
			LoseSprite.alpha = 0f;
			WinStreakLabel.text = string.Format(ConstString.UI_ArenaWinningStreakMsgFormat, currentStatus.WinningStreak);
		}
		else
		{
			WinSprite.alpha = 0f;
			LoseSprite.alpha = 1f;
			WinStreakLabel.text = string.Empty;
		}

		// A positive delta gets an explicit plus sign. Negative numbers already carry a minus and
		// zero shows as "0", so +15 shows "+15" and -8 shows "-8".
		if (battleResult.ScoreDelta > 0)
		{
			ScoreDeltaLabel.text = string.Format(ConstString.UI_ArenaScoreMsgFormat, "+" + battleResult.ScoreDelta.ToString());
		}
		else
		{
			ScoreDeltaLabel.text = string.Format(ConstString.UI_ArenaScoreMsgFormat, battleResult.ScoreDelta.ToString());
		}

		RankNameLabel.text = ConstString.UI_PvPResultMyRank;
		// A negative RankDelta uses the rank-up format. For example, CurrentRank 9 with RankDelta
		// -3 shows place 10 and a change of 3.
		if (battleResult.RankDelta < 0)
		{
			RankValueLabel.text = string.Format(ConstString.UI_ArenaResultRankUpFormat, (battleResult.CurrentRank + 1), Math.Abs(battleResult.RankDelta));
		}
		else if (battleResult.RankDelta > 0)
		{
			RankValueLabel.text = string.Format(ConstString.UI_ArenaResultRankDownFormat, (battleResult.CurrentRank + 1), Math.Abs(battleResult.RankDelta));
		}
		else
		{
			RankValueLabel.text = string.Format(ConstString.UI_ArenaResultRankDefaultFormat, (battleResult.CurrentRank + 1), battleResult.RankDelta);
		}

		// Max throws on an empty array, so both sides need at least one analysis entry. The larger
		// of the two maxima becomes the shared scale: with 1200 and 900, both sides scale to 1200.
		int maxHp1 = battleResult.MyBattleAnalysis
			.Max(x => x.ResultValue);
		int maxHp2 = battleResult.EnemyBattleAnalysis
			.Max(x => x.ResultValue);

		int maxHp = (maxHp1 > maxHp2 ? maxHp1 : maxHp2);

		// The analysis arrays must have at least as many UI slots as the battle result has
		// entries.
		for (int i = 0; i < battleResult.MyBattleAnalysis.Length; ++i)
		{
			MyAnalysis[i].UpdateForm(battleResult.MyBattleAnalysis[i], maxHp);
		}
		for (int i = 0; i < battleResult.EnemyBattleAnalysis.Length; ++i)
		{
			EnemyAnalysis[i].UpdateForm(battleResult.EnemyBattleAnalysis[i], maxHp);
		}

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

		UpdateMyPartyPower();
		UpdateEnemyPartyPower();
	}

	/// <summary>
	/// Power is the sum of BattlePower over the hero data held by each analysis icon. Slots with no
	/// hero are skipped.
	/// </summary>
	private void UpdateMyPartyPower()
	{
		int power = 0;
		for (int i = 0; i < MyAnalysis.Length; ++i)
		{
			HeroData heroData = MyAnalysis[i].Icon.Icon.HeroIconControl.TargetHeroData;
			if (heroData == null)
			{
				continue;
			}
			power += heroData.Parameters.BattlePower();
		}
		MyPartyPowerLabel.text = power.ToString();
	}

	private void UpdateEnemyPartyPower()
	{
		int power = 0;
		for (int i = 0; i < EnemyAnalysis.Length; ++i)
		{
			HeroData heroData = EnemyAnalysis[i].Icon.Icon.HeroIconControl.TargetHeroData;
			if (heroData == null)
			{
				continue;
			}
			power += heroData.Parameters.BattlePower();
		}
		EnemyPartyPowerLabel.text = power.ToString();
	}

	/// <summary>
	/// During maintenance, the notice closes every window. Otherwise this window closes, the
	/// player's rank and score are copied from the updated status, and the matching list reopens
	/// with the new candidates and no help item.
	/// </summary>
	public void OnClickFindNextPlayer()
	{
		if (Assets._02.Scripts.Arena.ArenaSeasonTimeProcedure.IsMaintenanceTime())
		{
			UiWinSimpleNotification.CreateA1(ConstString.UI_PvP_NotOpened, delegate()
			{
				MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
			});
			return;
		}

		this.OnButtonClicked_Base_Close();
		playerInfo.Rank = currentStatus.Rank;
		playerInfo.Score = currentStatus.Score;

		GameInstance.Instance.Network.HonorArena.GetMatching(candidates =>
		{
			UIWinPopUpHonorArenaMatchingList.Create(currentStatus, playerInfo, null, candidates);
		});
	}

	/// <summary>
	/// Closes this result window and opens the main honor arena window.
	/// </summary>
	public void OnClickGoToArena()
	{
		this.OnButtonClicked_Base_Close();
		UiWinHonorArena.Create();
	}
}
