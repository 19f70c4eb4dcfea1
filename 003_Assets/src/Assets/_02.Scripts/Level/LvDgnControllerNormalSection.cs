using UnityEngine;

/// <summary>
/// Normal section controller that drives the owner's level name label. Every IsEnabled change
/// clears the label first; enabling then refills it from GetLevelNameForUI, and disabling leaves it
/// empty. The getter reports the GameObject's active state.
/// </summary>
public class LvDgnControllerNormalSection : LvDgnController
{
	//================================================================
	// [Members]
	//================================================================

	//================================================================
	// [Properties]
	//================================================================

	//================================================================
	// [Functions]

	public override bool IsEnabled
    {
        get { return gameObject.activeSelf; }
        set
        {
            base.IsEnabled = value;

            Owner.LevelNameLabel.text = string.Empty;

            if (value)
                Show();
            else
                Hide();
        }
    }

    public override void Show()
    {
        // For the dungeon owner, this returns an empty string.
        Owner.LevelNameLabel.text = Owner.GetLevelNameForUI();
    }

    public override void Hide()
    {
        Owner.LevelNameLabel.text = string.Empty;
    }
}
