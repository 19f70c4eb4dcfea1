/*
 * Create pushes the window onto the main window stack, resets its local scale and position, fills
 * it and shows it. Init lists the collectable hero specs, sorted by grade and then unique name. It
 * counts how many of their unique names are in the account's collected set and adds one
 * unclickable icon for each spec, showing the fader on those not collected.
 */
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

// The hero collection: every hero that can be collected, those the player ever hired lit
// (AccountData.CollectedHeroSet), the others faded.
public class UiWinHeroCollection : UiWindow
{
    public UILabel TitleLabel;
    public UILabel SubTitleLabel;
    public UIGrid HeroGrid;

    public static UiWinHeroCollection Create()
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_HeroCollection) as UiWinHeroCollection;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.Init();
        window.Show();
        return window;
    }

    private void Init()
    {
        // A null set counts as empty, so every hero shows faded and the subtitle reads 0 of the
        // total.
        List<string> collected = GameInstance.Instance.PlayerData.AccountData.CollectedHeroSet ?? new List<string>();
        List<HeroSpec> collectables = GameInstance.Instance.HeroSpec.HeroList
            .Where(x => x.IsCollectable)
            .OrderBy(x => x.Grade)
            .ThenBy(x => x.UniqueName)
            .ToList();

        // The count is taken over the collectable list, so collected names that are not
        // collectable don't raise it; 3 of 10 collectables gives "3/10".
        int collectedCount = collectables.Count(x => collected.Contains(x.UniqueName));
        TitleLabel.text = ConstString.UI_HeroCollectionWindowTitle;
        SubTitleLabel.text = string.Format("{0} {1}/{2}", ConstString.UI_HeroCollectionSubTitle, collectedCount, collectables.Count);

        foreach (HeroSpec spec in collectables)
        {
            var icon = StandardIconHandler.CreateIconObjectUnder(HeroGrid.gameObject);
            icon.SetIconType(HandlerType.Hero);
            icon.UpdateFrom(new HeroData(spec, null), true);
            icon.SetClickHandlerType(StandardIconClickHandler.NoClick);

            // The fader is hidden for collected heroes, which lights them; the rest get the fader
            // shown.
            if (collected.Contains(spec.UniqueName))
            {
                icon.FaderControl.Hide();
            }
            else
            {
                icon.FaderControl.Show();
            }
        }

        // The grid is repositioned once, after all icons are added, to lay them out.
        HeroGrid.Reposition();
    }

    public void OnClickedClose()
    {
        OnButtonClicked_Base_Close();
    }
}
