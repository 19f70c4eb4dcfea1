/*
 * Toggles a fixed pair of PvP sub-menu items, one per arena type, open or shut from a single
 * category tap. isShown tracks which state the pair is in. Tapping either item first collapses
 * both and then opens that item's arena window.
 */
using UnityEngine;

/// <summary>
/// 하위항목들이 있는 메뉴 항목
/// </summary>
public class PvPMenuCategory : MonoBehaviour
{
    public PvPMenuItem ArenaMenuItem;
    public PvPMenuItem HonorArenaMenuItem;

    private bool isShown;

    /// <summary>
    /// Item count passed to each item's position setup; it matches the two items placed at indices
    /// 0 and 1 in Awake.
    /// </summary>
    private int itemLength = 2;

    private int spacingHeight = 1;

    void Awake()
    {
        this.ArenaMenuItem.InitializePosition(0, this.itemLength, this.spacingHeight);
        this.HonorArenaMenuItem.InitializePosition(1, this.itemLength, this.spacingHeight);
    }

    public void OnClicked()
    {
        // The same tap alternates between show and hide, so isShown must be kept in step by
        // ShowSubMenus and HideSubMenus.
        if (this.isShown == true)
        {
            this.HideSubMenus();
        }
        else
        {
            this.ShowSubMenus();
        }
    }

    // The sub menus' taps (their buttons' onClick).
    public void OnArenaMenuItemClicked()
    {
        this.HideSubMenus();
        UiWinArena.Create();
    }

    public void OnHonorArenaMenuItemClicked()
    {
        this.HideSubMenus();
        UiWinHonorArena.Create();
    }

    public void HideSubMenus()
    {
        this.isShown = false;
        this.ArenaMenuItem.HideAndAnimation();
        this.HonorArenaMenuItem.HideAndAnimation();
    }

    private void ShowSubMenus()
    {
        this.isShown = true;
        this.ArenaMenuItem.ShowAndAnimation();
        this.HonorArenaMenuItem.ShowAndAnimation();
    }
}
