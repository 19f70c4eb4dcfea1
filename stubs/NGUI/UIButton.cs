// Stand-in for NGUI (UIWidgetContainer, UIButtonColor, UIButton): a button tints the widget of its tween target with its
// default colour, or grey while disabled. A disabled button takes no touches (UICamera.Notify passes it by), as NGUI
// turns its collider off. Its taps are the OnClick message that UICamera sends.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
    public GameObject tweenTarget;

    [SerializeField] private Color mDefaultColor = Color.white;
    [SerializeField] private bool mDefaultKnown;

    // Before it is set, the default colour is the one the target widget has.
    public Color defaultColor
    {
        get
        {
            if (!mDefaultKnown)
            {
                UIWidget widget = TargetWidget();
                mDefaultColor = widget != null ? widget.color : Color.white;
                mDefaultKnown = true;
            }
            return mDefaultColor;
        }
        set
        {
            mDefaultColor = value;
            mDefaultKnown = true;
            UpdateColor();
        }
    }

    private void Awake()
    {
        if (tweenTarget == null)
            tweenTarget = gameObject;
    }

    internal UIWidget TargetWidget()
    {
        return tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
    }

    internal virtual void UpdateColor()
    {
        UIWidget widget = TargetWidget();
        if (widget != null)
            widget.color = defaultColor;
    }
}

public class UIButton : UIButtonColor
{
    [SerializeField] private bool mIsEnabled = true;

    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set
        {
            mIsEnabled = value;
            UpdateColor();
        }
    }

    internal override void UpdateColor()
    {
        UIWidget widget = TargetWidget();
        if (widget != null)
            widget.color = isEnabled ? defaultColor : Color.grey;
    }
}
