/*
 * Shows pulsing up and down arrows beside a UIScrollView. Each arrow is decided from the scroll
 * view's content bounds against the panel's clip region, not from item counts. Setup runs from
 * OnEnable through the Init coroutine and positions the indicator and its arrows on the clip area
 * before Update may act. Each frame, Update either resets the pulse when no arrow is needed or
 * advances it and applies it to the needed arrows.
 */
using System.Collections;
using UnityEngine;

public class VerticalScrollIndicatorWithScrollView : MonoBehaviour
{
		public UIScrollView ScrollView;
		public AdvenceListContent TargetList;
		public UISprite IconUp;
		public UISprite IconDown;

		private ScrollIndicatorSpriteControl spriteControl;
		private bool isReady = false;

		private void OnEnable ()
		{
				IconUp.gameObject.SetActive (false);
				IconDown.gameObject.SetActive (false);
				StartCoroutine (Init ());
		}

		private IEnumerator Init ()
		{
				// advence list의 init을 기다린다.
				if (TargetList != null && !TargetList.IsReady) {
						yield return null;
				}
				spriteControl = new ScrollIndicatorSpriteControl (IconUp, IconDown);
				SetPosition ();
				isReady = true;
		}

		private void SetPosition ()
		{
				var panel = ScrollView.panel;
				var newPosition = panel.transform.localPosition;
				newPosition.y += panel.finalClipRegion.y;
				SetVierticalArrowsPosition ();
				this.transform.localPosition = newPosition;
		}

		private void SetVierticalArrowsPosition ()
		{
				var panel = ScrollView.panel;
				var position = Vector3.zero;
				position.y += panel.finalClipRegion.w / 2f - IconUp.height / 3;
				IconUp.transform.localPosition = position;

				position = Vector3.zero;
				position.y -= panel.finalClipRegion.w / 2f - IconUp.height / 3;
				IconDown.transform.localPosition = position;
		}

		private void Update ()
		{
				if (!isReady) {
						return;
				}
				bool isUpOrLeftRequired = CheckScrollUpNotiRequired ();
				bool isDownOrRightRequired = CheckScrollDownNotiRequired ();
				if (!isUpOrLeftRequired && !isDownOrRightRequired) {
						spriteControl.ResetIndicators ();
						return;
				}

				spriteControl.SetAlpha ();
				spriteControl.SetUpOrLeftIndicator (isUpOrLeftRequired);
				spriteControl.SetDownOrRightIndicator (isDownOrRightRequired);
		}

		private bool CheckScrollUpNotiRequired ()
		{
				var bounds = ScrollView.bounds;
				var panel = ScrollView.panel;
				// Up is needed when the content's top edge lies above the clip top. Example: clip
				// center 0 and height 400 put the top at 200, so a bounds.max.y of 250 shows the
				// arrow.
				return bounds.max.y > panel.finalClipRegion.y + panel.finalClipRegion.w * 0.5f;
		}

		private bool CheckScrollDownNotiRequired ()
		{
				var bounds = ScrollView.bounds;
				var panel = ScrollView.panel;
				// Down mirrors this with the content's bottom below the clip bottom, which is y <
				// −200 in that example.
				return bounds.min.y < panel.finalClipRegion.y - panel.finalClipRegion.w * 0.5f;
		}
}
