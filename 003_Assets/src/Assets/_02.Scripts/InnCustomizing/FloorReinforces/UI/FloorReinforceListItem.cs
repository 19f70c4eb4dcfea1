/*
 * Drives one row of a floor-reinforcement list, bound to a single LevelType. OnSetItemData stores
 * the floor type and calls Init. Init reads the floor's current and next InnManagementSpec and
 * picks one of three layouts: locked by a main quest, blocked by the Inn Owner Room's reinforce
 * limit, or enabled. When enabled, the row shows a ready state with material icons, an ongoing
 * state with heroes and a timer, or a completed state. While a reinforcement is ongoing, Update
 * polls the account's status every frame. The button handlers start, finish, pay gems for or
 * cancel a reinforcement, and the server callbacks hide the floor's gauge and rebuild the row
 * through Refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;
using TimeSpan = System.TimeSpan;

namespace Assets._02.Scripts.InnCustomizing.FloorReinforces.UI
{
    /// <summary>
    /// The row's state lives in connectedLevelType and currentState; every rebuild reads specs and
    /// player data again rather than caching them.
    /// </summary>
    public class FloorReinforceListItem : BaseListItem
    {
        /// <summary>
        /// EnabledGroup and DisabledGroup are always switched as a pair in Init, so exactly one of
        /// them is visible after each rebuild.
        /// </summary>
        public GameObject	EnabledGroup;
		public UILabel					EnabledReinforceUINameLabel;
        public UISprite					Icon;
        public UIProgressBar			ProgressBar;
        public UILabel					ProgressLabel;
        public UILabel					ReinforceDesc;

		public GameObject				StartGroup;
		public GameObject				WorkingInfoGroup;
		public GameObject				CompleteGroup;

        public GameObject				InProgressButtonGroup;
        public GameObject				OnDoneButtonGroup;

        public StandardIconDefaultHolders IconHolders;

        public UILabel                  StartReinforceButtonText;
        public GameObject               StartButtonMainQuestNotiIcon;
        public UILabel                  ImmediatelyCompleteButtonText;
        public UILabel                  CompleteButtonText;
        public UILabel                  CancelButtonText;
        public UILabel                  CompletedText;

        public GameObject               DisabledGroup;
		public UILabel					DisabledReinforceUINameLabel;
		public UILabel					DisabledDescLabel;

        /// <summary>
        /// Set only by OnSetItemData; every spec lookup, button handler and per-frame poll keys off
        /// this floor type.
        /// </summary>
        LevelType connectedLevelType;

        /// <summary>
        /// Only OnGoing makes Update do any work; the other values just record which layout Init or
        /// Update last chose.
        /// </summary>
        StateType currentState = StateType.Disabled;
        enum StateType { Disabled, Ready, OnGoing, Completed }

        /// <summary>
        /// Fills the fixed button captions once per instance, because Init never touches these
        /// labels when the row is reused for another floor.
        /// </summary>
        void Awake()
        {
            StartReinforceButtonText.text               = ConstString.UI_ConfirmEnhanceButtonText;
            ImmediatelyCompleteButtonText.text          = ConstString.UI_ImmediatelyCompleteText;
            CompleteButtonText.text                     = ConstString.UI_CompletedText;
            CancelButtonText.text                       = ConstString.Cancel;
            CompletedText.text                          = ConstString.UI_FloorReinforce_CompletedText;
        }

        /// <summary>
        /// The list passes a boxed LevelType as obj, so any other payload makes the cast throw
        /// before Init runs.
        /// </summary>
        public override void OnSetItemData(int index, object obj)
        {
            base.OnSetItemData(index, obj);
            connectedLevelType = (LevelType)obj;
            Init();
        }

        /// <summary>
        /// Picks the layout from two spec lookups; a null current spec means the floor is still
        /// locked by a main quest.
        /// </summary>
        private void Init()
        {
            var curSpec = FloorReinforce.GetCurrentReinforceSpec(connectedLevelType);
            var nextSpec = FloorReinforce.GetNextReinforceSpec(connectedLevelType);

            // Order matters: the current-spec check comes first because the disabled-by-level
            // branch formats curSpec.Class and needs a non-null current spec.
            if (curSpec == null)
            {
                DisabledGroup.gameObject.SetActive(true);
                EnabledGroup.gameObject.SetActive(false);
                InitDisabledByMainQuest();
            }
            else if (isReinforable(nextSpec) == false)
            {
                // isReinforable returns false for a null next spec too, so a floor at its last
                // class also lands in this disabled layout.
                DisabledGroup.gameObject.SetActive(true);
                EnabledGroup.gameObject.SetActive(false);
                InitDisabledByInnOwnerRoomLevel(curSpec);
            }
            else
            {
                DisabledGroup.gameObject.SetActive(false);
                EnabledGroup.gameObject.SetActive(true);
                InitEnabled(curSpec);

                // The quest hint is cleared first and is shown again only on the Inn Owner Room
                // row, so a reused row never keeps a stale icon.
                StartButtonMainQuestNotiIcon.SetActive(false);
                if ( curSpec.FloorLevelType == LevelType.InnOwnerRoom &&
                     MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.SimpleHunting, 
                                                                          PubRareRequestMissionType.FloorReinforce, 
                                                                          "InnOwnerRoom" ) )
                {
                    StartButtonMainQuestNotiIcon.SetActive(true);
                }
            }
        }        

        private void InitDisabledByMainQuest()
		{
            // Removes BBCode and then the literal "Lv.{1} " token, so the name-and-level format is
            // left with only the {0} floor-name slot for a floor that has no level yet.
            var floorNameLevelFormATmodified = BBCodeProcedure.RemoveBBCode(ConstString.UI_FloorReinforce_FloorNameLevelFormat);
            floorNameLevelFormATmodified = floorNameLevelFormATmodified.Replace("Lv.{1} ", string.Empty);
            DisabledReinforceUINameLabel.text   = string.Format(floorNameLevelFormATmodified, GetLevelName(connectedLevelType));

            // The level-open spec is cast to PubRequestSpec, so the message names the quest that
            // unlocks this floor and shows its Id.
            var levelOpenSpec    = GameInstance.Instance.MainQuestSpecManager.GetLevelOpenSpec(connectedLevelType);
			DisabledDescLabel.text	            = string.Format(ConstString.UI_CannotExplorationPopUpMsgFormat_Complete,
                                                                GameInstance.Instance.PubRequestTitleLang.FindByName( ((PubRequestSpec)levelOpenSpec).UiNameID ),
                                                                ((PubRequestSpec)levelOpenSpec).Id);
        }

		private void InitDisabledByInnOwnerRoomLevel(InnManagementSpec curSpec)
		{
            // The format keeps both slots here: {0} is the floor name and {1} is the current
            // class.
            var floorNameLevelFormat                = BBCodeProcedure.RemoveBBCode(ConstString.UI_FloorReinforce_FloorNameLevelFormat);
            DisabledReinforceUINameLabel.text       = string.Format(floorNameLevelFormat, GetLevelName(connectedLevelType), curSpec.Class);
			DisabledDescLabel.text		            = ConstString.UI_FloorReinforce_LowInnOwnerRoomLevelMsg;

            // At class 20 the low-owner-room-level text is replaced by the wait-for-next-update
            // text; the first assignment covers every other class.
            if (curSpec.Class == 20)
            {
			    DisabledDescLabel.text		= ConstString.UI_WaitForNextUpdate;
            }
		}

        private void InitEnabled(InnManagementSpec curSpec)
		{
			// nextSpec is fetched again instead of being passed in from Init, so this method
			// depends only on connectedLevelType and curSpec.
			bool hasNoNextSpec												= false;
			var  nextSpec													= FloorReinforce.GetNextReinforceSpec(connectedLevelType);

            if (nextSpec == null)
			{
				hasNoNextSpec = true;
			}

			Icon.spriteName				    = LevelTypeProcedure.GetIconName(connectedLevelType);
			EnabledReinforceUINameLabel.text	= string.Format(ConstString.UI_FloorReinforce_FloorNameLevelFormat,
																GetLevelName(connectedLevelType), curSpec.Class);

			// With no next spec the row is drawn as finished: full bar, empty timer, the complete
			// group, and no start or working groups.
			if(hasNoNextSpec)
			{
				currentState = StateType.Disabled;

				InProgressButtonGroup.SetActive(false);
				CompleteGroup.SetActive(true);
				ProgressBar.value			= 1f;
				ProgressLabel.text			= string.Empty;

				ReinforceDesc.text          = GetReinforceDesc(curSpec, nextSpec);

				StartGroup.gameObject.SetActive(false);
				WorkingInfoGroup.gameObject.SetActive(false);
			}
			else
			{
				// Every group is reset before the status lookup, so whichever branch runs below
				// only has to switch on what it needs.
				WorkingInfoGroup.gameObject.SetActive(true);
                InProgressButtonGroup.SetActive(false);
                OnDoneButtonGroup.SetActive(false);
				CompleteGroup.SetActive(false);

                LevelData levelData                 = GameInstance.Instance.PlayerData.LevelManager.FindLevel(connectedLevelType);
                Inn.Network.API.Definitions.PacketInfo.FloorReinforceStatusInfo floorReinforceStatus;
                // A missing dictionary entry leaves floorReinforceStatus null, and that null is
                // the test for "no reinforcement in progress" below.
                GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus.TryGetValue(levelData.InstanceID, out floorReinforceStatus );

                ReinforceDesc.text                  = GetReinforceDesc(curSpec, nextSpec);

				// A status entry means a reinforcement was started, whether or not its end time
				// has passed yet.
				if (floorReinforceStatus !=null)
				{
					StartGroup.gameObject.SetActive(false);
					WorkingInfoGroup.gameObject.SetActive(true);

					InProgressButtonGroup.SetActive(true);

					// set heroes
					List<long> heroIdList = floorReinforceStatus.HeroIdList;
					HeroDataManager heroDataManager = GameInstance.Instance.PlayerData.HeroManager;
					// Fills icon i with hero i, so there must be at least as many icons as hero
					// ids.
					for(int i = 0; i < heroIdList.Count; ++i)
					{
						HeroData heroData = heroDataManager.FindById(heroIdList[i]);
						IconHolders.Icons[i].UpdateFrom(heroData, false);
					}
					// Icons past the hero count are cleared; for example, two heroes and four
					// icons leave icons 2 and 3 showing only their base background.
					for(int i = heroIdList.Count; i < IconHolders.Icons.Count; ++i)
					{
						IconHolders.Icons[i].ClearAndShowBaseBackgroundImage();
					}

					UTCDateTime curTime = TimeManager.Now();
					// An end time at or before now is treated as finished even if no server update
					// has arrived, and the done buttons replace the in-progress buttons.
					if (floorReinforceStatus.EndTime <= curTime)
					{
                        currentState = StateType.Completed;

						ProgressBar.value = 1f;
                        ProgressLabel.text = ConstString.UI_CompletedFloorReinforce;
						OnDoneButtonGroup.SetActive(true);
						InProgressButtonGroup.SetActive(false);
					}
					else
					{
                        currentState                = StateType.OnGoing;

                        UTCDateTime endTime         = floorReinforceStatus.EndTime;
                        TimeSpan requiredTime       = endTime - floorReinforceStatus.BeginTime;
                        TimeSpan remainTime         = endTime - curTime;
					    // Progress is elapsed over total duration: with a begin of 10:00, an end
					    // of 10:10 and now at 10:04, required is 600 s and remain is 360 s, so the
					    // value is 1 - 0.6 = 0.4.
					    ProgressBar.value			= 1f - (float)remainTime.Ticks / (float)requiredTime.Ticks;
					    UpdateProgressLabel(remainTime);
					}
				}
				else
				{
					// With no status the row offers the start button, and the icons show the
					// materials needed for the next class instead of heroes.
					StartGroup.gameObject.SetActive(true);
					WorkingInfoGroup.gameObject.SetActive(false);

					currentState                    = StateType.Ready;

					InitMaterial(IconHolders.Icons, nextSpec);

					ProgressBar.value				= 0f;
					// In the ready state the timer label shows the full duration the next class
					// will take, with the bar still at zero.
					var progTime					= TimeSpan.FromSeconds(nextSpec.ReinforceTimeSec);
					UpdateProgressLabel(progTime);
				}
			}
			// NGUI's UIDragScrollView forwards drags to the enclosing scroll view, so dragging on
			// an icon still scrolls the list; the null check keeps repeated Init calls from
			// stacking copies.
			for(int i = 0; i < IconHolders.Icons.Count; ++i)
			{
				if (IconHolders.Icons[i].gameObject.GetComponent<UIDragScrollView>() == null)
					IconHolders.Icons[i].gameObject.AddComponent<UIDragScrollView>();
			}
		}

        /// <summary>
        /// DurationUIProcedure turns the span into the label text, which is used for both the
        /// remaining time and the full reinforce time.
        /// </summary>
        private void UpdateProgressLabel(TimeSpan time)
        {
            ProgressLabel.text = DurationUIProcedure.GetDurationLabel(time);
        }

		/// <summary>
		/// Re-reads the status on every frame rather than trusting the value Init saw, so a status
		/// that changes or disappears is picked up.
		/// </summary>
		void Update()
		{
			if(currentState == StateType.OnGoing)
			{
                LevelData levelData             = GameInstance.Instance.PlayerData.LevelManager.FindLevel(connectedLevelType);
                Inn.Network.API.Definitions.PacketInfo.FloorReinforceStatusInfo floorReinforceStatus;
                GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus.TryGetValue(levelData.InstanceID, out floorReinforceStatus );

                // If the status entry is gone the state drops to Ready and returns without
                // redrawing; the visible layout stays until Init runs again.
                if (floorReinforceStatus == null)
                {
                    currentState = StateType.Ready;
                    return;
                }

				// refresh time
                var curTime			            = TimeManager.Now();

                UTCDateTime endTime             = floorReinforceStatus.EndTime;
                // Uses the same rule as Init: once the end time is reached the row switches to
                // Completed, and Update stops polling from the next frame on.
                if (endTime <= curTime)
				{
					ProgressBar.value				= 1f;
                    ProgressLabel.text				= ConstString.UI_CompletedFloorReinforce;
                    currentState				    = StateType.Completed;

					OnDoneButtonGroup.SetActive(true);
					InProgressButtonGroup.SetActive(false);
				}
				else
				{
                    // Same elapsed-over-total ratio as in Init, so the bar and label move smoothly
                    // between rebuilds.
                    TimeSpan requiredTime           = endTime - floorReinforceStatus.BeginTime;
                    TimeSpan remainTime             = endTime - curTime;

					ProgressBar.value				= 1f - (float)remainTime.Ticks / (float)requiredTime.Ticks;
					UpdateProgressLabel(remainTime);
				}
			}
		}

		/// <summary>
		/// Fills icons from the spec's four material slots in order, skipping any slot whose index
		/// is ItemGenBaseSpec.InvalidIndex or whose amount is not positive, so the shown materials
		/// stay packed from index 0.
		/// </summary>
		public static void InitMaterial(List<StandardIconHandler> icons, InnManagementSpec nextSpec)
		{
			int curIndex				= 0;
			int iconCount				= icons.Count;
			var itemGenSpec				= GameInstance.Instance.ItemGenSpec;

            // Each slot is read only while an icon is still free; with a single icon, only the
            // first valid slot is shown.
            if (curIndex < iconCount)
            {
                int specId				    = nextSpec.MaterialItemIndex1;
                int count				    = nextSpec.MaterialItemAmount1;
                if (specId != ItemGenBaseSpec.InvalidIndex && count > 0)
                {
                    ItemGenBaseSpec itemGenBaseSpec = itemGenSpec.FindBaseSpec(specId);
                    icons[curIndex].UpdateFrom(itemGenBaseSpec, count, true);
                    ++curIndex;
                }
            }

            if (curIndex < iconCount)
            {
                int specId				    = nextSpec.MaterialItemIndex2;
                int count				    = nextSpec.MaterialItemAmount2;
                if (specId != ItemGenBaseSpec.InvalidIndex && count > 0)
                {
                    ItemGenBaseSpec itemGenBaseSpec = itemGenSpec.FindBaseSpec(specId);
                    icons[curIndex].UpdateFrom(itemGenBaseSpec, count, true);
                    ++curIndex;
                }
            }

            if (curIndex < iconCount)
            {
                int specId				    = nextSpec.MaterialItemIndex3;
                int count				    = nextSpec.MaterialItemAmount3;
                if (specId != ItemGenBaseSpec.InvalidIndex && count > 0)
                {
                    ItemGenBaseSpec itemGenBaseSpec = itemGenSpec.FindBaseSpec(specId);
                    icons[curIndex].UpdateFrom(itemGenBaseSpec, count, true);
                    ++curIndex;
                }
            }

            if (curIndex < iconCount)
            {
                int specId                  = nextSpec.MaterialItemIndex4;
                int count                   = nextSpec.MaterialItemAmount4;
                if (specId != ItemGenBaseSpec.InvalidIndex && count > 0)
                {
                    ItemGenBaseSpec itemGenBaseSpec = itemGenSpec.FindBaseSpec(specId);
                    icons[curIndex].UpdateFrom(itemGenBaseSpec, count, true);
                    ++curIndex;
                }
            }

			// Leftover icons are hidden; for example, valid slots 1 and 3 with four icons fill
			// icons 0 and 1 and hide icons 2 and 3.
			for(; curIndex < iconCount; ++curIndex)
			{
				icons[curIndex].HideAllContentsToMakeInvisibleIcon();
			}
		}

		/// <summary>
		/// Maps a floor type to its localized title; lang starts with the lobby title, but every
		/// listed case overwrites it.
		/// </summary>
		public static string GetLevelName(LevelType levelType)
		{
			var lang												    = ConstString.UI_MainTitle_Lobby;
			switch(levelType)
			{
			case LevelType.Bedroom:
				lang = ConstString.UI_MainTitle_Bedroom;
				break;
			case LevelType.Blacksmith:
				lang = ConstString.UI_MainTitle_Blacksmith;
				break;
			case LevelType.DungeonGate:
				lang = ConstString.UI_MainTitle_DungeonGate;
				break;
			case LevelType.GameRoom:
				lang = ConstString.UI_MainTitle_GameRoom;
				break;
			case LevelType.InnOwnerRoom:
				lang = ConstString.UI_MainTitle_InnOwnerRoom;
				break;
			case LevelType.Lobby:
				lang = ConstString.UI_MainTitle_Lobby;
				break;
			case LevelType.Pub:
				lang = ConstString.UI_MainTitle_Pub;
				break;
			case LevelType.Restaurant:
				lang = ConstString.UI_MainTitle_Restaurant;
				break;
			case LevelType.Shop:
				lang = ConstString.UI_MainTitle_Shop;
				break;
			case LevelType.TrainingRoom:
				lang = ConstString.UI_MainTitle_TrainingRoom;
				break;
			// Floor types not listed return an empty string directly and skip the space stripping.
			default:
				return string.Empty;
			}

            // All spaces are removed, so a two-word title comes back as one word.
            return lang.Replace(" ", string.Empty);
        }

		/// <summary>
		/// Falls back to the current spec when no next spec exists, so spec is null only if the
		/// floor has no spec at all.
		/// </summary>
		public void OnStartButtonClicked()
		{
			var spec										        = FloorReinforce.GetNextReinforceSpec(connectedLevelType);
			if(spec == null)
			{
				spec										        = FloorReinforce.GetCurrentReinforceSpec(connectedLevelType);
			}

            LevelData levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(spec.FloorLevelType);
            Inn.Network.API.Definitions.PacketInfo.FloorReinforceStatusInfo floorReinforceStatus;
            GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus.TryGetValue(levelData.InstanceID, out floorReinforceStatus );

            // Checks the limit again at click time, since the Inn Owner Room may have changed
            // level after the row was drawn.
            if(isReinforable(spec) == false)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_FloorReinforce_LowInnOwnerRoomLevelMsg);
                return;
            }

            // Starting is not done here; the hero selection window receives the spec and goes on
            // from there.
            UiWinFloorReinforceHeroSelection.Create(spec);
		}

        /// <summary>
        /// Null means there is no class to reinforce to, and the Inn Owner Room is never capped by
        /// its own limit.
        /// </summary>
        private bool isReinforable(InnManagementSpec spec)
        {
            if (spec == null) return false;
            if (spec.FloorLevelType != LevelType.InnOwnerRoom)
            {
                LevelData innOwnerLevelData     = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.InnOwnerRoom);
                InnOwnerRoomSpec innOwnerSpec   = GameInstance.Instance.InnOwnerRoomSpecManager.GetSpec(innOwnerLevelData.Level);
                // Every other floor is capped by the Inn Owner Room's current
                // FloorReinforceLevelLimit; for example, with a limit of 5, a spec of class 6 is
                // refused and class 5 is allowed.
                if (spec.Class > innOwnerSpec.FloorReinforceLevelLimit)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads floorReinforceStatus.EndTime without a null check, so this handler expects a
        /// reinforcement to be under way; the in-progress buttons are shown only when a status was
        /// found.
        /// </summary>
        public void OnImmediateCompleteButtonClicked()
		{
			var spec										        = FloorReinforce.GetNextReinforceSpec(connectedLevelType);
			if(spec == null)
			{
				spec										        = FloorReinforce.GetCurrentReinforceSpec(connectedLevelType);
			}

            LevelData levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(spec.FloorLevelType);
            Inn.Network.API.Definitions.PacketInfo.FloorReinforceStatusInfo floorReinforceStatus;
            GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus.TryGetValue(levelData.InstanceID, out floorReinforceStatus );

            UTCDateTime curTime = TimeManager.Now();
			// Gems are charged only while time remains; once the end time has passed, the free
			// completion path is used.
			if(curTime < floorReinforceStatus.EndTime)
			{
				var needGem											    = FloorReinforce.GetImmediateEndRequireGem(floorReinforceStatus);

                // The server call runs only after the player confirms the gem cost in the popup;
                // with too few gems, only the not-enough-gem popup opens.
                if (needGem <= GameInstance.Instance.PlayerData.AccountData.GemCount)
				{
					UiWinSimpleConfirmUseGem.Create(needGem, ConstString.UI_UseGemForImmediateCompletionConfirmMsgFormatModified,
						delegate
						{
                            FloorReinforce.ImmediateEndFloorReinforce(spec.FloorLevelType, needGem, ShowResultPopUpAndRefresh);
						}, null);
				}
				else
				{
					CommonProcedure.CreateNotEnoughGemPopUp();
				}
			}
			else
			{
				OnCompleteButtonClicked();
			}
		}

		/// <summary>
		/// Ends the reinforcement with a gem cost of 0, which is the path taken once the timer has
		/// run out.
		/// </summary>
		public void OnCompleteButtonClicked()
		{
			var spec										        = FloorReinforce.GetNextReinforceSpec(connectedLevelType);
			if(spec == null)
			{
				spec										        = FloorReinforce.GetCurrentReinforceSpec(connectedLevelType);
			}
            // ShowResultPopUpAndRefresh runs as the callback after the server call, not right
            // after the request is sent.
            FloorReinforce.ImmediateEndFloorReinforce(spec.FloorLevelType, 0, ShowResultPopUpAndRefresh);
		}

		/// <summary>
		/// Cancel acts on the current spec, not on the next one, unlike the start and complete
		/// handlers.
		/// </summary>
		public void OnCancelButtonClicked()
		{
			var spec										        = FloorReinforce.GetCurrentReinforceSpec(connectedLevelType);

			// Class 1 of the Inn Owner Room cannot be cancelled; the player gets a notice and no
			// confirmation dialog.
			if(spec.FloorLevelType == LevelType.InnOwnerRoom && spec.Class == 1)
			{
				UiWinSimpleNotification.CreateA1(ConstString.UI_FloorReinforceCannotBeCanceled);
			}
			else
			{
				UiWinSimpleConfirm.CreateB1(ConstString.UI_InnCustomize_CancelBuildMsg,
											delegate
											{
                                                // The spec is looked up again inside the confirm
                                                // callback, so it reflects the state at the moment
                                                // of confirming.
                                                var currentSpec = FloorReinforce.GetCurrentReinforceSpec(connectedLevelType);
                                                FloorReinforce.CancelFloorReinforce(currentSpec.FloorLevelType, CancelAndRefresh);
											});
			}
		}

		public void OnMoreInfoButtonClicked()
		{
			UiWinPopUpFloorInfo.Create(connectedLevelType);
		}

        /// <summary>
        /// Rebuilds the row from the latest specs and player data by re-running Init.
        /// </summary>
        public void Refresh()
		{
			Init();
		}

		public void ShowResultPopUpAndRefresh()
		{
			// Called after completion, so the current spec is already the new class, and that is
			// what the result popup shows.
			var spec										        = FloorReinforce.GetCurrentReinforceSpec(connectedLevelType);

			UiWinPopUpFloorReinforceResult.Create(spec);

            LevelData data = GameInstance.Instance.PlayerData.LevelManager.FindLevel(spec.FloorLevelType);
            // The floor's LevelUi is cast to LevelBaseUIForInn and used at once, so this path
            // requires the floor's UI to be of that type.
            LevelBaseUIForInn innfooruiCase = data.LevelUi as LevelBaseUIForInn;

            innfooruiCase.FloorReinforceGauge.Hide();

            // Refresh runs last so the row redraws from the updated data after the gauge is
            // hidden.
            Refresh();
		}

        /// <summary>
        /// Same gauge hide and rebuild as after completion, but without the result popup.
        /// </summary>
        public void CancelAndRefresh()
        {
            var spec = FloorReinforce.GetCurrentReinforceSpec(connectedLevelType);

            LevelData data = GameInstance.Instance.PlayerData.LevelManager.FindLevel(spec.FloorLevelType);
            LevelBaseUIForInn innfooruiCase = data.LevelUi as LevelBaseUIForInn;

            innfooruiCase.FloorReinforceGauge.Hide();

            Refresh();
        }

        /// <summary>
        /// Builds the "next effect" line: the localized template named by
        /// curSpec.NextLevelStrUniqueName is filled with a value from the next class, then wrapped
        /// in UI_FloorReinforce_NextEffectFormat.
        /// </summary>
        private static string GetReinforceDesc(InnManagementSpec curSpec, InnManagementSpec nextSpec)
        {
            // With no next class, the template is returned as it is, neither formatted nor
            // wrapped.
            if (nextSpec == null)
            {
                return GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName);
            }

            // A floor whose NextLevelStrDataType does not match any branch below keeps this empty
            // string, which still gets wrapped in the outer format.
            string desc = string.Empty;

            switch(curSpec.FloorLevelType)
            {
            case LevelType.InnOwnerRoom:
                {
                    if (curSpec.NextLevelStrDataType == FloorInfoDataType.FloorReinforce)
                    {
                        var innOwnerRoomSpec    = GameInstance.Instance.InnOwnerRoomSpecManager.GetSpec(nextSpec.Class);
                        desc = string.Format(GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName), innOwnerRoomSpec.FloorReinforceLevelLimit);
                    }
                }
                break;
            case LevelType.Bedroom:
                {
                    if (curSpec.NextLevelStrDataType == FloorInfoDataType.BedroomEffect)
                    {
                        var spec = GameInstance.Instance.BedroomSpecManager.GetSpec(nextSpec.Class);
                        var passiveSkillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(spec.PassiveID, 0);
                        // Attack and defense ratios are scaled to percent with at most two
                        // decimals; for example, 0.125 becomes "12.5" and 0.2 becomes "20".
                        desc = String.Format(GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName),
                            (passiveSkillSpec.Attack * 100f).ToString("0.##"), (passiveSkillSpec.Defense * 100f).ToString("0.##"));
                    }
                }
                break;
            case LevelType.Blacksmith:
                {
                    var spec    = GameInstance.Instance.BlacksmithSpecManager.GetSpecOfLevel(nextSpec.Class);
                    if (curSpec.NextLevelStrDataType == FloorInfoDataType.Equip)
                    {
                        // The unlock range is passed as a single text argument; for example, a
                        // minimum of 10 and a maximum of 20 give "10~20".
                        desc = string.Format(GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName), string.Format("{0}~{1}", 
                            spec.UnlockLvMin, spec.UnlockLvMax));
                    }
                }
                break;
            case LevelType.Lobby:
                {
                    var spec    = GameInstance.Instance.LobbySpecManager.GetSpecOfLevel(nextSpec.Class);
                    if (curSpec.NextLevelStrDataType == FloorInfoDataType.Friend)
                    {
                        desc = string.Format(GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName), spec.AddFriendsLimit);
                    }
                }
                break;
            case LevelType.Pub:
                {
                    var spec    = GameInstance.Instance.PubRequestSpecManager;
                    if (curSpec.NextLevelStrDataType == FloorInfoDataType.PubRequest)
                    {
                        desc = string.Format(GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName), spec.GetRequestMax(nextSpec.Class));
                    }
                    else if (curSpec.NextLevelStrDataType == FloorInfoDataType.PubRequestGold)
                    {
                        desc = string.Format(GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName), spec.GetAdditionalRewardGold(nextSpec.Class));
                    }
                    else if (curSpec.NextLevelStrDataType == FloorInfoDataType.PubRequestSP)
                    {
                        desc = string.Format(GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName), spec.GetAdditionalRewardStamina(nextSpec.Class));
                    }
                    else if (curSpec.NextLevelStrDataType == FloorInfoDataType.PubRequestGem)
                    {
                        desc = string.Format(GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName), spec.GetAdditionalRewardGem(nextSpec.Class));
                    }
                    else if (curSpec.NextLevelStrDataType == FloorInfoDataType.PubRequestHonorPoint)
                    {
                        desc = string.Format(GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName), spec.GetAdditionalRewardHonorPoint(nextSpec.Class));
                    }
                }
                break;
            case LevelType.Restaurant:
                {
                    if (curSpec.NextLevelStrDataType == FloorInfoDataType.Item)
                    {
                        var  spec    = GameInstance.Instance.RestaurantSpecManager;
                        var  drop    = GameInstance.Instance.ItemDropSetManager;
                        // Counts every restaurant spec whose MakeLevel is at or below the next
                        // class; for example, MakeLevels 1, 3 and 5 give a count of 2 when the
                        // next class is 3.
                        var  restaurants = spec.GetAllSpecs().Where(x => x.MakeLevel <= nextSpec.Class);
                        desc = string.Format(GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName), restaurants.Count());
                    }
                }
                break;            
            case LevelType.Shop:
                {
                    if (curSpec.NextLevelStrDataType == FloorInfoDataType.AlchemyGridCount)
                    {
                        int availableCount = GameInstance.Instance.AlchemySpecManager.AvailableSpec(nextSpec.Class).Count;
                        desc = string.Format(GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName), availableCount);
                    }
                }
                break;
            case LevelType.TrainingRoom:
                {
                    if (curSpec.NextLevelStrDataType == FloorInfoDataType.TrainingRoom)
                    {
                        var spec = GameInstance.Instance.TrainingRoomSpecManager.GetSpec(nextSpec.Class);
                        desc = string.Format(GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName), spec.TrainingExp);
                    }
                    else if (curSpec.NextLevelStrDataType == FloorInfoDataType.TrainingRoomHero)
                    {
                        var spec = GameInstance.Instance.TrainingRoomSpecManager.GetSpec(nextSpec.Class);
                        desc = string.Format(GameInstance.Instance.InnManagementLang.FindByName(curSpec.NextLevelStrUniqueName), spec.MaxTraineeCount);
                    }
                }
                break;
            }
            // Every path with a next spec ends here, so the per-floor text always appears inside
            // the shared next-effect wrapper.
            return string.Format(ConstString.UI_FloorReinforce_NextEffectFormat, desc);
        }
    }
}
