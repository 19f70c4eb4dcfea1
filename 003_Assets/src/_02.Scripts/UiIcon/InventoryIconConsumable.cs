/*
 * Displays one consumable slot by wrapping a StandardIconHandler created in Awake. UpdateFrom only
 * stores a context, and Update copies its item, check state, sell cost and button color to the
 * handler each frame, changing item, check and color only when they differ. Handler clicks are
 * re-raised with this icon as sender. Clear drops the context, stopping that sync.
 */
using UnityEngine;

using Assets._02.Scripts.UI2.Win.WinIventory;

public class InventoryIconConsumable : MonoBehaviour
{
    [HideInInspector]
    public StandardIconHandler IconHandler;

    public InventoryIconContext<ItemInstance> CurrentIconContext { get; private set; }

    public event InventoryIconConsumableEventDelegate Clicked;

    #region Unity Event
    private void Awake()
    {
        // Created in Awake so that the handler exists before Start-time code reads IconHandler.
        IconHandler = StandardIconHandler.CreateIconObjectUnder(this.gameObject);
        IconHandler.SetIconType(HandlerType.Consumable);
    }

    private void Start()
    {
        // NGUI's UIDragScrollView lets drags that start on the icon scroll the surrounding list.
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
        if (CurrentIconContext != null)
        {
            if (IconHandler.TargetItemData != CurrentIconContext.TargetData)
            {
                IconHandler.UpdateFrom(CurrentIconContext.TargetData, false);
            }
            if (CurrentIconContext.IsChecked != IconHandler.CheckControl.IsChecked)
            {
                IconHandler.CheckControl.SetChecked(CurrentIconContext.IsChecked);
            }

            // The sell cost is set or cleared on every frame, not only on change.
            if (CurrentIconContext.IsSellTarget)
            {
                IconHandler.ItemSellCostControl.SetSellCost(IconHandler.TargetItemData);
            }
            else
            {
                IconHandler.ItemSellCostControl.ClearSellCost();
            }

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
        }
    }
    #endregion

    #region Icon API
    public void UpdateFrom(InventoryIconContext<ItemInstance> iconContext)
    {
        CurrentIconContext = iconContext;
    }

    /// <summary>
    /// isTemporary hides the slot's contents entirely; otherwise the slot stays visible as an empty
    /// background.
    /// </summary>
    public void Clear(bool isTemporary)
    {
        IconHandler.ClearAndShowBaseBackgroundImage();
        CurrentIconContext = null;

        if (isTemporary)
        {
            IconHandler.HideAllContentsToMakeInvisibleIcon();
        }
    }
    #endregion
}
