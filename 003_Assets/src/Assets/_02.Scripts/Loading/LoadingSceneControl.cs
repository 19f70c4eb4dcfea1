/*
 * Plays the looping intro slideshow shown while patch data downloads. It is a plain class, so its
 * coroutines run on the title panel reached through the resource manager. LoadingSceneCoroutine
 * walks the intro scene spec list: it fades the previous scene out and the next one in over
 * FadeInOutTimeInS each, holds each scene for its PrintTimeInS, and wraps to the start. The loop
 * ends on a StopLoadingScene request. It also ends itself once the patch is loaded, no zip file
 * remains and the list has played through at least once. It then fades the title image in and
 * clears IsLoadingSceneShowing, which the title panel waits on.
 */
using Assets._02.Scripts.MailBox;
using albeza;
using albeza.API.Item;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PatchAPI.DynamicResource;
using Inn.Network.API.Definitions.PatchAPI.DynamicResource.Common;
using Inn.Network.API.Definitions.PatchAPI.DynamicResource.Constant;
using Inn.Network.API.Definitions.Spec.GoodsIcon;
using System.Linq;
using UnityEngine;
using System.Collections;
using Inn.Network.API.Definitions.Spec;
using System.Collections.Generic;

public class LoadingSceneControl
{
    /// <summary>
    /// Values of IntroSceneSpec.TextOutputType: 1 shows the scene text in the centre, 2 at the
    /// bottom over its own background.
    /// </summary>
    const int LoadingTextPosType_Center = 1;
    const int LoadingTextPosType_Bottom = 2;

   

    public bool IsLoadingSceneShowing
    {
        get;
        private set;
    }
   
    /// <summary>
    /// Set by StopLoadingScene and read by the coroutine at the top of each loop and before each
    /// hold; cleared when the coroutine ends.
    /// </summary>
    bool isLoadingSceneStopRequested = false;

    public UILabel centerLoadingTextLabel;
    public UILabel bottomLoadingTextLabel;
    public UITexture bottomLoadingTextBackground;

    /// <summary>
    /// backgroundTexture1 holds the current scene image; backgroundTexture3 is zeroed each loop and
    /// faded in with the title image on stop.
    /// </summary>
    UITexture backgroundTexture1;
    UITexture backgroundTexture2;
    UITexture backgroundTexture3;

    GameObject SkipButton;
    float FadeInOutTimeInS = 1f;
    /// <summary>
    /// Set when the scene index first wraps and never cleared in this class.
    /// </summary>
    bool onceLooped;
    #region Public Functions

    public void Init(UILabel ceterLabel, UILabel bottomLabel, UITexture bottomLoadingBG, UITexture bg1, UITexture bg2, UITexture bg3, GameObject skip)
    {
        IsLoadingSceneShowing = false;
        centerLoadingTextLabel = ceterLabel;
        bottomLoadingTextLabel = bottomLabel;
        bottomLoadingTextBackground = bottomLoadingBG;
        backgroundTexture1 = bg1;
        backgroundTexture2 = bg2;
        backgroundTexture3 = bg3;
        SkipButton = skip;
        centerLoadingTextLabel.text = string.Empty;
        bottomLoadingTextLabel.text = string.Empty;
        bottomLoadingTextBackground.alpha = 0;
        
    }

    public void StartLoadingScene()
    {
        IsLoadingSceneShowing = true;
        // The revision label stays hidden while scenes play; the title panel shows it again after
        // loading finishes.
        GameInstance.Instance.ResourceManager.TitlePanel.RevisionNumberLabel.gameObject.SetActive(false);

        GameInstance.Instance.ResourceManager.TitlePanel.StartCoroutine(LoadingSceneCoroutine());
    }

