/*
 * Plays a looping shine across an item slot by scrolling the UV rectangle of a texture. Show
 * activates the contents, stops any running sweep and loads the texture before starting the sweep.
 * Hide deactivates the contents and stops the sweep.
 */
using System.Collections;
using UnityEngine;

public class PrismControl : MonoBehaviour
{
    private const float animDuration = 0.8f;
    private const float idleDuration = 1.0f;
    private const float moveDistance = 2.0f;
    private const float moveInitPos = -1.0f;

    public UITexture PrismTexture;
    public GameObject Contents;

    private Rect uvRect;
    private Coroutine prismAnim;

    void Awake()
    {
        PrismTexture.mainTexture = null;
        // Cached once; the loop edits only its y value and writes the whole rect back.
        uvRect = PrismTexture.uvRect;
    }

    public void Hide()
    {
        Contents.SetActive(false);
        DestroyAnimation();
    }

    public void Show()
    {
        Contents.SetActive(true);
        DestroyAnimation();
        StartCoroutine(LoadAndBegin());
    }

    IEnumerator LoadAndBegin()
    {
        // The texture is loaded only on the first Show, since Awake cleared it; later calls start
        // the sweep at once.
        if (PrismTexture.mainTexture == null)
        {
            yield return StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(PrismTexture, "UI_img_itemslot_p2"));
        }

        prismAnim = StartCoroutine(BeginAnimation());
    }

    private void DestroyAnimation()
    {
        if (prismAnim != null)
        {
            StopCoroutine(prismAnim);
            prismAnim = null;
        }
    }

    private void InitPrismPosition()
    {
        uvRect.y = moveInitPos;
        PrismTexture.uvRect = uvRect;
    }

    private IEnumerator BeginAnimation()
    {
        InitPrismPosition();
        while (true)
        {
            float elapsedTime = 0.0f;
            while (elapsedTime < animDuration)
            {
                // Reduces to elapsed / duration: at 0.4 s of 0.8 s the ratio is 0.5 and y is 0.5 *
                // 2 - 1 = 0, so y runs from -1 to nearly 1.
                float ratio = 1.0f - (animDuration - elapsedTime) / animDuration;
                uvRect.y = ratio * moveDistance + moveInitPos;
                PrismTexture.uvRect = uvRect;

                yield return null;
                elapsedTime += Time.deltaTime;
            }

            // Snaps back to -1 and waits 1 s before the next sweep.
            InitPrismPosition();
            yield return new WaitForSeconds(idleDuration);
        }
    }
}
