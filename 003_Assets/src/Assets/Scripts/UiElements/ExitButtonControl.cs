/*
 * Shows the exit button only outside a tutorial and stores the callback for it. A click asks for
 * confirmation before running that callback.
 */
using System;
using UnityEngine;

public class ExitButtonControl : MonoBehaviour
{
	private Action ExitCallback;

	public void Init(Action callback)
	{
		if (GameInstance.Instance.TutorialManager.IsPlayingTutorial == true)
		{
			this.Hide();
		}
		else
		{
			this.ExitCallback = callback;
			this.Show();
		}
	}

	public void OnExitButtonClicked()
	{
		if (GameInstance.Instance.TutorialManager.IsPlayingTutorial == false)
		{
			// The callback runs only if the player confirms the give-up prompt.
			UiWinSimpleConfirm.CreateB1(ConstString.UI_GiveUpBattle, delegate () {
				this.ExitCallback();
			});
		}
	}

	public void Show()
	{
		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
