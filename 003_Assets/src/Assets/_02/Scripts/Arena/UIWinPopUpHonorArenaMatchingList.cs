/*
 * Lets the player choose an honor arena opponent from a list of server-supplied candidates. Create
 * stores the status, party, help item and candidates, then Init sorts the candidates and fills one
 * pre-built row per candidate. Each generator builds its row in Awake. Each row reports a click
 * through OnSelected with its slot index. The window then deselects every other row and remembers
 * that index, which the enter button uses to look up the opponent. The refresh control raises
 * OnRefresh, which fetches new candidates and rebuilds the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._02.Scripts.Arena;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

/// <summary>
/// A single candidate row. It shows rank, score, name, mascot face and party power, and how many
/// points a win or a loss would give. A click highlights the row, and Deselect reverses the
/// highlight.
/// </summary>
public class HonorArenaMatchingListItem : MonoBehaviour
{
	public GameObject Contents;

	public GameObject SelectedBackground;
	public GameObject NormalBackground;
	public GameObject CheckImage;

	public UILabel RankLabel;
	public UILabel ScoreLabel;
	public UITexture MascotIcon;
	public UILabel PowerLabel;
	public UILabel NameLabel;

	public UILabel WinScoreLabel;
	public UILabel WinScorePointLabel;

	public UILabel LossScoreLabel;
	public UILabel LossScorePointLabel;

	/// <summary>
	/// This is the candidate's position in the sorted array. It is passed back through OnSelected.
	/// </summary>
	private int index;
	private ArenaPlayerInfo enemyInfo;
	public event Action<int> OnSelected;

	public void UpdateFrom(ArenaStatusInfo myInfo, ArenaPlayerInfo enemyInfo, int index)
	{
		Contents.SetActive(true);
		this.index = index;

		if (enemyInfo.Mascot != null)
		{
			// First throws if no FriendList entry matches both the mascot's SetID and its Grade,
			// so every mascot sent must exist in the spec.
			HeroSpec hero = GameInstance.Instance.HeroSpec.FriendList.First(r => r.SetID == enemyInfo.Mascot.SetID && r.Grade == enemyInfo.Mascot.Grade);
			GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.FaceIconTextureResourceManager.SetTextureCoroutine(MascotIcon, hero.FaceIconName));
		}

		// Rank is zero-based, so it is shown plus one.
		RankLabel.text = string.Format(ConstString.UI_Pvp_RankFormat, enemyInfo.Rank + 1);
		// n0 adds group separators and drops decimals, so 12345 shows as "12,345" under an English
		// culture.
		ScoreLabel.text = string.Format("{0:n0}{1}", enemyInfo.Score, ConstString.UI_HonorArena_ScoreSuffix);
		NameLabel.text = enemyInfo.UserName;

		WinScoreLabel.text = ConstString.UI_HonorArena_WinScoreLabel;
		LossScoreLabel.text = ConstString.UI_HonorArena_LossScoreLabel;
		int Score = myInfo.Score;
		// If the player's own status is from another season, the predicted points are worked out
		// as if the player had a score of 0.
		if (myInfo.SeasonID != ArenaSeasonTimeProcedure.GetCurrentSeasonID())
		{
			Score = 0;
		}

		WinScorePointLabel.text = string.Format("+{0}", CommonCalculator.HonorArenaVictoryRewardPoint(Score, enemyInfo.Score));
		LossScorePointLabel.text = string.Format("{0}", CommonCalculator.HonorArenaDefeatedRewardPoint(Score, enemyInfo.Score));

		HeroInfo[] party = enemyInfo.Party;

		// Party power is the sum over enemy heroes. Each hero's HeroData is built from the packet,
		// InitBuffs runs on it, and only then is BattlePower read.
		int power = 0;
		for (int i = 0; i < party.Length; ++i)
		{
			HeroInfo heroInfo = party[i];
			HeroData hero = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataFromHeroInfo(heroInfo, false);
			hero.Parameters.InitBuffs();
			power += hero.Parameters.BattlePower();
		}

		PowerLabel.text = power.ToString();

		// This is stored so the mascot button can open this enemy's profile.
		this.enemyInfo = enemyInfo;
	}

	/// <summary>
	/// Removing every subscriber lets InitEnemyList subscribe the window again after a refresh
	/// without handlers piling up.
	/// </summary>
	public void Clear()
	{
		Contents.SetActive(false);
		OnSelected = null;
	}

	public void OnClicked()
	{
		// Cleared rows, those with no candidate, ignore clicks.
		if (!Contents.activeSelf)
		{
			return;
		}

		CheckImage.SetActive(true);
		SelectedBackground.SetActive(true);
		NormalBackground.SetActive(false);

		WinScoreLabel.text = BBCodeProcedure.SetBBCode(BBCodeType.Green, WinScoreLabel.text);
		WinScorePointLabel.text = BBCodeProcedure.SetBBCode(BBCodeType.Green, WinScorePointLabel.text);

		LossScoreLabel.text = BBCodeProcedure.SetBBCode(BBCodeType.Red, LossScoreLabel.text);
		LossScorePointLabel.text = BBCodeProcedure.SetBBCode(BBCodeType.Red, LossScorePointLabel.text);

		// The row is raised after it is highlighted, so the window can then deselect all other
		// rows.
		OnSelected?.Invoke(index);
	}

	public void Deselect()
	{
		CheckImage.SetActive(false);

		SelectedBackground.SetActive(false);
		NormalBackground.SetActive(true);

		WinScoreLabel.text = BBCodeProcedure.RemoveBBCode(WinScoreLabel.text);
		WinScorePointLabel.text = BBCodeProcedure.RemoveBBCode(WinScorePointLabel.text);

		LossScoreLabel.text = BBCodeProcedure.RemoveBBCode(LossScoreLabel.text);
		LossScorePointLabel.text = BBCodeProcedure.RemoveBBCode(LossScorePointLabel.text);
	}

	public void OnMascotClicked()
	{
		UIWinPopUpArenaUserInfo.Create(enemyInfo);
	}
}

/// <summary>
/// Builds one row prefab as a child of its own GameObject. GetItem returns that row, which exists
/// only after Awake has run.
/// </summary>
public class HonorArenaMatchingListItemGenerator : MonoBehaviour
{
	private HonorArenaMatchingListItem item;

	void Awake()
	{
		item = CommonProcedure.CreateInstance<HonorArenaMatchingListItem>("UI2/Window/HonorArena/HonorArenaMatchingListItem");
		CommonProcedure.SetParent(gameObject, item.gameObject);
	}

	public HonorArenaMatchingListItem GetItem()
	{
		return item;
	}
}

public class UIWinPopUpHonorArenaMatchingList : UiWindow
{
	/// <summary>
	/// There is one slot per possible candidate. Rows are taken from this array by candidate index,
	/// so there must be at least as many slots as candidates.
	/// </summary>
	public HonorArenaMatchingListItemGenerator[] EnemyList;

	public UILabel TitleLabel;
	public UILabel PowerLabel;
	public UIArenaKeyInfoUpdater KeyInfo;
	public UIWinPopUpHonorArenaMatchingListRefreshCountControl RefreshInfo;

	private ArenaStatusInfo currentStatus;
	private ArenaPlayerInfo playerInfo;
	private ItemInstance helpItem;
	private HonorArenaMatchingCandidatesInfo candidatesInfo;

	public UILabel MyInfoLabel;
	public UILabel ArenaKeyCostLabel;

	public UILabel EnterButtonLabel;
	public UILabel CancelButtonLabel;

	/// <summary>
	/// This is an index into candidatesInfo.Candidates after sorting. It is set by
	/// OnEnemyItemSelected and read when the player enters.
	/// </summary>
	private int selectedEnemyImteIndex;

	public static UIWinPopUpHonorArenaMatchingList Create(ArenaStatusInfo statusInfo, ArenaPlayerInfo playerInfo, ItemInstance helpItem, HonorArenaMatchingCandidatesInfo candidatesInfo)
	{
		UIWinPopUpHonorArenaMatchingList window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/HonorArena/WinPopUpHonorArenaMatchingList") as UIWinPopUpHonorArenaMatchingList;
		window.currentStatus = statusInfo;
		window.playerInfo = playerInfo;
		window.helpItem = helpItem;
		window.candidatesInfo = candidatesInfo;
		window.Init();
		window.Show();
		return window;
	}

	// 정렬 : 랭킹순
	private void SortCandidatesByRank()
	{
		ArenaPlayerInfo[] candidates = candidatesInfo.Candidates;
		List<ArenaPlayerInfo> list = candidates.ToList();
		// Sorts in descending order of the Rank value. For example, Ranks 3, 10 and 7 become 10,
		// 7, 3, so the largest Rank fills slot 0 and is selected automatically.
		list.Sort((x, y) => y.Rank.CompareTo(x.Rank));
		candidatesInfo.Candidates = list.ToArray();
	}

	/// <summary>
	/// Sorting must come before InitEnemyList, because row indices and the selected index refer to
	/// the sorted array.
	/// </summary>
	private void Init()
	{
		SortCandidatesByRank();

		TitleLabel.text = ConstString.UI_HonorArena_MatchingListTitle;

		EnterButtonLabel.text = ConstString.BattleMenu_DungeonsEnterButtonLabel;
		CancelButtonLabel.text = ConstString.UI_ScenarioDungeonResult_Exit;

		PowerLabel.text = PartyPowerProcedure.GetPartyPower(playerInfo.Party).ToString();

		KeyInfo.UpdateForm(currentStatus);
		// Later ticket changes reported by KeyInfo go through SetTicketCount, which keeps
		// currentStatus and the cost colour in step.
		KeyInfo.OnTicketCountModified += SetTicketCount;

		InitMyInfo();
		// The cost shown is one ticket, the same threshold the enter check uses.
		ArenaKeyCostLabel.text = string.Format("{0}", 1);

		// This runs after the cost text is set, because SetTicketCount wraps or unwraps whatever
		// text the label holds.
		SetTicketCount(currentStatus.Ticket);

		InitEnemyList();
		// The handler is subscribed before Initialize, because Initialize may change the display
		// to the free-refresh or gem-refresh group.
		RefreshInfo.OnRefresh += RefreshMatchingList;
		RefreshInfo.Initialize();
	}

	private void InitMyInfo()
	{
		string currentSeason = ArenaSeasonTimeProcedure.GetCurrentSeasonID();

		MyInfoLabel.text = string.Empty;
		if (currentStatus.SeasonID == currentSeason)
		{
			if (currentStatus.TotalRank == 0)
			{
				currentStatus.TotalRank = 1;
			}
			// This is the same percentage as the reward popup. For example, Rank 0 of 50 shows
			// place 1 and "2".
			MyInfoLabel.text = string.Format(ConstString.UI_PvP_MyInfoFormat,
				currentStatus.Rank + 1,
				currentStatus.TotalRank,
				((float)(currentStatus.Rank + 1) * 100 / currentStatus.TotalRank).ToString("##0.0#"),
				currentStatus.Score,
				currentStatus.WinningStreak);
		}
		else
		{
			MyInfoLabel.text = ConstString.UI_HonorArena_NotApplicableModified;
		}
	}

	private void SetTicketCount(int ticketCount)
	{
		// Writes the count back so the enter and refill checks see the latest value. A count below
		// 1 turns the cost label red.
		currentStatus.Ticket = ticketCount;

		if (ticketCount < 1)
		{
			ArenaKeyCostLabel.text = BBCodeProcedure.SetBBCode(BBCodeType.Red, ArenaKeyCostLabel.text);
		}
		else
		{
			ArenaKeyCostLabel.text = BBCodeProcedure.RemoveBBCode(ArenaKeyCostLabel.text);
		}
	}

	private void ClearEnemyList()
	{
		for (int i = 0; i < EnemyList.Length; ++i)
		{
			EnemyList[i].GetItem()
				.Clear();
		}
	}

	private void InitEnemyList()
	{
		// Every slot is cleared first, so slots beyond the new candidate count stay hidden and
		// hold no old handlers.
		ClearEnemyList();

		for (int i = 0; i < candidatesInfo.Candidates.Length; ++i)
		{
			ArenaPlayerInfo candidate = candidatesInfo.Candidates[i];

			HonorArenaMatchingListItem item = EnemyList[i].GetItem();
			item.UpdateFrom(currentStatus, candidate, i);
			item.OnSelected += OnEnemyItemSelected;

			// The first row is clicked after its handler is attached. This sets the selected index
			// to 0 and deselects the rest.
			if (i == 0)
			{
				item.OnClicked();
			}
		}
	}

	public void OnEnemyItemSelected(int index)
	{
		selectedEnemyImteIndex = index;

		// Every other slot is deselected, including cleared ones, so no stale highlight remains.
		for (int i = 0; i < EnemyList.Length; ++i)
		{
			if (index == i)
			{
				continue;
			}
			EnemyList[i].GetItem()
				.Deselect();
		}
	}

	public void OnArenaTicketRefillButtonClicked()
	{
		// A refill is offered only below 5 tickets and costs 500 gems after confirmation. When the
		// server replies, the status, the key display and the cost colour are updated, and the
		// gems are deducted locally.
		if (currentStatus.Ticket < 5)
		{
			UiWinSimpleConfirmUseGem.Create(500, ConstString.UI_RefillArenaTicket, delegate
			{
				GameInstance.Instance.Network.HonorArena.RefillHonorArenaTicket(status =>
				{
					// The status object is replaced by the one the server returned.
					currentStatus = status;
					KeyInfo.UpdateForm(currentStatus);
					SetTicketCount(currentStatus.Ticket);

					AccountProcedure.Pay(Inn.Network.API.Definitions.Types.CostType.Gem, 500);

					UiWinSimpleNotification.CreateA1(ConstString.UI_CompleteRefillArenaTicket);
				});
			});
		}
		else
		{
			UiWinSimpleNotification.CreateA1(ConstString.UI_UnavailableRefillArenaTicket);
		}
	}

	public void OnEtnerButtonClicked()
	{
		// During maintenance, the notice closes every window once it is dismissed.
		if (Assets._02.Scripts.Arena.ArenaSeasonTimeProcedure.IsMaintenanceTime())
		{
			UiWinSimpleNotification.CreateA1(ConstString.UI_PvP_NotOpened, delegate()
			{
				MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
			});
			return;
		}
	
		if (currentStatus.Ticket < 1)
		{
			UiWinSimpleNotification.CreateA1(ConstString.UI_NotEnoughArenaTicket);
			return;
		}

		// The selected index refers to the sorted candidates that the rows were built from.
		ArenaPlayerInfo selectedEnemy = candidatesInfo.Candidates[selectedEnemyImteIndex];

		ArenaProcedure.EnterArenaProcess(
			currentStatus,
			playerInfo,
			false,
			helpItem,
			true,
			selectedEnemy);

		// Every window is closed after the arena entry process starts.
		MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
	}

	/// <summary>
	/// Fetches new candidates, sorts them and rebuilds the rows. Selection resets to the first row
	/// because InitEnemyList clicks it.
	/// </summary>
	public void RefreshMatchingList()
	{
		GameInstance.Instance.Network.HonorArena.GetMatching(candidates =>
		{
			candidatesInfo = candidates;
			SortCandidatesByRank();
			InitEnemyList();
		});
	}
}
