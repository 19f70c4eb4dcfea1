// Stand-in for NGUI (UIProgressBar): keeps its value (0 to 1) and shows it as the fill amount of its foreground sprite.
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;

    [SerializeField] private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            mValue = Mathf.Clamp01(value);
            UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
            if (sprite != null)
                sprite.fillAmount = mValue;
        }
    }
}
