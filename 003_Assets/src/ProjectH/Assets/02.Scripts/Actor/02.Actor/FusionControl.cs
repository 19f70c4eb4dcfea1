/*
 * Runs the cutscene in which two heroes fuse in the FusionRoom level. RedayHeroesForFusion has to
 * run first. It picks the level, builds a FusionHeroActorControl, takes the main target hero from
 * it, loads both actors, hides them and points each at the other, then sets HeroLoadingDone.
 * GenuineFusion plays the sequence: camera, heroes running in, effect, a 3-second colour ramp,
 * finishing steps, and the callback. It relies on the fields Init set. Nested steps run as
 * coroutines on ActorController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Inn.Network.API.Definitions.Types;

public class FusionControl
{
    HeroData oriMainHero = null;
    /// <summary>
    /// Either oriMainHero itself or the copy GetMainTargetHero makes, and it is the hero used for
    /// the rest of the event.
    /// </summary>
    HeroData mainHero = null;
    HeroData subHero = null;

    FusionHeroActorControl heroControl = null;

    LevelData trainingRoom = null;
    ParticleSystem fusionEffect = null;

    FusionEventCameraControl cameraControl = null;

    /// <summary>
    /// False while heroes load, true once PrepareHeores has finished.
    /// </summary>
    public bool HeroLoadingDone { get; private set; }

    public IEnumerator RedayHeroesForFusion(HeroData oriMainHero, HeroData subHero)
    {
        HeroLoadingDone = false;

        Init(oriMainHero, subHero);
        yield return GameInstance.Instance.ActorController.StartCoroutine(PrepareHeores());

        HeroLoadingDone = true;
    }

    public IEnumerator GenuineFusion(HeroData oriMainHero, HeroData subHero, Action callback)
    {        
        cameraControl.BeginCameraWork(trainingRoom, OnEventSkipped);
        cameraControl.ShowFocusEffect();
        
        PrepareLevel();
        RunToFusionPosition();
        
        // Polls both heroes every 0.2 s until each has started its fusion move.
        yield return GameInstance.Instance.ActorController.StartCoroutine(WaitForHeroesReachingFusionPosition());
        
        CreateFusionEffect();
        yield return GameInstance.Instance.ActorController.StartCoroutine(FusionMainEvent());
        
        // Finishes in this order: place the main hero, clear its colouring, remove the sub hero,
        // then drop the focus effect.
        heroControl.MoveMainHeroToFinPos();
        heroControl.RestoreMainHeroColor();
        heroControl.RemoveSubHero();

        cameraControl.HideFocusEffect();

        yield return GameInstance.Instance.ActorController.StartCoroutine(heroControl.ShowFusionDoneAnimation());

        yield return GameInstance.Instance.ActorController.StartCoroutine(WaitForEffect());

        cameraControl.FinCameraWork();

        heroControl.FinalizeFusion();

        yield return new WaitForSeconds(0.5f);
        trainingRoom.LvRendering.CreateRestoreEffectForAllHeroFromDisappearance();

        yield return new WaitForSeconds(0.3f);
        trainingRoom.LvRendering.FinalizeEvent();

        // Holds the callback, checking each frame, until the window stack object is active again.
        while(!MainUiConnector.Instance.WindowStack.gameObject.activeSelf)
        {
            yield return null;
        }

        if (callback != null)
            callback();

    }

    void Init(HeroData oriMainHero, HeroData subHero)
    {
        this.oriMainHero = oriMainHero;
        this.subHero = subHero;

        var lvType = LevelType.FusionRoom;
        trainingRoom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(lvType);
        heroControl = new FusionHeroActorControl(oriMainHero, subHero, trainingRoom.LvRendering as TrainingRoom_01_Actor);

        mainHero = heroControl.GetMainTargetHero();

        cameraControl = GameInstance.Instance.GlobalObjects.InnEventCameraControl.FusionControl;
    }

    IEnumerator PrepareHeores()
    {
        yield return GameInstance.Instance.ActorController.StartCoroutine(heroControl.LoadHeorActors());

        HeroProcedure.HideHero(mainHero.Actor);
        HeroProcedure.HideHero(subHero.Actor);

        // Called twice with the arguments swapped, so each hero targets the other.
        heroControl.ReadyForFusion(mainHero, subHero);
        heroControl.ReadyForFusion(subHero, mainHero);
    }

    void PrepareLevel()
    {
        List<HeroData> targetLvHeroes = new List<HeroData>() { mainHero, subHero };
        trainingRoom.LvRendering.InitilizeEvent(targetLvHeroes);
    }

    void RunToFusionPosition()
    {
        // Both heroes enter from CameraInvisiblePosition with their current rotation and head to
        // the GenuineFusionLeft and GenuineFusionRight points.
        trainingRoom.AddEnteringHeroFromPos(mainHero, ActorFoeType.Player, "GenuineFusionLeft", ClientConstants.CameraInvisiblePosition, mainHero.Actor.transform.eulerAngles, true);
        trainingRoom.AddEnteringHeroFromPos(subHero, ActorFoeType.Player, "GenuineFusionRight", ClientConstants.CameraInvisiblePosition, subHero.Actor.transform.eulerAngles, true);        
    }

    IEnumerator WaitForHeroesReachingFusionPosition()
    {
        // ReadyForFusion sets IsFusionMoveBegun to false, so this loop waits for movement that
        // starts after preparation.
        while (!mainHero.Actor.Status.IsFusionMoveBegun || !subHero.Actor.Status.IsFusionMoveBegun)
        {
            yield return new WaitForSeconds(0.20f);
        }
    }

    void CreateFusionEffect()
    {
        // The effect centre is the sub hero's level render position, moved up 2.75 and 1 along z.
        var centerPoint = subHero.Actor.ContainingLevel.LvRendering.transform.position;
        centerPoint.y += 2.75f;
        centerPoint.z += 1f;

        fusionEffect = EffectProcedure.CreateGenuineFusionMainEffect(trainingRoom.LvRendering, centerPoint);
        GameInstance.Instance.SoundControl.UiSoundManager.Fusion.PlayMusic();
    }

    IEnumerator FusionMainEvent()
    {
        // Each frame applies elapsed/3 as a grey colour to both heroes. At 1.5 s it is (0.5, 0.5,
        // 0.5). The loop stops once 3 s has passed, so the last colour stays just under 1.
        float moveTimeLimit = 3.0f;
        float moveTimeElapsed = 0.0f;       
        
        while ( true )
        {
            if (moveTimeLimit <= moveTimeElapsed)
                break;

            heroControl.ChangeFusionTargetColor(mainHero , moveTimeElapsed, moveTimeLimit);
            heroControl.ChangeFusionTargetColor(subHero, moveTimeElapsed, moveTimeLimit);

            moveTimeElapsed += Time.deltaTime;

            yield return null;
        }
    }

    IEnumerator WaitForEffect()
    {
        // Polls every 0.2 s and destroys the effect's GameObject once it has stopped.
        while(fusionEffect.isPlaying)
        {
            yield return new WaitForSeconds(0.20f);
        }

        UnityEngine.Object.Destroy(fusionEffect.gameObject);
    }

    void OnEventSkipped()
    {

    }
}
