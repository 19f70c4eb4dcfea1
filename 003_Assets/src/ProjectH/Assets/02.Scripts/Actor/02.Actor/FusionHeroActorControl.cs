/*
 * Handles the two heroes' actors during a fusion for FusionControl. GetMainTargetHero has to run
 * before the other members, since it sets mainHero. LoadHeorActors pins both heroes with
 * InnHeroCountManager and rebuilds their actors. ReadyForFusion links each hero to the other and
 * resets its fusion flags. The finishing methods release the pins, clear colouring, remove the sub
 * hero and restart the main hero's tactics.
 */
using System.Collections;
using UnityEngine;

public class FusionHeroActorControl
{
    HeroData oriMainHero = null;
    HeroData mainHero = null;
    HeroData subHero = null;

    TrainingRoom_01_Actor trainingRoom = null;

    public FusionHeroActorControl(HeroData main, HeroData sub, TrainingRoom_01_Actor trainingRoom)
    {
        oriMainHero = main;
        subHero = sub;
        this.trainingRoom = trainingRoom;
    }

    public HeroData GetMainTargetHero()
    {
        // A hero with a non-zero OwnerPartyID is replaced by a copy from CopyHeroDataWithoutActor
        // under a temporary ID. A hero with a zero OwnerPartyID is used as is.
        if(oriMainHero.OwnerPartyID != 0)
        {
            mainHero = GameInstance.Instance.PlayerData.HeroManager.CopyHeroDataWithoutActor(oriMainHero, ClientConstants.GenerateTempID());
        }
        else
        {
            mainHero = oriMainHero;
        }

        return mainHero;
    }

    public IEnumerator LoadHeorActors()
    {
        // Only a main hero with no actor is added to the count manager. Both heroes stay pinned
        // until FinalizeFusion or RemoveSubHero frees them.
        if(mainHero.Actor == null)
        {
            GameInstance.Instance.InnHeroCountManager.AddHero(mainHero);
        }
        GameInstance.Instance.InnHeroCountManager.SetHeroMustStay(mainHero);
        GameInstance.Instance.InnHeroCountManager.SetHeroMustStay(subHero);

        yield return GameInstance.Instance.ActorController.StartCoroutine(LoadFusionHeroActor(mainHero));
        yield return GameInstance.Instance.ActorController.StartCoroutine(LoadFusionHeroActor(subHero));
    }

    public void ReadyForFusion(HeroData hero, HeroData genuineFusionTarget)
    {
        hero.Actor.DisablePicking();

        hero.genuineFunsionTarget = genuineFusionTarget;
        // All flags except IsDoingFusion start false, so FusionControl waits for fresh movement.
        hero.Actor.Status.SetIsDoingFusion(true);
        hero.Actor.Status.SetIsFusionReady(false);
        hero.Actor.Status.SetIsFusionMoveBegun(false);
        hero.Actor.Status.SetIsFusionMoveDone(false);        
    }

    public void FinalizeFusion()
    {
        GameInstance.Instance.InnHeroCountManager.FreeHeroFromMustStayState(mainHero);
        mainHero.Actor.Status.SetIsDoingFusion(false);

        // The original hero resumes its default tactics and can be picked again. A copy instead
        // starts the InnLeavingRun tactics.
        if (mainHero == oriMainHero)
        {
            mainHero.StartTactics();
            mainHero.Actor.EnablePicking();
        }
        else
        {            
            mainHero.StartTactics("InnLeavingRun");
        }
    }

    IEnumerator LoadFusionHeroActor(HeroData hero)
    {
        // An existing actor gets a disappear effect at its position and is hidden and removed. A
        // new actor is then always created.
        if(hero.Actor != null)
        {
            EffectProcedure.CreateDisappearEffect(hero.Actor.Position);

            HeroProcedure.HideHero(hero.Actor);
            HeroProcedure.RemoveHeroActorOnly(hero);
        }

        yield return GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.CreateActor(hero));
    }

    public void ChangeFusionTargetColor(HeroData target, float moveTimeElapsed,float moveTimeLimit)
    {
        // The ratio becomes a grey colour. For example, 0.75 / 3 = 0.25 gives (0.25, 0.25, 0.25),
        // used for both outline and rim light.
        float def = moveTimeElapsed / moveTimeLimit;
        Color color = new Color(def, def, def);

        target.Actor.MaterialControl.OutlineControl.ShowOutLine(color, 0.0f);
        target.Actor.MaterialControl.RimControl.ShowRimLight(color, 3.0f);
    }

    public void RestoreMainHeroColor()
    {
        mainHero.Actor.MaterialControl.OutlineControl.HideOutline();
        mainHero.Actor.MaterialControl.RimControl.HideRimLight();
    }

    public void MoveMainHeroToFinPos()
    {
        var mainHeroPos = mainHero.Actor.Position;
        // Only x snaps to the level render's x, while y and z stay as they were, and then movement
        // stops.
        mainHeroPos.x = mainHero.Actor.ContainingLevel.LvRendering.transform.position.x;

        mainHero.Actor.moveControl.SetPosition(mainHeroPos);
        mainHero.Actor.moveControl.Stop();
    }

    public void RemoveSubHero()
    {
        // The pin and the fusion flag are cleared before the hero is removed.
        GameInstance.Instance.InnHeroCountManager.FreeHeroFromMustStayState(subHero);
        subHero.Actor.Status.SetIsDoingFusion(false);

        HeroProcedure.RemoveHero(subHero);
    }

    public IEnumerator ShowFusionDoneAnimation()
    {
        // Battle cry, then the final effect 0.2 s later, then a wait polled every 0.2 s until the
        // actor is standing.
        mainHero.Actor.actionControl.BattleCry();        

        yield return new WaitForSeconds(0.20f);

        ShowFinalEffect();

        while (!mainHero.Actor.actorState.IsStanding())
        {
            yield return new WaitForSeconds(0.20f);
        }
    }

    void ShowFinalEffect()
    {
        EffectProcedure.CreateReinforceFinalEffect(trainingRoom, mainHero.Actor.Position);
    }
}
