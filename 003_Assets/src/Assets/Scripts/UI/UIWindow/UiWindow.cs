/*
 * Base class for a stacked UI window that tracks an open/close state and gives subclasses opening,
 * open, closing and closed hooks. Show turns on the click shield and fades the first panel in.
 * Hide sets the state to closed, removes the window from its WindowStack and runs the closed hook
 * within the same call. When another window is stacked on top, the window can fade out and
 * deactivate, then fade back in once it is on top again.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UiWindow : MonoBehaviour {
    private const float clickShieldAlpha = 0.7f;

    [HideInInspector] public UiWindowStack WindowStack;
    private bool doNotHideWhenWindowStacked = false;

    public UIWidget ClickShield;
    public GameObject PanelContents;
    public List<UIPanel> PanelsInDepth = new List<UIPanel>();
    
    private bool isHiddenByNewWindowStacked = false;

    public void BlockHideWhenWindowStacked() {
        doNotHideWhenWindowStacked = true;
    }

    /// <summary>
    /// The getter reads the first panel, so PanelsInDepth must not be empty. The setter numbers
    /// panels consecutively, so value 10 with three panels gives depths 10, 11 and 12.
    /// </summary>
    public int WindowDepth {
        get {
            return PanelsInDepth[0].depth;
        }
        set {
            int depthCount = 0;
            for (int i = 0; i < PanelsInDepth.Count; ++i) {
                var panel = PanelsInDepth[i];
                panel.depth = value + depthCount++;
            }
        }
    }

	[HideInInspector]
	private WindowState CurrentState = WindowState.Closed;

    public virtual void Refresh() {
        // Refresh reuses the open hook with true so subclasses can tell a refresh from a real
        // open.
        OnOpenEvent(true);
    }

    protected virtual void OnOpeningEvent() {
    }

	protected virtual void OnOpenEvent(bool isByRefresh) {
	}


    protected virtual void OnClosingEvent() {
    }

    protected virtual void OnClosedEvent() {
    }

    public void Show(bool withCreateAnimation) {

        ShowWithoutAnim();

        // Without panels, only the state change in ShowWithoutAnim happens; the fade and the menu
        // hiding are skipped.
        if (PanelsInDepth.Count <= 0) return;
        var mainPanel = PanelsInDepth[0];
        
        if (PanelContents != null) {
            if (withCreateAnimation) {
                mainPanel.alpha = 0.1f;
                HOTween.To(mainPanel, 0.15f, new TweenParms().Prop("alpha", 1f).OnComplete(delegate {
                        mainPanel.alpha = 1;
                    }));
            } else {
                mainPanel.alpha = 1;    
            }
        }

        
        MenuPanel.Instance.InnMenuController.HideAllMenu();
    }

    public virtual void Show() {
        Show(true);
    }

    public void HideTemporarilyByNewWinddowStacked() {
        if (doNotHideWhenWindowStacked) {
            return;
        }

        isHiddenByNewWindowStacked = true;

        if (PanelsInDepth.Count <= 0) return;
        var mainPanel = PanelsInDepth[0];

        // The object is deactivated only after the 0.15 second fade finishes.
        // isHiddenByNewWindowStacked lets ShowAgainWhenItBecomesTopWindow restore only windows
        // that were hidden this way.
        HOTween.To(mainPanel, 0.15f, new TweenParms().Prop("alpha", 0).OnComplete(delegate {
            this.gameObject.SetActive(false);
        }));
    }

    public void ShowAgainWhenItBecomesTopWindow() {
        if (doNotHideWhenWindowStacked) {
            return;
        }

        if (PanelsInDepth.Count <= 0) return;

        if (isHiddenByNewWindowStacked) {
            isHiddenByNewWindowStacked = false;

            var mainPanel = PanelsInDepth[0];

            this.gameObject.SetActive(true);
                    
            mainPanel.alpha = 0.1f;
            HOTween.To(mainPanel, 0.15f, new TweenParms().Prop("alpha", 1).OnComplete(delegate {
                this.gameObject.SetActive(true);
            }));
        }
    }

    public virtual void ShowWithoutAnim() {
        // A window that is already opening or open keeps its state and does not rerun the hooks.
        if (CurrentState == WindowState.Open || CurrentState == WindowState.Opening) return;
        CurrentState = WindowState.Opening;

        ClickShield.gameObject.SetActive(true);
        // A shield alpha below 1 is reset to 0.7, while a shield already at 1 stays opaque.
        if (ClickShield.alpha < 1) {
            ClickShield.alpha = clickShieldAlpha;
        }

        OnOpeningEvent();
        OnBackgroundOpenCompletedHandler();
    }
    
    private void OnBackgroundOpenCompletedHandler() {
        CurrentState = WindowState.Open;

		OnOpenEvent(false);
    }

	public virtual void Hide() {
        // Only an open window closes; hiding a closed or opening window does nothing.
        if (CurrentState != WindowState.Open) return;

        ClickShield.gameObject.SetActive(false);

        CurrentState = WindowState.Closing;
        OnClosingEvent();
        OnBackgroundClosingCompletedHandler();
    }

    public void HideImmediately() {
        if (CurrentState != WindowState.Open) return;

        ClickShield.gameObject.SetActive(false);
        CurrentState = WindowState.Closing;
        OnClosingEvent();
        OnBackgroundClosingCompletedHandler();
    }

    public void OnButtonClicked_Base_Close() {
        MainUiConnector.Instance.WindowStack.CloseTopWindow();    
    }

    private void OnBackgroundClosingCompletedHandler() {
        CurrentState = WindowState.Closed;
        // WindowStack must be assigned before the window closes, since the window removes itself
        // from it here.
        WindowStack.RemoveWindowFromStack(this);
        OnClosedEvent();

        if (GameInitializer.IsInitialized) {
            MainTopPanel.Instance.ChatBar.OnMessageListChanged();
        }
    }


    public enum WindowState {
        Opening,
        Open,
        Closing,
        ClosingForced,
        Closed
    }
}
