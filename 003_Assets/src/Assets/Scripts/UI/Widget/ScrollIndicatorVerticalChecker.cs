/*
 * Decides whether a vertical list needs up and down scroll hints from how far the panel's clip
 * offset y has moved since Init.
 */
using UnityEngine;

public class ScrollIndicatorVerticalChecker : ScrollIndicatorChecker
{
		private AdvenceListContent targetList;
		private UIPanel clippingPanel;

		private int itemCount;
		private float cellHeight;
		private float viewOffset;
		private float viewHeight;
		private float contentHeight;
		private bool isItemExceeded;

		public void Init (AdvenceListContent list, UIPanel panel)
		{
				targetList = list;
				cellHeight = list.cellHeight;
				clippingPanel = panel;
				viewHeight = panel.finalClipRegion.w;
				viewOffset = panel.clipOffset.y;
				itemCount = list.GetDataLength ();
				// All items but the last count in full, plus half a cell; 3 items of 80 give 200,
				// which exceeds a 180 view, so the down hint can appear.
				contentHeight = (itemCount - 1) * cellHeight + cellHeight / 2f;
				if (contentHeight > viewHeight) {
						isItemExceeded = true;
				}
		}

		public bool ScrollUpOrLeftNotiRequired ()
		{
				float currentClipping = clippingPanel.clipOffset.y;
				// Distance is start minus current offset, so it grows as clipOffset.y decreases;
				// more than half a cell shows the up hint.
				if (viewOffset - currentClipping > cellHeight / 2f) {
						return true;
				}
				return false;
		}

		public bool ScrollDownOrRightNotiRequired ()
		{
				if (!isItemExceeded) {
						return false;
				}
				float currentClipping = clippingPanel.clipOffset.y;
				float currentViewIndex = (viewOffset - currentClipping);
				// In the 200/180 case, a distance of 20 or more hides the down hint.
				if (currentViewIndex + viewHeight >= contentHeight) {
						return false;
				}
				return true;
		}
}
