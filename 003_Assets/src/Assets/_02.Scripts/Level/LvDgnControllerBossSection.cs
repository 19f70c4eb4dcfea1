using UnityEngine;


/// <summary>
/// Boss section controller. Enabling it writes the target level's name into its own label;
/// disabling it does nothing more. The getter reports the GameObject's active state, which the
/// setter never changes.
/// </summary>
public class LvDgnControllerBossSection : LvDgnController
{
    public UILabel LevelNameLabel;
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

            if (value)
                Show();
            else
                Hide();
        }
    }

    public override void Show()
    {
        // Needs TargetLevelData, which InitializeFor sets.
        LevelNameLabel.text = TargetLevelData.Name;
    }

    public override void Hide()
    {
    }
}
