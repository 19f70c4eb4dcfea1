/*
 * Runs the matching-list refresh area. It shows either the free refresh count out of 5, or a gem
 * refresh button with a countdown to the next free refill when none are left. Refreshing goes
 * through the server, stores the returned counts, gem total and refill time, then raises OnRefresh
 * and re-runs Initialize. Update drives the countdown and asks the server again once the refill
 * time has passed.
 */
using System;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.PacketInfo;

public class UIWinPopUpHonorArenaMatchingListRefreshCountControl : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject FreeRefreshGroup;
	public UILabel FreeRefreshLabel;
	public UILabel FreeRefreshCountLabel;
	public UILabel FreeRefreshButtonLabel;

	public UnityEngine.GameObject RefreshByGemGroup;
	public UILabel RefreshRemainTimeDescLabel;
	public UILabel RefreshRemainTimeLabel;
	public UILabel RefreshButtonLabel;

	private bool needUpdate;
	public event Action OnRefresh;

	public void Initialize()
	{
		// Below 5, the server is asked for the current count and the next refill time before a
		// group is chosen. At 5 or more, the free group is shown straight away.
		int freeRefreshCount = GameInstance.Instance.PlayerData.AccountData.HonorArenaFreeMatchingListRefreshCount;
		if (freeRefreshCount < 5)
		{
			GameInstance.Instance.Network.HonorArena.CheckFreeRefreshCount(info =>
			{
				GameInstance.Instance.PlayerData.AccountData.SetHonorArenaFreeRefreshCountInfo(info.Count, info.NextRefreshTime);
				freeRefreshCount = GameInstance.Instance.PlayerData.AccountData.HonorArenaFreeMatchingListRefreshCount;
				if (freeRefreshCount > 0)
				{
					SetFreeRefreshGroup();
				}
				else
				{
					SetRefreshByGemGroup();
				}
			});
		}
		else
		{
			SetFreeRefreshGroup();
		}
	}

	private void SetFreeRefreshGroup()
	{
		// This flag starts and stops the countdown in Update. Only the gem group sets it.
		needUpdate = false;

		FreeRefreshGroup.SetActive(true);
		RefreshByGemGroup.SetActive(false);
		
		FreeRefreshLabel.text = ConstString.UI_HonorArena_FreeRefresh;
		// Shows the count against a fixed maximum, for example "3/5".
		FreeRefreshCountLabel.text = $"{GameInstance.Instance.PlayerData.AccountData.HonorArenaFreeMatchingListRefreshCount}/{5}"; 
		FreeRefreshButtonLabel.text = ConstString.UI_HonorArena_Refresh;
	}

	private void SetRefreshByGemGroup()
	{
		needUpdate = true;

		FreeRefreshGroup.SetActive(false);
		RefreshByGemGroup.SetActive(true);

		RefreshRemainTimeDescLabel.text = ConstString.UI_HonorArena_FreeRefreshRemainTime;
		RefreshButtonLabel.text = ConstString.UI_HonorArena_Refresh;	
	}

	private void Update()
	{
		if (needUpdate)
		{
			gartaVel.Engine.Time.UTCDateTime targetTime = GameInstance.Instance.PlayerData.AccountData.HonorArenaNextFreeMatchingListRefreshCountRefillTime;
			TimeSpan remainTime = targetTime.Subtract(TimeManager.Now());

			// Once the refill time has passed, the countdown stops first, so only one server check
			// is sent. When the server answers, the new count is stored and Initialize picks the
			// group again.
			if (remainTime < TimeSpan.Zero)
			{
				needUpdate = false;
				GameInstance.Instance.Network.HonorArena.CheckFreeRefreshCount(info =>
				{
					GameInstance.Instance.PlayerData.AccountData.SetHonorArenaFreeRefreshCountInfo(info.Count, info.NextRefreshTime);
					Initialize();
				});
				return;
			}
			RefreshRemainTimeLabel.text = DurationUIProcedure.GetDurationLabel(remainTime);
		}
	}

	public void OnClickedRefreshButton()
	{
		// With no free refreshes left, a 100-gem confirmation is shown before the refresh request.
		if (GameInstance.Instance.PlayerData.AccountData.HonorArenaFreeMatchingListRefreshCount < 1)
		{
			UiWinSimpleConfirmUseGem.Create(100, ConstString.UI_HonorArena_RefreshMathchingListWithGem, () => RefreshMatching());
		}
		else
		{
			RefreshMatching();
		}	
	}

	private void RefreshMatching()
	{
		GameInstance.Instance.Network.HonorArena.RefreshMatching(
			result => 
			{
				GameInstance.Instance.PlayerData.AccountData.SetHonorArenaFreeRefreshCountInfo(result.ResultFreeRefreshCount, result.NextRefreshTime);
				GameInstance.Instance.PlayerData.AccountData.SetGem(result.ResultGem);
				// The list is rebuilt and Initialize re-runs only when something is subscribed to
				// OnRefresh.
				if (OnRefresh != null)
				{
					OnRefresh();
					Initialize();
				}
			},
			failureType =>
			{
				// A shortage of gems gets its own popup and is marked handled. All other failures
				// go to the default handling.
				if (failureType == ServerFailureType.GemNotEnough)
				{
					CommonProcedure.CreateNotEnoughGemPopUp();
					return FailoverActions.Handled;
				}
				return FailoverActions.DefaultProcess;
			});
	}
}
