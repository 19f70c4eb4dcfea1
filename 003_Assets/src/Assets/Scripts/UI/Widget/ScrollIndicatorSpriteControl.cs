/*
 * Holds the shared pulse for two indicator arrows. SetAlpha advances one alpha value by a step per
 * call, and the two set methods either activate an arrow with that alpha or hide it.
 */
using UnityEngine;

public class ScrollIndicatorSpriteControl
{
		private UISprite iconUpOrLeft;
		private UISprite iconDownOrRight;
		/// <summary>
		/// Applied once per SetAlpha call: from 0 it takes 50 calls to reach 1, then 40 to fall
		/// back to 0.2.
		/// </summary>
		private const float alphaDelta = 0.02f;
		private const float alphaMin = 0.2f;
		private const float alphaMax = 1f;
		/// <summary>
		/// Internal so ScrollIndicator.Refresh can read the phase and restore it after its setup
		/// reruns.
		/// </summary>
		internal float alpha;
		internal float alphaDirection;

		public ScrollIndicatorSpriteControl (UISprite upOrLeft, UISprite downOrRight)
		{
				iconUpOrLeft = upOrLeft;
				iconDownOrRight = downOrRight;
		}

		public void SetUpOrLeftIndicator (bool flag)
		{
				if (flag) {
						iconUpOrLeft.gameObject.SetActive (true);
						iconUpOrLeft.alpha = this.alpha;
				} else {
						iconUpOrLeft.gameObject.SetActive (false);
				}
		}

		public void SetDownOrRightIndicator (bool flag)
		{
				if (flag) {
						iconDownOrRight.gameObject.SetActive (true);
						iconDownOrRight.alpha = this.alpha;
				} else {
						iconDownOrRight.gameObject.SetActive (false);
				}
		}

		public void ResetIndicators ()
		{
				alpha = 0f;
				alphaDirection = 1f;
				iconUpOrLeft.gameObject.SetActive (false);
				iconDownOrRight.gameObject.SetActive (false);
		}

		public void SetAlpha ()
		{
				// Any direction other than 1 takes the falling branch, including the default 0
				// before ResetIndicators. From alpha 0 that branch clamps straight to 0.2 and
				// turns upward.
				if (alphaDirection == 1) {
						alpha += alphaDelta;
						if (alpha >= alphaMax) {
								alpha = alphaMax;
								alphaDirection = -1;
						}
				} else {
						alpha -= alphaDelta;
						if (alpha <= alphaMin) {
								alpha = alphaMin;
								alphaDirection = 1;
						}
				}
		}

		public void SetInitAlpha (float value)
		{
				alpha = value;
		}

		public void SetInitDirection (float value)
		{
				alphaDirection = value;
		}
}
