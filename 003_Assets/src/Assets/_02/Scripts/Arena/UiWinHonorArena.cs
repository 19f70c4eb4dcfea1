/*
 * Opens the honor arena window after settling the server state, then lets the player pick a party
 * and ask for opponents. Create checks maintenance time and fetches the arena status. It restarts
 * itself after ending a leftover battle of the current season or after a pending calculation. Then
 * it fetches the leaderboard and only then pushes the window, so Init always has both status and
 * leaderboard. OnClickConfirm checks again, enters the current season if needed, saves the chosen
 * party as the recent one and opens the matching list with the server's candidates.
 */
using System.Collections.Generic;
using System.Linq;
using Assets._02.Scripts.Arena;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

// The honor arena: the season's leaderboard, the player's record and keys, and the party to fight with;
// entering lists the opponents to choose from (UIWinPopUpHonorArenaMatchingList).
public class UiWinHonorArena : UiWindow
{
	public UILabel MainTitleLabel;

	public UILabel RankingTitleLabel;
	public AdvenceListContent RankingList;
	public UILabel EmptyLabel;

	public UILabel ArenaRecordTitleLabel;
	public UIArenaInfoUpdater ArenaInfoUpdator;
	public UIArenaKeyInfoUpdater ArenaKeyInfoUpdator;

	public UILabel PartyNameLabel;
	public StandardIconDefaultHolders PartyMemberHolders;
	public UILabel PartyModifyButtonLabel;

	public UILabel RewardListButtonLabel;
	public UILabel EnterButtonLabel;

	/// <summary>
	/// Set by Create before Init, and replaced in OnClickConfirm after the season is entered.
	/// </summary>
	private ArenaStatusInfo currentStatus;
	private ArenaRankerShortProfile[] currentLeaderboard;
	private Party currentParty;

