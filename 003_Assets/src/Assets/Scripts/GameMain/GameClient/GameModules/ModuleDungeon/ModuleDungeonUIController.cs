/*
 * Chooses which dungeon play UI to use from the stage type, drives its per-frame update while
 * IsPlaying is set, and shows or hides it. Hiding and showing also save and restore its common
 * overlays.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class ModuleDungeonUIController : MonoBehaviour
{
	public ModuleDungeonPlayingUIBase PlayingUI;
	public bool IsPlaying;

	#region MonoBehavior Methods

	/// <summary>
	/// The play UI advances only between InitUI and TerminateUI.
	/// </summary>
	public void Update()
	{
		if (this.IsPlaying == true)
		{
			PlayingUI.UpdateContents(Time.deltaTime);
		}
	}
	#endregion MonoBehavior Methods

	//==========
	// Control
	//==========
	public void HideUI()
	{
		// Deactivating the object comes first. HideCommonUI then records the overlay alphas so
		// ShowUI can restore them.
		if (this.IsPlaying == true)
		{
			this.PlayingUI.gameObject.SetActive(false);
			this.PlayingUI.HideCommonUI();
		}
	}

	public void ShowUI()
	{
		if (this.IsPlaying == true)
		{
			this.PlayingUI.gameObject.SetActive(true);
			this.PlayingUI.RestoreCommonUI();
		}
	}

	//==========
	// UI
	//==========
	public void InitUI(StageData stage, bool needAutoMark)
	{
		// Battle and arena stages have their own views. Every other type uses the generic battle
		// view.
		if (stage.StageSpec.Type == StageType.BATTLE)
		{
			this.PlayingUI = MainViewTargetGroupController.Instance.ScenarioDungeonView.ScenarioDungeonPlayingUI;
		}
		else if (stage.StageSpec.Type == StageType.ARENA)
		{
			this.PlayingUI = MainViewTargetGroupController.Instance.ScenarioDungeonView.ArenaBattleDungeonPlayingUI;
		}
		else
		{
			this.PlayingUI = MainViewTargetGroupController.Instance.ScenarioDungeonView.BattleDungeonPlayingUI;
		}
		this.IsPlaying = true;

		// The UI becomes visible immediately only when its screen is the current view.
		if (MainUiConnector.Instance.CurrentView == this.PlayingUI.ScreenType)
		{
			this.ShowUI();
		}

		this.PlayingUI.Init(stage, needAutoMark);
	}

	public void TerminateUI()
	{
		// HideUI runs before IsPlaying is cleared, because HideUI does nothing when not playing.
		this.PlayingUI.Reset();
		this.HideUI();
		this.IsPlaying = false;
	}
}
