/*
 * Base class for the dungeon UI section controllers that the dungeon level UI switches between.
 * InitializeFor stores the level and the controller's section type, then sets IsEnabled to false,
 * which runs the subclass setter. The base getter always returns false and the base setter only
 * clears MessageLabel. Subclasses call the base setter first and then apply their own visibility.
 */
using UnityEngine;

public abstract class LvDgnController : MonoBehaviour
{
    // For DgnUIController
    public LevelBaseUIForDungeon Owner;

    protected LevelData TargetLevelData;

    public UILabel MessageLabel;

    [HideInInspector]
    public LevelBaseUIForDungeon.ControllerType ControllerType;

	//================================================================
	// [Functions]
	//================================================================

    public abstract void Show();

    public abstract void Hide();

    //================================================================
    // [Functions]
    public void InitializeFor(LevelData target, LevelBaseUIForDungeon.ControllerType controllerType)
    {
        TargetLevelData = target;
        ControllerType = controllerType;
        IsEnabled = false;
    }

    public virtual bool IsEnabled
    {
        get { return false; }
        set
        {
            MessageLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// An empty string hides the label instead of showing blank text. A null message does not count
    /// as empty, so the label is shown with null text.
    /// </summary>
    public void SetMessage(string message)
    {
        //message가 공백일경우 처리
        if (message == string.Empty)
        {
            //messageLabel이 활성화 된 상태일 경우 처리
            if (MessageLabel.gameObject.activeSelf)
                MessageLabel.gameObject.SetActive(false);

            return;
        }
        //messageLabel이 활성화하지 상태일 경우 처리
        if (!MessageLabel.gameObject.activeSelf)
            MessageLabel.gameObject.SetActive(true);

        MessageLabel.text = message;
    }
}
