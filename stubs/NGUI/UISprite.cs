// Stand-in for NGUI (UIBasicSprite, UISprite, UISpriteData): sprites keep their sprite name, flip and fill amount.
// Atlases hold no pixels here, so a sprite's atlas entry is described by the size it is shown at.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    [SerializeField] private Flip mFlip = Flip.Nothing;
    [SerializeField] private float mFillAmount = 1f;

    public Flip flip
    {
        get { return mFlip; }
        set { mFlip = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] private string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public UISpriteData GetAtlasSprite()
    {
        if (string.IsNullOrEmpty(mSpriteName))
            return null;
        return new UISpriteData { name = mSpriteName, width = width, height = height };
    }
}

public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}
