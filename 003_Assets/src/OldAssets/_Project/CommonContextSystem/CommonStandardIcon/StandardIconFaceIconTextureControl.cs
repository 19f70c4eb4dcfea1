/*
 * Wraps a UI texture for hero face icons. Set starts the load as a coroutine on the resource
 * manager, since this class is not a MonoBehaviour and cannot run one itself. Clear drops the
 * current texture at once.
 */
using UnityEngine;

public class StandardIconFaceIconTextureControl
{
    private UITexture faceIconTexture;

    public StandardIconFaceIconTextureControl(UITexture texture)
    {
        faceIconTexture = texture;
    }

    public void Set(string faceName)
    {
        GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.FaceIconTextureResourceManager.SetTextureCoroutine(faceIconTexture, faceName));
    }

    public void Clear()
    {
        faceIconTexture.mainTexture = null;
    }
}
