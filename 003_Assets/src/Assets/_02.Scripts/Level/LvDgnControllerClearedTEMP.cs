using UnityEngine;

/// <summary>
/// Controller whose enabled state is the exit button's active state. Enabling it shows the button
/// and copies the owner's GetLevelNameForUI result into the owner's level name label.
/// </summary>
public class LvDgnControllerClearedTEMP : LvDgnController
{
	//================================================================
	// [Members]

	//================================================================
	// [Properties]
    public UIButton StageExitButton;


	//================================================================
	// [Functions]
	public override bool IsEnabled
    {
        get { return StageExitButton.gameObject.activeSelf; }
        set
        {
            base.IsEnabled = value;
            StageExitButton.gameObject.SetActive(value);

            if (value)
                Show();
            else
                Hide();
        }
    }

    public override void Show()
    {
        // For the dungeon owner, this call returns an empty string, so the label is cleared.
        Owner.LevelNameLabel.text = Owner.GetLevelNameForUI();
    }

    public override void Hide()
    {
    }
}
