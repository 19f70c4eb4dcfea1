/*
 * Decides whether a horizontal list needs left and right scroll hints by comparing the panel's
 * current clip offset with the one captured in Init.
 */
using UnityEngine;

	public class ScrollIndicatorHorizontalChecker : ScrollIndicatorChecker
	{
		private AdvenceListContent targetList;
		private UIPanel clippingPanel;

		private int itemCount;
		private float cellWidth;
		private float viewOffset;
		private float viewWidth;
		private float contentWidth;
		private bool isItemExceeded;

		public void Init (AdvenceListContent list, UIPanel panel)
		{
			targetList = list;
			itemCount = list.GetDataLength ();
			cellWidth = list.cellHeight;
			clippingPanel = panel;
			viewWidth = panel.finalClipRegion.z;
			viewOffset = panel.clipOffset.x;
			// Example: 5 cells of 100 give 4 × 100 + 50 = 450, wider than a 400 view, so the right
			// hint can appear; with zero items the width is negative and it never does.
			contentWidth = (itemCount - 1) * cellWidth + cellWidth / 2f;
			if (contentWidth > viewWidth) {
				isItemExceeded = true;
			}
		}

		public bool ScrollUpOrLeftNotiRequired ()
		{
			float currentViewStart = clippingPanel.clipOffset.x;
			// The left hint appears once the view has moved more than half a cell from its
			// starting offset.
			if (currentViewStart - viewOffset > cellWidth / 2f) {
				return true;
			}
			return false;
		}

		public bool ScrollDownOrRightNotiRequired ()
		{
			if (!isItemExceeded) {
				return false;
			}
			float currentClipping = clippingPanel.clipOffset.x;
			float currentViewIndex = (currentClipping - viewOffset);
			// With the 450/400 case: a move of 30 gives 430 < 450 and the hint is shown; a move of
			// 50 gives 450 and the hint is hidden.
			if (currentViewIndex + viewWidth >= contentWidth) {
				return false;
			}
			return true;
		}
	}
