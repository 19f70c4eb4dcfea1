/*
 * Tracks one hero's bedroom buff by checking it at creation and then once a second through a
 * self-rescheduling real-time event, updating RemainMinutes and telling the info UI when the buff
 * is gone.
 */
using Inn.Network.API.Definitions.PacketInfo;
using System;
using gartaVel.Engine.Time;

public class UIWinPopUpHeroDetailBedroomBuffTimeControl
{
	private HeroData targetHero;
	private long checkEventIndex;
	private UIWinPopUpHeroDetailBedroomBuffInfo infoUI;

	public UIWinPopUpHeroDetailBedroomBuffTimeControl(HeroData hero, UIWinPopUpHeroDetailBedroomBuffInfo ui)
	{
		this.targetHero = hero;
		this.infoUI = ui;

		CheckBedroomBuffRemainTime();
	}

	public int RemainMinutes { get; private set; }

	public bool HasBuff()
	{
		if (this.targetHero == null) 
		{
			return false;
		}

		BedroomBuffInfo info = GameInstance.Instance.BedManager.GetBuffInfoIfValid(this.targetHero.InstanceID);

		if (info == null)
		{
			return false;
		}

		UTCDateTime now = TimeManager.Now();

		// A buff that ends exactly now counts as gone.
		if (info.BuffFinishTime <= now)
		{
			return false;
		}

		return true;
	}

	private void CheckBedroomBuffRemainTime()
	{
		if (!HasBuff())
		{
			// No new event is registered on this path, so checking stops once the buff has ended.
			infoUI.RemoveBuff();
			return;
		}

		BedroomBuffInfo info = GameInstance.Instance.BedManager.GetBuffInfoIfValid(this.targetHero.InstanceID);
		UTCDateTime now = TimeManager.Now();

		TimeSpan remainTime = info.BuffFinishTime - now;
		// Truncated, so 5 minutes 59 seconds left gives 5.
		RemainMinutes = (int)remainTime.TotalMinutes;

		// Only the latest event index is kept, and it is the one Finalize cancels.
		checkEventIndex = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(now.AddSeconds(1), CheckBedroomBuffRemainTime);
	}

	public void Finalize()
	{
		// Stays 0 if the buff was never active, and then nothing is deregistered.
		if (checkEventIndex > 0)
		{
			GameInstance.Instance.RealTimeEventManager.DeregisterEvent(checkEventIndex, true);
		}
	}
}
