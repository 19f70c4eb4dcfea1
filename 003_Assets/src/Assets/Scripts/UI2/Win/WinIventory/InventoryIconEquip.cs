/*
 * Drives one equipment icon slot inside a row. The row assigns a context through UpdateFrom, and
 * Update polls that context every frame, pushing the item, check state, sell cost and button
 * colour onto the icon handler, mostly only when they differ. Clicks from the handler are
 * re-raised through Clicked along with this component, so listeners can read CurrentIconContext.
 */
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Network.API.Definitions;
using UnityEngine;

public delegate void InventoryIconEquipEventDelegate(InventoryIconEquip icon, bool isLongPress);
public class InventoryIconEquip : MonoBehaviour
{
    [HideInInspector]
    public StandardIconHandler IconHandler;

    public event InventoryIconEquipEventDelegate Clicked;
    public InventoryIconContext<ItemInstance> CurrentIconContext { get; private set; }

    /// <summary>
    /// The handler is created in Awake, which Unity runs before any Start, so
    /// InventoryRowEquip.Start can subscribe to its events.
    /// </summary>
    private void Awake()
    {
        this.IconHandler = StandardIconHandler.CreateIconObjectUnder(this.gameObject);
        this.IconHandler.SetIconType(HandlerType.Equipment);
    }

    private void Start()
    {
        // For smooth scroll view drag
        this.IconHandler.gameObject.AddComponent<UIDragScrollView>();

        // Attach the custom click event
        this.IconHandler.SetClickHandler((StandardIconHandler icon, bool isLongPress) =>
        {
            if (this.Clicked != null)
                this.Clicked(this, isLongPress);
        });

        this.IconHandler.gameObject.SetActive(true);
    }

    private void Update()
    {
        if(this.CurrentIconContext != null)
        {
            // This is a reference comparison, so the icon is redrawn only when the context points
            // at a different item.
            if (this.IconHandler.TargetItemData != this.CurrentIconContext.TargetData)
            {
                this.IconHandler.EquipmentIconControl.UpdateFrom(this.CurrentIconContext.TargetData, false, CurrentIconContext.IsButtonColorActive);
            }

            if (this.CurrentIconContext.IsChecked != this.IconHandler.CheckControl.IsChecked)
            {
                this.IconHandler.CheckControl.SetChecked(this.CurrentIconContext.IsChecked);
            }

            // Reapplied every frame while flagged; the cost comes from the handler's current item.
            if(CurrentIconContext.IsSellTarget)
            {
                IconHandler.ItemSellCostControl.SetSellCost(IconHandler.TargetItemData);
            }
            else
            {
                IconHandler.ItemSellCostControl.ClearSellCost();
            }

            if(this.CurrentIconContext.IsButtonColorActive != this.IconHandler.IsButtonColorActive)
            {
                if(CurrentIconContext.IsButtonColorActive)
                {
                    IconHandler.SetButtonColorForActive();
                }
                else
                {
                    IconHandler.SetButtonColorForUnactive();
                }
            }

            // Update only ever shows the mark. The controller's detail-popup click path hides it.
            if (GameInstance.Instance.PlayerData.LocalStorage.NewEquipmentStorage.Has(this.CurrentIconContext.TargetData.InstanceID))
            {
                this.IconHandler.EquipmentIconControl.ShowNewMark();
            }
        }
    }

    public void UpdateFrom(InventoryIconContext<ItemInstance> iconContext)
    {
        CurrentIconContext = iconContext;
    }

    /// <summary>
    /// Dropping the context stops Update's polling. A temporary clear also hides the contents,
    /// leaving an invisible slot instead of an empty frame.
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
}