    IEnumerator LoadingSceneCoroutine()
    {
        backgroundTexture2.gameObject.SetActive(true);

        List<IntroSceneSpec> specList = GameInstance.Instance.IntroSceneSpecManager.introSceneSpecList;

        int nextSceneIndex = 0;
        IntroSceneSpec prevSceneSpec = null;
        // Indexing element 0 requires the spec list to hold at least one scene.
        IntroSceneSpec nextSceneSpec = specList[nextSceneIndex];

        while (true)
        {
            backgroundTexture3.alpha = 0;
            // Checked before any new scene starts: a stop lets the current scene fade out, loads
            // the title image into backgroundTexture1, and fades it and backgroundTexture3 in
            // together.
            if (isLoadingSceneStopRequested)
            {
                 if (prevSceneSpec != null)
                {
                    // Passing null as the next spec counts as a different image, so the background
                    // fades along with the text.
                    GameInstance.Instance.ResourceManager.TitlePanel.StartCoroutine(FadeOutBackgroundTexture(prevSceneSpec, null));
                    yield return new WaitForSeconds(FadeInOutTimeInS);
                }
                 
                Resources.UnloadAsset(backgroundTexture1.mainTexture);
                backgroundTexture1.mainTexture = Resources.Load("Textures/Intro/title_img") as Texture;
                
                GameInstance.Instance.ResourceManager.TitlePanel.StartCoroutine(RestoreAlphaOfTexture(backgroundTexture1));
                GameInstance.Instance.ResourceManager.TitlePanel.StartCoroutine(RestoreAlphaOfTexture(backgroundTexture3));
                yield return new WaitForSeconds(FadeInOutTimeInS);
                IsLoadingSceneShowing = false;
                isLoadingSceneStopRequested = false;
                yield break;
            }

            // The first pass has no previous scene and only fades in.
            if (prevSceneSpec != null)
            {
                GameInstance.Instance.ResourceManager.TitlePanel.StartCoroutine(FadeOutBackgroundTexture(prevSceneSpec, nextSceneSpec));
                yield return new WaitForSeconds(FadeInOutTimeInS);
            }

            // Each fade runs as its own coroutine; waiting the same FadeInOutTimeInS here lets the
            // next step begin about when the fade ends.
            GameInstance.Instance.ResourceManager.TitlePanel.StartCoroutine(FadeInBackgroundTexture(prevSceneSpec, nextSceneSpec));
            yield return new WaitForSeconds(FadeInOutTimeInS);

            // A stop requested during the fade-in skips the hold and the completion check.
            if (!isLoadingSceneStopRequested)
            {
                int realWaitSeconds = nextSceneSpec.PrintTimeInS;
                if (realWaitSeconds > 0)
                {
                    yield return new WaitForSeconds(realWaitSeconds);
                }

                // With three scenes and the patch finishing during scene 2, scene 2 only hides the
                // progress status; after scene 3 the index wraps, which sets onceLooped and stops,
                // so every scene is shown at least once.
                if (GameInstance.Instance.ResourceManager.LoadPatchDone && !GameInstance.Instance.ResourceManager.IsThereZipFileRemained)
                {
                    GameInstance.Instance.ResourceManager.HideProgressStatus();

                    if (onceLooped)
                    {
                        SkipButton.SetActive(false);
                        StopLoadingScene();
                    }
                }
            }

            prevSceneSpec = nextSceneSpec;
            
            // Wrapping back to the first scene marks one full pass; if loading is already done, it
            // stops here rather than replaying the list.
            if (++nextSceneIndex >= specList.Count)
            {
                nextSceneIndex = 0;
                onceLooped = true;
                if (GameInstance.Instance.ResourceManager.LoadPatchDone && !GameInstance.Instance.ResourceManager.IsThereZipFileRemained)
                {
                    SkipButton.SetActive(false);
                    StopLoadingScene();
                }
            }
            
            nextSceneSpec = specList[nextSceneIndex];
        }
    }

    /// <summary>
    /// Raises alpha linearly from 0 over FadeInOutTimeInS and then pins it at exactly 1; at 0.4 s
    /// of a 1 s fade the alpha is 0.4.
    /// </summary>
    IEnumerator RestoreAlphaOfTexture(UITexture texture)
    {
        float elapsedInS = 0;

        while (true)
        {
            elapsedInS += Time.deltaTime;
            // Setting the exact end value keeps the last frame's ratio, which stays just short of
            // the target, from being the final alpha.
            if (elapsedInS > FadeInOutTimeInS)
            {
                texture.alpha = 1;
                yield break;
            }

       
            float ratio = elapsedInS / FadeInOutTimeInS;
            texture.alpha = ratio;

            yield return null;
        }
    }

