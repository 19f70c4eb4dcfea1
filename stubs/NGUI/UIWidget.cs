// Stand-in for NGUI (UIWidget): a drawable rectangle that keeps its colour, alpha, depth and size, centred on its
// transform. Nothing is drawn; isVisible tells whether it would be (active, enabled, final alpha above zero).
using UnityEngine;

public class UIWidget : UIRect
{
    [SerializeField] private Color mColor = Color.white;
    [SerializeField] private int mDepth;
    [SerializeField] private int mWidth = 100;
    [SerializeField] private int mHeight = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = Mathf.Max(value, 2); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = Mathf.Max(value, 2); }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    public bool isVisible
    {
        get { return enabled && gameObject.activeInHierarchy && FinalAlpha() > 0.001f; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // The geometry is not rebuilt here, so there is nothing to mark.
    public virtual void MarkAsChanged()
    {
    }

    // Snaps the widget to whole pixels: an integral position and a unit scale.
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
        Vector3 s = transform.localScale;
        transform.localScale = new Vector3(Mathf.Sign(s.x), Mathf.Sign(s.y), 1f);
    }

    // The widget's corners in world space.
    internal Vector3[] WorldCorners()
    {
        float x = mWidth * 0.5f;
        float y = mHeight * 0.5f;
        return new[]
        {
            transform.TransformPoint(-x, -y, 0f),
            transform.TransformPoint(-x, y, 0f),
            transform.TransformPoint(x, y, 0f),
            transform.TransformPoint(x, -y, 0f),
        };
    }
}
