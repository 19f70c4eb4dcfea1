/*
 * Offers to revive the party either for SharedConstants.AllRebirthGemCost gems or, when
 * AdvertisementProcedure allows, for an ad. Create pushes the window, stores the two callbacks,
 * fills it and binds the escape key to cancel. Each button first closes the window, which resets
 * the escape key and hides it, then calls a callback. onRebirth gets the gem cost or 0, and
 * onCancel gets nothing.
 */
using System;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

// Bringing the dead party back to life in a dungeon: for gems, or for free after watching an ad (a few times a day).
// The choice is handed on as the gems to pay (0: the ad).
public class WinPopUpDungeonRebirth : UiWindow
{
    public UILabel TitleLabel;
    public UILabel MessageLabel;
    public CheckCost GemCost;
    public GameObject AdsButton;
    public UILabel AdsMessageLabel;
    public UILabel AdsButtonLabel;
    public UILabel CancelButtonLabel;

    /// <summary>
    /// Either callback may be null; every button checks before calling it.
    /// </summary>
    private Action<int> onRebirth;
    private Action onCancel;

    public static WinPopUpDungeonRebirth Create(Action<int> onRebirth, Action onCancel)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_WinPopUpDungeonRebirth) as WinPopUpDungeonRebirth;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.onRebirth = onRebirth;
        window.onCancel = onCancel;
        window.Init();

        // Escape acts as cancel until Close resets the binding.
        ExternalInputController.Instance.SetEscapeKeyEvent(window.OnClickedCancel);
        window.Show();

        return window;
    }

    private void Init()
    {
        TitleLabel.text = ConstString.UI_WinDungeonRebirthConfirmTitle;
        MessageLabel.text = ConstString.UI_WinDungeonRebirthConfirmMsg;
        GemCost.CostType = CostType.Gem;
        GemCost.SetAmount(SharedConstants.AllRebirthGemCost);

        // When ads are unavailable, the ad button is hidden and its message is blank.
        bool adsAvailable = AdvertisementProcedure.IsAdsRebirthAvailable;
        AdsButton.SetActive(adsAvailable);
        AdsMessageLabel.text = adsAvailable ? ConstString.UI_WinDungeonRebirthConfirmMsg_Advertise : string.Empty;
        AdsButtonLabel.text = ConstString.UI_ShowAdsForRebirth;
        CancelButtonLabel.text = ConstString.Cancel;
    }

    public void OnClickedPayGem()
    {
        // Closing comes first, so the callback runs with the window hidden and the escape key
        // reset.
        Close();

        if (onRebirth != null)
        {
            onRebirth(SharedConstants.AllRebirthGemCost);
        }
    }

    public void OnClickedWatchAds()
    {
        // Availability is checked again at the tap; if it has gone, nothing happens and the window
        // stays open.
        if (!AdvertisementProcedure.IsAdsRebirthAvailable)
        {
            return;
        }

        Close();

        if (onRebirth != null)
        {
            onRebirth(0);
        }
    }

    public void OnClickedCancel()
    {
        Close();

        if (onCancel != null)
        {
            onCancel();
        }
    }

    private void Close()
    {
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        Hide();
    }
}