    IEnumerator FadeOutBackgroundTexture(IntroSceneSpec prevSceneSpec, IntroSceneSpec nextSceneSpec)
    {
        float elapsedInS = 0;

        // When both scenes share an image, only the text fades and the background stays fully
        // visible.
        bool usingSameImage = IsUsingSamesceneImage(prevSceneSpec, nextSceneSpec);

        while (true)
        {
            elapsedInS += Time.deltaTime;
            if (elapsedInS > FadeInOutTimeInS)
            {
                // The previous scene's TextOutputType picks which text element fades out.
                SetLoadingSceneAlpha(!usingSameImage, 0f, prevSceneSpec.TextOutputType);
                yield break;
            }

            // At 0.25 s of a 1 s fade the ratio is 0.75.
            float ratio = 1 - (elapsedInS / FadeInOutTimeInS);
            SetLoadingSceneAlpha(!usingSameImage, ratio, prevSceneSpec.TextOutputType);

            yield return null;
        }
    }
    IEnumerator FadeInBackgroundTexture(IntroSceneSpec prevSceneSpec, IntroSceneSpec nextSceneSpec)
    {
        float elapsedInS = 0;

        var usingSameImage = IsUsingSamesceneImage(prevSceneSpec, nextSceneSpec);
        // Only a different image is loaded, from the spec's SceneImage path in Resources, after
        // the old texture is unloaded.
        if (!usingSameImage)
        {
            Resources.UnloadAsset(backgroundTexture1.mainTexture);
            backgroundTexture1.mainTexture = Resources.Load(nextSceneSpec.SceneImage) as Texture;
        }

        // Sets the new text and zeroes both texts' alpha before the ramp; the background starts at
        // 1 when reused and 0 otherwise.
        InitLoadingSceneTextAndAlphaForFadeIn(usingSameImage, nextSceneSpec);

        while (true)
        {
            elapsedInS += Time.deltaTime;
            if (elapsedInS > FadeInOutTimeInS)
            {
                SetLoadingSceneAlpha(!usingSameImage, 1f, nextSceneSpec.TextOutputType);
                yield break;
            }

            float ratio = elapsedInS / FadeInOutTimeInS;
            SetLoadingSceneAlpha(!usingSameImage, ratio, nextSceneSpec.TextOutputType);

            yield return null;
        }
    }

    bool IsUsingSamesceneImage(IntroSceneSpec spec0, IntroSceneSpec spec1)
    {
        // A missing spec on either side counts as a different image, so the first scene always
        // loads its image and the final stop always fades the background.
        if (spec0 == null || spec1 == null)
        {
            return false;
        }

        return (spec0.SceneImage == spec1.SceneImage);
    }

    public void StopLoadingScene()
    {
        // Ignored when nothing is showing, so a request made before start or after the end cannot
        // linger in the flag and end the next run at its first check.
        if (!IsLoadingSceneShowing)
        {
            return;
        }

        isLoadingSceneStopRequested = true;
    }

    #endregion

    #region Methods
    void SetLoadingSceneAlpha(bool includingBackground, float alpha, int textType)
    {
        // Only one text position is visible at a time; a type other than 1 or 2 changes nothing.
        switch (textType)
        {
            case LoadingTextPosType_Center:
                {
                    if (includingBackground)
                    {
                        backgroundTexture1.alpha = alpha;
                    }

                    bottomLoadingTextBackground.alpha = 0;
                    bottomLoadingTextLabel.alpha = 0;

                    centerLoadingTextLabel.alpha = alpha;
                }
                break;

            case LoadingTextPosType_Bottom:
                {
                    if (includingBackground)
                    {
                        backgroundTexture1.alpha = alpha;
                    }

                    bottomLoadingTextBackground.alpha = alpha;
                    bottomLoadingTextLabel.alpha = alpha;
                    centerLoadingTextLabel.alpha = 0;
                }
                break;
        }
    }

    

    private void InitLoadingSceneTextAndAlphaForFadeIn(bool usingSameImage, IntroSceneSpec newSceneSpec)
    {
        // The scene text is looked up in the intro language spec by the spec's SceneText name.
        var text = GameInstance.Instance.IntroLangSpec.FindByName(newSceneSpec.SceneText);

        switch (newSceneSpec.TextOutputType)
        {
            case LoadingTextPosType_Center:
                {
                    if (usingSameImage)
                    {
                        backgroundTexture1.alpha = 1;
                    }
                    else
                    {
                        backgroundTexture1.alpha = 0;
                    }

                    bottomLoadingTextBackground.alpha = 0;
                    bottomLoadingTextLabel.text = string.Empty;
                    bottomLoadingTextLabel.alpha = 0;

                    centerLoadingTextLabel.text = text;
                    centerLoadingTextLabel.alpha = 0;
                }
                break;

            case LoadingTextPosType_Bottom:
                {
                    if (usingSameImage)
                    {
                        backgroundTexture1.alpha = 1;
                    }
                    else
                    {
                        backgroundTexture1.alpha = 0;
                    }

                    bottomLoadingTextBackground.alpha = 0;
                    bottomLoadingTextLabel.text = text;
                    bottomLoadingTextLabel.alpha = 0;

                    centerLoadingTextLabel.text = string.Empty;
                    centerLoadingTextLabel.alpha = 0;
                }
                break;
        }
    }

    

    #endregion
}
