using UnityEngine;

// A box the tutorial draws around a part of the screen to point at it.
public class TutorialSimpleBoxDescUiController : MonoBehaviour
{
    private const float stayingAnimationPeriod = 1f;

    public UISprite Box;

    // While set, the box keeps blinking to draw the eye.
    public bool useStayingAnimation;

    private TutorialManager tutorialManager;
    private float elapsed;

    public void Init(TutorialManager manager)
    {
        tutorialManager = manager;
        HideBox();
    }

    // Puts the box of that size around the target, moved by the offset; the fader dims the rest when asked.
    public void ShowOnlyBox(Transform target, int width, int height, int offsetX, int offsetY, bool withFader)
    {
        gameObject.SetActive(true);
        Box.transform.position = target.position;
        Box.transform.localPosition += new Vector3(offsetX, offsetY, 0f);
        Box.SetDimensions(width, height);
        Box.alpha = 1f;
        elapsed = 0f;

        if (withFader)
            tutorialManager.StartFadeOutUsingFaderImmediately();
    }

    public void HideBox()
    {
        useStayingAnimation = false;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (!useStayingAnimation)
            return;

        elapsed += Time.unscaledDeltaTime;
        Box.alpha = 0.5f + 0.5f * Mathf.Cos(elapsed * 2f * Mathf.PI / stayingAnimationPeriod);
    }
}
