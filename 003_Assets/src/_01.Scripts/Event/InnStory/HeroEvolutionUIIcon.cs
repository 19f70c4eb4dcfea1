/*
 * A material icon that spirals into a hero on the inn event render texture. Init sets the icon
 * texture, places the icon 200 units from a point 1.5 units above the hero, at a random angle and
 * full scale, and starts movement. From then on, each frame moves it 70 units/s inward, turns it
 * 180°/s and shrinks it by 0.05 scale per second.
 */
using UnityEngine;

public class HeroEvolutionUIIcon : MonoBehaviour
{
	public UITexture Icon;

	private const float initialDistanceFromHeroCenter = 200f;

	private const float moveSpeed = 70f;

	private const float rotateSpeed = 180f;

	private const float scaleSpeed = 0.05f;

	private float distanceFromCenter;

	private float degreeFromCenter;

	private float scale;

	private HeroActor targetHero;

	private bool moveBegin;

	public void Init(string iconName, HeroActor hero)
	{
		targetHero = hero;
		GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.ItemIconTextureResourceManager.SetTextureCoroutine(Icon, iconName));
		SetInitialIconSetting();
		SetIconPosAndScale();
		moveBegin = true;
	}

	private Vector3 GetCenterPos()
	{
		// The centre is recomputed every frame, so the spiral follows the hero if it moves.
		Vector3 position = targetHero.Position;
		position.y += 1.5f;
		Vector3 result = UiProcedure.WorldToMainRenderTextureRelative(position, GameInstance.Instance.GlobalObjects.InnEventCameraControl.InnEventCamera);
		return result;
	}

	private void SetInitialIconSetting()
	{
		distanceFromCenter = 200f;
		degreeFromCenter = Random.Range(0f, 360f);
		scale = 1f;
	}

	private void SetIconPosAndScale()
	{
		Vector3 position = GetPositionInCircleAroundActor();
		Icon.transform.localPosition = position;
		Icon.transform.localScale = Vector3.one * scale;
	}

	private Vector3 GetPositionInCircleAroundActor()
	{
		Vector3 zero = Vector3.zero;
		// The constant converts degrees to radians. Angle 0 puts the icon straight above the
		// centre, and a growing angle moves it clockwise (90° is to the right).
		zero.x = Mathf.Sin(0.0174532924f * degreeFromCenter) * distanceFromCenter;
		zero.y = Mathf.Cos(0.0174532924f * degreeFromCenter) * distanceFromCenter;
		zero += GetCenterPos();
		return zero;
	}

	private void Update()
	{
		if (!moveBegin)
		{
			return;
		}
		float num = distanceFromCenter;
		num -= Time.deltaTime * 70f;
		// The radius stops at 0, which it reaches after about 200 / 70 ≈ 2.9 s.
		if (num <= 0f)
		{
			num = 0f;
		}
		float num2 = degreeFromCenter;
		num2 += Time.deltaTime * 180f;
		float num3 = scale;
		// Scale drops linearly, e.g. from 1 to 0.95 after one second.
		num3 -= Time.deltaTime * 0.05f;
		// Keeps the angle within 0–360.
		if (num2 >= 360f)
		{
			num2 -= 360f;
		}
		distanceFromCenter = num;
		degreeFromCenter = num2;
		scale = num3;
		SetIconPosAndScale();
	}
}
