/*
 * Places pulsing arrows at the two ends of a clipped list panel and shows each arrow only while
 * more content lies past that end. A direction-specific checker measures the scroll state, and a
 * ScrollIndicatorSpriteControl pulses the arrows' alpha. Setup runs from OnEnable through the Init
 * coroutine, and Update does nothing until setup sets isReady. Refresh is hooked to the list's
 * data reset; it re-runs setup while keeping the pulse phase.
 */
using System.Collections;
using UnityEngine;

public class ScrollIndicator : MonoBehaviour
{
		//================================
		//			Editor Field.
		public bool IsVertical;
		public AdvenceListContent TargetList;
		public UIPanel ClippingPanel;
		public UISprite IconUpOrLeft;
		public UISprite IconDownOrRight;
		//==============================

		private ScrollIndicatorSpriteControl spriteControl;
		private ScrollIndicatorChecker checker;
		private bool isReady = false;

		private void Awake ()
		{
				// Subscribed in Awake, so every data reset reaches Refresh; Refresh returns early
				// while the object is inactive or before the first setup.
				TargetList.OnDataReset += Refresh;
		}

		private void OnEnable ()
		{
				IconUpOrLeft.gameObject.SetActive (false);
				IconDownOrRight.gameObject.SetActive (false);
				StartCoroutine (Init ());
		}

		private IEnumerator Init ()
		{
				// advence list의 init을 기다린다.
				if (!TargetList.IsReady) {
						// If the list reports not ready, the rest of setup is deferred by one
						// frame.
						yield return null;
				}

				if (IsVertical) {
						checker = new ScrollIndicatorVerticalChecker ();
				} else {
						checker = new ScrollIndicatorHorizontalChecker ();
				}
				// The checker captures item count, cell size and the panel's starting clip offset
				// here, so later scrolling is measured from this moment.
				checker.Init (TargetList, ClippingPanel);
				spriteControl = new ScrollIndicatorSpriteControl (IconUpOrLeft, IconDownOrRight);
				SetPosition ();
				isReady = true;
		}

		private void SetPosition ()
		{
				var newPosition = ClippingPanel.transform.localPosition;
				if (IsVertical) {
						// finalClipRegion holds the clip center in x and y and its size in z and
						// w, so the indicator moves to the center of the visible area.
						newPosition.y += ClippingPanel.finalClipRegion.y;
						SetVierticalArrowsPosition ();
				} else {
						newPosition.x += ClippingPanel.finalClipRegion.x;
						SetHorizontalArrowsPosition ();
				}
				this.transform.localPosition = newPosition;
		}

		private void SetVierticalArrowsPosition ()
		{
				var position = Vector3.zero;
				// Example: a clip height of 400 and an icon height of 31 give 200 − 10 = 190
				// (integer division), putting the arrows at y = ±190.
				position.y += ClippingPanel.finalClipRegion.w / 2f - IconUpOrLeft.height / 3;
				IconUpOrLeft.transform.localPosition = position;

				position = Vector3.zero;
				position.y -= ClippingPanel.finalClipRegion.w / 2f - IconUpOrLeft.height / 3;
				IconDownOrRight.transform.localPosition = position;
		}

		private void SetHorizontalArrowsPosition ()
		{
				var position = Vector3.zero;
				// The left arrow goes to negative x and the right arrow to positive x; both
				// offsets use the first icon's height.
				position.x -= ClippingPanel.finalClipRegion.z / 2f - IconUpOrLeft.height / 3;
				IconUpOrLeft.transform.localPosition = position;

				position = Vector3.zero;
				position.x += ClippingPanel.finalClipRegion.z / 2f - IconUpOrLeft.height / 3;
				IconDownOrRight.transform.localPosition = position;
		}

		private void Update ()
		{
				if (!isReady) {
						return;
				}
				bool isUpOrLeftRequired = checker.ScrollUpOrLeftNotiRequired ();
				bool isDownOrRightRequired = checker.ScrollDownOrRightNotiRequired ();
				if (!isUpOrLeftRequired && !isDownOrRightRequired) {
						// Resetting the pulse here means the next arrow to appear starts from
						// alpha 0 and rises.
						spriteControl.ResetIndicators ();
						return;
				}

				spriteControl.SetAlpha ();
				spriteControl.SetUpOrLeftIndicator (isUpOrLeftRequired);
				spriteControl.SetDownOrRightIndicator (isDownOrRightRequired);
		}

		public void Refresh ()
		{
				if (gameObject.activeInHierarchy) {
						if (spriteControl == null) {
								return;
						}
						var backUpAlpha = spriteControl.alpha;
						var backUpDirection = spriteControl.alphaDirection;
						// StartCoroutine runs Init up to its first yield immediately. So when the
						// list is ready, a new sprite control already exists here and receives the
						// saved alpha and direction.
						OnEnable ();
						spriteControl.SetInitAlpha (backUpAlpha);
						spriteControl.SetInitDirection (backUpDirection);
				}
		}
}
