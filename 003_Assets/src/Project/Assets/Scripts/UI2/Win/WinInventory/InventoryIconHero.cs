/*
 * A single hero slot in an inventory row. It creates its icon handler in Awake and routes taps to
 * its Clicked event in Start. In Update it polls the InventoryIconContext set through UpdateFrom,
 * pushing changes in hero, check state, button color, party label and new mark onto the handler.
 * Callers only change the context object, and the visuals follow on the next frame.
 */
using UnityEngine;

public class InventoryIconHero : MonoBehaviour
{
    [HideInInspector]
    public StandardIconHandler IconHandler;

    public bool IsChecked { get; private set; }

    public bool IsButtonColorActive { get; private set; }

    public event InventoryIconHeroEventDelegate Clicked;

    public Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContext<HeroData> CurrentIconContext { get; private set; }

    private void Awake()
    {
        IconHandler = StandardIconHandler.CreateIconObjectUnder(gameObject);
        IconHandler.SetIconType(HandlerType.Hero);
    }

    private void Start()
    {
        IconHandler.gameObject.AddComponent<UIDragScrollView>();
        IconHandler.SetClickHandler((icon, isLongPress) =>
        {
            if (Clicked != null)
            {
                Clicked(this, isLongPress);
            }
        });

        IconHandler.gameObject.SetActive(true);
    }

    private void Update()
    {
        if (CurrentIconContext == null)
            return;

        // Reference comparison: assigning a different hero rebinds the icon without a full
        // refresh.
        if (CurrentIconContext.TargetData != IconHandler.HeroIconControl.TargetHeroData)
        {
            IconHandler.HeroIconControl.UpdateFrom(CurrentIconContext.TargetData, false, CurrentIconContext.IsButtonColorActive);
        }

        // One-shot full refresh. The flag is cleared first, and the context's button color and
        // check values are saved and written back after IconHandler.UpdateFrom, so the refresh
        // cannot alter them.
        if (CurrentIconContext.IsNeedToCheckParty)
        {
            CurrentIconContext.IsNeedToCheckParty = false;
            
            bool isButtonColorActive = CurrentIconContext.IsButtonColorActive;
            bool isChecked = CurrentIconContext.IsChecked;
            
            IconHandler.UpdateFrom(CurrentIconContext.TargetData, false);
            
            CurrentIconContext.IsButtonColorActive = isButtonColorActive;
            CurrentIconContext.IsChecked = isChecked;
        }

        if (CurrentIconContext.IsChecked != IconHandler.CheckControl.IsChecked)
        {
            IconHandler.CheckControl.SetChecked(CurrentIconContext.IsChecked);
        }

        // INtF-213 Put icon's button to Active Button Color
        if (CurrentIconContext.IsButtonColorActive != IconHandler.IsButtonColorActive)
        {
            if (CurrentIconContext.IsButtonColorActive)
            {
                IconHandler.SetButtonColorForActive();
            }
            else
            {
                IconHandler.SetButtonColorForUnactive();
            }
        }

        if (CurrentIconContext.IsInPartyLabelActive)
        {
            IconHandler.HeroStateLabelControl.SetInPartyLabel();
        }
        else
        {
            IconHandler.HeroStateLabelControl.ClearInPartyLabel();
        }

        // Only shows the mark; it is hidden through HideNewMark, as the hero controller does on a
        // click.
        if (GameInstance.Instance.PlayerData.LocalStorage.NewHeroStroage.Has(CurrentIconContext.TargetData.InstanceID)) 
        {
            IconHandler.HeroIconControl.ShowNewMark();
        }
    }

    public void UpdateFrom(Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContext<HeroData> iconHeroData)
    {
        this.CurrentIconContext = iconHeroData;
    }

    /// <summary>
    /// Nulling the context stops Update from touching the handler; isTemporary additionally hides
    /// all the handler's contents.
    /// </summary>
    public void Clear(bool isTemporary)
    {
        IconHandler.ClearAndShowBaseBackgroundImage();
        CurrentIconContext = null;

        if (isTemporary == true)
        {
            IconHandler.HideAllContentsToMakeInvisibleIcon();
        }
    }
}
