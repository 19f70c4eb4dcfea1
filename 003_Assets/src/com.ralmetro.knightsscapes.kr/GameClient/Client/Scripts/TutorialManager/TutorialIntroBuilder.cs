/*
 * Builds four scripted tutorial sequences: the intro battle, the portal and nickname scene, the
 * first scenario dungeon and the pub. Each one is a TutorialData holding an ordered list of
 * actions that TutorialManager runs in turn. Most actions end by calling
 * CurrentSequenceActionCompleted, CurrentSequenceActionCompleteAfterSeconds or
 * CurrentSequenceActionCompleteWhenFalse, and that call is what lets the next action start.
 * Closures share locals captured when the sequence is built, such as the temp IDs, the intro party
 * and the battle data, so steps must run in the order they were added. Each sequence ends with a
 * network finish call whose response names the next tutorial to activate.
 */
using Core.Common.Network;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec.Battle.Hero;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stateless factory: every builder makes a new TutorialData, and the helpers act directly on
/// GameInstance singletons.
/// </summary>
public class TutorialIntroBuilder
{
	/// <summary>
	/// The intro pans the camera from the Forest level to the Pub and plays the opening script. It
	/// then builds a temporary five-hero party and creates the intro dungeon in two coroutine
	/// phases (A and B). The scripted battle pauses for the skill and boss lessons, and a final
	/// server call moves on to the next tutorial.
	/// </summary>
	public static TutorialData CreateIntroTutorial()
	{
		TutorialData tutorialData = new TutorialData();
		// Fetched once when the sequence is built, so every step below talks to this same manager
		// instance.
		TutorialManager tutorialManager = GameInstance.Instance.TutorialManager;
		tutorialData.AddSequenceAction(delegate
		{
			// The Inn view must be current because SetCameraPosToLevel and the pan below move the
			// Inn view camera.
			if (MainUiConnector.Instance.CurrentView != ScreenType.Inn)
			{
				MainViewTargetGroupController.Instance.ChangeViewTo(ScreenType.Inn);
			}
			// Hides the menus for the opening pan. The bottom menu and the inn name UI are turned
			// back on in the third step.
			MenuPanel.Instance.gameObject.SetActive(false);
			MenuPanel.Instance.SetShowInnMenu(false);
			GameInstance.Instance.GlobalObjects.InnBottomMenu.gameObject.SetActive(false);
			tutorialManager.SetVisibleInnNameUI(false);
			tutorialManager.IsPlayingIntroBattleTutorial = true;
			// Starts the pan 30 units above the Forest level. The view change below then moves the
			// camera toward the Pub, or the Lobby as a fallback.
			TutorialIntroBuilder.SetCameraPosToLevel(LevelType.Forest, 30f);
			LevelData levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Pub);
			// If neither the Pub nor the Lobby can be found, the step completes at once, so the
			// sequence goes on without the pan instead of stalling.
			if (levelData == null)
			{
				DebugLath.LogWarning("Failed to find Pub level for Tutorial Scene.1");
				levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Lobby);
				if (levelData == null)
				{
					DebugLath.LogError("Failed to find Lobby for Tutorial Scene.1");
					tutorialManager.CurrentSequenceActionCompleted();
					return;
				}
			}
			// Completion is driven by the view-change callback, so the next step waits until the
			// camera move has reported done.
			MainUiConnector.Instance.CameraDragHandler.TriggerViewChangeToLevel(levelData, delegate
			{
				tutorialManager.CurrentSequenceActionCompleted();
			}, 4f);
		});
		tutorialData.AddSequenceAction(delegate
		{
			GameInstance.Instance.GlobalObjects.InnEventCameraControl.ReadyForEvent(null, false);
			// The camera move has no callback; the fixed 2.5 second wait is longer than the 1.5
			// passed to the move, so it covers it.
			GameInstance.Instance.GlobalObjects.InnEventCameraControl.MoveCameraIn(new Vector3(4.5f, -1f, 21.5f), 1.5f, null);
			tutorialManager.CurrentSequenceActionCompleteAfterSeconds(2.5f);
		});
		tutorialData.AddSequenceAction(delegate
		{
			GameInstance.Instance.GlobalObjects.InnEventCameraControl.CloseEventForTutorial();
			GameInstance.Instance.GlobalObjects.InnBottomMenu.gameObject.SetActive(true);
			tutorialManager.SetVisibleInnNameUI(true);
			List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_01", StoryEntryPoint.Beginning);
			// When the script ends, a waiting popup is shown until
			// ScenarioDungeonController.IsStageReady turns true. The step itself completes right
			// away, so the popup covers the dungeon loading started in the next steps.
			UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
			{
				WinPopUp2C1.CreateC1WithoutTimer(ConstString.UI_ScenarioDungeon_EnterWaitTitle, ConstString.UI_ScenarioDungeon_EnterWatingMsg, ConstString.UI_ScenarioDungeon_EnterWatingDoneMsg, () => GameInstance.Instance.ScenarioDungeonController.IsStageReady, null, 0.5f);
				tutorialManager.CurrentSequenceActionCompleted();
			}, false, false);
			// Any tap on the tutorial drag handler skips the current script. The handler is
			// reassigned in every script step, so a tap always reaches the most recent player.
			tutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
			{
				scriptPlayer.Skip();
			};
		});
		// Seven temp IDs are made once, at build time: indices 0 to 4 go to the heroes, 5 to the
		// party and 6 to its formation.
		List<long> tutorialInstanceID = new List<long>();
		for (int i = 0; i < 7; i++)
		{
			tutorialInstanceID.Add(ClientConstants.GenerateTempID());
		}
		// Set in the hero-creation step and read again in the phase B step, so it stays null until
		// that earlier step has run.
		PartyData introPartyData = null;
		tutorialData.AddSequenceAction(delegate
		{
			DebugLath.LogWarning("78 has no retail UniqueName");
			// The five intro heroes keep the order of tutorialInstanceID[0..4], and the formation
			// below refers to them by list position.
			List<HeroData> list = new List<HeroData>();
			list.Add(TutorialManager.CreateIntroHero("39_Tutorial_Archer", tutorialInstanceID[0]));
			list.Add(TutorialManager.CreateIntroHero("44_TheLittleMatchGirl_01", tutorialInstanceID[1]));
			list.Add(TutorialManager.CreateIntroHero("48_IronMaskKnight_01", tutorialInstanceID[2]));
			list.Add(TutorialManager.CreateIntroHero("54_Alice_01", tutorialInstanceID[3]));
			list.Add(TutorialManager.CreateIntroHero("78_NoNameYet1", tutorialInstanceID[4]));
			// The party is created against scenario stage index 1001.
			StageSpec stage = GameInstance.Instance.ScenarioDungeonStageSpec.FindByIndex(1001);
			introPartyData = GameInstance.Instance.PlayerData.PartyManager.CreateParty(tutorialInstanceID[5], PartyType.Party, list, stage, 0, 0L, null);
			// Formation slot keys 1, 2, 3, 5 and 8 take list entries 0 to 4 in that order. For
			// example, the hero created from "54_Alice_01" (list[3]) sits in slot 5.
			Dictionary<int, HeroData> dictionary = new Dictionary<int, HeroData>();
			dictionary[1] = list[0];
			dictionary[2] = list[1];
			dictionary[3] = list[2];
			dictionary[5] = list[3];
			dictionary[8] = list[4];
			introPartyData.Form = new Party(tutorialInstanceID[6], dictionary, 101);
			// Bumps the loading screen by one before each dungeon phase. No completion call
			// appears in this step, so the sequence advances only when completion is reported from
			// elsewhere.
			GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);
			GameInstance.Instance.ScenarioDungeonController.StartCoroutine(GameInstance.Instance.ScenarioDungeonController.CreateDungeonAndAssignHeroesForIntroBattleOnly_A(introPartyData));
		});
		List<HeroActor> spawnedMonsters = new List<HeroActor>();
		// Passed to phase B here and read later by BattleStart for its spawnedMonsters and
		// hasBoss.
		ModuleDungeonControllerBase.IntroBattleData battleData = new ModuleDungeonControllerBase.IntroBattleData();
		tutorialData.AddSequenceAction(delegate
		{
			// Closes the event camera and moves to the view on the right, then hides the loading
			// screen that phase A advanced.
			GameInstance.Instance.GlobalObjects.InnEventCameraControl.CloseEvent();
			MainViewTargetGroupController.Instance.ChangeToNextRightView(false);
			GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.Hide();
			tutorialManager.StopFadeOut();
			DungeonBottomMenu dungeonBottomMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
			// The bottom menu is hidden only when its status says it is showing.
			if (dungeonBottomMenu.MenuStatus)
			{
				dungeonBottomMenu.HideBottomMenu();
			}
			GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);
			GameInstance.Instance.ScenarioDungeonController.StartCoroutine(GameInstance.Instance.ScenarioDungeonController.CreateDungeonAndAssignHeroesForIntroBattleOnly_B(introPartyData, battleData));
		});
		tutorialData.AddSequenceAction(delegate
		{
			// Swiping stays blocked for the whole battle and is released in the cleanup step near
			// the end of the sequence.
			MainViewTargetGroupController.Instance.BlockSwipe();
			// Pushes a time scale of 0 with infinite duration to the front, which freezes the
			// battle while script 2 and script 3 play. The matching RemoveFirst is in the
			// BattleStart step.
			GameInstance.Instance.TimeScaler.InsertExclusiveAtFirst(0f, float.PositiveInfinity);
			List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_02", StoryEntryPoint.Beginning);
			UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
			{
				tutorialManager.CurrentSequenceActionCompleted();
			});
			tutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
			{
				scriptPlayer.Skip();
			};
		});
		tutorialData.AddSequenceAction(delegate
		{
			List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_03", StoryEntryPoint.Beginning);
			UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
			{
				tutorialManager.SimpleBoxDescController.HideBox();
				tutorialManager.CurrentSequenceActionCompleted();
			});
			// Moves the story panel to y = 170, keeping x and z, so the text sits clear of the box
			// highlighted around the skill button base.
			UnityEngine.Vector3 localPosition = scriptPlayer.PanelContents.transform.localPosition;
			scriptPlayer.PanelContents.transform.localPosition = new Vector3(localPosition.x, 170f, localPosition.z);
			tutorialManager.SimpleBoxDescController.ShowOnlyBox(GameInstance.Instance.ScenarioDungeonController.UIController.PlayingUI.BattleUIController.SkillButtonBase.transform, 650, 30, 0, -82, false);
			tutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
			{
				scriptPlayer.Skip();
			};
		});
		tutorialData.AddSequenceAction(delegate
		{
			// Pops the zero time scale pushed before script 2, then starts the battle with the
			// monsters and boss flag gathered in phase B.
			GameInstance.Instance.TimeScaler.RemoveFirst();
			GameInstance.Instance.ScenarioDungeonController.BattleStart(battleData.spawnedMonsters, battleData.hasBoss, false);
			// The flag is raised here and the step waits until something clears it; the sequence
			// is stalled until then.
			tutorialManager.CheckFullMana = true;
			tutorialManager.CurrentSequenceActionCompleteWhenFalse(() => tutorialManager.CheckFullMana);
		});
		tutorialData.AddSequenceAction(delegate
		{
			List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_04", StoryEntryPoint.Beginning);
			UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
			{
				tutorialManager.CurrentSequenceActionCompleted();
			});
			tutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
			{
				scriptPlayer.Skip();
			};
		});
		tutorialData.AddSequenceAction(delegate
		{
			// Freezes time again so the player must press the first skill button. The click
			// callback pops this entry, hides the box and the activator, removes the click shield
			// and waits 2 seconds.
			GameInstance.Instance.TimeScaler.InsertExclusiveAtFirst(0f, float.PositiveInfinity);
			tutorialManager.SimpleBoxDescController.ShowOnlyBox(GameInstance.Instance.ScenarioDungeonController.UIController.PlayingUI.BattleUIController.SkillButtonBase.transform, 110, 110, -250, 0, false);
			tutorialManager.SimpleBoxDescController.useStayingAnimation = true;
			ModuleDungeonHeroSkillButton moduleDungeonHeroSkillButton = GameInstance.Instance.ScenarioDungeonController.UIController.PlayingUI.BattleUIController.SkillButtons[0];
			tutorialManager.CreateFirstSkillActivatorWithClickShield(moduleDungeonHeroSkillButton, delegate
			{
				GameInstance.Instance.TimeScaler.RemoveFirst();
				tutorialManager.SimpleBoxDescController.HideBox();
				tutorialManager.HeroSkillActivator.gameObject.SetActive(false);
				// Top panel buttons stay locked after the skill is used, so the player cannot
				// leave the battle during the rest of the intro.
				MainTopPanel.Instance.LockButtons = true;
				tutorialManager.SetEnabledClickShield(false);
				tutorialManager.CurrentSequenceActionCompleteAfterSeconds(2f);
			});
		});
		tutorialData.AddSequenceAction(delegate
		{
			DebugLath.Log("Script:5");
			List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_05", StoryEntryPoint.Beginning);
			UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
			{
				DebugLath.Log("Script:5 - waiting for 1 seconds");
				tutorialManager.CurrentSequenceActionCompleteAfterSeconds(1f);
			});
			tutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
			{
				scriptPlayer.Skip();
			};
		});
		tutorialData.AddSequenceAction(delegate
		{
			DebugLath.Log("Script:6");
			List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_06", StoryEntryPoint.Beginning);
			UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
			{
				DebugLath.Log("Script:6 - end");
				tutorialManager.CurrentSequenceActionCompleted();
			});
			tutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
			{
				scriptPlayer.Skip();
			};
		});
		tutorialData.AddSequenceAction(delegate
		{
			DebugLath.Log("Waiting for boss skill");
			// If the boss special skill was already handled during the earlier steps, there is
			// nothing to wait for. Otherwise fake clearing is switched on and the step waits for
			// the activation flag to be cleared.
			if (tutorialManager.IsIntroBattleBossSpecialSkillProcessed)
			{
				tutorialManager.CurrentSequenceActionCompleted();
			}
			else
			{
				// This flag stays on through the rest of the intro and is switched off only in the
				// portal tutorial, after script 12.
				GameInstance.Instance.ScenarioDungeonController.UseFakeClearForTutorial = true;
				tutorialManager.CheckIntroBossSkillActivated = true;
				tutorialManager.CurrentSequenceActionCompleteWhenFalse(() => tutorialManager.CheckIntroBossSkillActivated);
			}
		});
		tutorialData.AddSequenceAction(delegate
		{
			DebugLath.Log("Waiting for 1 seconds after boss skill");
			tutorialManager.CurrentSequenceActionCompleteAfterSeconds(1f);
		});
		tutorialData.AddSequenceAction(delegate
		{
			// Resets the boss-skill hit flag before the battle runs freely for 3 seconds after
			// script 7.
			tutorialManager.IsIntroBossSkillLogicalHit = false;
			List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_07", StoryEntryPoint.Beginning);
			UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
			{
				DebugLath.Log("free battle for 3 seconds");
				tutorialManager.CurrentSequenceActionCompleteAfterSeconds(3f);
			});
			tutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
			{
				scriptPlayer.Skip();
			};
		});
		// The click shield is turned on for the flash; this step has no completion call of its
		// own.
		tutorialData.AddSequenceAction(delegate
		{
			DebugLath.Log("Starting elicksana scene");
			tutorialManager.SetEnabledClickShield(true);
			tutorialManager.RepeatFlashForElicksanaAppearance();
		});
		tutorialData.AddSequenceAction(delegate
		{
			// Every enemy stops its tactics and is knocked back along (0, 0, -27). Friends only
			// stop their tactics, and the step waits 2 seconds for the knockback.
			tutorialManager.StopGenHitEffectCoroutines();
			ScenarioDungeonController scenarioDungeonController = GameInstance.Instance.ScenarioDungeonController;
			foreach (HeroActor heroActor in scenarioDungeonController.AllEnemyList)
			{
				heroActor.Tactics.StopTactics();
				heroActor.actionControl.StartPowerfullyHit(new Vector3(0f, 0f, -27f), false, false);
			}
			foreach (HeroActor heroActor2 in scenarioDungeonController.AllFriendList)
			{
				heroActor2.Tactics.StopTactics();
			}
			tutorialManager.CurrentSequenceActionCompleteAfterSeconds(2f);
		});
		tutorialData.AddSequenceAction(delegate
		{
			List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_08", StoryEntryPoint.Beginning);
			UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
			{
				tutorialManager.CurrentSequenceActionCompleted();
			}, false, true);
			tutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
			{
				scriptPlayer.Skip();
			};
		});
		tutorialData.AddSequenceAction(delegate
		{
			List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_09", StoryEntryPoint.Beginning);
			UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
			{
				tutorialManager.CurrentSequenceActionCompleted();
			}, false, true);
			tutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
			{
				scriptPlayer.Skip();
			};
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.RepeatFlashForScene06();
		});
		// Cleanup for the intro: unblocks swiping, clears the tutorial dungeon, puts the camera 4
		// units above the Pub, removes the flash and readies the event camera for the portal
		// tutorial.
		tutorialData.AddSequenceAction(delegate
		{
			MainViewTargetGroupController.Instance.UnblockSwipe();
			GameInstance.Instance.ScenarioDungeonController.ClearTutorialDungeon();
			TutorialIntroBuilder.SetCameraPosToLevel(LevelType.Pub, 4f);
			tutorialManager.RepeatFlashForScene06_RemoveFlash();
			GameInstance.Instance.GlobalObjects.InnEventCameraControl.ReadyForEvent(null, false);
		});
		tutorialData.AddSequenceAction(delegate
		{
			// Clears the flag raised in the first step. No completion is called here; the chain
			// continues by activating the tutorial named in the server response.
			tutorialManager.IsPlayingIntroBattleTutorial = false;
			GameInstance.Instance.Network.Tutorial.FinishIntroTutorial("Tutorial1", delegate(IntroTutorialResultInfo response)
			{
				TutorialManager.ActivateTutorialObjectAndStart(response.NewTutorialName);
			});
		});
		return tutorialData;
	}

	/// <summary>
	/// The portal tutorial plays scene 7 with a temporary Ellicksana in the inn, asks for a
	/// nickname between scripts 10 and 11, then tears down the scene 7 camera and reports
	/// completion to the server.
	/// </summary>
	public static TutorialData CreatePortalTutorial()
	{
		// Assigned only inside the nickname callback and used there to update the account label.
		string userNickName;
		TutorialData tutorialData = new TutorialData();
		TutorialManager tutorialManager = GameInstance.Instance.TutorialManager;
		tutorialData.AddSequenceAction(delegate
		{
			MainTopPanel.Instance.LockButtons = true;
			MenuPanel.Instance.SetShowInnMenu(false);
			tutorialManager.SetEnabledClickShield(true);
			TutorialIntroBuilder.SetCameraPosToLevel(LevelType.Pub, 4f);
			GameInstance.Instance.GlobalObjects.InnEventCameraControl.ReadyForEvent(null, false);
			MainUiConnector.Instance.CameraDragHandler.CheckVisibleLevelsForMainCamera(true);
			// The hero gets a fresh temp ID and is kept on the manager, so later steps and the
			// scenario tutorial can refer to the same instance.
			tutorialManager.ellicksanaForTutorial = TutorialManager.CreateIntroHero("Ellicksana_01", ClientConstants.GenerateTempID());
			tutorialManager.TutorialScene7(tutorialManager.ellicksanaForTutorial);
		});
		tutorialData.AddSequenceAction(delegate
		{
			GameInstance.Instance.GlobalObjects.InnEventCameraControl.CloseEventForTutorial();
			List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_10", StoryEntryPoint.Beginning);
			UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
			{
				tutorialManager.CurrentSequenceActionCompleted();
			}, false, true);
			tutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
			{
				scriptPlayer.Skip();
			};
		});
		tutorialData.AddSequenceAction(delegate
		{
			// The shield is lifted so the nickname window can take input. The callback turns it
			// back on before updating the label and completing.
			tutorialManager.SetEnabledClickShield(false);
			UiWindowCreateNickName.Create(GameInstance.Instance.PlayerData.AccountData.AccessToken, delegate(string accessToken, string nickName)
			{
				DebugLath.Log("NickName = " + nickName);
				userNickName = nickName;
				tutorialManager.SetEnabledClickShield(true);
				MainTopPanel.Instance.AccountNameLabel.text = userNickName;
				tutorialManager.CurrentSequenceActionCompleted();
			});
		});
		tutorialData.AddSequenceAction(delegate
		{
			// Closes every window, the nickname window included, so the story player for script 11
			// opens on an empty stack.
			MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
			List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_11", StoryEntryPoint.Beginning);
			UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
			{
				tutorialManager.CurrentSequenceActionCompleted();
			}, false, true);
			tutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
			{
				scriptPlayer.Skip();
			};
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.TutorialScene7_CheckEllicksanaLeaving();
		});
		tutorialData.AddSequenceAction(delegate
		{
			List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_12", StoryEntryPoint.Beginning);
			UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
			{
				// Turns off the fake clear that the intro's boss-skill step switched on.
				GameInstance.Instance.ScenarioDungeonController.UseFakeClearForTutorial = false;
				tutorialManager.CurrentSequenceActionCompleted();
			}, false, true);
			tutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
			{
				scriptPlayer.Skip();
			};
			// The scene 7 camera is torn down as soon as script 12 starts, not when it finishes.
			GameInstance.Instance.GlobalObjects.InnEventCameraControl.TerminateTutorialScene7Camera();
			GameInstance.Instance.GlobalObjects.InnEventCameraControl.CloseEvent();
		});
		tutorialData.AddSequenceAction(delegate
		{
			GameInstance.Instance.Network.Tutorial.FinishPortalTutorial("Tutorial2", delegate(PortalTutorialResultInfo response)
			{
				TutorialManager.ActivateTutorialObjectAndStart(response.NewTutorialName);
			});
		});
		return tutorialData;
	}

	/// <summary>
	/// The scenario tutorial walks the player through the first stage. Each step highlights one
	/// control and forwards the click: world map flag, stage entry, party setup with four heroes,
	/// save, enter, battle, reward, result and close. Most "WaitForWindowShowing" steps exist so
	/// that the following Peek finds the expected window on top.
	/// </summary>
	public static TutorialData CreateScenarioTutorial()
	{
		TutorialData tutorialData = new TutorialData();
		TutorialManager tutorialManager = GameInstance.Instance.TutorialManager;
		tutorialData.AddSequenceAction(delegate
		{
			MainTopPanel.Instance.LockButtons = true;
			MenuPanel.Instance.SetShowInnMenu(false);
			tutorialManager.CurrentSequenceActionCompleted();
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.WaitLeftSwipe();
		});
		tutorialData.AddSequenceAction(delegate
		{
			// Swipe is blocked once the left swipe has reached the world map, so the player stays
			// on it for the rest of the lesson.
			MainViewTargetGroupController.Instance.BlockSwipe();
			TutorialIntroBuilder.ShowScriptAndWaitComplete("Tutorial_Scenario_13", StoryEntryPoint.Beginning);
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.RemoveEllicksana();
			UiScenarioWorldMap worldMap = MainViewTargetGroupController.Instance.ScenarioDungeonView.WorldMap;
			// The indicator targets the child named "Flag1" under the world map. The callback
			// forwards the click to the first dungeon flag.
			tutorialManager.CreateIndicatorWithClickShield(worldMap.gameObject, "Flag1", delegate(bool isLongPress)
			{
				worldMap.DungeonFlags[0].OnDungeonFlagClicked();
				tutorialManager.CurrentSequenceActionCompleted();
			}, true);
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.WaitForWindowShowing<UiWinPopUpScenarioStageSelection>();
		});
		tutorialData.AddSequenceAction(delegate
		{
			MainTopPanel.Instance.LockButtons = true;
			TutorialIntroBuilder.ShowScriptAndWaitComplete("Tutorial_Scenario_14", StoryEntryPoint.Beginning);
		});
		tutorialData.AddSequenceAction(delegate
		{
			// Clears the party before the player builds one. The finish callback restores the
			// saved one with GetBackPartyForTutorial and AddParty.
			GameInstance.Instance.PlayerData.FormationDataManager.ClearPartyForTutorial();
			// The `as` cast depends on the previous wait step having put the stage selection
			// window on top; any other top window yields null here.
			UiWinPopUpScenarioStageSelection stageSelectionWin = MainUiConnector.Instance.WindowStack.Peek() as UiWinPopUpScenarioStageSelection;
			tutorialManager.CreateIndicatorWithClickShield(stageSelectionWin.gameObject, "EnterButton", delegate(bool isLongPress)
			{
				stageSelectionWin.BattleReadyButtonClickedForTutorial();
				tutorialManager.CurrentSequenceActionCompleteAfterSeconds(0.5f);
			}, true);
		});
		tutorialData.AddSequenceAction(delegate
		{
			TutorialIntroBuilder.ShowScriptAndWaitComplete("Tutorial_Scenario_15", StoryEntryPoint.Beginning);
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.WaitForWindowShowing<UIWinPopUpDungeonPartySelection>();
		});
		tutorialData.AddSequenceAction(delegate
		{
			UIWinPopUpDungeonPartySelection topWin = MainUiConnector.Instance.WindowStack.Peek() as UIWinPopUpDungeonPartySelection;
			tutorialManager.CreateIndicatorWithClickShield(topWin.PartySettingButtonForTutorial.gameObject, "PartySettingButton", delegate(bool isLongPress)
			{
				topWin.InvokeOnPartyModifyButtonClickedFromTutorial();
				tutorialManager.CurrentSequenceActionCompleted();
			}, true);
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.WaitForWindowShowing<UIWinPopUpPartyModification>();
		});
		tutorialData.AddSequenceAction(delegate
		{
			// Heroes are picked one per step at icon indices 3, 2, 1, 0 of the first row, each
			// step waiting for its own click.
			TutorialIntroBuilder.CreateClickShieldForHeroInPartyModification(3);
		});
		tutorialData.AddSequenceAction(delegate
		{
			TutorialIntroBuilder.CreateClickShieldForHeroInPartyModification(2);
		});
		tutorialData.AddSequenceAction(delegate
		{
			TutorialIntroBuilder.CreateClickShieldForHeroInPartyModification(1);
		});
		tutorialData.AddSequenceAction(delegate
		{
			TutorialIntroBuilder.CreateClickShieldForHeroInPartyModification(0);
		});
		tutorialData.AddSequenceAction(delegate
		{
			TutorialIntroBuilder.ShowScriptAndWaitComplete("Tutorial_Scenario_16", StoryEntryPoint.Beginning);
		});
		tutorialData.AddSequenceAction(delegate
		{
			UIWinPopUpPartyModification topWin = MainUiConnector.Instance.WindowStack.Peek() as UIWinPopUpPartyModification;
			tutorialManager.CreateIndicatorWithClickShield(topWin.gameObject, "RightButton", delegate(bool isLongPress)
			{
				topWin.OnClickedPartySave();
				tutorialManager.CurrentSequenceActionCompleteAfterSeconds(0.1f);
			}, true);
		});
		tutorialData.AddSequenceAction(delegate
		{
			TutorialIntroBuilder.ShowScriptAndWaitComplete("Tutorial_Scenario_17", StoryEntryPoint.Beginning);
		});
		tutorialData.AddSequenceAction(delegate
		{
			UIWinPopUpDungeonPartySelection topWin = MainUiConnector.Instance.WindowStack.Peek() as UIWinPopUpDungeonPartySelection;
			tutorialManager.CreateIndicatorWithClickShield(topWin.EnterButtonForTutorial.gameObject, "EnterButton", delegate(bool isLongPress)
			{
				topWin.InvokeConditionCheckSuccessHandlerForTutorial();
				tutorialManager.CurrentSequenceActionCompleteAfterSeconds(0.1f);
			}, true);
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.SetEnabledClickShield(false);
			MainTopPanel.Instance.LockButtons = true;
			// Pops the front time-scale entry so the battle can run.
			GameInstance.Instance.TimeScaler.RemoveFirst();
			// The predicate is true while the stage is not cleared and turns false once it is
			// cleared, which completes the step.
			tutorialManager.CurrentSequenceActionCompleteWhenFalse(() => !GameInstance.Instance.ScenarioDungeonController.IsStageCleared);
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.SetEnabledClickShield(true);
			List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_20", StoryEntryPoint.Beginning);
			UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
			{
				// After script 20, the step waits until the victory panel is inactive. If the
				// playing UI is not a ScenarioDungeonPlayingUI, it completes at once.
				tutorialManager.CurrentSequenceActionCompleteWhenFalse(delegate
				{
					ScenarioDungeonPlayingUI scenarioDungeonPlayingUI = GameInstance.Instance.ScenarioDungeonController.UIController.PlayingUI as ScenarioDungeonPlayingUI;
					return scenarioDungeonPlayingUI == null || !scenarioDungeonPlayingUI.VictoryMessagePanel.gameObject.activeSelf;
				});
			});
			GameInstance.Instance.TutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
			{
				scriptPlayer.Skip();
			};
		});
		tutorialData.AddSequenceAction(delegate
		{
			ScenarioDungeonPlayingUI playingUI = GameInstance.Instance.ScenarioDungeonController.UIController.PlayingUI as ScenarioDungeonPlayingUI;
			tutorialManager.CreateIndicatorWithClickShield(GameInstance.Instance.ScenarioDungeonController.UIController.PlayingUI.gameObject, "GetRewardButton", delegate(bool isLongPress)
			{
				playingUI.ClickedGetReward();
				tutorialManager.CurrentSequenceActionCompleted();
			}, true);
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.WaitForWindowShowing<UiWinPopUpScenarioDungeonResult>();
		});
		tutorialData.AddSequenceAction(delegate
		{
			UiWinPopUpScenarioDungeonResult topWin = MainUiConnector.Instance.WindowStack.Peek() as UiWinPopUpScenarioDungeonResult;
			// Waits until the result window's coroutine reports completed, so the exit button
			// below is not highlighted mid-animation.
			tutorialManager.CurrentSequenceActionCompleteWhenFalse(() => !topWin.IsCoroutineCompleted);
		});
		tutorialData.AddSequenceAction(delegate
		{
			UiWinPopUpScenarioDungeonResult topWin = MainUiConnector.Instance.WindowStack.Peek() as UiWinPopUpScenarioDungeonResult;
			// The indicator is keyed by the exit button's own object name rather than a fixed
			// string.
			tutorialManager.CreateIndicatorWithClickShield(topWin.ExitButton, topWin.ExitButton.name, delegate(bool isLongPress)
			{
				topWin.OnClickedReturn();
				tutorialManager.CurrentSequenceActionCompleteAfterSeconds(0.1f);
			}, true);
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.WaitForWindowShowing<UiWinPopUpScenarioStageSelection>();
		});
		tutorialData.AddSequenceAction(delegate
		{
			UiWinPopUpScenarioStageSelection topWin = MainUiConnector.Instance.WindowStack.Peek() as UiWinPopUpScenarioStageSelection;
			tutorialManager.CreateIndicatorWithClickShield(topWin.CloseButton, topWin.CloseButton.name, delegate(bool isLongPress)
			{
				// The shield and the swipe block go back on before the window hides, so nothing
				// can be clicked until the finish call starts the next tutorial.
				tutorialManager.SetEnabledClickShield(true);
				MainViewTargetGroupController.Instance.BlockSwipe();
				topWin.Hide();
				tutorialManager.CurrentSequenceActionCompleteAfterSeconds(0.5f);
			}, true);
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.SetEnabledClickShield(true);
			GameInstance.Instance.Network.Tutorial.FinishScenarioDungeonTutorial(delegate(ScenarioDungeonTutorialResultInfo response)
			{
				Party backPartyForTutorial = GameInstance.Instance.PlayerData.FormationDataManager.GetBackPartyForTutorial();
				GameInstance.Instance.PlayerData.FormationDataManager.AddParty(backPartyForTutorial, null);
				TutorialManager.ActivateTutorialObjectAndStart(response.NewTutorialName);
			});
		});
		return tutorialData;
	}

	/// <summary>
	/// The pub tutorial brings the player back to the Inn, opens the Pub from the bottom menu,
	/// shows the more-info window and starts the main quest. It then claims the gem and item
	/// rewards from the server response.
	/// </summary>
	public static TutorialData CreatePubTutorial()
	{
		TutorialData tutorialData = new TutorialData();
		TutorialManager tutorialManager = GameInstance.Instance.TutorialManager;
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.SetEnabledClickShield(true);
			MainTopPanel.Instance.LockButtons = true;
			MenuPanel.Instance.SetShowInnMenu(false);
			// Swipe was blocked at the end of the scenario tutorial, so it is released here so the
			// player can swipe right. If the Inn is already current, the step completes at once.
			MainViewTargetGroupController.Instance.UnblockSwipe();
			if (MainUiConnector.Instance.CurrentView != ScreenType.Inn)
			{
				tutorialManager.WaitRightSwipe();
			}
			else
			{
				tutorialManager.CurrentSequenceActionCompleted();
			}
		});
		tutorialData.AddSequenceAction(delegate
		{
			TutorialIntroBuilder.ShowScriptAndWaitComplete("Tutorial_Scenario_21", StoryEntryPoint.Beginning);
		});
		tutorialData.AddSequenceAction(delegate
		{
			TutorialIntroBuilder.ShowScriptAndWaitComplete("Tutorial_Scenario_22", StoryEntryPoint.Beginning);
		});
		tutorialData.AddSequenceAction(delegate
		{
			// Set before the category click and cleared when the Pub item is clicked, so it covers
			// both bottom-menu steps.
			GameInstance.Instance.GlobalObjects.InnBottomMenu.IsMyTutorialGoing = true;
			tutorialManager.CreateIndicatorWithClickShield(GameInstance.Instance.GlobalObjects.InnBottomMenu.gameObject, "MenuCategory_Inn", delegate(bool isLongPress)
			{
				GameInstance.Instance.GlobalObjects.InnBottomMenu.InnMenuCategoryForTutorial.OnClickCategorySelectButton();
				tutorialManager.CurrentSequenceActionCompleteAfterSeconds(0.5f);
			}, true);
		});
		tutorialData.AddSequenceAction(delegate
		{
			TutorialIntroBuilder.ShowScriptAndWaitComplete("Tutorial_Scenario_23", StoryEntryPoint.Beginning);
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.CreateIndicatorWithClickShield(GameInstance.Instance.GlobalObjects.InnBottomMenu.gameObject, "MenuItem_Pub", delegate(bool isLongPress)
			{
				GameInstance.Instance.GlobalObjects.InnBottomMenu.IsMyTutorialGoing = false;
				GameInstance.Instance.GlobalObjects.InnBottomMenu.PubMenuItemForTutorial.OnClickedSelf();
				tutorialManager.CurrentSequenceActionCompleteAfterSeconds(0.5f);
			}, true);
		});
		tutorialData.AddSequenceAction(delegate
		{
			TutorialIntroBuilder.ShowScriptAndWaitComplete("Tutorial_Scenario_24", StoryEntryPoint.Beginning);
		});
		tutorialData.AddSequenceAction(delegate
		{
			UiWindow window = MainUiConnector.Instance.WindowStack.Peek();
			Transform contentsTransfrom = window.PanelContents.transform;
			// Waits for the window open animation. For example, a content scale of (0.8, 0.8, 0.8)
			// keeps the predicate true, and reaching Vector3.one makes it false and completes the
			// step. Unity's Vector3 comparison is approximate, so tiny float error still counts as
			// one.
			tutorialManager.CurrentSequenceActionCompleteWhenFalse(() => contentsTransfrom.localScale != Vector3.one);
		});
		tutorialData.AddSequenceAction(delegate
		{
			UiWinPub topWin = MainUiConnector.Instance.WindowStack.Peek() as UiWinPub;
			tutorialManager.CreateIndicatorWithClickShield(topWin.gameObject, "MoreInfoButton", delegate(bool isLongPress)
			{
				topWin.OnMoreInfoButtonClicked();
				tutorialManager.CurrentSequenceActionCompleted();
			}, true);
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.WaitForWindowShowing<UiWinMoreInfo>();
		});
		tutorialData.AddSequenceAction(delegate
		{
			UiWinMoreInfo topWin = MainUiConnector.Instance.WindowStack.Peek() as UiWinMoreInfo;
			tutorialManager.CreateIndicatorWithClickShield(topWin.gameObject, "ConfirmButton", delegate(bool isLongPress)
			{
				topWin.OnButtonClicked_Base_Close();
				tutorialManager.CurrentSequenceActionCompleteAfterSeconds(1f);
			}, true);
		});
		tutorialData.AddSequenceAction(delegate
		{
			TutorialIntroBuilder.ShowScriptAndWaitComplete("Tutorial_Scenario_25", StoryEntryPoint.Beginning);
		});
		tutorialData.AddSequenceAction(delegate
		{
			UiWindow uiWindow = MainUiConnector.Instance.WindowStack.Peek();
			UiWinPub uiWinPub = uiWindow as UiWinPub;
			// If the top window is not the pub, the start-button step is skipped and the sequence
			// moves on.
			if (uiWinPub != null)
			{
				tutorialManager.CreateIndicatorWithClickShield(uiWinPub.gameObject, "StartButton", delegate(bool isLongPress)
				{
					uiWinPub.MainQuestController.OnStartButtonClicked();
					tutorialManager.CurrentSequenceActionCompleted();
				}, true);
			}
			else
			{
				tutorialManager.CurrentSequenceActionCompleted();
			}
		});
		tutorialData.AddSequenceAction(delegate
		{
			tutorialManager.WaitForWindowShowing<UiWinSimpleConfirm>();
		});
		tutorialData.AddSequenceAction(delegate
		{
			UiWinSimpleConfirm topWin = MainUiConnector.Instance.WindowStack.Peek() as UiWinSimpleConfirm;
			tutorialManager.CreateIndicatorWithClickShield(topWin.gameObject, "OKButton", delegate(bool isLongPress)
			{
				topWin.OnClicked_OK();
				tutorialManager.CurrentSequenceActionCompleted();
			}, true);
		});
		tutorialData.AddSequenceAction(delegate
		{
			// The callback removes the shield, adds the reward gems and unpacks each reward item
			// into the inventory. It shows the attendance calendar and notice only when that check
			// was held back by the tutorial, then completes the last step.
			GameInstance.Instance.Network.Tutorial.FinishPubTutorial("Tutorial4", delegate(PubTutorialResultInfo response)
			{
				tutorialManager.SetEnabledClickShield(false);
				int rewardGemCount = response.RewardGemCount;
				AccountProcedure.IncreaseGem(response.RewardGemCount);
				foreach (ItemInfo info in response.RewardItemList)
				{
					ItemInstance instance = ItemInstance.Unpack(info);
					GameInstance.Instance.PlayerData.InventoryData.AddItem(instance, true);
				}
				if (GameInstance.Instance.PlayerData.AccountData.AttendCheckSyncronizer.BlockedByTutorial)
				{
					GameInstance.Instance.PlayerData.AccountData.AttendCheckSyncronizer.ShowCalanederPopup();
					UiWinNotice.Create();
				}
				tutorialManager.CurrentSequenceActionCompleted();
			});
		});
		return tutorialData;
	}

	/// <summary>
	/// Scans the hero map for the first hero whose UniqueName is "Ellicksana_01" and removes it. It
	/// returns right after that, so at most one such hero is removed. If none is found, it only
	/// logs a warning.
	/// </summary>
	private static void RemoveEllicksanaFromInn()
	{
		foreach (KeyValuePair<long, HeroData> keyValuePair in GameInstance.Instance.PlayerData.HeroManager.HeroIdMap)
		{
			HeroData value = keyValuePair.Value;
			if (value.HeroSpec.UniqueName == "Ellicksana_01")
			{
				HeroProcedure.RemoveHero(value);
				return;
			}
		}
		DebugLath.LogWarning("Failed to remove Ellicksana from tavern");
	}

	/// <summary>
	/// Switches to the Inn view, then sets the Inn camera's y to the level's rendering y plus
	/// offsetY, keeping x and z. For example, a level at y = -20 with offset 4 puts the camera at y
	/// = -16. If the level is missing, the view switch still happens but the camera is left where
	/// it was.
	/// </summary>
	private static void SetCameraPosToLevel(LevelType dstLevelType, float offsetY)
	{
		if (MainUiConnector.Instance.CurrentView != ScreenType.Inn)
		{
			MainViewTargetGroupController.Instance.ChangeViewTo(ScreenType.Inn);
		}
		LevelData levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(dstLevelType);
		if (levelData == null)
		{
			DebugLath.LogWarning("Failed to find level for Tutorial camera position.");
			return;
		}
		Camera viewCamera = GameInstance.Instance.CameraManager.GetViewCamera(ScreenType.Inn);
		Transform transform = viewCamera.transform;
		transform.position = new Vector3(transform.position.x, levelData.LvRendering.transform.position.y + offsetY, transform.position.z);
	}

	/// <summary>
	/// Plays a script and, once it ends, completes the current step only after no story player is
	/// left on top of the window stack. An empty stack returns false and completes the step; a
	/// UiWinStoryPlayer on top returns true and keeps waiting.
	/// </summary>
	public static void ShowScriptAndWaitComplete(string scriptName, StoryEntryPoint entryPoint)
	{
		List<StoryScriptSpec> scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList(scriptName, entryPoint);
		UiWinStoryPlayer scriptPlayer = UiWinStoryPlayer.Create(scriptList, delegate
		{
			GameInstance.Instance.TutorialManager.CurrentSequenceActionCompleteWhenFalse(delegate
			{
				if (MainUiConnector.Instance.WindowStack.Count == 0)
				{
					return false;
				}
				UiWindow uiWindow = MainUiConnector.Instance.WindowStack.Peek();
				UiWinStoryPlayer uiWinStoryPlayer = uiWindow as UiWinStoryPlayer;
				return !(uiWinStoryPlayer == null);
			});
		});
		GameInstance.Instance.TutorialManager.DragHandler.OnClickedEventAction = delegate(Vector2 x)
		{
			scriptPlayer.Skip();
		};
	}

	/// <summary>
	/// Highlights one hero icon in the first row of the party modification list and forwards its
	/// click to the hero controller. An empty or null list completes the step at once without a
	/// highlight.
	/// </summary>
	private static void CreateClickShieldForHeroInPartyModification(int index)
	{
		UIWinPopUpPartyModification topWin = MainUiConnector.Instance.WindowStack.Peek() as UIWinPopUpPartyModification;
		BaseListItem[] itemList = topWin.HeroController.ListContents.getItemList();
		if (itemList == null || itemList.Length == 0)
		{
			GameInstance.Instance.TutorialManager.CurrentSequenceActionCompleted();
			return;
		}
		InventoryRowHero heroRow = itemList[0] as InventoryRowHero;
		// The index is captured by the closure, so the forwarded click goes to the same icon that
		// was highlighted.
		GameInstance.Instance.TutorialManager.CreateIndicatorWithClickShield(heroRow.Icons[index].gameObject, "StandardIcon(Clone)", delegate(bool isLongPress)
		{
			topWin.HeroController.InvokeClickedHandlerForTutorial(heroRow.Icons[index], false);
			GameInstance.Instance.TutorialManager.CurrentSequenceActionCompleted();
		}, true);
	}
}
