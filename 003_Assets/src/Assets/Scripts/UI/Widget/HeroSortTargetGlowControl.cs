/*
 * Pulses the attached sprite every frame. Its scale ramps between 1 and 1.2 and its alpha between
 * 0.5 and 1, and the direction reverses each second.
 */
using UnityEngine;
using Debug = DebugLath;

public class HeroSortTargetGlowControl : MonoBehaviour
{
		private const float blinkPeriodInSec = 1;
		private const float MinScale = 1f;
		private const float MaxScale = 1.2f;
		private const float MinAlpha = .5f;
		private const float MaxAlpha = 1f;
		public UISprite Sprite;
		private float elapsedTimeInSec = 0;
		private bool isHiding;

		// Update is called once per frame
		private void Update ()
		{
				elapsedTimeInSec += Time.deltaTime;
				// Resetting to zero drops any overshoot past the period, and flipping the flag
				// makes the next ramp run the other way.
				if (elapsedTimeInSec > blinkPeriodInSec) {
						elapsedTimeInSec = 0;
						isHiding = !isHiding;
				}
				Vector3 newScale;
				float newAlpha;
				float deltaScale = MaxScale - MinScale;
				float deltaAlpha = MaxAlpha - MinAlpha;
				if (isHiding) {
						newScale = Vector3.one * MaxScale;
						newAlpha = MaxAlpha;
						newAlpha = newAlpha - (elapsedTimeInSec / blinkPeriodInSec * deltaAlpha);
						newScale = newScale - (Vector3.one * (elapsedTimeInSec / blinkPeriodInSec) * deltaScale);
				} else {
						newScale = Vector3.one * MinScale;
						newAlpha = MinAlpha;
						// Example: growing with 0.5 s elapsed gives alpha 0.5 + 0.5 × 0.5 = 0.75
						// and scale 1 + 0.5 × 0.2 = 1.1.
						newAlpha = newAlpha + (elapsedTimeInSec / blinkPeriodInSec * deltaAlpha);
						newScale = newScale + (Vector3.one * (elapsedTimeInSec / blinkPeriodInSec) * deltaScale);
				}
				Sprite.alpha = newAlpha;
				transform.localScale = newScale;
		}
}
