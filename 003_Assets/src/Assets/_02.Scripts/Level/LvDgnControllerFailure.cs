using UnityEngine;

/// <summary>
/// Failure controller that shows or hides the tip image, the exit button and the retry button
/// together with its enabled state. Its getter reports the GameObject's active state, not the state
/// of those parts.
/// </summary>
public class LvDgnControllerFailure : LvDgnController
{

	//================================================================
	// [Members]
	//================================================================

	//================================================================
	// [Properties]
    public UISprite TipImageForFailureSprite;
    public UIButton StageExitButton;
    public UIButton StageRetryButton;

	//================================================================
	// [Functions]

	public override bool IsEnabled
    {
        get { return gameObject.activeSelf; }
        set
        {
            // The base setter clears the message first, so Show can then set the party-dead text
            // without it being wiped.
            base.IsEnabled = value;

            TipImageForFailureSprite.gameObject.SetActive(value);

            StageExitButton.gameObject.SetActive(value);
            StageRetryButton.gameObject.SetActive(value);

            if (value)
                Show();
            else
                Hide();
        }
    }

    /// <summary>
    /// 실패했을 때 
    /// </summary>
    public override void Show()
    {
        // SetMessage also activates the message label if it is hidden.
        SetMessage(ConstString.PartyDead);
    }

    public override void Hide()
    {
    }
}
