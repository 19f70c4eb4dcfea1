/*
 * Opens a hero detail window from the window stack and fills its name, experience, skill,
 * equipment, rune, stat, class, bedroom-buff and personality sections from one hero. The hero
 * model is loaded for the window's texture by a coroutine, and isHeroTextureLoadDone keeps the
 * story, next and previous buttons from acting until that load finishes. When a hero list is
 * given, next and previous pick a neighbouring hero with wrap-around, store it and hide the
 * window. OnClosedEvent then releases the camera texture and opens a fresh window for the stored
 * hero without animation. Arena mode (isHired false) skips the equip markers and sends icon taps
 * to a read-only item detail.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets._02.Scripts.HeroManagement;
using Assets._02.Scripts.UI2.Win.WinIventory;

public class UIWinPopUpHeroDetail : UiWindow
{
    public UiWinHeroDetailUpdatorName NameUpdator;
    public UiWinHeroDetailUpdatorExp ExpUpdator;
    public UITexture HeroDetailTexture;
    public UiHeroEquipmentIconUpdater EquipmentIconUpdater;
    public UiHeroRuneIconUpdater RuneIconUpdater;
    public UiWinHeroDetailUpdatorSkills SkillUpdator;
    public CurrentBaseStatUpdater CurrentBaseStatUpdater;
    public UIWinPopUpHeroDetailClassInfo ClassToolTipControl;
    public UIWinPopUpHeroDetailBedroomBuffInfo BedroomBuffToolTipControl;
    public UIWinPopUpHeroDetailPersonality PersonalityControl;
    public UILabel ShowDeatilButtonLabel;
    public GameObject NextPrevButtons;
    public UILabel MoveNextButtonLabel;
    public UILabel MovePrevButtonLabel;

    /// <summary>
    /// The hero on display. The factories assign it before Init, which reads it throughout.
    /// </summary>
    private HeroData targetHeroData;
    /// <summary>
    /// The list used for next/previous navigation. It is null when the window was opened without
    /// one, and Init then hides the navigation buttons.
    /// </summary>
    private List<HeroData> heroList;

    /// <summary>
    /// Starts true, and only CreateForArena clears it. When false, equip markers are skipped and
    /// icon taps open a read-only item detail instead of the equip control.
    /// </summary>
    private bool isHired = true;
    /// <summary>
    /// Set together with moveTargetHero by the next/previous handlers and read in OnClosedEvent to
    /// open the replacement window. Init resets both.
    /// </summary>
    private bool moveToAnotherHero;
    private HeroData moveTargetHero;
    
    /// <summary>
    /// False while LoadHeroTextureCoroutine is waiting on the hero request, so clicks that would
    /// start another load are ignored.
    /// </summary>
    private bool isHeroTextureLoadDone;

    /// <summary>
    /// Unwraps each icon context to its hero. A null array yields a window with no navigation.
    /// </summary>
    public static void CreateWithIcons(HeroData heroData, InventoryIconContext<HeroData>[] heroes = null)
    {
        if (heroes != null)
        {
            var heroList = heroes.Select(x => x.TargetData).ToList();
            CreateWithList(heroData, heroList, true);
        }
        else
        {
            CreateWithList(heroData, null, true);
        }
    }

    /// <summary>
    /// The fields are set before Init because Init reads them. The camera texture is bound once
    /// more after Show, so the window ends up bound to its own texture.
    /// </summary>
    static void CreateWithList(HeroData heroData, List<HeroData> heroes, bool withCreateAnimation)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/HeroManagement/WinPopUpHeroDetail") as UIWinPopUpHeroDetail;
        window.targetHeroData = heroData;
        window.heroList = heroes;

        window.Init();
        window.Show(withCreateAnimation);
        MainUiConnector.Instance.HeroDetailCameraController.SetWinHeroDetailTexture(window.HeroDetailTexture);
    }
    
    /// <summary>
    /// Gives no hero list, so the navigation buttons stay hidden. It also returns the window to the
    /// caller.
    /// </summary>
    public static UIWinPopUpHeroDetail CreateForArena(HeroData heroData)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/HeroManagement/WinPopUpHeroDetail") as UIWinPopUpHeroDetail;
        window.targetHeroData = heroData;
        window.isHired = false;

        window.Init();
        window.Show();
        MainUiConnector.Instance.HeroDetailCameraController.SetWinHeroDetailTexture(window.HeroDetailTexture);

        return window;
    }

    /// <summary>
    /// Both equipment and rune icons share one handler, which tells slots apart by the icon's
    /// SlotIndex. The subscription happens once per window instance.
    /// </summary>
    private void Awake()
    {
        foreach (var icon in EquipmentIconUpdater.Equipments)
        {
            icon.Clicked += OnClickedEquipmentIcon;
        }

        foreach (var icon in RuneIconUpdater.Runes)
        {
            icon.Clicked += OnClickedEquipmentIcon;
        }
    }

    void Init()
    {
        // 이 함수가 호출될 때는 해당 게임 오브젝트의 Awake가 이미 끝났다는 것을 전제로 함.

        ResolutionSetting.CreateHeroDetailCameraTexture();
        MainUiConnector.Instance.HeroDetailCameraController.SetWinHeroDetailTexture(HeroDetailTexture);
        StartCoroutine(LoadHeroTextureCoroutine());

        // The UI texture shows whatever the hero detail camera renders into its target texture.
        HeroDetailTexture.mainTexture = GameInstance.Instance.CameraManager.HeroDetailCamera.targetTexture;

        NameUpdator.UpdateFrom(targetHeroData);
        ExpUpdator.UpdateFrom(targetHeroData);
        SkillUpdator.UpdateFrom(targetHeroData);
        EquipmentIconUpdater.UpdateFrom(targetHeroData);
        RuneIconUpdater.UpdateFrom(targetHeroData);
        // Only hired heroes get the equippable and superior-candidate markers, since arena heroes
        // are read-only.
        if (isHired)
        {
            EquipmentIconUpdater.ShowEquippableItemIndicator(targetHeroData.HeroSpec);
            RuneIconUpdater.ShowEquippableItemIndicator(targetHeroData.HeroSpec);

            EquipmentIconUpdater.ShowHasSuperiorCandidateMark();
            RuneIconUpdater.ShowHasSuperiorCandidateMark();
        }
        CurrentBaseStatUpdater.UpdateForm(targetHeroData);

        ClassToolTipControl.Init(targetHeroData);
        BedroomBuffToolTipControl.Init(targetHeroData);
        PersonalityControl.Init(targetHeroData);

        ShowDeatilButtonLabel.text = ConstString.DetailInfo;
        MoveNextButtonLabel.text = ConstString.UI_HeroDetail_MoveNext;
        MovePrevButtonLabel.text = ConstString.UI_HeroDetail_MovePrev;
        // Any non-null list shows the buttons, even a single-hero list, where next and previous
        // land on the same hero.
        if (heroList != null)
        {
            NextPrevButtons.SetActive(true);
        }
        else
        {
            NextPrevButtons.SetActive(false);
        }

        // Clears pending navigation, so that a plain close does not reopen a window.
        moveToAnotherHero = false;
        moveTargetHero = null;
    }

    /// <summary>
    /// On refresh only the base stats are redrawn. The other sections keep what Init set.
    /// </summary>
    protected override void OnOpenEvent(bool isByRefresh)
    {
        base.OnOpenEvent(isByRefresh);

        if (isByRefresh)
        {
            CurrentBaseStatUpdater.UpdateForm(targetHeroData);
        }
    }

    /// <summary>
    /// Pops the previous actor and then pushes this hero's spec with a clear background and a shine
    /// effect. The flag turns true only after the pushed request completes.
    /// </summary>
    IEnumerator LoadHeroTextureCoroutine()
    {
        isHeroTextureLoadDone = false;

        MainUiConnector.Instance.HeroDetailCameraController.PopActorRequest();
        yield return StartCoroutine(MainUiConnector.Instance.HeroDetailCameraController.PushHeroRequest(
            targetHeroData.HeroSpec,
            Color.clear,
            EffectProcedure.CreateHeroDetailShineEffect()));

        isHeroTextureLoadDone = true;
    }

    /// <summary>
    /// When the story popup closes, the texture is rebound and the hero is reloaded, so the detail
    /// view shows its model again.
    /// </summary>
    public void OnClickHeroStoryButton()
    {
        if (!isHeroTextureLoadDone)
        {
            return;
        }

        var win = UIWinHeroStoryPopup.Create(targetHeroData);
        win.Closed += () =>
        {
            MainUiConnector.Instance.HeroDetailCameraController.SetWinHeroDetailTexture(HeroDetailTexture);
            StartCoroutine(LoadHeroTextureCoroutine());
        };
    }

    /// <summary>
    /// Hired heroes open the equip control for the tapped slot index with both updaters. Otherwise
    /// the item held by the icon is shown in a read-only arena detail.
    /// </summary>
    void OnClickedEquipmentIcon(UiHeroEquipmentIcon equipmentIcon, bool isLongPress)
    {
        if (isHired)
        {
            UIWinPopUpHeroDetailEquipItemControl.Create(targetHeroData, 
                EquipmentIconUpdater, RuneIconUpdater, equipmentIcon.SlotIndex);
        }
        else
        {
            UiWinPopUpEquipDetail.CreateForArenaResult(equipmentIcon.IconHandler.TargetItemData);
        }

    }

    public void OnMoveNextHeroButtonClicked()
    {
        if (!isHeroTextureLoadDone)
        {
            return;
        }

        // Wraps past the end. For example, with 3 heroes at index 2 the next index is 3, which
        // becomes 0. A hero missing from the list gives IndexOf -1, so next goes to 0.
        var currentIndex = heroList.IndexOf(targetHeroData);
        var nextIndex = currentIndex + 1;
        if (nextIndex >= heroList.Count)
        {
            nextIndex = 0;
        }
        var nextHero = heroList[nextIndex];
        
        moveToAnotherHero = true;
        moveTargetHero = nextHero;
        // The new window is not opened here. OnClosedEvent opens it from moveTargetHero.
        HideImmediately();
    }

    public void OnMovePrevHeroButtonClicked()
    {
        if (!isHeroTextureLoadDone)
        {
            return;
        }

        var currentIndex = heroList.IndexOf(targetHeroData);
        // Wraps before the start. For example, with 3 heroes at index 0 the previous index is -1,
        // which becomes 2.
        var prevIndex = currentIndex - 1;

        if (prevIndex < 0)
        {
            prevIndex = heroList.Count - 1;
        }
        
        var heroData = heroList[prevIndex];
        
        moveToAnotherHero = true;
        moveTargetHero = heroData;
        HideImmediately();
    }

    /// <summary>
    /// The camera texture is released on every close. When navigating, CreateWithList runs Init,
    /// which creates a texture again for the new window.
    /// </summary>
    protected override void OnClosedEvent()
    {
        base.OnClosedEvent();

        ResolutionSetting.ReleaseHeroDetailCameraTexture();

        if (moveToAnotherHero)
        {
            CreateWithList(moveTargetHero, heroList, withCreateAnimation: false);
        }
    }
}

/// <summary>
/// Fills the class icon, the tooltip icon and the class name and description text from the hero's
/// class type. Showing this tooltip hides the bedroom-buff tooltip.
/// </summary>
public class UIWinPopUpHeroDetailClassInfo : MonoBehaviour
{
    public UISprite ClassIcon;
    public UISprite ClassIconInToolTip;
    public GameObject ClassTooltip;
    public UILabel ClassNameLabel;
    public UILabel ClassDescLabel;

    public UIWinPopUpHeroDetailBedroomBuffInfo bedroomInfo;

    public void Init(HeroData hero)
    {
        ClassIcon.spriteName =
            HeroClassIconImageNameProcedure.GetClassSpriteName(hero.HeroSpec.HeroClassType);
        ClassIconInToolTip.spriteName =
            HeroClassIconImageNameProcedure.GetClassSpriteName(hero.HeroSpec.HeroClassType);
        // The language tables are keyed by the class enum's name string.
        ClassNameLabel.text =
            GameInstance.Instance.HeroClassTypeNameLang.FindByName(hero.HeroSpec.HeroClassType.ToString());
        ClassDescLabel.text =
            GameInstance.Instance.HeroClassTypeDescNameLang.FindByName(hero.HeroSpec.HeroClassType.ToString());
        // Each Init starts with the tooltip closed and visibility in step with it.
        TurnOffClassToolTip();
    }

    /// <summary>
    /// Mirrors whether ClassTooltip is active. Only the two TurnOn/TurnOff methods change it, so
    /// Toggle stays accurate.
    /// </summary>
    private bool visibility = false;
    public void ToggleClassToolTip()
    {
        if (visibility)
        {
            TurnOffClassToolTip();
        }
        else
        {
            TurnOnClassToolTip();
        }
    }
    public void TurnOnClassToolTip()
    {
        visibility = true;
        ClassTooltip.gameObject.SetActive(true);
        // Turning this tooltip on closes the bedroom-buff tooltip.
        bedroomInfo.TurnOffBedroomBuffToolTip();
    }
    public void TurnOffClassToolTip()
    {
        visibility = false;
        ClassTooltip.gameObject.SetActive(false);
    }
}

public class UIWinPopUpHeroDetailPersonality : MonoBehaviour
{
    public UILabel PersonalityLabel;
    public UILabel DescriptionLabel;

    public void Init(HeroData hero)
    {
        // Format order: {0} is the title, then [{2}] opens the yellow colour code, {1} is the
        // personality name and [-] closes the colour. This gives "Title [code]Name[-]".
        PersonalityLabel.text = string.Format("{0} [{2}]{1}[-]", ConstString.UI_Personality_Title,
            GameInstance.Instance.HeroPersonailtyNameLangSpec.FindByName(hero.HeroSpec.Personality),
            BBCodeProcedure.GetBBCode(BBCodeType.Yellow));
        DescriptionLabel.text = GameInstance.Instance.HeroPersonailtyDescLangSpec.FindByName(hero.HeroSpec.Personality);
    }
}
