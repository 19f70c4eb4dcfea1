/*
 * Turns a press-and-drag on a tutorial hero skill button into skill activation. A press records
 * the button's position, and each drag moves the button contents vertically and adds to an
 * accumulated total. When the total reaches threshold, the callback runs, the button is told it
 * was dragged enough, and the state resets. Releasing the button, disabling the component, or the
 * skill becoming disabled also resets.
 */
using UnityEngine;


public class TutorialHeroSkillActivator : MonoBehaviour
{
	const float threshold = 50;

	public ModuleDungeonHeroSkillButton SkillButton;

	float	dragAccum = 0;
	float	lastCheckedTime = 0;
	bool	isPressed = false;
	Vector3	origianlButtonPosition;

	System.Action	callbackAfterSkillActivated;

	void OnDisable()
	{
		ResetDrag();
	}

	public void ShowSkillActivator(ModuleDungeonHeroSkillButton skillButton, System.Action callbackAfterSkillActivated)
	{
		SkillButton = skillButton;
		this.callbackAfterSkillActivated = callbackAfterSkillActivated;

		SkillButton.StatusController.Set_OnSkillDisabled(new System.Action(ResetDrag));
	}

	void OnPress(bool isDown)
	{
		if (false == SkillButton.HasUsableSkill)
			return;

		if (isDown)
		{
			SkillButton.OnSkillButtonPressed();

			lastCheckedTime = Time.realtimeSinceStartup;
			isPressed = true;

			origianlButtonPosition = SkillButton.ButtonContents.transform.localPosition;
		}
		else if (isPressed)
		{
			ResetDrag();
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (false == isPressed)
			return;

		if (delta.x > delta.y)	// Ignore drag action for right direction
			return;

		dragAccum += delta.y;
		DragButton(delta.y);

		// Negative vertical deltas lower the total. With threshold 50, drags of +30, -10 and +30
		// reach 50 only on the third.
		if (dragAccum >= threshold)
		{
			//New Skill Button is Activated
			if(null != this.callbackAfterSkillActivated)
				this.callbackAfterSkillActivated();

			SkillButton.OnSkillButtonDragedEnough();
			ResetDrag();
		}
	}

	void DragButton(float delta)
	{
		Vector3 originalPos = SkillButton.ButtonContents.transform.localPosition;
		originalPos.y += delta;
		SkillButton.ButtonContents.transform.localPosition = originalPos;
	}

	/// <summary>
	/// Guarded by isPressed, so repeated resets from release, disable and the skill-disabled
	/// callback restore the button only once.
	/// </summary>
	void ResetDrag()
	{
		if (false == isPressed)
			return;

		isPressed = false;
		dragAccum = 0;

		SkillButton.ButtonContents.transform.localPosition = origianlButtonPosition;
		SkillButton.OnSkillButtonReleased();
	}
}
