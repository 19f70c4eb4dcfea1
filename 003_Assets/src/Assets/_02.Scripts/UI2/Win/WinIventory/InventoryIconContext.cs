/*
 * Holds the display state of one inventory icon for data of type T, apart from the icon widget
 * that shows it.
 */
namespace Assets._02.Scripts.UI2.Win.WinIventory
{
    public class InventoryIconContext<T>
    {
        public InventoryIconContext()
        {
            // Button color starts active, and every other flag starts false.
            IsButtonColorActive = true;
        }

        public T TargetData { get; set; }
        public bool IsChecked { get; set; }
        public bool IsButtonColorActive { get; set; }
        public bool IsInPartyLabelActive { get; set; }
        public bool IsSellTarget { get; set; }
        public bool IsNeedToCheckParty { get; set; }
    }
}
