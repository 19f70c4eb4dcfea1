/*
 * Holds the widgets of the arena sudden-death banner and their resting positions, for use by
 * ArenaBattleSuddenDeathUIControl. Awake clears all four textures and records each moving
 * element's local position before anything moves it. Init then loads any texture that is still
 * empty and fills in the description. Show and Hide toggle only the Contents object.
 */
using UnityEngine;

public class ArenaBattleSuddenDeathUIComponents : MonoBehaviour
{
    private const string textBaseTextureName = "ui_img_pvp_sudden1";
    private const string textGlowTextureName = "ui_img_pvp_sudden2";
    private const string decoName = "ui_img_pvp_sudden_deco";

    public GameObject Contents;
    public GameObject Background;
    public GameObject TextTextureGroup;

    public UITexture TextTextureBase;
    public UITexture TextTextureGlow;
    public UITexture DecoL;
    public UITexture DecoR;

    public UILabel DescriptionLabel;

    /// <summary>
    /// These resting positions are read in Awake; the control sends elements off-screen and tweens
    /// them back to these values, so the positions must be captured before any movement.
    /// </summary>
    public Vector3 BackgroundBasePosition { get; private set; }
    public Vector3 TextTextureBasePosition { get; private set; }
    public Vector3 DecoLBasePosition { get; private set; }
    public Vector3 DecoRBasePosition { get; private set; }

    public void Awake()
    {
        // Clearing the textures makes the null checks in Init load each one the first time Init
        // runs.
        TextTextureBase.mainTexture = null;
        TextTextureGlow.mainTexture = null;

        DecoL.mainTexture = null;
        DecoR.mainTexture = null;

        BackgroundBasePosition = Background.transform.localPosition;
        TextTextureBasePosition = TextTextureGroup.transform.localPosition;
        DecoLBasePosition = DecoL.transform.localPosition;
        DecoRBasePosition = DecoR.transform.localPosition;
    }

    public void Show()
    {
        Contents.SetActive(true);
    }

    public void Hide()
    {
        Contents.SetActive(false);
    }

    public void Init()
    {
        if (TextTextureBase.mainTexture == null)
        {
            // The loads run as coroutines on the resource manager, so they don't need this object
            // to be active; a texture that is already set is not loaded again.
            GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(TextTextureBase, textBaseTextureName));
        }

        if (TextTextureGlow.mainTexture == null)
        {
            GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(TextTextureGlow, textGlowTextureName));
        }

        if (DecoL.mainTexture == null)
        {
            GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(DecoL, decoName));
        }

        if (DecoR.mainTexture == null)
        {
            GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(DecoR, decoName));
        }

        // Both decorations share one texture name, while the description is formatted with the
        // fixed arguments 200 and 50.
        DescriptionLabel.text = string.Format(ConstString.UI_ArenaSuddenDeathDescription, 200, 50);
    }
}
