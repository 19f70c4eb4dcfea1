/*
 * Drives one exploration spot on the region map, showing either a ready panel (spot name, drop
 * items, quest marker, guerrilla badges) or a playing panel (party face icons, countdown, progress
 * bar). UpdateFrom(ExplorationSpec) picks the panel by asking the exploration manager for a party
 * already running on the spec's index. State moves from Locked or Open to Ready during the portal
 * animation, then to OnGoing and Completed, and back to Ready once a Finish or Cancel request
 * succeeds; UpdateFrom(targetSpec) later rebuilds the ready view. Button handlers send Finish or
 * Cancel requests, and their callbacks run portal coroutines that tween hero icons between the
 * portal and their slots. Start must run before any portal animation, because it caches the slot
 * positions and the portal position that the tweens use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using gartaVel.Engine.Time;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using System.Linq;
using UnityEngine;

public class UiExplorationRegionSpot : MonoBehaviour
{
	#region IMPL_REF_PROPERTIES
	/// <summary>
	/// Only its world position is used; Start converts it into the local space of the hero icons'
	/// parent.
	/// </summary>
	public Transform PortalPos;
	public UILabel SpotName_Ready;
	public UILabel ExploreButtonLabel;
	public UILabel SpotName_Playing;
	public UIProgressBar ProgressBar;
	public UILabel TimeLeft;
	public GameObject CancelButton;

	public GameObject ImmediatelyCompleteButton;
	public UISprite ImmediatelyCompleteButtonGem;
	public UILabel ImmediatelyCompleteButtonText;

	public List<UITexture> HeroIconTextures;
	
	public StandardIconDefaultHolders AcquirableItems;

	public GameObject ReadyArea;
	public GameObject PlayingArea;

	public GameObject MainQuestNotiIcon;
	#endregion

	/// <summary>
	/// Filled in Start with one entry per hero icon, so index i here matches HeroIconTextures[i]
	/// and the push animation can tween icon i back to its slot.
	/// </summary>
	private List<Vector3> HeroIconOriginalLocalPositions;
	/// <summary>
	/// The portal expressed in the hero icons' parent space, so it can be assigned straight to an
	/// icon's localPosition; it stays Vector3.zero if there are no icons.
	/// </summary>
	private Vector3 PortalLocalPositionInSameHeroIconLayer;

	private UiExplorationRegionSpotGuerrillaInfo guerrillaInfo;
	
	/// <summary>
	/// InstanceID of the running exploration; sent in Finish and Cancel requests and passed to the
	/// exploration manager.
	/// </summary>
	private long targetExplorationId;

	private UTCDateTime startTime;
	private UTCDateTime finishTime;
	/// <summary>
	/// End minus start; used as the denominator of the progress bar.
	/// </summary>
	private TimeSpan runningTime;

	private void Awake()
	{
		// The guerrilla panel must exist before ShowReadyRegion, which toggles its game object.
		guerrillaInfo = UiExplorationRegionSpotGuerrillaInfoGenerator.Create(gameObject);
		guerrillaInfo.Init();
		ExploreButtonLabel.text = ConstString.UI_ExploreButton;
		ImmediatelyCompleteButtonText.text = ConstString.UI_ImmediatelyCompleteText;

		ShowReadyRegion();

		for (int i = 0; i < HeroIconTextures.Count; ++i)
		{
			HeroIconTextures[i].mainTexture = null;
		}

		// The spot starts as Open with the playing widgets hidden until
		// UpdateFrom(ExplorationInfo) turns them on.
		currentState = State.Open;

		ImmediatelyCompleteButton.SetActive(false);
		ProgressBar.gameObject.SetActive(false);
		CancelButton.SetActive(false);

		HideMainNotiIcon();
	}

	private void Start()
	{
		HeroIconOriginalLocalPositions = new List<Vector3>();
		for (int i = 0; i < HeroIconTextures.Count; ++i)
		{
			HeroIconOriginalLocalPositions.Add(HeroIconTextures[i].cachedTransform.localPosition);
		}

		if (HeroIconTextures.Count > 0)
		{
			Transform iconTransform = HeroIconTextures[0].cachedTransform;
			Transform portalTransform = PortalPos.transform;
				
			// Reparenting under the icon parent while restoring the world position lets Unity
			// compute the matching localPosition; the parent and position are then put back so the
			// portal does not visibly move.
			Vector3 savedPortalPosition = portalTransform.position;
			Transform savedParent = portalTransform.parent;
			portalTransform.parent = iconTransform.parent;
			portalTransform.position = savedPortalPosition;

			PortalLocalPositionInSameHeroIconLayer = portalTransform.localPosition;

			portalTransform.parent = savedParent;
			portalTransform.position = savedPortalPosition;
		}
	}

	public enum State
	{
		Locked, Open, Ready, OnGoing, Completed
	}

	public State currentState { get; private set; }

	public ExplorationSpec targetSpec { get; private set; }

	/// <summary>
	/// If a party is already running on this spec's index, this switches to the playing panel and
	/// hands over to UpdateFrom(ExplorationInfo); otherwise it resets the ready panel and chooses
	/// Open or Locked.
	/// </summary>
	public void UpdateFrom(ExplorationSpec spec)
	{
		targetSpec = spec;

		ExplorationInfo donInProgress = GameInstance.Instance.ExplorationManager.FindDungeonPartyInfo(spec.UniqueIndex);
		if (donInProgress != null)
		{
			ShowPlayingRegion();
			UpdateFrom(donInProgress);
			return;
		}

		SpotName_Ready.text = GameInstance.Instance.LocationNameLangSpec.FindByName(spec.UiSubNameId);
		SpotName_Playing.text = string.Empty;
		for (int i = 0; i < HeroIconTextures.Count; i++)
		{
			HeroIconTextures[i].mainTexture = null;
		}

		InitAcquirableItems(spec.DropSetID);

		// Unlocked spots become Open and may show the quest marker; locked spots hide both panels.
		if (GameInstance.Instance.PlayerData.ExplorationRegionDataManager.IsUnlocked(spec.UniqueIndex))
		{
			currentState = State.Open;
			ShowReadyRegion();

			TryShowMainNotiIcon(spec.UniqueIndex);
		}
		else
		{
			currentState = State.Locked;
			HideReadyRegion();
			PlayingArea.SetActive(false);
		}

		// The guerrilla badges are refreshed in both cases, even though a locked spot keeps their
		// panel hidden.
		guerrillaInfo.UpdateFrom(spec);
	}

	/// <summary>
	/// Fills icons in order from the drop set's base item list, first shrinking each visited icon's
	/// collider to zero so it cannot be tapped. Example: 4 icons and 2 items fill icons 0 and 1,
	/// zero icon 2's collider and then break, leaving icon 3 untouched.
	/// </summary>
	public void InitAcquirableItems(int dropsetID)
	{
		ItemDropSetSpec dropSet =
			GameInstance.Instance.ItemDropSetManager.FindById(dropsetID);

		for (int i = 0; i < AcquirableItems.Icons.Count; ++i)
		{
			StandardIconHandler icon = AcquirableItems.Icons[i];
			BoxCollider collider = icon.GetComponent<BoxCollider>();
			collider.size = Vector3.zero;
			if (dropSet.baseItemIdList.Count <= i)
			{
				break;
			}

			ItemGenBaseSpec spec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(dropSet.baseItemIdList[i]);
			// An unknown base item id shows an empty background instead of an item.
			if (spec == null)
			{
				icon.ClearAndShowBaseBackgroundImage();
			}
			else
			{
				icon.UpdateFrom(spec, true);
			}
		}
	}

	/// <summary>
	/// Only acts for the current spec's index, and only turns the marker on; hiding is left to
	/// HideMainNotiIcon.
	/// </summary>
	public void TryShowMainNotiIcon(int stageIndex)
	{
		if (targetSpec.UniqueIndex != stageIndex)
		{
			return;
		}

		var showIcon = MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.EXPLORATION, PubRareRequestMissionType.CHALLENGE, stageIndex.ToString());

		if (showIcon)
		{
			MainQuestNotiIcon.SetActive(true);
		}
	}

	public void HideMainNotiIcon()
	{
		MainQuestNotiIcon.SetActive(false);
	}

	public void UpdateSelf()
	{
		UpdateFrom(targetSpec);
	}

	/// <summary>
	/// Enables the playing widgets, records the id and times, then marks the run Completed if its
	/// end time has passed, otherwise OnGoing with a countdown. Icon i shows party member i, so the
	/// party must not be larger than HeroIconTextures.
	/// </summary>
	private void UpdateFrom(ExplorationInfo info)
	{
		ImmediatelyCompleteButton.SetActive(true);
		ProgressBar.gameObject.SetActive(true);
		CancelButton.SetActive(true);

		targetExplorationId = info.InstanceID;

		SpotName_Playing.text = GameInstance.Instance.LocationNameLangSpec.FindByName(targetSpec.UiSubNameId);

		startTime = info.StartedTime;
		finishTime = info.EndTime;
		runningTime = new TimeSpan((info.EndTime - info.StartedTime).Ticks);
		// This branch gives the same end view as the last step of UpdateTimer.
		if (finishTime <= TimeManager.Now())
		{
			currentState = State.Completed;
			ProgressBar.value = 1f;
			TimeLeft.text = ConstString.Complete;
			ImmediatelyCompleteButtonGem.alpha = 0f;
			ImmediatelyCompleteButtonText.text = ConstString.ToComplete;
			// With the gem hidden, the text is centred; OpenPortalAndReturnParty later restores
			// the gem and the (10, 0, 0) offset.
			ImmediatelyCompleteButtonText.transform.localPosition = Vector3.zero;
			CancelButton.SetActive(false);
		}
		else
		{
			currentState = State.OnGoing;
			// Unity cannot start a coroutine on an inactive object; OnEnable starts the timer once
			// the spot becomes active.
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(UpdateTimer());
			}
		}

		HeroDataManager heroManager = GameInstance.Instance.PlayerData.HeroManager;
		for (int i = 0; i < info.PartyMembers.Count; ++i)
		{
			HeroData member = heroManager.FindById(info.PartyMembers[i]);
			UITexture icon = HeroIconTextures[i];
			// The texture load runs on the resource manager, so it goes on if this spot is
			// deactivated.
			GameInstance.Instance.ResourceManager.StartCoroutine(
				GameInstance.Instance.FaceIconTextureResourceManager.SetTextureCoroutine(icon, member.HeroSpec.FaceIconName));
		}
		// Slots past the party size are cleared so faces from an earlier party do not remain.
		for (int i = info.PartyMembers.Count; i < HeroIconTextures.Count; ++i)
		{
			UITexture icon = HeroIconTextures[i];
			icon.mainTexture = null;
		}
	}

	/// <summary>
	/// Restarts the countdown on activation; the loop exits at once unless the state is OnGoing.
	/// </summary>
	private void OnEnable()
	{
		StartCoroutine(UpdateTimer());
	}

	private void OnDisable()
	{
		StopCoroutine(UpdateTimer());
	}

	/// <summary>
	/// Polls every 0.2 s while OnGoing. Example: a 600 s run with 150 s left gives a progress of
	/// (600 - 150) / 600 = 0.75.
	/// </summary>
	private IEnumerator UpdateTimer()
	{
		for (;;)
		{
			if (currentState != State.OnGoing) break;

			var now = TimeManager.Now();
			if (now < finishTime)
			{
				TimeSpan timeLeft = finishTime - now;
				TimeLeft.text = DurationUIProcedure.GetDurationLabel(timeLeft);
				ProgressBar.value = (float)(runningTime.Ticks - timeLeft.Ticks) / runningTime.Ticks;

				yield return new WaitForSeconds(0.2f);
				continue;
			}

			// Reached once the finish time passes; the Finish request is still left to the
			// player's button.
			currentState = State.Completed;
			ProgressBar.value = 1f;
			TimeLeft.text = ConstString.Complete;
			ImmediatelyCompleteButtonGem.alpha = 0f;
			ImmediatelyCompleteButtonText.text = ConstString.ToComplete;
			ImmediatelyCompleteButtonText.transform.localPosition = Vector3.zero;
			CancelButton.SetActive(false);

			break;
		}

		yield break;
	}

	/// <summary>
	/// Only Locked and Open react; clicks in Ready, OnGoing and Completed are ignored.
	/// </summary>
	public void OnSpotClicked()
	{
		switch (currentState)
		{
			case State.Locked:
			{
				// Takes the first main quest, in AllSpecs order, that opens a stage whose value is
				// at or above this spot's index, and names it in the message.
				MainQuestSpec questSpec = GameInstance.Instance.MainQuestSpecManager.AllSpecs.First(
					x => x.OpenContentType == MainQuestOpenContentType.STAGE &&
					     Convert.ToInt32(x.OpenContentValue) >= targetSpec.UniqueIndex);

				if (questSpec.TypeOpenCondition == MainQuestOpenCondition.START)
				{
					UiWinSimpleNotification.CreateA1(
						string.Format(ConstString.UI_CannotExplorationPopUpMsgFormat_Start,
							GameInstance.Instance.PubRequestTitleLang.FindByName(questSpec.UiNameID), questSpec.Id));
				}
				else
				{
					UiWinSimpleNotification.CreateA1(
						string.Format(ConstString.UI_CannotExplorationPopUpMsgFormat_Complete, GameInstance.Instance.PubRequestTitleLang.FindByName(questSpec.UiNameID),
							questSpec.Id));
				}

				break;
			}
			case State.Open:
			{
				// The push coroutine is only created here; as a C# iterator its body does not run
				// until the popup or something else starts it.
				UiWinPopUpExplorationReady.Create(targetSpec, OpenPortalAndPushParty(), null);
				break;
			}
		}
	}

	/// <summary>
	/// A Completed run is finished at no cost; otherwise the gem cost comes from the remaining
	/// seconds against the spec's full length, and is zero while the exploration tutorial is
	/// playing and not yet cleared.
	/// </summary>
	public void OnImmediatelyCompleteButtonClicked()
	{
		if (currentState == State.Completed)
		{
			GameInstance.Instance.Network.Exploration.Finish(
				new FinishExplorationRequestInfo
				{
					ExplorationId = targetExplorationId
				},
				FinishCallback);
		}
		else
		{
			var now = TimeManager.Now();
			var remainingDuration = finishTime - now;

			int gemCost = 0;
			if (GameInstance.Instance.TutorialManager.IsPlayingTutorial &&
				!GameInstance.Instance.PlayerData.AccountData.IsExplorationTutoCleared)
			{
				gemCost = 0;
			}
			else
			{
				var exploration = GameInstance.Instance.ExplorationManager.FindDungeonPartyInfo(targetSpec.UniqueIndex);
				var spec = GameInstance.Instance.ExplorationSpec.GetSpec(exploration.ExplorationIndex);
				// The remaining time is truncated to whole seconds, e.g. 90.9 s counts as 90, and
				// RunningTimeMin is turned into seconds.
				gemCost = CommonCalculator.GetImmediatelyCompleteGemCost(WorkType.Exploration, (int) remainingDuration.TotalSeconds, spec.RunningTimeMin * 60);
			}

			// The Finish request is sent only if the player confirms the gem dialog.
			UiWinSimpleConfirmUseGem.Create(gemCost, ConstString.UI_UseGemForImmediateCompletionConfirmMsgFormatModified, () =>
			{
				GameInstance.Instance.Network.Exploration.Finish(
					new FinishExplorationRequestInfo
					{
						ExplorationId = targetExplorationId,
						GemCost = gemCost
					},
					result =>
					{
						// Gems are taken from the local account only after the server reply
						// arrives, and only when the cost is positive.
						if (gemCost > 0)
						{
							AccountProcedure.Pay(CostType.Gem, gemCost);
						}
						FinishCallback(result);
					});
				}, null);
		}
	}

	/// <summary>
	/// Hides the playing widgets, sets Ready and hands the result to the exploration manager along
	/// with two unstarted coroutines, one returning and one sending out the party, then counts one
	/// exploration mission.
	/// </summary>
	private void FinishCallback(ExplorationResultInfo result)
	{
		ImmediatelyCompleteButton.SetActive(false);
		ProgressBar.gameObject.SetActive(false);
		CancelButton.SetActive(false);
		currentState = State.Ready;
		GameInstance.Instance.ExplorationManager.FinishExplorationAndShowResultWindow(targetExplorationId, result, OpenPortalAndReturnParty(), OpenPortalAndPushParty());
		GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.EXPLORATION, 1);
	}

	/// <summary>
	/// After confirmation, a run that has completed in the meantime is finished rather than
	/// cancelled.
	/// </summary>
	public void OnCancelButtonClicked()
	{
		UiWinSimpleConfirm.CreateB1(ConstString.UI_Exploration_CancelMsg, () =>
		{
			if (currentState == State.Completed)
			{
				GameInstance.Instance.Network.Exploration.Finish(
					new FinishExplorationRequestInfo
					{
						ExplorationId = targetExplorationId
					},
					FinishCallback);
			}
			else
			{
				GameInstance.Instance.Network.Exploration.Cancel(
					new CancelExplorationRequestInfo
					{
						ExplorationId = targetExplorationId
					},
					() => { CancelCallback(); });
			}
		});
	}

	/// <summary>
	/// The return animation is started on GameInstance, so it keeps running if this spot is
	/// deactivated.
	/// </summary>
	private void CancelCallback()
	{
		ImmediatelyCompleteButton.SetActive(false);
		ProgressBar.gameObject.SetActive(false);
		CancelButton.SetActive(false);
		currentState = State.Ready;
		GameInstance.Instance.ExplorationManager.CancelExploration(targetExplorationId);
		GameInstance.Instance.StartCoroutine(OpenPortalAndReturnParty());
	}

	/// <summary>
	/// Places each party member's icon on the portal and tweens it to its slot over 0.5 s, one
	/// every 0.2 s. With 3 members the last tween starts at 0.4 s, the loop ends at 0.6 s and the
	/// 0.3 s wait reaches 0.9 s, when that tween ends; UpdateFrom(info) then starts the countdown.
	/// </summary>
	private IEnumerator OpenPortalAndPushParty()
	{
		currentState = State.Ready;
		SpotName_Ready.text = string.Empty;
		ShowPlayingRegion();

		float duration = 0.5f;
		float term = 0.2f;
		
		// The party must already be registered with the exploration manager for this index when
		// the coroutine runs.
		ExplorationInfo info = GameInstance.Instance.ExplorationManager.FindDungeonPartyInfo(targetSpec.UniqueIndex);
			
		HeroDataManager heroManager = GameInstance.Instance.PlayerData.HeroManager;
		for (int i = info.PartyMembers.Count; i < HeroIconTextures.Count; ++i)
		{
			UITexture icon = HeroIconTextures[i];
			icon.mainTexture = null;
		}
		for (int i = 0; i < info.PartyMembers.Count; ++i)
		{
			HeroData member = heroManager.FindById(info.PartyMembers[i]);
			UITexture icon = HeroIconTextures[i];
			GameInstance.Instance.ResourceManager.StartCoroutine(
				GameInstance.Instance.FaceIconTextureResourceManager.SetTextureCoroutine(icon, member.HeroSpec.FaceIconName));
			icon.cachedTransform.localPosition = PortalLocalPositionInSameHeroIconLayer;

			Vector3 iconOriginalLocalPos = HeroIconOriginalLocalPositions[i];
			HOTween.To(icon.cachedTransform, duration, new TweenParms().Prop("localPosition", iconOriginalLocalPos));

			yield return new WaitForSeconds(term);
		}

		yield return new WaitForSeconds(duration - term);
		
		UpdateFrom(info);
	}

	/// <summary>
	/// Tweens each icon that has a texture back to the portal, one every 0.2 s, then rebuilds the
	/// spot from targetSpec and restores the immediate-complete button's gem and text offset.
	/// </summary>
	private IEnumerator OpenPortalAndReturnParty()
	{
		float duration = 0.5f;
		float term = 0.2f;
		for (int i = 0; i < HeroIconTextures.Count; ++i)
		{
			UITexture icon = HeroIconTextures[i];
			// Empty slots are skipped and add no delay.
			if (icon.mainTexture == null)
			{
				continue;
			}

			HOTween.To(icon.cachedTransform, duration, new TweenParms().Prop("localPosition", PortalLocalPositionInSameHeroIconLayer));
			yield return new WaitForSeconds(term);
		}

		yield return new WaitForSeconds(duration - term);
		
		ReturnPartyImmediately();
		
		ImmediatelyCompleteButtonGem.alpha = 1f;
		ImmediatelyCompleteButtonText.text = ConstString.UI_ImmediatelyCompleteText;
		ImmediatelyCompleteButtonText.transform.localPosition = new Vector3(10, 0, 0);
	}

	/// <summary>
	/// The panel shown depends on what the manager reports for this index when
	/// UpdateFrom(targetSpec) runs.
	/// </summary>
	private void ReturnPartyImmediately()
	{
		UpdateFrom(targetSpec);
	}

	/// <summary>
	/// The quest marker is left as it is here; only HideReadyRegion hides it.
	/// </summary>
	private void ShowReadyRegion()
	{
		ReadyArea.SetActive(true);
		guerrillaInfo.gameObject.SetActive(true);
		PlayingArea.SetActive(false);
	}
	
	private void HideReadyRegion()
	{
		ReadyArea.SetActive(false);
		guerrillaInfo.gameObject.SetActive(false);
		HideMainNotiIcon();
	}

	private void ShowPlayingRegion()
	{
		HideReadyRegion();
		PlayingArea.SetActive(true);
	}
}
