// Stand-in for NGUI (UILabel): a text widget that keeps its text, font size and effect colour. No glyphs are laid out.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";
    [SerializeField] private int mFontSize = 16;
    [SerializeField] private Color mEffectColor = Color.black;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = Mathf.Clamp(value, 0, 256); }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }
}
