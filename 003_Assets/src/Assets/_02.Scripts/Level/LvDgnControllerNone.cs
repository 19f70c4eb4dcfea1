using UnityEngine;

/// <summary>
/// Controller with nothing to show. It keeps its enabled state in a private flag, and its only
/// visible effect is the base setter clearing the message label.
/// </summary>
public class LvDgnControllerNone : LvDgnController
{
    bool isEnabled;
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
        get { return isEnabled; }
        set
        {
            base.IsEnabled = value;

            isEnabled = value;
        }
    }

    public override void Show()
    {
    }

    public override void Hide()
    {
    }
}
