using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// The hero detail view: a camera looking at heroes shown one over the other (a stack),
/// rendered into the texture of the window that shows them.
/// </summary>
public class MainHeroDetailCameraController : MonoBehaviour
{
    public Camera HeroDetailCamera;

    // Where the shown hero stands, facing the camera
    public Transform ActorPosition;

    private List<HeroActor> actorStack = new List<HeroActor>();
    private UITexture winHeroDetailTexture;
    private int pushingCount = 0;

    public bool IsPushingCharacter()
    {
        return pushingCount > 0;
    }

    public HeroActor GetActorOfTopActorStack()
    {
        if (actorStack.Count == 0)
            return null;

        return actorStack[actorStack.Count - 1];
    }

    /// <summary>
    /// Shows the hero of the spec over the shown ones, on the background colour (clear keeps the
    /// camera's), with the effect (if any) around it.
    /// </summary>
    public IEnumerator PushHeroRequest(HeroSpec heroSpec, Color backgroundColor, GameObject effect)
    {
        pushingCount++;

        HeroData heroData = GameInstance.Instance.PlayerData.HeroManager.CreateDummyHeroData(heroSpec, 1);
        yield return GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.CreateActor(heroData));

        HeroActor actor = heroData.Actor;
        if (actor != null)
        {
            HeroActor previous = GetActorOfTopActorStack();
            if (previous != null)
            {
                previous.gameObject.SetActive(false);
            }

            Transform standing = ActorPosition != null ? ActorPosition : transform;
            CommonProcedure.SetParent(standing.gameObject, actor.gameObject);
            actor.transform.localPosition = Vector3.zero;
            actor.transform.localRotation = Quaternion.identity;

            if (effect != null)
            {
                CommonProcedure.SetParent(actor.gameObject, effect);
                effect.transform.localPosition = Vector3.zero;
            }

            actorStack.Add(actor);
        }

        if (backgroundColor != Color.clear && HeroDetailCamera != null)
        {
            HeroDetailCamera.backgroundColor = backgroundColor;
        }

        pushingCount--;
    }

    public void PopActorRequest()
    {
        HeroActor actor = GetActorOfTopActorStack();
        if (actor == null)
            return;

        actorStack.RemoveAt(actorStack.Count - 1);
        Destroy(actor.gameObject);

        HeroActor previous = GetActorOfTopActorStack();
        if (previous != null)
        {
            previous.gameObject.SetActive(true);
        }
    }

    public void SetWinHeroDetailTexture(UITexture texture)
    {
        winHeroDetailTexture = texture;

        if (winHeroDetailTexture != null && HeroDetailCamera != null)
        {
            winHeroDetailTexture.mainTexture = HeroDetailCamera.targetTexture;
        }
    }

    public void ResetRenderTexture(RenderTexture renderTexture)
    {
        HeroDetailCamera.targetTexture = renderTexture;

        if (winHeroDetailTexture != null)
        {
            winHeroDetailTexture.mainTexture = renderTexture;
        }
    }
}
