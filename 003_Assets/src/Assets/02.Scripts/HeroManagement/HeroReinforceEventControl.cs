/*
 * Runs the hero reinforce cutscene in the castle training room as a chain of coroutines started on
 * the actor controller, since this plain class cannot run coroutines itself. ReadyHeroForReinforce
 * must finish first: Init fills the shared fields, and PrepareHero loads the target hero's actor
 * and hides it. HeroLoadingDone is raised at the end of that phase. Reinforce then plays the event
 * using those fields: camera work, the table animation, three seconds of eating with a colour and
 * speed ramp, the final effect and table reset, the done animation, and restore effects. It then
 * waits for the window stack to be active again before invoking the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroReinforceEventControl
{
    private HeroData oriHero;
    private HeroData targetHero;

    private HeroReinforceHeroActorControl heroControl;

    //readyForReinforce
    private LevelData trainingRoom;
    private TrainingRoom_01_Actor trainingRoomActor;

    private HeroReinforceEventCameraControl cameraControl;

    /// <summary>
    /// False while ReadyHeroForReinforce runs and true only after PrepareHero completes, so callers
    /// can poll it before starting Reinforce.
    /// </summary>
    public bool HeroLoadingDone { get; private set; }

    public System.Collections.IEnumerator ReadyHeroForReinforce(HeroData oriHero)
    {
        HeroLoadingDone = false;

        Init(oriHero);
        yield return GameInstance.Instance.ActorController.StartCoroutine(PrepareHero());

        HeroLoadingDone = true;
    }

    private void Init(HeroData oriHero)
    {
        this.oriHero = oriHero;
        // Every later step renders into this level and its actor, so Init must run before
        // Reinforce.
        trainingRoom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.Castle_Training_Room);
        trainingRoomActor = trainingRoom.LvRendering as TrainingRoom_01_Actor;

        heroControl = new HeroReinforceHeroActorControl(oriHero, trainingRoomActor);
        // All later steps act on targetHero's actor, which heroControl supplies, rather than on
        // oriHero.
        targetHero = heroControl.GetTargetHero();

        cameraControl = GameInstance.Instance.GlobalObjects.InnEventCameraControl.HeroReinforceControl;
    }

    public System.Collections.IEnumerator Reinforce(Action callback)
    {
        // OnEventSkipped is empty, so a skip triggers no extra work from this class.
        cameraControl.BeginCameraWork(trainingRoom, OnEventSkipped);

        cameraControl.ShowFocusEffect();
        PrepareLevel();

        //랜더링 다 된 이후 테이블은 등장.
        yield return GameInstance.Instance.ActorController.StartCoroutine(TableIncoming());

        // The handle is kept so StopEat can end the eating loop once the timed main event is over.
        var eatCoroutine = GameInstance.Instance.ActorController.StartCoroutine(heroControl.EatCake());
        // Not awaited: the music starts one second in, in parallel with the main event.
        GameInstance.Instance.ActorController.StartCoroutine(PlayMainSound());
        // Blocks for about 3.5 seconds: a 0.5 second pause plus the 3 second ramp in
        // ReinforceMainEvent.
        yield return GameInstance.Instance.ActorController.StartCoroutine(ReinforceMainEvent());
        // The ramp loop exits before its elapsed time reaches the limit, so the colour is
        // explicitly restored here.
        heroControl.RestoreMainHeroColor();
        ShowFinalEffect();
        heroControl.StopEat(eatCoroutine);

        CleanTable();
        cameraControl.HideFocusEffect();

        //강화 다 된 후
        yield return GameInstance.Instance.ActorController.StartCoroutine(
            heroControl.ShowReinforceDoneAnimation());
        cameraControl.FinCameraWork();
        heroControl.FinalizeReinforce();

        //파티클을 다 사라지고 나서 이펙트 시작하기 위함
        yield return new WaitForSeconds(0.5F);
        trainingRoom.LvRendering.CreateRestoreEffectForAllHeroFromDisappearance();

        yield return new WaitForSeconds(.3F);
        trainingRoom.LvRendering.FinalizeEvent();
        
        // Polls once per frame, so the callback is delayed until the window stack object is active
        // again and never fires if it stays inactive.
        while (!MainUiConnector.Instance.WindowStack.gameObject.activeSelf)
        {
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    private System.Collections.IEnumerator PrepareHero()
    {
        yield return GameInstance.Instance.ActorController.StartCoroutine(heroControl.LoadHeroActor());

        // Stops and hides the freshly loaded actor before ReadyForReinforce, so it is not seen
        // standing around before the event shows it.
        targetHero.Actor.moveControl.Stop();
        HeroProcedure.HideHero(targetHero.Actor);

        heroControl.ReadyForReinforce();
    }

    private void PrepareLevel()
    {
        // The level's event setup receives only the target hero.
        var heroes = new List<HeroData> {targetHero};
        trainingRoom.LvRendering.InitilizeEvent(heroes);
    }

    public System.Collections.IEnumerator TableIncoming()
    {
        var clipName = trainingRoomActor.AnimationNameForReinforceEvent;
        // With no table clip for this room, the whole step is skipped, including seating the hero.
        if (clipName == string.Empty)
            yield break;

        yield return GameInstance.Instance.ActorController.StartCoroutine(heroControl.SitHero());

        Animation animation = this.trainingRoomActor.GetComponent<Animation>();
        // Rewind, Stop then Blend restarts the clip from its first frame even if it played before.
        // The loop then waits until it finishes.
        animation.Rewind(clipName);
        animation.Stop(clipName);
        animation.Blend(clipName);
        while (animation.IsPlaying(clipName))
        {
            yield return null;
        }
    }

    private System.Collections.IEnumerator PlayMainSound()
    {
        yield return new WaitForSeconds(1f);
        GameInstance.Instance.SoundControl.UiSoundManager.Fusion.PlayMusic();
    }

    private System.Collections.IEnumerator ReinforceMainEvent()
    {
        yield return new WaitForSeconds(0.5f);

        // Each frame passes elapsed and limit to the colour and speed ramps, so at 1.5 seconds
        // both see the halfway point. The loop ends on the first frame where elapsed reaches 3.
        float eatTimeLimit = 3;
        float eatTimeElapsed = 0;
        while (eatTimeLimit > eatTimeElapsed)
        {
            heroControl.ChangeReinforceTargetColor(eatTimeElapsed, eatTimeLimit);
            heroControl.ChangeAnimationSpeed(eatTimeElapsed, eatTimeLimit);
            eatTimeElapsed+= Time.deltaTime;
            yield return null;
        }
    }

    private void ShowFinalEffect()
    {
        EffectProcedure.CreateReinforceFinalEffect(trainingRoom.LvRendering, targetHero.Actor.Position);
    }

    private void CleanTable()
    {
        Vector3 cake_effectPosition = targetHero.Actor.Position;
        // The disappear effect is placed 5 units back on z and 1 unit up from the hero's position.
        cake_effectPosition.z -= 5;
        cake_effectPosition.y += 1;
        EffectProcedure.CreateDisappearEffect(cake_effectPosition);

        String animationName = trainingRoomActor.AnimationNameForReinforceEvent;
        Animation animation = trainingRoomActor.GetComponent<Animation>();
        // Sampling the table clip at time 0 puts the table back into its first-frame pose.
        animation[animationName].clip.SampleAnimation(trainingRoomActor.gameObject, 0f);
    }

    private void OnEventSkipped()
    {
    }
}
