/*
 * Fades a menu panel in on input and out after ten seconds without input, announcing each fade-out
 * through a static event. The most recently awakened instance is reachable through Instance.
 */
using System;
using Assets._02.Scripts.System;
using gartaVel.Engine.Time;
using UnityEngine;

class MenuPanel : MonoBehaviour
{
	public static MenuPanel Instance;
	public static event Action AllMenuPanelObjectHided;

	public InnMenu InnMenuController;

	/// <summary>
	/// Set when the component is created, so the ten-second countdown starts from then until the
	/// first input.
	/// </summary>
	public UTCDateTime lastAnyTabTime = TimeManager.Now();

	private int autoHideSecond = 10;

	private float fadeTime = 0.5f;

	private readonly MultipleTweenHelper tweenHelper = new MultipleTweenHelper();

	public void Awake()
	{
		Instance = this;
	}

	public void SetShowInnMenu(bool isShown)
	{
		InnMenuController.gameObject.SetActive(isShown);
	}

	private void UpdateShowStatus()
	{
		// Counts any active touch, or a left click pressed this frame, as input.
		bool isTouched = Input.touchCount > 0 || Input.GetMouseButtonDown(0);

		//touch and show all
		if (isTouched)
		{
			lastAnyTabTime = TimeManager.Now();
			ShowAll();
		}

		// Checked on every call: once idle for more than ten seconds, each call restarts the
		// fade-out and raises AllMenuPanelObjectHided again.
		if (TimeManager.Now() - lastAnyTabTime > TimeSpan.FromSeconds(autoHideSecond))
		{
			HideAll();
		}
	}

	private void ShowAll()
	{
		tweenHelper.KillAll();

		var uiPanel = this.gameObject.GetComponent<UIPanel>();
		tweenHelper.AddTweener(Holoville.HOTween.HOTween.To(uiPanel, fadeTime,
			new Holoville.HOTween.TweenParms().Prop("alpha", 1)));
	}

	private void HideAll()
	{
		tweenHelper.KillAll();

		var uiPanel = this.gameObject.GetComponent<UIPanel>();
		tweenHelper.AddTweener(Holoville.HOTween.HOTween.To(uiPanel, fadeTime,
			new Holoville.HOTween.TweenParms().Prop("alpha", 0)));

		if (AllMenuPanelObjectHided != null)
		{
			AllMenuPanelObjectHided();
		}
	}
}