	public static void Create()
	{
		// During maintenance no server call is made, and dismissing the notice closes the whole
		// window stack.
		if (ArenaSeasonTimeProcedure.IsMaintenanceTime())
		{
			UiWinSimpleNotification.CreateA1(ConstString.UI_PvP_NotOpened, () =>
			{
				MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
			});
			return;
		}

		var client = GameInstance.Instance.Network.HonorArena;
		client.Status(status =>
		{
			// A battle left open in the current season is ended with false. Create then starts
			// over, so the status is fetched again before anything is shown.
			if (status.CurrentInBattlePlayer != null && status.SeasonID == ArenaSeasonTimeProcedure.GetCurrentSeasonID())
			{
				client.EndBattle(false, () =>
				{
					Create();
				});
				return;
			}

			// When a calculation is pending it runs first and Create restarts; the reward it
			// returns is not used here.
			if (ArenaProcedure.NeedCalculate(status))
			{
				client.Calculate(reward =>
				{
					Create();
				});
				return;
			}

			// The leaderboard is requested with the bounds 0 and 29, and the window is pushed only
			// inside this last callback.
			client.SelectLeaderboard(0, 29, leaderboard =>
			{
				var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_WinHonorArena) as UiWinHonorArena;
				// Both fields must be set before Init, which reads them to fill the labels and the
				// list.
				window.currentStatus = status;
				window.currentLeaderboard = leaderboard;
				window.Init();
				window.Show();
			});
		});
	}

	private void Init()
	{
		MainTitleLabel.text = ConstString.UI_HonorArena_Title;
		RankingTitleLabel.text = ConstString.UI_PvP_RankingInfoTitle;
		ArenaRecordTitleLabel.text = ConstString.UI_HonorArena_MyInfoTitle;
		PartyModifyButtonLabel.text = ConstString.UI_PartyModify_Text;
		RewardListButtonLabel.text = ConstString.UI_Pvp_RewardPopUpTitle;
		EnterButtonLabel.text = ConstString.BattleMenu_DungeonsEnterButtonLabel;

		ArenaInfoUpdator.UpdateForm(currentStatus, true);
		ArenaKeyInfoUpdator.UpdateForm(currentStatus);

		// With an empty leaderboard only the message shows and the ranking list is not filled.
		if (currentLeaderboard.Length == 0)
		{
			EmptyLabel.text = ConstString.UI_HonorArena_EmptyLeaderBoard;
		}
		else
		{
			EmptyLabel.text = string.Empty;
			// SetData takes a list of objects, so the entries are cast one by one.
			RankingList.SetData(currentLeaderboard.Cast<object>().ToList());
		}

		SelectRecentParty();
	}

	// The party last used in the honor arena, else the first saved one, else an empty one to be filled.
	private void SelectRecentParty()
	{
		var formationManager = GameInstance.Instance.PlayerData.FormationDataManager;
		currentParty = formationManager.FindPartyByInstanceID(formationManager.RecentPartyIDOnHonorArena);

		if (currentParty == null && formationManager.CurrnetPartyCount > 0)
		{
			currentParty = formationManager.FindPartyByIndex(0);
		}

		if (currentParty == null)
		{
			// The last fallback is a party with instance ID 0, no heroes and the first available
			// formation. First throws if no formation is available.
			currentParty = new Party(0, new Dictionary<int, HeroData>(), formationManager.GetAllAvailableFormation().First());
		}

		UpdatePartyInfo();
	}

	private void UpdatePartyInfo()
	{
		PartyNameLabel.text = ConstString.UI_Party;

		PartyMemberHolders.Clear();
		var heroes = PartyHeroes();
		// Bounded by both counts, so heroes beyond the number of icons are not shown. For example,
		// 5 heroes and 4 icons show the first 4 by key.
		for (int i = 0; i < heroes.Count && i < PartyMemberHolders.Icons.Count; i++)
		{
			PartyMemberHolders.Icons[i].UpdateFrom(heroes[i]);
		}
	}

	private List<HeroData> PartyHeroes()
	{
		// Sorted by dictionary key, so keys 2, 0, 1 give heroes in the order 0, 1, 2; the icons
		// and the party sent to matching follow this order.
		return currentParty.Heroes.OrderBy(x => x.Key).Select(x => x.Value).ToList();
	}

	public void OnPartyModifyButtonClicked()
	{
		var window = UIWinPopUpPartyModification.Create(currentParty, true, HeroGrade.GradeNone);
		// The party icons are redrawn from currentParty when the modification pop-up closes.
		window.OnClosed += UpdatePartyInfo;
	}

	public void OnClickShowRewardInfo()
	{
		UiWinPopupHonorArenaRewardInfo.Create(currentStatus);
	}

	public void OnClickConfirm()
	{
		// Maintenance is checked again at tap time, because the window may have been open since
		// before it began.
		if (ArenaSeasonTimeProcedure.IsMaintenanceTime())
		{
			UiWinSimpleNotification.CreateA1(ConstString.UI_PvP_NotOpened, () =>
			{
				MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
			});
			return;
		}

		var heroes = PartyHeroes();
		// An empty party cannot enter; only a notice is shown.
		if (heroes.Count == 0)
		{
			UiWinSimpleNotification.CreateA1(ConstString.UI_NoSelectedHeroPopUpMsg);
			return;
		}

		// The opponents are drawn for the season's entrants: the season is entered first (as ArenaProcedure enters it).
		var client = GameInstance.Instance.Network.HonorArena;
		// After Enter and a fresh Status, the method runs again with the new status. If the season
		// still differs, it enters again.
		if (currentStatus.SeasonID != ArenaSeasonTimeProcedure.GetCurrentSeasonID())
		{
			client.Enter(() => client.Status(status =>
			{
				currentStatus = status;
				OnClickConfirm();
			}));
			return;
		}

		var account = GameInstance.Instance.PlayerData.AccountData;
		// Built from the local account and the status snapshot held by this window.
		var playerInfo = new ArenaPlayerInfo()
		{
			IsDummy = false,
			Mascot = account.AccountMascot,
			Party = heroes.Select(r => r.ToHeroInfo()).ToArray(),
			PartyInfo = new PartyInfo(currentParty.SpecID, currentParty.HeroInstanceIDs) { InstanceID = currentParty.InstanceID },
			Rank = currentStatus.Rank,
			Score = currentStatus.Score,
			UserID = account.UserID,
			UserName = account.UserName,
		};

		// Saved before the matching request, whatever its answer, so SelectRecentParty picks this
		// party the next time the window opens.
		GameInstance.Instance.PlayerData.FormationDataManager.SetRecentPartyIDOnHonorArena(currentParty.InstanceID);
		client.GetMatching(candidates =>
		{
			UIWinPopUpHonorArenaMatchingList.Create(currentStatus, playerInfo, null, candidates);
		});
	}
}
