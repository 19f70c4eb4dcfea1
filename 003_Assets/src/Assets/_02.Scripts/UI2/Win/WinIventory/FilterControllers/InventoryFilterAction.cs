/*
 * Pairs a display name with a predicate that a filter controller attaches to a list's Filter
 * event.
 */
using System;

namespace Assets._02.Scripts.UI2.Win.WinIventory.FilterControllers
{
    public class InventoryFilterAction<T>
    {
        public InventoryFilterAction(string displayName, Func<T, bool> filterFunc)
        {
            DisplayName = displayName;
            FilterFunc = filterFunc;
        }

        public string DisplayName { get; private set; }
        public Func<T, bool> FilterFunc { get; private set; }
    }
}
