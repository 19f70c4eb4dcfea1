/*
 * Lets the player pick one of the unlocked mascots and hands the pick to the caller's handler.
 * Create pushes the window, resets its scale and position, and Init stores the handler, sets the
 * labels and binds one mascot to each icon holder. A tap reads the hero from the icon, closes the
 * window and then calls the handler. Cancel closes without calling it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets._02.Scripts.AccountMascot
{
    /// <summary>
    /// Picks the account's mascot among the mascots unlocked (AccountMascotProcedure); the pick is handed to the caller.
    /// </summary>
    public class UIWinPopupAccountMascotSelection : UiWindow
    {
        private const string prefabPath = "UI2/Window/Account/WinPopupAccountMascotSelection";

        public UILabel TitleLabel;
        public UILabel CancelButtonLabel;
        public StandardIconDefaultHolder[] MascotHolders;

        private Action<HeroData> selectedHandler;

        public static UIWinPopupAccountMascotSelection Create(Action<HeroData> selectedHandler)
        {
            var window = MainUiConnector.Instance.WindowStack.PushWindow(prefabPath) as UIWinPopupAccountMascotSelection;
            window.transform.localScale = Vector3.one;
            window.transform.localPosition = Vector3.zero;
            window.Init(selectedHandler);
            window.Show();
            return window;
        }

        private void Init(Action<HeroData> selectedHandler)
        {
            this.selectedHandler = selectedHandler;
            TitleLabel.text = ConstString.Ui_ChangeMascot;
            CancelButtonLabel.text = ConstString.Cancel;

            List<HeroData> mascots = AccountMascotProcedure.GetUnlockedMascots();
            // Mascots are matched to holders by index. With 5 holders and 3 mascots, holders 0 to
            // 2 are shown and 3 to 4 hidden. Mascots beyond the holder count are not shown.
            for (int i = 0; i < MascotHolders.Length; i++)
            {
                var icon = MascotHolders[i].Icon;
                if (i < mascots.Count)
                {
                    MascotHolders[i].gameObject.SetActive(true);
                    icon.UpdateFrom(mascots[i], true);
                    icon.SetClickHandler(OnMascotClicked);
                }
                else
                {
                    MascotHolders[i].gameObject.SetActive(false);
                }
            }
        }

        private void OnMascotClicked(StandardIconHandler icon, bool isLongPress)
        {
            // The hero is read from the icon before the window closes.
            HeroData mascot = icon.HeroIconControl.TargetHeroData;
            OnButtonClicked_Base_Close();

            // The window has already closed at this point, even when there is no handler or the
            // icon holds no hero.
            if (selectedHandler != null && mascot != null)
            {
                selectedHandler(mascot);
            }
        }

        public void OnClicked_Cancel()
        {
            OnButtonClicked_Base_Close();
        }
    }
}
