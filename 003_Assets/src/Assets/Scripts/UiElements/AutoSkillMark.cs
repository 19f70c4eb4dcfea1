/*
 * Animates the auto-skill mark every frame: the arrow turns 1 degree per frame, and the text scale
 * bounces between 0.9 and 1 in steps of 0.012.
 */
using UnityEngine;

public class AutoSkillMark : MonoBehaviour
{
	public Transform AutoText;
	public GameObject Arrow;

	private float arrowRotateZ = 0f;
	private float arrowRotateDelta = 1f;

	private float scaleDelta = 0.012f;
	private float scaleMIn = 0.9f;
	private float scaleMax = 1f;
	private int scaleDeltaDirection = 1;


	public void Update()
	{
		this.SetScale();
		this.SetRotation();
	}

	private void SetRotation()
	{
		this.Arrow.transform.rotation = Quaternion.Euler(0f, 0f, this.arrowRotateZ);
		this.arrowRotateZ += this.arrowRotateDelta;
		if (this.arrowRotateZ >= 360f)
		{
			this.arrowRotateZ = 0f;
		}
	}

	/// <summary>
	/// Example: scale 0.996 + 0.012 = 1.008 clamps to 1 and reverses direction. The next frame
	/// gives 0.988.
	/// </summary>
	private void SetScale()
	{
		float scale = this.AutoText.localScale.x;
		scale += this.scaleDeltaDirection * this.scaleDelta;
		if (scale >= this.scaleMax)
		{
			scale = this.scaleMax;
			this.scaleDeltaDirection = -1;
		}
		else if (scale <= this.scaleMIn)
		{
			scale = this.scaleMIn;
			this.scaleDeltaDirection = 1;
		}
		this.AutoText.localScale = new Vector3(scale, scale, 1f);
	}
}
