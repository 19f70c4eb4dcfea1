using UnityEngine;

// One screen of the main scene (inn, scenario dungeon, exploration): a camera rendering into a texture, with its own UI.
public class ViewBase : MonoBehaviour
{
    public UITexture Texture;
    public Camera ViewCamera;
    public GameObject ViewUI;
    public GameObject BlurEffect;

    public float Width
    {
        get { return Texture.width; }
    }

    public float Height
    {
        get { return Texture.height; }
    }

    public void SetViewTexture(RenderTexture renderTexture)
    {
        Texture.mainTexture = renderTexture;
        ViewCamera.targetTexture = renderTexture;
    }

    public virtual void TurnOnView()
    {
        gameObject.SetActive(true);
        ViewCamera.enabled = true;
    }

    public virtual void TurnOffView()
    {
        ViewCamera.enabled = false;
        gameObject.SetActive(false);
    }

    public void TurnOnUI()
    {
        ViewUI.SetActive(true);
    }

    // A window covers the view: its UI goes and the view is blurred.
    public virtual void TurnOffAndBlur()
    {
        ViewUI.SetActive(false);
        BlurEffect.SetActive(true);
    }

    public virtual void TurnOnAndDisableBlur()
    {
        ViewUI.SetActive(true);
        BlurEffect.SetActive(false);
    }
}
