// Stand-in for NGUI (UITexture, as the game's copy of NGUI has it): a widget showing a whole texture, keeping the texture,
// its UV rectangle, and the game's record of the loaded resource it shows.
using UnityEngine;

public enum UITextureType
{
    Texture,
    SkillIcon,
}

public class UITexture : UIBasicSprite
{
    [SerializeField] private Texture mTexture;
    [SerializeField] private Rect mRect = new Rect(0f, 0f, 1f, 1f);
    private string resourceName;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public Rect uvRect
    {
        get { return mRect; }
        set { mRect = value; }
    }

    // Records the loaded resource now shown, so that it can be released before the next one is set.
    public void SetResource(UITextureType type, string name)
    {
        resourceName = name;
    }

    // Lets go of the recorded resource: the texture no longer shows it.
    public void ReleaseResource()
    {
        if (resourceName != null)
            mTexture = null;
        resourceName = null;
    }
}
