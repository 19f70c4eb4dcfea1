/*
 * Shows a hero's grade stars, class icon, skills, evolution level and a live model that the hero
 * detail camera renders into a UI texture. Init must run first because it caches the camera and
 * controller that Clear and the push rely on. SetHero calls Clear, which pops the previous actor,
 * then fills only the optional widgets that are assigned and pushes the new hero with touch
 * control on. SetBackgroundHeroImage instead pushes the hero and hands it to
 * HeroActorBackgroundImage to be frozen as a gray backdrop.
 */
using Assets._02.Scripts.Util;
using Inn.Network.API.Definitions.HeroGen;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class WinPopUpHeroInfo : MonoBehaviour
{
    public UIGradeStarDrawer GradeStar;
    public UISprite ClassSprite;
    public UITexture HeroDetailCameraTexture;
    public UiWinHeroDetailUpdatorSkills SkillInfoUpdator;
    public BoxCollider HeroControlCollider;
    public UILabel EvolutionLabel;

    private HeroData targetHero;
    private MainHeroDetailCameraController detailCameraController;
    private Camera detailCamera;
    private HeroActorBackgroundImage backgroundImageController;


    private void Awake()
    {
        // A plain helper object, created once per component.
        backgroundImageController = new HeroActorBackgroundImage();
    }

    public void Clear()
    {
        targetHero = null;

        // Each clear pops the current actor off the detail camera's stack, which pairs with the
        // push in InitHeroDetailCamera.
        detailCameraController.PopActorRequest();
        if (GradeStar != null) GradeStar.Clear();
        if (ClassSprite != null) ClassSprite.gameObject.SetActive(false);
        if (SkillInfoUpdator != null) SkillInfoUpdator.gameObject.SetActive(false);
        if (EvolutionLabel != null) EvolutionLabel.text = string.Empty;
        // The texture and the touch collider stay off until a hero is set.
        HeroDetailCameraTexture.gameObject.SetActive(false);
        DisableHeroDetailTouchControl();
    }

    private void EnableHeroDetailTouchControl()
    {
        HeroControlCollider.enabled = true;
    }

    private void DisableHeroDetailTouchControl()
    {
        HeroControlCollider.enabled = false;
    }

    public void Init()
    {
        // The camera references must exist before Clear uses the controller.
        InitDetailCamera();
        Clear();
    }

    private void InitDetailCamera()
    {
        detailCamera = GameInstance.Instance.CameraManager.HeroDetailCamera;
        detailCameraController = MainUiConnector.Instance.HeroDetailCameraController;
    }

    public void SetHero(HeroData hero)
    {
        Clear();

        targetHero = hero;

        if (GradeStar != null)
        {
            // Grade is shown offset by one, e.g. a value of 0 draws 1 star.
            GradeStar.UpdateFrom((int)hero.HeroSpec.Grade + 1);
        }

        if (ClassSprite != null)
        {
            InitClassSprite();
        }

        InitHeroDetailCamera();

        if (SkillInfoUpdator != null)
        {
            InitSkills();
        }

        if (EvolutionLabel != null)
        {
            // Evolution level uses the same offset: 0 is shown as "1".
            EvolutionLabel.text = (hero.HeroSpec.EvolutionLevel + 1).ToString();
        }
        HeroDetailCameraTexture.gameObject.SetActive(true);
        EnableHeroDetailTouchControl();
    }

    public void SetBackgroundHeroImage(HeroData hero, bool withGrade)
    {
        // Clear is not called here, so widgets not touched below keep their current state.
        targetHero = hero;

        if (withGrade && GradeStar != null)
        {
            GradeStar.UpdateFrom((int)hero.HeroSpec.Grade + 1);
        }

        InitHeroDetailCamera();
        HeroDetailCameraTexture.gameObject.SetActive(true);

        // The freeze routine waits until the controller has finished the push started in
        // InitHeroDetailCamera before recoloring the actor.
        StartCoroutine(backgroundImageController.SetHeroActorAsBackgroundImgage(detailCameraController));
    }

    private void InitClassSprite()
    {
        ClassSprite.gameObject.SetActive(true);
        ClassSprite.spriteName = HeroClassIconImageNameProcedure.GetClassSpriteName(targetHero.HeroSpec);
    }

    private void InitHeroDetailCamera()
    {
        // The UI texture shows whatever the detail camera renders to its target texture.
        HeroDetailCameraTexture.mainTexture = detailCamera.targetTexture;
        detailCameraController.SetWinHeroDetailTexture(HeroDetailCameraTexture);

        var color = Color.clear;
        // The push runs as a coroutine on ActorController rather than on this component.
        GameInstance.Instance.ActorController.StartCoroutine(detailCameraController.PushHeroRequest(targetHero.HeroSpec,
                                                                                                    color, null));
    }

    private void InitSkills()
    {
        if (SkillInfoUpdator != null)
        {
            SkillInfoUpdator.gameObject.SetActive(true);
        }

        SkillInfoUpdator.UpdateFrom(targetHero);
    }
}
