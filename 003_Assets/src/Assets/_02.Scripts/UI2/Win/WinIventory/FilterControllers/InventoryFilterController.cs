/*
 * Keeps the set of filter actions attached to one IHasFilter target, keeping the list and the
 * event in step. Registering adds an action's predicate to the target's Filter event, and removing
 * it takes the predicate off. Actions are matched by reference, so registering the same instance
 * twice is refused and returns false.
 */
using System.Collections.Generic;

namespace Assets._02.Scripts.UI2.Win.WinIventory.FilterControllers
{
    public class InventoryFilterController<T>
    {
        private IHasFilter<T> hasFilterInstance;
        private List<InventoryFilterAction<T>> registeredFilterList = new List<InventoryFilterAction<T>>();

        public int Count { get { return this.registeredFilterList.Count; } }

        public InventoryFilterController(IHasFilter<T> hasFilter)
        {
            this.hasFilterInstance = hasFilter;
        }

        public bool TryRegister(InventoryFilterAction<T> action)
        {
            // Because of this check, a predicate is never subscribed twice through one controller.
            if (this.registeredFilterList.Contains(action))
                return false;
            else
            {
                this.registeredFilterList.Add(action);
                this.hasFilterInstance.Filter += action.FilterFunc;
                return true;
            }
        }

        public bool TryRemove(InventoryFilterAction<T> action)
        {
            if(this.registeredFilterList.Contains(action) == false)
                return false;
            else
            {
                this.registeredFilterList.Remove(action);
                this.hasFilterInstance.Filter -= action.FilterFunc;
                return true;
            }
        }

        public void Toggle(InventoryFilterAction<T> action)
        {
            if(this.registeredFilterList.Contains(action))
            {
                this.TryRemove(action);
            }
            else
            {
                this.TryRegister(action);
            }
        }

        public void Clear()
        {
            // The loop walks a copy because TryRemove takes entries out of the list while it runs.
            foreach (var action in this.registeredFilterList.ToArray())
                this.TryRemove(action);
        }
    }
}
