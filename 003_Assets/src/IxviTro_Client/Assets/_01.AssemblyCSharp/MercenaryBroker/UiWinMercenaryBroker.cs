/*
 * Runs the mercenary broker window: an always-on request card, a list of special requests from the
 * broker info's trade IDs, and a countdown to the next refresh. The countdown is a chain of
 * one-shot real-time events, each RefreshTimer scheduling the next a second later. At zero, or
 * after paying gems, a refresh request goes out and its completion callback rebuilds the list and
 * restarts the chain.
 */
using System;
using System.Collections.Generic;
using gartaVel.Engine.Time;
using Inn.Client.NetworkProcedure;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class UiWinMercenaryBroker : UiWindow
{
	public UILabel WinTitleLabel;

	public UILabel OrdinaryTitleLabel;

	public MercenaryRequestControl OrdinaryRequest;

	public UILabel SpecialTitleLabel;

	public UILabel RemainTimeLabel;

	public AdvenceListContent SpecialRequestList;

	public UILabel RefreshButtonLabel;

	public GameObject VolunteerButtonForTutorial;

	private MercenaryBrokerInfo brokerInfo;

	private MercenaryBrokerRefreshServerControl refreshServerControl;

	/// <summary>
	/// Index of the latest scheduled timer event, kept so an update or close can deregister it;
	/// values of 0 or less are skipped.
	/// </summary>
	private long timerEventIndex;

	public static UiWinMercenaryBroker Create()
	{
		UiWinMercenaryBroker uiWinMercenaryBroker = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/MercenaryBroker/WinMercenaryBroker") as UiWinMercenaryBroker;
		uiWinMercenaryBroker.Init();
		uiWinMercenaryBroker.Show();
		return uiWinMercenaryBroker;
	}

	private void RefreshSpecialRequests(int gemCost)
	{
		refreshServerControl.SendRefreshRequest(gemCost);
	}

	/// <summary>
	/// Runs when the refresh completes: re-reads the broker info, cancels any pending timer,
	/// restarts the countdown at once, and clears the list with SetData(null) before refilling it.
	/// </summary>
	private void OnUpdateListDone()
	{
		try
		{
			brokerInfo = GameInstance.Instance.MercenaryBrokerManager.GetCurrentBrokerInfo();
			RefreshButtonLabel.text = ConstString.UI_MercenaryImmediateRefreshLabel;
			if (timerEventIndex > 0)
			{
				GameInstance.Instance.RealTimeEventManager.DeregisterEvent(timerEventIndex, true);
			}
			timerEventIndex = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(TimeManager.Now(), RefreshTimer);
			RefreshButtonLabel.transform.localPosition = new Vector3(10f, 0f, 0f);
			SpecialRequestList.SetData(null);
			SetSpecialRequests();
		}
		catch (NullReferenceException)
		{
		}
	}

	private void SetSpecialRequests()
	{
		List<object> list = new List<object>();
		// Specs are added in the server's trade-ID order.
		for (int i = 0; i < brokerInfo.TradeIds.Count; i++)
		{
			MercenaryBrokerSpec specById = GameInstance.Instance.MercenaryBrokerSpec.GetSpec(brokerInfo.TradeIds[i]);
			list.Add(specById);
		}
		SpecialRequestList.SetData(list);
	}

	private void Init()
	{
		brokerInfo = GameInstance.Instance.MercenaryBrokerManager.GetCurrentBrokerInfo();
		WinTitleLabel.text = ConstString.UI_MercenaryBrokerTitle;
		OrdinaryTitleLabel.text = ConstString.UI_MercenaryBrokerAlwaysTitle;
		SpecialTitleLabel.text = ConstString.UI_MercenaryBrokerSpecialTitle;
		RefreshButtonLabel.text = ConstString.UI_MercenaryImmediateRefreshLabel;
		refreshServerControl = new MercenaryBrokerRefreshServerControl();
		refreshServerControl.Set_OnUpdateDone(delegate
		{
			OnUpdateListDone();
		});
		timerEventIndex = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(TimeManager.Now(), RefreshTimer);
		OrdinaryRequest.Init(GameInstance.Instance.MercenaryBrokerSpec.GetAlwaysOnListSpec(), true);
		SetSpecialRequests();
		ExternalInputController.Instance.SetEscapeKeyEvent(OnClickedCloseButton);
	}

	private void RefreshTimer()
	{
		TimeSpan timeSpan = brokerInfo.NextUpdateTime.Subtract(TimeManager.Now());
		// At or below zero no further event is scheduled, so the countdown stops until the refresh
		// completion restarts it; this refresh costs 0 gems.
		if (timeSpan.TotalSeconds <= 0.0)
		{
			RefreshSpecialRequests(0);
			brokerInfo.NextUpdateTime.AddDays(1.0);
		}
		else
		{
			SetRemainTimeLabel(timeSpan);
			UTCDateTime time = TimeManager.Now().AddSeconds(1.0);
			timerEventIndex = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(time, RefreshTimer);
		}
	}

	private void SetRemainTimeLabel(TimeSpan remainTime)
	{
		// 600000000 ticks is 60 seconds, added before truncating to whole minutes: 1 h 0 m 30 s
		// left becomes 1 h 1 m 30 s and shows 1 and 1.
		remainTime = remainTime.Add(new TimeSpan(600000000L));
		RemainTimeLabel.text = string.Format(ConstString.UI_MercenaryRefreshTimeLabel, (int)remainTime.TotalHours, remainTime.Minutes);
	}

	public void OnClickedCloseButton()
	{
		// Only when this window is on top does it release its escape handler and timer and hide;
		// otherwise the top window is closed instead.
		if(MainUiConnector.Instance.WindowStack.Peek() as UiWinMercenaryBroker != null)
		{
			ExternalInputController.Instance.ResetEscapeKeyEvent();
			refreshServerControl = null;
			if (timerEventIndex > 0)
			{
				GameInstance.Instance.RealTimeEventManager.DeregisterEvent(timerEventIndex, true);
			}
			Hide();
		}
		else
		{
			MainUiConnector.Instance.WindowStack.CloseTopWindow();
		}
	}

	public void OnClickedImmediateRefreshButton()
	{
		// The gem cost is shown in the confirmation and sent with the refresh, which runs only
		// from the confirm callback.
		int gemCost = 60;
		UiWinSimpleConfirmUseGem.Create(gemCost, ConstString.UI_MercenarySpecailRequestImmediateRefreshConfirmMessage, delegate
		{
			RefreshSpecialRequests(gemCost);
		}, null);
	}
}
