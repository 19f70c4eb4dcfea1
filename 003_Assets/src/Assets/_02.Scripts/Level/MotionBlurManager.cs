/*
 * Turns a MotionBlur component on with either a given amount or the configured BlurValue, and
 * turns it off with the amount reset to zero.
 */
using UnityEngine;

public class MotionBlurManager : MonoBehaviour
{
	//================================================================
	// [Properties]
	//================================================================

	public MotionBlur Blur;
	public float BlurValue;

	//================================================================
	// [Functions]
	//================================================================

	public void EnableBlur()
	{
		EnableBlur(BlurValue);
	}

	public void EnableBlur(float value)
	{
		Blur.enabled = true;
		Blur.blurAmount = value;
	}

	public void DisableBlur()
	{
		Blur.blurAmount = 0.0f;
		Blur.enabled = false;
	}
}
